using MelriNo.Io;
using System;
using System.Collections.Generic;
using System.IO;

namespace MelriNo.Firmware
{
    /// <summary>
    /// firmware update file
    /// </summary>
    public class FirmwareUpdateClass : IFirmwareUpdateFileInterface
    {
        private IList<LanguageClass> languages = new List<LanguageClass>();
        private IList<SegmentClass> segments = new List<SegmentClass>();

        // class which contains the firmware parameters (i.e. name, version, release) 
        private FirmwareSettingsClass firmwareSettings;

        // class which contains the platform specific informations
        private PlatformSettingsClass platformSettings;

        //data structure version number
        private const int Version = 8;

        /// <summary>
        /// device id (firmware name padded with spaces to 8 characters, followed by version and release)
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// application platform id
        /// </summary>
        public UInt16 ApplicationPlatformId { get; set; }

        /// <summary>
        /// bootloader platform id
        /// </summary>
        public UInt16 BootloaderPlatformId { get; set; }

        /// <summary>
        /// get platform identifier according to the bootloader flag
        /// </summary>
        /// <param name="isBootloader">indicating if platform id is needed for bootloader or not</param>
        public UInt16 GetPlatformId(bool isBootloader)
        {
            //for bootloader
            if (isBootloader)
            {
                return BootloaderPlatformId;
            }

            //for application
            else
            {
                return ApplicationPlatformId;
            }
        }

        /// <summary>
        /// procedure id
        /// </summary>
        public UInt16 ProcedureId
        {
            // Both of these read the shared platform settings singleton, so they show whatever was
            // loaded last, which may not be this file.
            get { return (UInt16)platformSettings.ProcedureId; }
        }

        /// <summary>
        ///  packet size
        /// </summary>
        public int PacketSize
        {
            get { return (int)platformSettings.PacketSize; }
        }

        /// <summary>
        /// get language count
        /// </summary>
        public int LanguageCount
        {
            get { return languages.Count; }
        }

        /// <summary>
        /// get language
        /// </summary>
        public LanguageClass GetLanguage(int index)
        {
            return languages[index];
        }

        /// <summary>
        /// get language by isoCode
        /// </summary>
        public LanguageClass GetLanguage(string isoCode)
        {
            foreach (var language in languages)
            {
                if (language.IsoCode == isoCode)
                {
                    return language;
                }
            }
            return null;
        }

        /// <summary>
        /// add language
        /// </summary>
        public void AddLanguage(LanguageClass language)
        {
            languages.Add(language);
        }

        /// <summary>
        /// add segment
        /// </summary>
        public void AddSegment(SegmentClass segment)
        {
            segments.Add(segment);
        }

        /// <summary>
        /// get segment count
        /// </summary>
        public int SegmentCount
        {
            get { return segments.Count; }
        }

        /// <summary>
        /// get segment
        /// </summary>
        /// <param name="index">index of segment</param>
        /// <returns>segment</returns>
        public SegmentClass GetSegment(int index)
        {
            // This index check is the same as the one in GetData.
            if ((index >= SegmentCount) || (index < 0))
            {
                throw new IndexOutOfRangeException("index out of range");
            }
            return segments[index];
        }

        /// <summary>
        /// create update file from configuration
        /// </summary>
        /// <param name="firmwareSettings">firmware settings</param>
        /// <param name="bootloaderPlatformId">bootloader platform id</param>
        /// <returns>action result</returns>
        public ResultClass LoadFromConfiguration(FirmwareSettingsClass firmwareSettings, UInt16 bootloaderPlatformId)
        {
            PathClass platformSettingsDirectory = new PathClass(DirectoryConstants.LocalXmlPath);
            return LoadFromConfiguration(firmwareSettings, platformSettingsDirectory, bootloaderPlatformId);
        }

        /// <summary>
        /// create update file from configuration
        /// </summary>
        /// <param name="firmwareSettings">firmware settings</param>
        /// <param name="platformSettingsDirectory">directory of the platform settings files</param>
        /// <param name="bootloaderPlatformId">bootloader platform id</param>
        /// <returns>action result</returns>
        public ResultClass LoadFromConfiguration(FirmwareSettingsClass firmwareSettings, PathClass platformSettingsDirectory, UInt16 bootloaderPlatformId)
        {
            this.firmwareSettings = firmwareSettings;
            this.platformSettings = PlatformSettingsClass.GetInstance();

            // The platform file is chosen by the bootloader id, for example id 12 gives
            // "Platform-12.xml" in that directory.
            PathClass platformSettingsFilePath = platformSettingsDirectory.ReplaceFileName(string.Format("Platform-{0}.xml", bootloaderPlatformId));
            bool isNotFound = true;
            
            if (FileUtilities.Exists(platformSettingsFilePath) == true)
            {
                isNotFound = false;
                // This loads into the shared singleton, so any other user of PlatformSettingsClass
                // sees the new values too.
                ResultClass result = this.platformSettings.LoadFromFile(platformSettingsFilePath);
                if (!result)
                {
                    return new ResultClass(Texts.FwuErrorLoadingPlatformSettings, result.ErrorMessage);
                }
            }
            //not found
            if (isNotFound) 
            {
                return new ResultClass(string.Format(Texts.FwuErrorPlatformSettingsNotFound, bootloaderPlatformId));
            }
            return CreateFromConfiguration();
        }

        /// <summary>
        /// get data of segment
        /// </summary>
        /// <param name="index">index of segment</param>
        /// <returns>binary data</returns>
        public BinaryDataClass GetData(int index)
        {
            if ((index >= SegmentCount) || (index < 0))
            {
                throw new IndexOutOfRangeException("index out of range");
            }
            return segments[index].Data;
        }

        /// <summary>
        /// get device id from firmware settings
        /// </summary>
        /// <returns>device identifier</returns>
        public string GetDeviceId()
        {
            // A name shorter than 8 characters is padded to 8. A longer name is kept whole and not
            // cut, so the id then grows past the usual width.
            int count = firmwareSettings.FirmwareName.Length;
            string deviceId = firmwareSettings.FirmwareName;
            for(int index = count; index < 8; index++)
            {
                deviceId += " ";
            }
            if (firmwareSettings.IsDeveloper)
            {
                // For example, version 3 and release 7 give "P03*07" for a developer build and
                // "V03.07" otherwise. Values of 100 or more simply get wider.
                deviceId += string.Format("P{0:d02}*{1:d02}", firmwareSettings.FirmwareVersion, firmwareSettings.FirmwareRelease);
            }
            else
            {
                deviceId += string.Format("V{0:d02}.{1:d02}", firmwareSettings.FirmwareVersion, firmwareSettings.FirmwareRelease);
            }
            return deviceId;
        }

        /// <summary>
        /// create update file from configuration
        /// </summary>
        /// <returns>action as result</returns>
        private ResultClass CreateFromConfiguration()
        {
            ResultClass result = true;
            // The segment counts must match, because each hex path index is paired with the
            // platform's address range at the same index.
            if (platformSettings.SegmentCount != firmwareSettings.SegmentCount)
            {
                result.ErrorMessage = Texts.FwuErrorConfigurationsNotMatch;
                return result;
            }
            DeviceId = this.GetDeviceId();
            BootloaderPlatformId = (UInt16)platformSettings.BootloaderPlatformId;
            ApplicationPlatformId = firmwareSettings.ApplicationPlatformId;

            languages.Clear();
            segments.Clear();
            for(int index = 0; index < firmwareSettings.LanguageCount; index++)
            {
                AddLanguage(firmwareSettings.GetLanguage(index));
            }

            for (int index = 0; index < firmwareSettings.SegmentCount; index++)
            {
                //load from hex file
                PathClass filePath = firmwareSettings.GetSegmentHexFilePath(index);
                uint firstAddress = platformSettings.GetStartAddress(index);
                uint lastAddress = platformSettings.GetEndAddress(index);
                uint emptyState = platformSettings.GetEmptyState(index);
                // Both address bounds are inclusive. For example, 0x1000 to 0x1FFF gives a length
                // of 4096. If the end address is below the start, the unsigned difference wraps
                // around.
                int length = (int)(lastAddress - firstAddress) + 1;
                BinaryDataClass data = new BinaryDataClass();
                // The empty-state value is cut to one byte, and it fills the parts of the range
                // the hex file does not cover.
                result = data.LoadFromIntelHex(filePath, firstAddress, length, (byte)emptyState);
                if (!result)
                {
                    return result;
                }
                SegmentClass segment;
                // Checksum verification runs only on segments that have a CRC type. On the first
                // failure the method returns straight away, so the segments added so far stay in
                // the list.
                if (platformSettings.GetCrcType(index) != CrcTypeEnum.None)
                {
                    segment = new SegmentClass(firstAddress, lastAddress, data,
                        platformSettings.GetCrcType(index), platformSettings.GetCrcValue(index),
                        platformSettings.GetCrcAddress(index),
                        platformSettings.GetCrcStartAddress(index), platformSettings.GetCrcEndAddress(index),
                        platformSettings.GetEmptyState(index));
                    ResultClass crcResult = segment.VerifyCrc();
                    if (!crcResult)
                    {
                        return crcResult;
                    }
                }
                else // no crc is given
                {
                    segment = new SegmentClass(firstAddress, lastAddress, data, emptyState);
                }
                AddSegment(segment);
            }
            return result;
        }

        /// <summary>
        /// save to firmware file in the output path of the firmware settings
        /// </summary>
        /// <returns>action result</returns>
        public ResultClass SaveToFile()
        {
            ResultClass result = true;
            if ((firmwareSettings == null) || (platformSettings == null))
            {
                result.ErrorMessage = Texts.FwuErrorFwOrPfSettingsNotAvailable;
                return result;
            }
            // The output folder comes from the settings, and the file name is built from the name,
            // version and release.
            var filePath = new PathClass(firmwareSettings.OutputPath).ReplaceFileName(this.GetFirmwareFileName());
            result = XmlWriterClass.SaveToBinaryFile(filePath, WriteToXml);

            return result;
        }
        /// <summary>
        /// Determines the filename to be used for Firmware output.
        /// </summary>
        /// <returns>file name</returns>
        private string GetFirmwareFileName()
        {
            string firmwareFileName;

            if (firmwareSettings.IsDeveloper)
            {
                firmwareFileName = string.Format("{0}_P{1:d02}_R{2:d02}",
                                                 firmwareSettings.FirmwareName,
                                                 firmwareSettings.FirmwareVersion,
                                                 firmwareSettings.FirmwareRelease);


                if (firmwareSettings.SvnRevision != 0)
                {
                    // The revision suffix is added only for developer builds, and only when it is
                    // not zero. For example, "Fw_P03_R07-1234.hefwf".
                    firmwareFileName = string.Format("{0}-{1}",firmwareFileName, firmwareSettings.SvnRevision);
                }

            }
            else
            {
                firmwareFileName = string.Format("{0}_V{1:d02}_R{2:d02}",
                                                 firmwareSettings.FirmwareName,
                                                 firmwareSettings.FirmwareVersion,
                                                 firmwareSettings.FirmwareRelease);
            }
            firmwareFileName = string.Format("{0}.{1}", firmwareFileName, "hefwf");
            return firmwareFileName;
        }

        /// <summary>
        /// save to firmware file
        /// </summary>
        /// <param name="filePath">file path of firmware file</param>
        /// <returns>action result</returns>
        public ResultClass SaveToFile(PathClass filePath)
        {
            return XmlWriterClass.SaveToBinaryFile(filePath, WriteToXml);
        }

        /// <summary>
        /// load from firmware file
        /// </summary>
        /// <param name="filePath">file path of firmware file</param>
        /// <returns>action result</returns>
        public ResultClass LoadFromFile(PathClass filePath)
        {
            return XmlReaderClass.LoadFromBinaryFile(filePath, ReadFromXml);
        }

        /// <summary>
        /// load firmware from stream
        /// </summary>
        /// <param name="stream">stream to be read</param>
        ///<returns>action result</returns>
        public ResultClass LoadFromFile(Stream stream)
        {
            return XmlReaderClass.LoadFromBinaryStream(stream, ReadFromXml);
        }

        /// <summary>
        /// write firmware to xml
        /// </summary>
        /// <param name="writer">xml writer</param>
        private void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("MelriNo-Firmware", true);
            writer.WriteInt32Attribute("Version", Version);

            // Write component revision
            writer.WriteStringAttribute("DeviceId", DeviceId);
            // These values come from the settings and platform singletons, not from this object,
            // so both must be loaded before writing.
            writer.WriteUInt32Attribute("SvnRevision", firmwareSettings.SvnRevision);
            writer.WriteUInt32Attribute("ApplicationPlatformId", ApplicationPlatformId);
            writer.WriteUInt32Attribute("BootloaderPlatformId", BootloaderPlatformId);
            writer.WriteUInt32Attribute("ProcedureId", platformSettings.ProcedureId);
            writer.WriteUInt32Attribute("PacketSize", platformSettings.PacketSize);
            writer.WriteUInt32Attribute("ValidationTag", platformSettings.ValidationTag);


            // Write languages
            writer.WriteStartElement("Languages");
            writer.WriteInt32Attribute("Count", languages.Count);
            for (int index = 0; index < languages.Count; index++)
            {
                languages[index].WriteToXml(writer);
            }
            writer.WriteEndElement(); // Languages

            // Write segments
            writer.WriteStartElement("Segments");
            writer.WriteInt32Attribute("Count", segments.Count);
            for (int index = 0; index < segments.Count; index++)
            {
                segments[index].WriteToXml(writer);
            }
            writer.WriteEndElement(); // Segments

            writer.WriteEndElement(true);  // MelriNo-Firmware
        }

        /// <summary>
        /// read firmware from xml
        /// </summary>
        /// <param name="reader">xml reader</param>
        private void ReadFromXml(XmlReaderClass reader)
        {
            reader.ReadStartElement("MelriNo-Firmware", true);
            // This local variable hides the class constant, so the comparison below has to name
            // the constant through the class.
            int Version = reader.ReadInt32Attribute("Version");
            if (Version != FirmwareUpdateClass.Version)
            {
                string errorMessage = string.Format(Texts.FwuErrorFormatVersion, Version);
                throw new UserException(errorMessage);
            }

            // A loaded file puts its values into the shared singletons, replacing any settings
            // already there.
            firmwareSettings = FirmwareSettingsClass.GetInstance();
            platformSettings = PlatformSettingsClass.GetInstance();

            DeviceId = reader.ReadStringAttribute("DeviceId");
            firmwareSettings.SvnRevision = reader.ReadUInt32Attribute("SvnRevision");
            ApplicationPlatformId = (UInt16)reader.ReadUInt32Attribute("ApplicationPlatformId");
            BootloaderPlatformId = (UInt16)reader.ReadUInt32Attribute("BootloaderPlatformId");
            // Procedure id, packet size and validation tag are stored only in the platform
            // singleton, so ProcedureId and PacketSize reflect this file afterwards.
            platformSettings.ProcedureId = reader.ReadUInt32Attribute("ProcedureId");
            platformSettings.PacketSize = reader.ReadUInt32Attribute("PacketSize");
            platformSettings.ValidationTag = reader.ReadUInt32Attribute("ValidationTag");

            // Read languages
            languages.Clear();
            reader.ReadStartElement("Languages");
            int count = reader.ReadInt32Attribute("Count");
            for (int index = 0; index < count; index++)
            {
                languages.Add(LanguageClass.CreateFromXml(reader));
            }
            reader.ReadEndElement(); // Languages

            // Read segments
            segments.Clear();
            reader.ReadStartElement("Segments");
            count = reader.ReadInt32Attribute("Count");
            for (int index = 0; index < count; index++)
            {
                segments.Add(SegmentClass.CreateFromXml(reader));
            }
            reader.ReadEndElement(); // Segments

            reader.ReadEndElement(true); // MelriNo-Firmware
        }

        /// <summary>
        /// validate firmware
        /// </summary>
        /// <param name="platformId">platform id</param>
        /// <param name="isBootloader">is bootloader flag</param>
        public bool ValidatePlatformId(UInt16 platformId, bool isBootloader)
        {
            if (isBootloader)
            {
                // Only the id for the selected role is compared; the other id is ignored.
                return platformId == BootloaderPlatformId;
            }
            else
            {
                return platformId == ApplicationPlatformId;
            }
        }
    }
}
