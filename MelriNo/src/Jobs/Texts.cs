using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace MelriNo.Jobs
{
    using System.ComponentModel;
    using System.Resources;
    using System.Globalization;

    /// <summary>
    ///    Eine stark typisierte Ressourcenklasse für die Suche nach lokalisierten Zeichenfolgen usw.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode, CompilerGenerated]
    internal class Texts
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Texts()
        {
        }

        /// <summary>
        /// Gibt die im Cache gespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("MelriNo.Jobs.Texts", typeof(Texts).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Überschreibt die CurrentCulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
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

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unerwarteter Fehler. ähnelt.
        /// </summary>
        internal static string UnexpectedError
        {
            get
            {
                return ResourceManager.GetString("UnexpectedError", resourceCulture);
            }
        }
    }
}
