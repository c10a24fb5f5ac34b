namespace MelriNo.Hsi.Device.Sections {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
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
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Hsi.Device.Sections.Texts", typeof(Texts).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All sections.
        /// </summary>
        internal static string AllSections {
            get {
                return ResourceManager.GetString("AllSections", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        internal static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration file {0} not found.
        /// </summary>
        internal static string ConfigXmlFileNotFound {
            get {
                return ResourceManager.GetString("ConfigXmlFileNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration file {0} not found.
        /// </summary>
        internal static string ConfigXmlFileNotFound2 {
            get {
                return ResourceManager.GetString("ConfigXmlFileNotFound2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not save section.
        /// </summary>
        internal static string CouldNotSaveSection {
            get {
                return ResourceManager.GetString("CouldNotSaveSection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to HSI configuration file.
        /// </summary>
        internal static string HsiConfigurationFileHeader {
            get {
                return ResourceManager.GetString("HsiConfigurationFileHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Html error internal read.
        /// </summary>
        internal static string HtmlErrorInternalRead {
            get {
                return ResourceManager.GetString("HtmlErrorInternalRead", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid CRC.
        /// </summary>
        internal static string HtmlErrorInvalidCrc {
            get {
                return ResourceManager.GetString("HtmlErrorInvalidCrc", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing CRC.
        /// </summary>
        internal static string HtmlErrorMissingCrc {
            get {
                return ResourceManager.GetString("HtmlErrorMissingCrc", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Html error section mismatch.
        /// </summary>
        internal static string HtmlErrorSectionMismatch {
            get {
                return ResourceManager.GetString("HtmlErrorSectionMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Html error unexpected group.
        /// </summary>
        internal static string HtmlErrorUnexpectedGroup {
            get {
                return ResourceManager.GetString("HtmlErrorUnexpectedGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Html error unsupported group.
        /// </summary>
        internal static string HtmlErrorUnsupportedGroup {
            get {
                return ResourceManager.GetString("HtmlErrorUnsupportedGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid groupnumber in file: {0}.
        /// </summary>
        internal static string InvalidGroupnumberInFile {
            get {
                return ResourceManager.GetString("InvalidGroupnumberInFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid groupnumber in filename: {0}.
        /// </summary>
        internal static string InvalidGroupnumberInFilename {
            get {
                return ResourceManager.GetString("InvalidGroupnumberInFilename", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid groupnumbers in filename: {0}.
        /// </summary>
        internal static string InvalidGroupnumbersInFilename {
            get {
                return ResourceManager.GetString("InvalidGroupnumbersInFilename", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid section.
        /// </summary>
        internal static string InvalidSection {
            get {
                return ResourceManager.GetString("InvalidSection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid section data ignored.
        /// </summary>
        internal static string InvalidSectionDataIgnored {
            get {
                return ResourceManager.GetString("InvalidSectionDataIgnored", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid section data restore failed.
        /// </summary>
        internal static string InvalidSectionDataRestoreFailed {
            get {
                return ResourceManager.GetString("InvalidSectionDataRestoreFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid section size.
        /// </summary>
        internal static string InvalidSectionSize {
            get {
                return ResourceManager.GetString("InvalidSectionSize", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid time.
        /// </summary>
        internal static string InvalidTime {
            get {
                return ResourceManager.GetString("InvalidTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No,Yes.
        /// </summary>
        internal static string NoYes {
            get {
                return ResourceManager.GetString("NoYes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Teststate not set.
        /// </summary>
        internal static string TeststateNotSet {
            get {
                return ResourceManager.GetString("TeststateNotSet", resourceCulture);
            }
        }
    }
}
