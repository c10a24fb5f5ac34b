namespace MelriNo.Recording.Export.Forms {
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
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Recording.Export.Forms.Texts", typeof(Texts).Assembly);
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
        ///   Looks up a localized string similar to Export.
        /// </summary>
        internal static string EdCaption {
            get {
                return ResourceManager.GetString("EdCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recordings.
        /// </summary>
        internal static string EdRecordings {
            get {
                return ResourceManager.GetString("EdRecordings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current recording.
        /// </summary>
        internal static string EdModeCurrent {
            get {
                return ResourceManager.GetString("EdModeCurrent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All open recordings.
        /// </summary>
        internal static string EdModeOpen {
            get {
                return ResourceManager.GetString("EdModeOpen", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All recordings of a folder.
        /// </summary>
        internal static string EdModeFolder {
            get {
                return ResourceManager.GetString("EdModeFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Folder of recordings.
        /// </summary>
        internal static string EdSourceFolder {
            get {
                return ResourceManager.GetString("EdSourceFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        internal static string EdFormat {
            get {
                return ResourceManager.GetString("EdFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text, tab separated.
        /// </summary>
        internal static string EdFormatTab {
            get {
                return ResourceManager.GetString("EdFormatTab", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CSV.
        /// </summary>
        internal static string EdFormatCsv {
            get {
                return ResourceManager.GetString("EdFormatCsv", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Formatted text.
        /// </summary>
        internal static string EdFormatFormatted {
            get {
                return ResourceManager.GetString("EdFormatFormatted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TDMS.
        /// </summary>
        internal static string EdFormatTdms {
            get {
                return ResourceManager.GetString("EdFormatTdms", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom text.
        /// </summary>
        internal static string EdFormatCustom {
            get {
                return ResourceManager.GetString("EdFormatCustom", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Range.
        /// </summary>
        internal static string EdRange {
            get {
                return ResourceManager.GetString("EdRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Complete recording.
        /// </summary>
        internal static string EdRangeComplete {
            get {
                return ResourceManager.GetString("EdRangeComplete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current view.
        /// </summary>
        internal static string EdRangeView {
            get {
                return ResourceManager.GetString("EdRangeView", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delimiter (custom).
        /// </summary>
        internal static string EdDelimiter {
            get {
                return ResourceManager.GetString("EdDelimiter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string EdNone {
            get {
                return ResourceManager.GetString("EdNone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tab.
        /// </summary>
        internal static string EdDelimiterTab {
            get {
                return ResourceManager.GetString("EdDelimiterTab", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Space.
        /// </summary>
        internal static string EdDelimiterSpace {
            get {
                return ResourceManager.GetString("EdDelimiterSpace", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to List separator.
        /// </summary>
        internal static string EdDelimiterList {
            get {
                return ResourceManager.GetString("EdDelimiterList", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quotation marks.
        /// </summary>
        internal static string EdQuotation {
            get {
                return ResourceManager.GetString("EdQuotation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unit.
        /// </summary>
        internal static string EdUnit {
            get {
                return ResourceManager.GetString("EdUnit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No unit.
        /// </summary>
        internal static string EdUnitNone {
            get {
                return ResourceManager.GetString("EdUnitNone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Behind the name.
        /// </summary>
        internal static string EdUnitBehindName {
            get {
                return ResourceManager.GetString("EdUnitBehindName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to In its own row.
        /// </summary>
        internal static string EdUnitOwnRow {
            get {
                return ResourceManager.GetString("EdUnitOwnRow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string EdTime {
            get {
                return ResourceManager.GetString("EdTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seconds.
        /// </summary>
        internal static string EdTimeSeconds {
            get {
                return ResourceManager.GetString("EdTimeSeconds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        internal static string EdTimeText {
            get {
                return ResourceManager.GetString("EdTimeText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Windows time.
        /// </summary>
        internal static string EdTimeWindows {
            get {
                return ResourceManager.GetString("EdTimeWindows", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to With date.
        /// </summary>
        internal static string EdWithDate {
            get {
                return ResourceManager.GetString("EdWithDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Encoding.
        /// </summary>
        internal static string EdEncoding {
            get {
                return ResourceManager.GetString("EdEncoding", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Windows (ANSI).
        /// </summary>
        internal static string EdEncodingDefault {
            get {
                return ResourceManager.GetString("EdEncodingDefault", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Target folder.
        /// </summary>
        internal static string EdTargetFolder {
            get {
                return ResourceManager.GetString("EdTargetFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File name.
        /// </summary>
        internal static string EdFileName {
            get {
                return ResourceManager.GetString("EdFileName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name of the recording.
        /// </summary>
        internal static string EdFileNameFromRecording {
            get {
                return ResourceManager.GetString("EdFileNameFromRecording", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name below.
        /// </summary>
        internal static string EdFileNameOwn {
            get {
                return ResourceManager.GetString("EdFileNameOwn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        internal static string EdDefaultFileName {
            get {
                return ResourceManager.GetString("EdDefaultFileName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose a folder.
        /// </summary>
        internal static string EdFolderDescription {
            get {
                return ResourceManager.GetString("EdFolderDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder does not exist..
        /// </summary>
        internal static string EdFolderError {
            get {
                return ResourceManager.GetString("EdFolderError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No recording is open..
        /// </summary>
        internal static string EdNoRecordingError {
            get {
                return ResourceManager.GetString("EdNoRecordingError", resourceCulture);
            }
        }
    }
}
