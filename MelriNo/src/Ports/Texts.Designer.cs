namespace MelriNo.Ports;

using System.Reflection;
using System.Resources;


[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
internal class Texts
{

    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Texts()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if ((resourceMan == null))
            {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelriNo.Ports.Texts", typeof(Texts).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }

    internal static string PeakPortDescriptionMask
    {
        get
        {
            return ResourceManager.GetString("PeakPortDescriptionMask", resourceCulture);
        }
    }

    internal static string PortAlreadyOpenError
    {
        get
        {
            return ResourceManager.GetString("PortAlreadyOpenError", resourceCulture);
        }
    }

    internal static string PortError
    {
        get
        {
            return ResourceManager.GetString("PortError", resourceCulture);
        }
    }

    internal static string PortNotExistError
    {
        get
        {
            return ResourceManager.GetString("PortNotExistError", resourceCulture);
        }
    }
}
