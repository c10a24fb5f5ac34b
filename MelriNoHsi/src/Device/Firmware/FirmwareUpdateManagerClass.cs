/*
 * Drives a firmware update on the device side: it holds the update file and the device's
 * identification and turns them into enable, activation and memory-area selection buffers.
 * ReadIdentificationFromBuffer must run before UpdateIsPosible can pass. The procedure and
 * platform IDs it reads also select the message formats in WriteEnableToBuffer and
 * WriteActivationToBuffer. VerifyData compares a file segment with BinaryDataForVerify, which the
 * caller fills.
 */
namespace MelriNo.Hsi.Device.Firmware
{
    using MelriNo;
    using MelriNo.Firmware;
    using MelriNo.Io;
    using System;
    using System.Security.Principal;

    public class FirmwareUpdateManagerClass
    {
        private BinaryDataClass binaryDataForVerify = new BinaryDataClass();
        private IFirmwareUpdateFileInterface firmwareUpdateFile;
        /// <summary>
        /// Set only by ReadIdentificationFromBuffer, and UpdateIsPosible refuses until then.
        /// </summary>
        private bool identificationRead;

        public FirmwareUpdateManagerClass(IFirmwareUpdateFileInterface firmwareUpdateFile)
        {
            this.firmwareUpdateFile = firmwareUpdateFile;
            this.SelectedSegment = 0;
            this.identificationRead = false;
        }

        /// <summary>
        /// IgnoreBootloaderPlatformId is not set here and stays false.
        /// </summary>
        public FirmwareUpdateManagerClass(IFirmwareUpdateFileInterface firmwareUpdateFile, bool ignorePlatformId)
        {
            this.firmwareUpdateFile = firmwareUpdateFile;
            this.SelectedSegment = 0;
            this.identificationRead = false;
            this.IgnoreApplicationPlatformId = ignorePlatformId;
        }

        /// <summary>
        /// Checks run in order: a file is loaded (non-empty DeviceId), the device has been
        /// identified, then the platform and procedure IDs match. The ID checks are skipped when
        /// the Ignore flag for the chosen mode is set or the device reported platform 0, so a
        /// procedure mismatch then passes too. E.g. device platform 12 against file platform 15
        /// fails with both numbers in the details.
        /// </summary>
        public ResultClass UpdateIsPosible(bool isBootloader)
        {
            ResultClass result = true;
            if (this.firmwareUpdateFile.DeviceId == "")
            {
                result.ErrorMessage = Texts.FwErrNoFileLoaded;
            }
            if (((bool)result) && !this.identificationRead)
            {
                result.ErrorMessage = Texts.FwErrNotIdentified;
            }
            if ((((bool)result) && ((isBootloader && !this.IgnoreBootloaderPlatformId) || (!isBootloader && !this.IgnoreApplicationPlatformId))) && (this.PlatformId != 0))
            {
                if (!this.firmwareUpdateFile.ValidatePlatformId(this.PlatformId, isBootloader))
                {
                    result.ErrorMessage = Texts.FwErrFileNotMatchDevice + "\r\n\r\n" + string.Format(Texts.FwErrDetailsPlatformNotMatch, this.PlatformId, this.firmwareUpdateFile.GetPlatformId(isBootloader));
                }
                else if (this.ProcedureId != this.firmwareUpdateFile.ProcedureId)
                {
                    result.ErrorMessage = Texts.FwErrFileNotMatchDevice + "\r\n\r\n" + string.Format(Texts.FwErrDetailsProcedureIdNotMatch, this.ProcedureId, this.firmwareUpdateFile.ProcedureId);
                }
            }
            return result;
        }

        /// <summary>
        /// memoryAreaNumber is used directly as the segment index into the update file.
        /// </summary>
        public ResultClass VerifyData(ushort memoryAreaNumber)
        {
            ResultClass result = true;
            BinaryDataClass data = this.firmwareUpdateFile.GetData(memoryAreaNumber);
            if (!data.IsContentEqual(this.BinaryDataForVerify))
            {
                result.ErrorMessage = Texts.FwErrVerify;
            }
            return result;
        }

        public void ReadIdentificationFromBuffer(BufferReaderClass reader)
        {
            this.ProcedureId = reader.ReadUInt16();
            this.PlatformId = reader.ReadUInt16();
            this.identificationRead = true;
        }

        /// <summary>
        /// Takes every unread byte as one string, and its first four characters form ValidatonTag,
        /// lowest byte first. E.g. characters 0x01 0x02 0x03 0x04 give 0x04030201. The rest becomes
        /// AdditionalBootloaderInformations, and a string of fewer than four characters throws.
        /// </summary>
        public void ReadBootloaderInformationsFromBuffer(BufferReaderClass reader)
        {
            string str = reader.ReadString(StringStreamingEnum.BufferSizeHexZeroTerminated, reader.UnreadBytes);
            this.ValidatonTag = 0u;
            for (int i = 0; i < 4; i++)
            {
                this.ValidatonTag += (uint)str[i] << (8 * i);
            }
            this.AdditionalBootloaderInformations = str.Substring(4);
        }

        /// <summary>
        /// Procedures 3 and 8 get a fixed-size ASCII "Upd" field followed by the procedure and
        /// platform IDs as UInt16. The others get the text form, e.g. procedure 2 on platform 12
        /// gives "Enable Update 2:12".
        /// </summary>
        public void WriteEnableToBuffer(BufferWriterClass writer)
        {
            if ((this.ProcedureId == 3) || (this.ProcedureId == 8))
            {
                writer.WriteString("Upd", StringStreamingEnum.BufferSizeAscii, 4);
                writer.WriteUInt16(this.ProcedureId);
                writer.WriteUInt16(this.PlatformId);
            }
            else
            {
                string str = string.Format("Enable Update {0}:{1}", this.ProcedureId, this.PlatformId);
                writer.WriteString(str, StringStreamingEnum.BufferSizeHexZeroTerminated, str.Length);
            }
        }

        /// <summary>
        /// For procedures 3 and 8 the text records date, Windows user and machine name as CR LF
        /// separated lines, and the trailing "\0" is part of the string and its length. Other
        /// procedures send "Activate Update".
        /// </summary>
        public void WriteActivationToBuffer(BufferWriterClass writer)
        {
            if ((this.ProcedureId == 3) || (this.ProcedureId == 8))
            {
                WindowsIdentity current = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(current);
                string str = string.Format("TgOkDatum:{0}\r\nUserName:{1}\r\nPcName:{2}\r\n\0", DateTime.Now.Format(), principal.Identity.Name, System.Environment.MachineName);
                writer.WriteString(str, StringStreamingEnum.BufferSizeAscii, str.Length);
            }
            else
            {
                string activation = string.Format("Activate Update", new object[0]);
                writer.WriteString(activation, StringStreamingEnum.BufferSizeHexZeroTerminated, activation.Length);
            }
        }

        /// <summary>
        /// Writes area number, direction and size in this order. Direction goes out as its numeric
        /// value: 0 for Download or Transmit, 1 for Upload or Receive.
        /// </summary>
        public void WriteMemoryAreaSelectionToBuffer(BufferWriterClass writer, ushort memoryAreaNumber, DirectionEnum direction, uint size)
        {
            writer.WriteUInt16(memoryAreaNumber);
            writer.WriteUInt16((ushort)direction);
            writer.WriteUInt32(size);
        }

        /// <summary>
        /// Compares the first four bytes, read as UInt32, with the CRC32 of the tag string; a
        /// missing file throws from the FileStream constructor.
        /// </summary>
        public static bool IsBinaryFile(PathClass file)
        {
            using (System.IO.FileStream stream = new System.IO.FileStream((string)file, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                BufferReaderClass reader = new BufferReaderClass(stream);
                // The file starts with the tag of its root element "MelriNo-Firmware" (FirmwareUpdateClass.WriteToXml).
                return (reader.ReadUInt32() == Crc32Class.CalculateString16("MelriNo-Firmware"));
            }
        }

        public IFirmwareUpdateFileInterface FirmwareUpdateFile
        {
            get
            {
                return this.firmwareUpdateFile;
            }
        }

        /// <summary>
        /// The same instance is returned on every call and is never replaced, so the caller fills
        /// it before calling VerifyData.
        /// </summary>
        public BinaryDataClass BinaryDataForVerify
        {
            get
            {
                return this.binaryDataForVerify;
            }
        }

        public bool IgnoreApplicationPlatformId { get; set; }

        public bool IgnoreBootloaderPlatformId { get; set; }

        public ushort ProcedureId { get; private set; }

        public ushort PlatformId { get; private set; }

        public ushort SelectedSegment { get; set; }

        public uint ValidatonTag { get; private set; }

        public string AdditionalBootloaderInformations { get; private set; }

        public enum DirectionEnum
        {
            Download,
            Upload,

            // The device's view used by the firmware update dialog: it receives the upload
            // ("Select for transmit") and transmits the download ("Select for verify").
            Receive = Upload,
            Transmit = Download
        }
    }
}
