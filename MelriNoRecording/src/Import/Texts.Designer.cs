using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace MelriNo.Recording.Import
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    internal class Texts
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Texts()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    ResourceManager manager = new ResourceManager("MelriNo.Recording.Import.Texts", typeof(Texts).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string IrChannel
        {
            get { return ResourceManager.GetString("IrChannel", resourceCulture); }
        }

        internal static string IrErrorSettings
        {
            get { return ResourceManager.GetString("IrErrorSettings", resourceCulture); }
        }

        internal static string IrTime
        {
            get { return ResourceManager.GetString("IrTime", resourceCulture); }
        }
    }
}
