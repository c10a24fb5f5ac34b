namespace MelriNo.Hsi.Device.Firmware.Forms
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings of the MelriNo.Hsi.Device.Firmware.Forms namespace.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Texts
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Texts()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Hsi.Device.Firmware.Forms.Texts", typeof(Texts).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to Attention.
        /// </summary>
        internal static string Attention
        {
            get { return ResourceManager.GetString("Attention", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to CRC.
        /// </summary>
        internal static string Crc
        {
            get { return ResourceManager.GetString("Crc", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to CRC address.
        /// </summary>
        internal static string CrcAddress
        {
            get { return ResourceManager.GetString("CrcAddress", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to End address.
        /// </summary>
        internal static string CrcEndAddress
        {
            get { return ResourceManager.GetString("CrcEndAddress", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to CRC in memory: 0x{0:X8}, CRC of the file: 0x{1:X8}.
        /// </summary>
        internal static string CrcErrorDetailMask
        {
            get { return ResourceManager.GetString("CrcErrorDetailMask", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to CRC.
        /// </summary>
        internal static string CrcPageCaption
        {
            get { return ResourceManager.GetString("CrcPageCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Read CRC.
        /// </summary>
        internal static string CrcReadCrc
        {
            get { return ResourceManager.GetString("CrcReadCrc", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start address.
        /// </summary>
        internal static string CrcStartAddress
        {
            get { return ResourceManager.GetString("CrcStartAddress", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Verify CRC.
        /// </summary>
        internal static string CrcVerifyCrc
        {
            get { return ResourceManager.GetString("CrcVerifyCrc", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The CRC of the device does not match the CRC of the file..
        /// </summary>
        internal static string CrcVerifyError
        {
            get { return ResourceManager.GetString("CrcVerifyError", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The CRC of the device matches the CRC of the file..
        /// </summary>
        internal static string CrcVerifySuccessful
        {
            get { return ResourceManager.GetString("CrcVerifySuccessful", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add-on.
        /// </summary>
        internal static string FsdAddOn
        {
            get { return ResourceManager.GetString("FsdAddOn", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Optional add-on appended to the name of the firmware file.
        /// </summary>
        internal static string FsdAddOnToolTip
        {
            get { return ResourceManager.GetString("FsdAddOnToolTip", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware settings.
        /// </summary>
        internal static string FsdCaption
        {
            get { return ResourceManager.GetString("FsdCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Developer version.
        /// </summary>
        internal static string FsdDeveloperVersion
        {
            get { return ResourceManager.GetString("FsdDeveloperVersion", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit platform settings.
        /// </summary>
        internal static string FsdEditPlatformSettings
        {
            get { return ResourceManager.GetString("FsdEditPlatformSettings", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edits the platform settings file of the platform id.
        /// </summary>
        internal static string FsdEditPlatformTooltip
        {
            get { return ResourceManager.GetString("FsdEditPlatformTooltip", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to File name.
        /// </summary>
        internal static string FsdFileName
        {
            get { return ResourceManager.GetString("FsdFileName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Folder.
        /// </summary>
        internal static string FsdFolder
        {
            get { return ResourceManager.GetString("FsdFolder", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the folder of the platform settings.
        /// </summary>
        internal static string FsdFolderSelection
        {
            get { return ResourceManager.GetString("FsdFolderSelection", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the output folder of the firmware file.
        /// </summary>
        internal static string FsdFwfOutputPath
        {
            get { return ResourceManager.GetString("FsdFwfOutputPath", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to General settings.
        /// </summary>
        internal static string FsdGenerelSettings
        {
            get { return ResourceManager.GetString("FsdGenerelSettings", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hex files.
        /// </summary>
        internal static string FsdHexFile
        {
            get { return ResourceManager.GetString("FsdHexFile", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of hex files.
        /// </summary>
        internal static string FsdHexFileCount
        {
            get { return ResourceManager.GetString("FsdHexFileCount", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to hex.
        /// </summary>
        internal static string FsdHexFileExtension
        {
            get { return ResourceManager.GetString("FsdHexFileExtension", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Intel hex files (*.hex)|*.hex|All files (*.*)|*.*.
        /// </summary>
        internal static string FsdHexFileFilter
        {
            get { return ResourceManager.GetString("FsdHexFileFilter", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Information.
        /// </summary>
        internal static string FsdInfo
        {
            get { return ResourceManager.GetString("FsdInfo", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid add-on.
        /// </summary>
        internal static string FsdInvalidAddOn
        {
            get { return ResourceManager.GetString("FsdInvalidAddOn", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid platform id.
        /// </summary>
        internal static string FsdInvalidPlatformId
        {
            get { return ResourceManager.GetString("FsdInvalidPlatformId", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid release.
        /// </summary>
        internal static string FsdInvalidRelease
        {
            get { return ResourceManager.GetString("FsdInvalidRelease", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid version.
        /// </summary>
        internal static string FsdInvalidVersion
        {
            get { return ResourceManager.GetString("FsdInvalidVersion", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message.
        /// </summary>
        internal static string FsdMessage
        {
            get { return ResourceManager.GetString("FsdMessage", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message kind.
        /// </summary>
        internal static string FsdMessageKind
        {
            get { return ResourceManager.GetString("FsdMessageKind", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to No message.
        /// </summary>
        internal static string FsdNoMessage
        {
            get { return ResourceManager.GetString("FsdNoMessage", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Output.
        /// </summary>
        internal static string FsdOutput
        {
            get { return ResourceManager.GetString("FsdOutput", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Platform id.
        /// </summary>
        internal static string FsdPlatformId
        {
            get { return ResourceManager.GetString("FsdPlatformId", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Release.
        /// </summary>
        internal static string FsdRelease
        {
            get { return ResourceManager.GetString("FsdRelease", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        internal static string FsdText
        {
            get { return ResourceManager.GetString("FsdText", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        internal static string FsdTitle
        {
            get { return ResourceManager.GetString("FsdTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        internal static string FsdVersion
        {
            get { return ResourceManager.GetString("FsdVersion", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        internal static string FsdWarning
        {
            get { return ResourceManager.GetString("FsdWarning", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to 0x55 sequence.
        /// </summary>
        internal static string Fud0x55Sequence
        {
            get { return ResourceManager.GetString("Fud0x55Sequence", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Activate.
        /// </summary>
        internal static string FudActivate
        {
            get { return ResourceManager.GetString("FudActivate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Activation successful.
        /// </summary>
        internal static string FudActivationSuccessfulCaption
        {
            get { return ResourceManager.GetString("FudActivationSuccessfulCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The new firmware has been activated..
        /// </summary>
        internal static string FudActivationSuccessfulText
        {
            get { return ResourceManager.GetString("FudActivationSuccessfulText", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bootloader information.
        /// </summary>
        internal static string FudBootloaderInformation
        {
            get { return ResourceManager.GetString("FudBootloaderInformation", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bootloader id: {0} Validation tag: {1} Additional information: {2}.
        /// </summary>
        internal static string FudBootloeaderDetailMask
        {
            get { return ResourceManager.GetString("FudBootloeaderDetailMask", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware update.
        /// </summary>
        internal static string FudCaption
        {
            get { return ResourceManager.GetString("FudCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The firmware update has been completed successfully..
        /// </summary>
        internal static string FudCompleteFwUpdateSuccess
        {
            get { return ResourceManager.GetString("FudCompleteFwUpdateSuccess", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware update successful.
        /// </summary>
        internal static string FudCompleteFwUpdateSuccessCaption
        {
            get { return ResourceManager.GetString("FudCompleteFwUpdateSuccessCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable.
        /// </summary>
        internal static string FudEnable
        {
            get { return ResourceManager.GetString("FudEnable", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expert mode.
        /// </summary>
        internal static string FudExpertMode
        {
            get { return ResourceManager.GetString("FudExpertMode", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Identify.
        /// </summary>
        internal static string FudIdentify
        {
            get { return ResourceManager.GetString("FudIdentify", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignore application platform id.
        /// </summary>
        internal static string FudIgnoreApplicationPlatformId
        {
            get { return ResourceManager.GetString("FudIgnoreApplicationPlatformId", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignore bootloader platform id.
        /// </summary>
        internal static string FudIgnoreBootloaderPlatformId
        {
            get { return ResourceManager.GetString("FudIgnoreBootloaderPlatformId", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignoring the platform id can make the device unusable. Do you want to continue?.
        /// </summary>
        internal static string FudIgnorePlatformIdWarning
        {
            get { return ResourceManager.GetString("FudIgnorePlatformIdWarning", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Load firmware file.
        /// </summary>
        internal static string FudLoad
        {
            get { return ResourceManager.GetString("FudLoad", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Read bootloader information.
        /// </summary>
        internal static string FudReadBootloaderInformation
        {
            get { return ResourceManager.GetString("FudReadBootloaderInformation", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Verify after transmit.
        /// </summary>
        internal static string FudRunVerify
        {
            get { return ResourceManager.GetString("FudRunVerify", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select for transmit.
        /// </summary>
        internal static string FudSelectForTransmit
        {
            get { return ResourceManager.GetString("FudSelectForTransmit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select for verify.
        /// </summary>
        internal static string FudSelectForVerify
        {
            get { return ResourceManager.GetString("FudSelectForVerify", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transmit.
        /// </summary>
        internal static string FudTransmit
        {
            get { return ResourceManager.GetString("FudTransmit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The firmware has been transmitted successfully..
        /// </summary>
        internal static string FudTransmitFwUpdateSuccess
        {
            get { return ResourceManager.GetString("FudTransmitFwUpdateSuccess", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update firmware.
        /// </summary>
        internal static string FudUpdate
        {
            get { return ResourceManager.GetString("FudUpdate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Verify.
        /// </summary>
        internal static string FudVerify
        {
            get { return ResourceManager.GetString("FudVerify", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The firmware in the device matches the firmware file..
        /// </summary>
        internal static string FudVerifySuccessful
        {
            get { return ResourceManager.GetString("FudVerifySuccessful", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Platform settings.
        /// </summary>
        internal static string PsdCaption
        {
            get { return ResourceManager.GetString("PsdCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Common.
        /// </summary>
        internal static string PsdCommon
        {
            get { return ResourceManager.GetString("PsdCommon", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to CRC address.
        /// </summary>
        internal static string PsdCrcAddress
        {
            get { return ResourceManager.GetString("PsdCrcAddress", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to CRC end address (hex).
        /// </summary>
        internal static string PsdCrcEndAddress
        {
            get { return ResourceManager.GetString("PsdCrcEndAddress", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to CRC start address (hex).
        /// </summary>
        internal static string PsdCrcStartAddress
        {
            get { return ResourceManager.GetString("PsdCrcStartAddress", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Empty state (hex).
        /// </summary>
        internal static string PsdEmptyState
        {
            get { return ResourceManager.GetString("PsdEmptyState", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware name.
        /// </summary>
        internal static string PsdFirmwareName
        {
            get { return ResourceManager.GetString("PsdFirmwareName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of hex files.
        /// </summary>
        internal static string PsdHexFileCount
        {
            get { return ResourceManager.GetString("PsdHexFileCount", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hex file {0}.
        /// </summary>
        internal static string PsdHexFileMask
        {
            get { return ResourceManager.GetString("PsdHexFileMask", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid firmware name.
        /// </summary>
        internal static string PsdInvalidFirmwareName
        {
            get { return ResourceManager.GetString("PsdInvalidFirmwareName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Packet size.
        /// </summary>
        internal static string PsdPacketSize
        {
            get { return ResourceManager.GetString("PsdPacketSize", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Platform id.
        /// </summary>
        internal static string PsdPlatformId
        {
            get { return ResourceManager.GetString("PsdPlatformId", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Procedure id.
        /// </summary>
        internal static string PsdProcedureId
        {
            get { return ResourceManager.GetString("PsdProcedureId", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        internal static string PsdSize
        {
            get { return ResourceManager.GetString("PsdSize", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start address (hex).
        /// </summary>
        internal static string PsdStartAddress
        {
            get { return ResourceManager.GetString("PsdStartAddress", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Validation tag (hex).
        /// </summary>
        internal static string PsdValidationTag
        {
            get { return ResourceManager.GetString("PsdValidationTag", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to With CRC check.
        /// </summary>
        internal static string PsdWithCrcCheck
        {
            get { return ResourceManager.GetString("PsdWithCrcCheck", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select segment.
        /// </summary>
        internal static string SsdCaption
        {
            get { return ResourceManager.GetString("SsdCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Segment.
        /// </summary>
        internal static string SsdSegment
        {
            get { return ResourceManager.GetString("SsdSegment", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Segment {0}.
        /// </summary>
        internal static string SsdSegmentMask
        {
            get { return ResourceManager.GetString("SsdSegmentMask", resourceCulture); }
        }
    }
}
