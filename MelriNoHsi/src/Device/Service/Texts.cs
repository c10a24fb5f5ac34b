using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;

namespace MelriNo.Hsi.Device.Service
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    class Texts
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
                if (Texts.resourceMan == null)
                {
                    ResourceManager resourceManager = new ResourceManager("MelriNo.Hsi.Device.Service.Texts", typeof(Texts).Assembly);
                    Texts.resourceMan = resourceManager;
                }
                return Texts.resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return Texts.resourceCulture;
            }
            set
            {
                Texts.resourceCulture = value;
            }
        }

        internal static string FileDoseNotFitTable
        {
            get
            {
                return Texts.ResourceManager.GetString("FileDoseNotFitTable", Texts.resourceCulture);
            }
        }

        internal static string FileWithNoData
        {
            get
            {
                return Texts.ResourceManager.GetString("FileWithNoData", Texts.resourceCulture);
            }
        }
    }
}
