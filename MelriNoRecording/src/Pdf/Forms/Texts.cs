namespace MelriNo.Recording.Pdf.Forms {
    /// <summary>
    ///   Represents a strongly typed resource class for looking up localized strings and resources, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Texts {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Texts() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Recording.Pdf.Forms.Texts", typeof(Texts).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create PDF.
        /// </summary>
        internal static string CpdCaption {
            get {
                return ResourceManager.GetString("CpdCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Page size.
        /// </summary>
        internal static string CpdSize {
            get {
                return ResourceManager.GetString("CpdSize", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Orientation.
        /// </summary>
        internal static string CpdOrientation {
            get {
                return ResourceManager.GetString("CpdOrientation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Portrait.
        /// </summary>
        internal static string CpdPortrait {
            get {
                return ResourceManager.GetString("CpdPortrait", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Landscape.
        /// </summary>
        internal static string CpdLandscape {
            get {
                return ResourceManager.GetString("CpdLandscape", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Margin unit.
        /// </summary>
        internal static string CpdMarginUnit {
            get {
                return ResourceManager.GetString("CpdMarginUnit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Left margin.
        /// </summary>
        internal static string CpdMarginLeft {
            get {
                return ResourceManager.GetString("CpdMarginLeft", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Right margin.
        /// </summary>
        internal static string CpdMarginRight {
            get {
                return ResourceManager.GetString("CpdMarginRight", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Top margin.
        /// </summary>
        internal static string CpdMarginTop {
            get {
                return ResourceManager.GetString("CpdMarginTop", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bottom margin.
        /// </summary>
        internal static string CpdMarginBottom {
            get {
                return ResourceManager.GetString("CpdMarginBottom", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The margin must lie between 0 and {0}..
        /// </summary>
        internal static string CpdMarginError {
            get {
                return ResourceManager.GetString("CpdMarginError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Header (left, middle, right).
        /// </summary>
        internal static string CpdHeader {
            get {
                return ResourceManager.GetString("CpdHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Footer (left, middle, right).
        /// </summary>
        internal static string CpdFooter {
            get {
                return ResourceManager.GetString("CpdFooter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User text.
        /// </summary>
        internal static string CpdUserText {
            get {
                return ResourceManager.GetString("CpdUserText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nothing.
        /// </summary>
        internal static string CpdPartNone {
            get {
                return ResourceManager.GetString("CpdPartNone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Logo.
        /// </summary>
        internal static string CpdPartUserGraphic {
            get {
                return ResourceManager.GetString("CpdPartUserGraphic", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User text.
        /// </summary>
        internal static string CpdPartUserText {
            get {
                return ResourceManager.GetString("CpdPartUserText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Page caption.
        /// </summary>
        internal static string CpdPartPageCaption {
            get {
                return ResourceManager.GetString("CpdPartPageCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File name.
        /// </summary>
        internal static string CpdPartFileName {
            get {
                return ResourceManager.GetString("CpdPartFileName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start time.
        /// </summary>
        internal static string CpdPartStartTime {
            get {
                return ResourceManager.GetString("CpdPartStartTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current date and time.
        /// </summary>
        internal static string CpdPartCurrentDateTime {
            get {
                return ResourceManager.GetString("CpdPartCurrentDateTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Page number.
        /// </summary>
        internal static string CpdPartPageNumber {
            get {
                return ResourceManager.GetString("CpdPartPageNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to First comment line.
        /// </summary>
        internal static string CpdPartFirstCommentLine {
            get {
                return ResourceManager.GetString("CpdPartFirstCommentLine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Contents.
        /// </summary>
        internal static string CpdParts {
            get {
                return ResourceManager.GetString("CpdParts", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Target file.
        /// </summary>
        internal static string CpdFile {
            get {
                return ResourceManager.GetString("CpdFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PDF files (*.pdf)|*.pdf.
        /// </summary>
        internal static string CpdFilter {
            get {
                return ResourceManager.GetString("CpdFilter", resourceCulture);
            }
        }
    }
}
