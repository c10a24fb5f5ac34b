namespace MelriNo.Recording.Import.Forms {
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
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Recording.Import.Forms.Texts", typeof(Texts).Assembly);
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
        ///   Looks up a localized string similar to Import {0}.
        /// </summary>
        internal static string IrdCaption {
            get {
                return ResourceManager.GetString("IrdCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delimiter.
        /// </summary>
        internal static string IrdDelimiter {
            get {
                return ResourceManager.GetString("IrdDelimiter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Semicolon.
        /// </summary>
        internal static string IrdSemicolon {
            get {
                return ResourceManager.GetString("IrdSemicolon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Comma.
        /// </summary>
        internal static string IrdComma {
            get {
                return ResourceManager.GetString("IrdComma", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tab.
        /// </summary>
        internal static string IrdTab {
            get {
                return ResourceManager.GetString("IrdTab", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Space.
        /// </summary>
        internal static string IrdSpace {
            get {
                return ResourceManager.GetString("IrdSpace", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time column.
        /// </summary>
        internal static string IrdTimeColumn {
            get {
                return ResourceManager.GetString("IrdTimeColumn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string IrdTimeNone {
            get {
                return ResourceManager.GetString("IrdTimeNone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Date and time.
        /// </summary>
        internal static string IrdTimeStamps {
            get {
                return ResourceManager.GetString("IrdTimeStamps", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seconds.
        /// </summary>
        internal static string IrdTimeSeconds {
            get {
                return ResourceManager.GetString("IrdTimeSeconds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fixed interval (below).
        /// </summary>
        internal static string IrdTimeInterval {
            get {
                return ResourceManager.GetString("IrdTimeInterval", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Interval [s].
        /// </summary>
        internal static string IrdInterval {
            get {
                return ResourceManager.GetString("IrdInterval", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Detected.
        /// </summary>
        internal static string IrdDetected {
            get {
                return ResourceManager.GetString("IrdDetected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} channels, {1} records.
        /// </summary>
        internal static string IrdInfo {
            get {
                return ResourceManager.GetString("IrdInfo", resourceCulture);
            }
        }
    }
}
