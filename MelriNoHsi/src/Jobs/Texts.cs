namespace MelriNo.Hsi.Jobs {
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
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Hsi.Jobs.Texts", typeof(Texts).Assembly);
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
        ///   Looks up a localized string similar to Activating pass-through mode on port {0}.
        /// </summary>
        internal static string ActivatePassThroughMode {
            get {
                return ResourceManager.GetString("ActivatePassThroughMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bootloader information read.
        /// </summary>
        internal static string BootloaderInformationRead {
            get {
                return ResourceManager.GetString("BootloaderInformationRead", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The device did not accept the bus address.
        /// </summary>
        internal static string BusAddressNotAccepted {
            get {
                return ResourceManager.GetString("BusAddressNotAccepted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bus address obtained.
        /// </summary>
        internal static string BusAddressObtained {
            get {
                return ResourceManager.GetString("BusAddressObtained", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bus address transmitted.
        /// </summary>
        internal static string BusAddressTransmitted {
            get {
                return ResourceManager.GetString("BusAddressTransmitted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The serial number of CANopen device {0} could not be read.
        /// </summary>
        internal static string CanOpenSerialNumberError {
            get {
                return ResourceManager.GetString("CanOpenSerialNumberError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Checking the transmitted update.
        /// </summary>
        internal static string CheckingTheTransmittedUpdate {
            get {
                return ResourceManager.GetString("CheckingTheTransmittedUpdate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Checking segment {0} of {1}.
        /// </summary>
        internal static string CheckingTransmittedSection {
            get {
                return ResourceManager.GetString("CheckingTransmittedSection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Command transmitted.
        /// </summary>
        internal static string CommandTransmitted {
            get {
                return ResourceManager.GetString("CommandTransmitted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deactivate pass through mode.
        /// </summary>
        internal static string DeactivatePassThroughMode {
            get {
                return ResourceManager.GetString("DeactivatePassThroughMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File {0} ({1}) could not be deleted, state {2}.
        /// </summary>
        internal static string DeleteFileErrorWithState {
            get {
                return ResourceManager.GetString("DeleteFileErrorWithState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deleted files.
        /// </summary>
        internal static string DeletedFiles {
            get {
                return ResourceManager.GetString("DeletedFiles", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deleting files.
        /// </summary>
        internal static string DeletingFiles {
            get {
                return ResourceManager.GetString("DeletingFiles", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device type not supported.
        /// </summary>
        internal static string DeviceTypeNotSupported {
            get {
                return ResourceManager.GetString("DeviceTypeNotSupported", resourceCulture);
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
        ///   Looks up a localized string similar to Running testfunction.
        /// </summary>
        internal static string EtfRunningTestfunction {
            get {
                return ResourceManager.GetString("EtfRunningTestfunction", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown error.
        /// </summary>
        internal static string EtfUnknownError {
            get {
                return ResourceManager.GetString("EtfUnknownError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading the measurement range.
        /// </summary>
        internal static string FinishedReadinMeasurementRange {
            get {
                return ResourceManager.GetString("FinishedReadinMeasurementRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading CRC.
        /// </summary>
        internal static string FinishedReadingCrc {
            get {
                return ResourceManager.GetString("FinishedReadingCrc", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading file.
        /// </summary>
        internal static string FinishedReadingFile {
            get {
                return ResourceManager.GetString("FinishedReadingFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading id.
        /// </summary>
        internal static string FinishedReadingId {
            get {
                return ResourceManager.GetString("FinishedReadingId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading ids.
        /// </summary>
        internal static string FinishedReadingIds {
            get {
                return ResourceManager.GetString("FinishedReadingIds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading internal id.
        /// </summary>
        internal static string FinishedReadingInternalId {
            get {
                return ResourceManager.GetString("FinishedReadingInternalId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading internal values.
        /// </summary>
        internal static string FinishedReadingInternalValues {
            get {
                return ResourceManager.GetString("FinishedReadingInternalValues", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading internal values information.
        /// </summary>
        internal static string FinishedReadingInternalValuesInformation {
            get {
                return ResourceManager.GetString("FinishedReadingInternalValuesInformation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading menu items.
        /// </summary>
        internal static string FinishedReadingMenuItmens {
            get {
                return ResourceManager.GetString("FinishedReadingMenuItmens", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading menus.
        /// </summary>
        internal static string FinishedReadingMenus {
            get {
                return ResourceManager.GetString("FinishedReadingMenus", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading the recording directory.
        /// </summary>
        internal static string FinishedReadingRecoringDirectory {
            get {
                return ResourceManager.GetString("FinishedReadingRecoringDirectory", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading signature.
        /// </summary>
        internal static string FinishedReadingSignature {
            get {
                return ResourceManager.GetString("FinishedReadingSignature", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading table data.
        /// </summary>
        internal static string FinishedReadingTableData {
            get {
                return ResourceManager.GetString("FinishedReadingTableData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reading test state.
        /// </summary>
        internal static string FinishedReadingTestState {
            get {
                return ResourceManager.GetString("FinishedReadingTestState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished reset.
        /// </summary>
        internal static string FinishedReset {
            get {
                return ResourceManager.GetString("FinishedReset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished testfunction.
        /// </summary>
        internal static string FinishedTestfunction {
            get {
                return ResourceManager.GetString("FinishedTestfunction", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished transmit table data.
        /// </summary>
        internal static string FinishedTransmitTableData {
            get {
                return ResourceManager.GetString("FinishedTransmitTableData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished writing data.
        /// </summary>
        internal static string FinishedWritingData {
            get {
                return ResourceManager.GetString("FinishedWritingData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished writing test state.
        /// </summary>
        internal static string FinishedWritingTestState {
            get {
                return ResourceManager.GetString("FinishedWritingTestState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware update activation command error.
        /// </summary>
        internal static string FirmwareUpdateActivationCommandError {
            get {
                return ResourceManager.GetString("FirmwareUpdateActivationCommandError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware update activation command sent.
        /// </summary>
        internal static string FirmwareUpdateActivationCommandSent {
            get {
                return ResourceManager.GetString("FirmwareUpdateActivationCommandSent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware update data sent.
        /// </summary>
        internal static string FirmwareUpdateDataSent {
            get {
                return ResourceManager.GetString("FirmwareUpdateDataSent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware update enable command error.
        /// </summary>
        internal static string FirmwareUpdateEnableCommandError {
            get {
                return ResourceManager.GetString("FirmwareUpdateEnableCommandError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware update enable command sent.
        /// </summary>
        internal static string FirmwareUpdateEnableCommandSent {
            get {
                return ResourceManager.GetString("FirmwareUpdateEnableCommandSent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmwareupdate data read.
        /// </summary>
        internal static string FirmwareupdateDataRead {
            get {
                return ResourceManager.GetString("FirmwareupdateDataRead", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmwareupdate identification obtained.
        /// </summary>
        internal static string FirmwareupdateIdentificationObtained {
            get {
                return ResourceManager.GetString("FirmwareupdateIdentificationObtained", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmwareupdate transmition successful.
        /// </summary>
        internal static string FirmwareupdateTransmitionSuccessful {
            get {
                return ResourceManager.GetString("FirmwareupdateTransmitionSuccessful", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Function result size error.
        /// </summary>
        internal static string FunctionResultSizeError {
            get {
                return ResourceManager.GetString("FunctionResultSizeError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The serial number of HCSI device {0} could not be read.
        /// </summary>
        internal static string HcsiSerialNumberError {
            get {
                return ResourceManager.GetString("HcsiSerialNumberError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to I2C transfer failed with status {0}.
        /// </summary>
        internal static string I2cTransferError {
            get {
                return ResourceManager.GetString("I2cTransferError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text read error.
        /// </summary>
        internal static string IhdTextReadError {
            get {
                return ResourceManager.GetString("IhdTextReadError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finished.
        /// </summary>
        internal static string IjFinished {
            get {
                return ResourceManager.GetString("IjFinished", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading text support.
        /// </summary>
        internal static string IjReadingTextSupport {
            get {
                return ResourceManager.GetString("IjReadingTextSupport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unexpected data error.
        /// </summary>
        internal static string IjUnexpectedDataError {
            get {
                return ResourceManager.GetString("IjUnexpectedDataError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid CANopen id.
        /// </summary>
        internal static string InvalidCanOpenId {
            get {
                return ResourceManager.GetString("InvalidCanOpenId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid HCSI id.
        /// </summary>
        internal static string InvalidHcsiId {
            get {
                return ResourceManager.GetString("InvalidHcsiId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid J1939 id.
        /// </summary>
        internal static string InvalidJ1939Id {
            get {
                return ResourceManager.GetString("InvalidJ1939Id", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The serial number of J1939 device {0} could not be read.
        /// </summary>
        internal static string J1939SerialNumberError {
            get {
                return ResourceManager.GetString("J1939SerialNumberError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Memory area error.
        /// </summary>
        internal static string MemoryAreaError {
            get {
                return ResourceManager.GetString("MemoryAreaError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Memory area selected.
        /// </summary>
        internal static string MemoryAreaSelected {
            get {
                return ResourceManager.GetString("MemoryAreaSelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No CAN device found.
        /// </summary>
        internal static string NoCanDeviceFound {
            get {
                return ResourceManager.GetString("NoCanDeviceFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No CRC received.
        /// </summary>
        internal static string NoCrcReceived {
            get {
                return ResourceManager.GetString("NoCrcReceived", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No response.
        /// </summary>
        internal static string NoResponse {
            get {
                return ResourceManager.GetString("NoResponse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Obtaining bus address.
        /// </summary>
        internal static string ObtainingBusAddress {
            get {
                return ResourceManager.GetString("ObtainingBusAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Obtaining firmwarupdate identification.
        /// </summary>
        internal static string ObtainingFirmwarupdateIdentification {
            get {
                return ResourceManager.GetString("ObtainingFirmwarupdateIdentification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Obtaining port count for pass though mode.
        /// </summary>
        internal static string ObtainingPortCountForPassThoughMode {
            get {
                return ResourceManager.GetString("ObtainingPortCountForPassThoughMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The function result "{0}" could not be read.
        /// </summary>
        internal static string ParseErrorMask {
            get {
                return ResourceManager.GetString("ParseErrorMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port count for pass though mode obtained.
        /// </summary>
        internal static string PortCountForPassThoughModeObtained {
            get {
                return ResourceManager.GetString("PortCountForPassThoughModeObtained", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Prepare for firmwareupdate transmit.
        /// </summary>
        internal static string PrepareForFirmwareupdateTransmit {
            get {
                return ResourceManager.GetString("PrepareForFirmwareupdateTransmit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Preparing segment {0} of {1}.
        /// </summary>
        internal static string PrepareForTransmitSegment {
            get {
                return ResourceManager.GetString("PrepareForTransmitSegment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File {0} could not be read, state {1}.
        /// </summary>
        internal static string ReadFileErrorWithState {
            get {
                return ResourceManager.GetString("ReadFileErrorWithState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading bootloader information.
        /// </summary>
        internal static string ReadingBootloaderInformation {
            get {
                return ResourceManager.GetString("ReadingBootloaderInformation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading CRC.
        /// </summary>
        internal static string ReadingCrc {
            get {
                return ResourceManager.GetString("ReadingCrc", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading file {0}.
        /// </summary>
        internal static string ReadingFileMask {
            get {
                return ResourceManager.GetString("ReadingFileMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading firmwareupdate data.
        /// </summary>
        internal static string ReadingFirmwareupdateData {
            get {
                return ResourceManager.GetString("ReadingFirmwareupdateData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading id.
        /// </summary>
        internal static string ReadingId {
            get {
                return ResourceManager.GetString("ReadingId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading ids.
        /// </summary>
        internal static string ReadingIds {
            get {
                return ResourceManager.GetString("ReadingIds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading input data.
        /// </summary>
        internal static string ReadingInputData {
            get {
                return ResourceManager.GetString("ReadingInputData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading input panel.
        /// </summary>
        internal static string ReadingInputPanel {
            get {
                return ResourceManager.GetString("ReadingInputPanel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading internal id.
        /// </summary>
        internal static string ReadingInternalId {
            get {
                return ResourceManager.GetString("ReadingInternalId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading internal values.
        /// </summary>
        internal static string ReadingInternalValues {
            get {
                return ResourceManager.GetString("ReadingInternalValues", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading internal values information.
        /// </summary>
        internal static string ReadingInternalValuesInfromation {
            get {
                return ResourceManager.GetString("ReadingInternalValuesInfromation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading measured value error.
        /// </summary>
        internal static string ReadingMeasuredValueError {
            get {
                return ResourceManager.GetString("ReadingMeasuredValueError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading measured values.
        /// </summary>
        internal static string ReadingMeasuredValues {
            get {
                return ResourceManager.GetString("ReadingMeasuredValues", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading measurement range.
        /// </summary>
        internal static string ReadingMeasurementRange {
            get {
                return ResourceManager.GetString("ReadingMeasurementRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The measurement range could not be read.
        /// </summary>
        internal static string ReadingMeasuremntRangeError {
            get {
                return ResourceManager.GetString("ReadingMeasuremntRangeError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading menu items.
        /// </summary>
        internal static string ReadingMenuItems {
            get {
                return ResourceManager.GetString("ReadingMenuItems", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading menu items error.
        /// </summary>
        internal static string ReadingMenuItemsError {
            get {
                return ResourceManager.GetString("ReadingMenuItemsError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading menus.
        /// </summary>
        internal static string ReadingMenus {
            get {
                return ResourceManager.GetString("ReadingMenus", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading menus error extened menu.
        /// </summary>
        internal static string ReadingMenusErrorExtenedMenu {
            get {
                return ResourceManager.GetString("ReadingMenusErrorExtenedMenu", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading menus error start menu.
        /// </summary>
        internal static string ReadingMenusErrorStartMenu {
            get {
                return ResourceManager.GetString("ReadingMenusErrorStartMenu", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading recording directory.
        /// </summary>
        internal static string ReadingRecordingDirectory {
            get {
                return ResourceManager.GetString("ReadingRecordingDirectory", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading signature.
        /// </summary>
        internal static string ReadingSignature {
            get {
                return ResourceManager.GetString("ReadingSignature", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading table data.
        /// </summary>
        internal static string ReadingTableData {
            get {
                return ResourceManager.GetString("ReadingTableData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading table list.
        /// </summary>
        internal static string ReadingTableList {
            get {
                return ResourceManager.GetString("ReadingTableList", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading test state.
        /// </summary>
        internal static string ReadingTestState {
            get {
                return ResourceManager.GetString("ReadingTestState", resourceCulture);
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
        ///   Looks up a localized string similar to Received test bench input data.
        /// </summary>
        internal static string ReceivedTestBenchInputData {
            get {
                return ResourceManager.GetString("ReceivedTestBenchInputData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Resetting device.
        /// </summary>
        internal static string ResettingDevice {
            get {
                return ResourceManager.GetString("ResettingDevice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restoring delivery status.
        /// </summary>
        internal static string RestoringDeliveryStatus {
            get {
                return ResourceManager.GetString("RestoringDeliveryStatus", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Searching CAN device.
        /// </summary>
        internal static string SearchingCanDevice {
            get {
                return ResourceManager.GetString("SearchingCanDevice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selecting memory area.
        /// </summary>
        internal static string SelectingMemoryArea {
            get {
                return ResourceManager.GetString("SelectingMemoryArea", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selecting table.
        /// </summary>
        internal static string SelectingTable {
            get {
                return ResourceManager.GetString("SelectingTable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sending firmware update activation command.
        /// </summary>
        internal static string SendingFirmwareUpdateActivationCommand {
            get {
                return ResourceManager.GetString("SendingFirmwareUpdateActivationCommand", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sending firmware update data.
        /// </summary>
        internal static string SendingFirmwareUpdateData {
            get {
                return ResourceManager.GetString("SendingFirmwareUpdateData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sending firmware update enable command.
        /// </summary>
        internal static string SendingFirmwareUpdateEnableCommand {
            get {
                return ResourceManager.GetString("SendingFirmwareUpdateEnableCommand", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device state: {0}.
        /// </summary>
        internal static string StateDetailMask {
            get {
                return ResourceManager.GetString("StateDetailMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANopen device {0} could not be switched to the boot loader.
        /// </summary>
        internal static string SwitchCanOpenToBootloaderError {
            get {
                return ResourceManager.GetString("SwitchCanOpenToBootloaderError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The HCSI device could not be switched to the boot loader.
        /// </summary>
        internal static string SwitchHcsiToBootloaderError {
            get {
                return ResourceManager.GetString("SwitchHcsiToBootloaderError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to J1939 device {0} could not be switched to the boot loader.
        /// </summary>
        internal static string SwitchJ1939ToBootloaderError {
            get {
                return ResourceManager.GetString("SwitchJ1939ToBootloaderError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The device {0} could not be switched to HSI.
        /// </summary>
        internal static string SwitchToHsiError {
            get {
                return ResourceManager.GetString("SwitchToHsiError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Switching to HSI.
        /// </summary>
        internal static string SwitchingToHsi {
            get {
                return ResourceManager.GetString("SwitchingToHsi", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The table {0} is not in the device configuration.
        /// </summary>
        internal static string TableNotFound {
            get {
                return ResourceManager.GetString("TableNotFound", resourceCulture);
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
        ///   Looks up a localized string similar to The internal values could not be transmitted.
        /// </summary>
        internal static string TranmitInternalValuesError {
            get {
                return ResourceManager.GetString("TranmitInternalValuesError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transferring date and time.
        /// </summary>
        internal static string TransferringDateTime {
            get {
                return ResourceManager.GetString("TransferringDateTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transferring I2C data.
        /// </summary>
        internal static string TransferringI2cData {
            get {
                return ResourceManager.GetString("TransferringI2cData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transmit table data.
        /// </summary>
        internal static string TransmitTableData {
            get {
                return ResourceManager.GetString("TransmitTableData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transmited test bench options.
        /// </summary>
        internal static string TransmitedTestBenchOptions {
            get {
                return ResourceManager.GetString("TransmitedTestBenchOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transmitting bus address.
        /// </summary>
        internal static string TransmittingBusAddress {
            get {
                return ResourceManager.GetString("TransmittingBusAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transmitting command.
        /// </summary>
        internal static string TransmittingCommand {
            get {
                return ResourceManager.GetString("TransmittingCommand", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transmitting internal values.
        /// </summary>
        internal static string TransmittingInternalValues {
            get {
                return ResourceManager.GetString("TransmittingInternalValues", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transmitting segment {0} of {1}.
        /// </summary>
        internal static string TransmittingSegment {
            get {
                return ResourceManager.GetString("TransmittingSegment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Writing data.
        /// </summary>
        internal static string WritingData {
            get {
                return ResourceManager.GetString("WritingData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Writing I/O option data.
        /// </summary>
        internal static string WritingIoOptionData {
            get {
                return ResourceManager.GetString("WritingIoOptionData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Writing output data.
        /// </summary>
        internal static string WritingOuputData {
            get {
                return ResourceManager.GetString("WritingOuputData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Writing output panel.
        /// </summary>
        internal static string WritingOutputPanel {
            get {
                return ResourceManager.GetString("WritingOutputPanel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Writing test state.
        /// </summary>
        internal static string WritingTestState {
            get {
                return ResourceManager.GetString("WritingTestState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Writing test state error.
        /// </summary>
        internal static string WritingTestStateError {
            get {
                return ResourceManager.GetString("WritingTestStateError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Writing test state error 2.
        /// </summary>
        internal static string WritingTestStateError2 {
            get {
                return ResourceManager.GetString("WritingTestStateError2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wrong column count error.
        /// </summary>
        internal static string WrongColumnCountError {
            get {
                return ResourceManager.GetString("WrongColumnCountError", resourceCulture);
            }
        }
    }
}
