namespace MelriNo.Recording.Attachments.Forms {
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
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Recording.Attachments.Forms.Texts", typeof(Texts).Assembly);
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
        ///   Looks up a localized string similar to Attachments of {0}.
        /// </summary>
        internal static string AdCaption {
            get {
                return ResourceManager.GetString("AdCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add....
        /// </summary>
        internal static string AdAdd {
            get {
                return ResourceManager.GetString("AdAdd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        internal static string AdRemove {
            get {
                return ResourceManager.GetString("AdRemove", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save as....
        /// </summary>
        internal static string AdSave {
            get {
                return ResourceManager.GetString("AdSave", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All files (*.*)|*.*.
        /// </summary>
        internal static string AdFilter {
            get {
                return ResourceManager.GetString("AdFilter", resourceCulture);
            }
        }
    }
}
