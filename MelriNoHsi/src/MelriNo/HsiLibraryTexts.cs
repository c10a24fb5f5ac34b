namespace MelriNo.Hsi.HsiLibrary {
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
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Hsi.HsiLibrary.Texts", typeof(Texts).Assembly);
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
        ///   Looks up a localized string similar to The device did not accept all data.
        /// </summary>
        internal static string DeviceDontAcceptedAllData {
            get {
                return ResourceManager.GetString("DeviceDontAcceptedAllData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The device sent an unknown error code.
        /// </summary>
        internal static string ErrorDeviceSendUnknownErrorCode {
            get {
                return ResourceManager.GetString("ErrorDeviceSendUnknownErrorCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error invalid data size.
        /// </summary>
        internal static string ErrorInvalidDataSize {
            get {
                return ResourceManager.GetString("ErrorInvalidDataSize", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error received invalid data.
        /// </summary>
        internal static string ErrorReceivedInvalidData {
            get {
                return ResourceManager.GetString("ErrorReceivedInvalidData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error section not found.
        /// </summary>
        internal static string ErrorSectionNotFound {
            get {
                return ResourceManager.GetString("ErrorSectionNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading additional device infos.
        /// </summary>
        internal static string FinishedReadingAdditionalDeviceInfos {
            get {
                return ResourceManager.GetString("FinishedReadingAdditionalDeviceInfos", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading section data.
        /// </summary>
        internal static string FinishedReadingSectionData {
            get {
                return ResourceManager.GetString("FinishedReadingSectionData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading sections.
        /// </summary>
        internal static string FinishedReadingSections {
            get {
                return ResourceManager.GetString("FinishedReadingSections", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading state.
        /// </summary>
        internal static string FinishedReadingState {
            get {
                return ResourceManager.GetString("FinishedReadingState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading test bench group ids.
        /// </summary>
        internal static string FinishedReadingTestBenchGroupIds {
            get {
                return ResourceManager.GetString("FinishedReadingTestBenchGroupIds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading texts.
        /// </summary>
        internal static string FinishedReadingTexts {
            get {
                return ResourceManager.GetString("FinishedReadingTexts", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internal error.
        /// </summary>
        internal static string InternalError {
            get {
                return ResourceManager.GetString("InternalError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lower range bigger than upper range. .
        /// </summary>
        internal static string LowerRangeBiggerThanUpperRangeError {
            get {
                return ResourceManager.GetString("LowerRangeBiggerThanUpperRangeError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Prepare state.
        /// </summary>
        internal static string PrepareState {
            get {
                return ResourceManager.GetString("PrepareState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading additional device infos.
        /// </summary>
        internal static string ReadingAdditionalDeviceInfos {
            get {
                return ResourceManager.GetString("ReadingAdditionalDeviceInfos", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading section data.
        /// </summary>
        internal static string ReadingSectionData {
            get {
                return ResourceManager.GetString("ReadingSectionData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading sections.
        /// </summary>
        internal static string ReadingSections {
            get {
                return ResourceManager.GetString("ReadingSections", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading state.
        /// </summary>
        internal static string ReadingState {
            get {
                return ResourceManager.GetString("ReadingState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading test bench group ids.
        /// </summary>
        internal static string ReadingTestBenchGroupIds {
            get {
                return ResourceManager.GetString("ReadingTestBenchGroupIds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading texts.
        /// </summary>
        internal static string ReadingTexts {
            get {
                return ResourceManager.GetString("ReadingTexts", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The received data do not fit.
        /// </summary>
        internal static string ReceivedDataDontFit {
            get {
                return ResourceManager.GetString("ReceivedDataDontFit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Received index out of range: {0}.
        /// </summary>
        internal static string ReceivedIndexOutOfRange {
            get {
                return ResourceManager.GetString("ReceivedIndexOutOfRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The groups could not be read.
        /// </summary>
        internal static string RgjError {
            get {
                return ResourceManager.GetString("RgjError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished.
        /// </summary>
        internal static string RgjFinished {
            get {
                return ResourceManager.GetString("RgjFinished", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading groups.
        /// </summary>
        internal static string RgjReadingGroups {
            get {
                return ResourceManager.GetString("RgjReadingGroups", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Section data transmitted.
        /// </summary>
        internal static string SectionDataTransmitted {
            get {
                return ResourceManager.GetString("SectionDataTransmitted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Test state error.
        /// </summary>
        internal static string TestStateError {
            get {
                return ResourceManager.GetString("TestStateError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transfered test bench data.
        /// </summary>
        internal static string TransferedTestBenchData {
            get {
                return ResourceManager.GetString("TransferedTestBenchData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transmit section error.
        /// </summary>
        internal static string TransmitSectionError {
            get {
                return ResourceManager.GetString("TransmitSectionError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transmitting section data.
        /// </summary>
        internal static string TransmittingSectionData {
            get {
                return ResourceManager.GetString("TransmittingSectionData", resourceCulture);
            }
        }
    }
}
