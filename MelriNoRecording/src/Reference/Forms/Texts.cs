namespace MelriNo.Recording.Reference.Forms {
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
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Recording.Reference.Forms.Texts", typeof(Texts).Assembly);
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
        ///   Looks up a localized string similar to Reference recording.
        /// </summary>
        internal static string RrdCaption {
            get {
                return ResourceManager.GetString("RrdCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open recordings.
        /// </summary>
        internal static string RrdOpenRecordings {
            get {
                return ResourceManager.GetString("RrdOpenRecordings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reference recording.
        /// </summary>
        internal static string RrdFile {
            get {
                return ResourceManager.GetString("RrdFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lay the reference over every recording that is opened.
        /// </summary>
        internal static string RrdAutomatic {
            get {
                return ResourceManager.GetString("RrdAutomatic", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recordings (*.herf4)|*.herf4.
        /// </summary>
        internal static string RrdFilter {
            get {
                return ResourceManager.GetString("RrdFilter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The file does not exist..
        /// </summary>
        internal static string RrdFileError {
            get {
                return ResourceManager.GetString("RrdFileError", resourceCulture);
            }
        }
    }
}
