/*
 * Builds and reads firmware update packages as an XML document with a description, a message and
 * Base64 data segments, sealed by an MD5 digest over the written strings. LoadFromConfiguration
 * loads platform settings from a Platform-{id}.xml file. CreateFromConfiguration then reads each
 * configured hex or binary image into a BinaryDataClass segment, checking embedded CRCs, and
 * SaveToFile writes the package through WriteToXml. LoadFromFile goes the other way: it skips any
 * bytes before the first '<' and lets ReadFromXml refill the same fields. Every load begins with
 * Clear, so fields never mix values from two sources.
 */
namespace MelriNo.Hsi.Device.Firmware
{
    using MelriNo;
    using MelriNo.Firmware;
    using MelriNo.Hsi.Device;
    using MelriNo.Io;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// DeviceId is "" after Clear and is set early in both load paths, so a non-empty value does
    /// not prove that the load finished.
    /// </summary>
    public class FirmwareUpdateFileClass : IFirmwareUpdateFileInterface
    {
        /// <summary>
        /// One entry per segment, in the order the hex files or Data elements were read; entry i
        /// belongs with crc[i] and platform segment i.
        /// </summary>
        private List<BinaryDataClass> binaryDataList = new List<BinaryDataClass>();
        private DateTime date;
        private string deviceId;
        /// <summary>
        /// Byte handed to LoadFromIntelHex together with each address window: 0xff for procedure 2,
        /// taken from the platform for procedure 3 and above, and 0 after Clear.
        /// </summary>
        private byte emptyState;
        private FirmwareSettingsClass firmwareSettings;
        private MessageKindEnum messageKind;
        private string messageText;
        private string messageTitle;
        private int packetSize;
        private PlatformSettingsClass platformSettings;
        private ushort procedureId;
        private ushort applicationPlatformId;
        /// <summary>
        /// Stored CRC per segment, 0 where the platform asks for no CRC check; it stays null after
        /// LoadFromFile, so GetCrc then returns 0.
        /// </summary>
        private ushort[] crc;
        private uint validationTag;

        public FirmwareUpdateFileClass()
        {
            Clear();
        }

        public int SegmentCount
        {
            get
            {
                return this.binaryDataList.Count;
            }
        }

        /// <summary>
        /// Expects firmwareSettings and platformSettings to be set, which both
        /// LoadFromConfiguration overloads do before calling. Procedures 2 to 5 and 8 read one
        /// Intel hex file per configured segment, and procedure 1 reads a single raw binary. Any
        /// other ID yields a not-supported error.
        /// </summary>
        private ResultClass CreateFromConfiguration()
        {
            ResultClass result = true;
            // The firmware must name exactly as many hex files as the platform defines segments;
            // on a mismatch Clear drops both settings, so SaveToFile later reports the file as not
            // loaded.
            if (this.platformSettings.HexFileCount != this.firmwareSettings.HexFileCount)
            {
                result.ErrorMessage = Texts.FirmwareUpdateFileConfigurationNotFit;
                this.Clear();
            }
            else
            {
                this.deviceId = this.GetDeviceId();
                this.date = DateTime.Now;
                this.procedureId = this.platformSettings.ProcedureId;
                this.applicationPlatformId = (ushort)this.platformSettings.PlatformId;
                this.messageKind = this.firmwareSettings.MessageKind;
                this.messageTitle = this.firmwareSettings.MessageTitle;
                this.messageText = this.firmwareSettings.MessageText;
                // Only the CR LF pair is rejected, so a lone "\n" passes. Clear runs before the
                // error is set, which also drops both settings.
                if (this.messageText.Contains("\r\n"))
                {
                    this.Clear();
                    result.ErrorMessage = Texts.FirmwareUpdateFileMessageLineBreakNotAllowed;
                    return result;
                }
                // E.g. procedure 4 takes this branch with the platform's validation tag, fill byte
                // and packet size, procedure 2 takes it with fill byte 0xff, and procedure 6 or 7
                // falls through to the not-supported error.
                if (((this.procedureId >= 2) && (this.procedureId <= 5)) || (this.procedureId == 8))
                {
                    if (this.procedureId >= 3)
                    {
                        this.validationTag = this.platformSettings.ValidationTag;
                        this.emptyState = this.platformSettings.EmptyState;
                        this.packetSize = this.platformSettings.PacketSize;
                    }
                    else
                    {
                        this.emptyState = 0xff;
                    }
                    int hexFileCount = this.firmwareSettings.HexFileCount;
                    this.crc = new ushort[hexFileCount];
                    for (int index = 0; index < hexFileCount; index++)
                    {
                        BinaryDataClass data;
                        PathClass path = this.firmwareSettings.GetHexFile(index);
                        uint startAddress = this.platformSettings.GetStartAddress(index);
                        int size = this.platformSettings.GetSize(index);
                        data = new BinaryDataClass();
                        // Loads the image for the window that starts at startAddress and spans
                        // size bytes; a failed load is returned unchanged with the loader's own
                        // error text.
                        result = data.LoadFromIntelHex(path, startAddress, size, this.emptyState);
                        if (!result)
                        {
                            return result;
                        }
                        this.crc[index] = 0;
                        if (this.platformSettings.GetWithCrcCheck(index))
                        {
                            // The CRC stored in the image at the CRC address must equal the CRC
                            // computed over the platform's start-to-end range. E.g. stored 0x1A2B
                            // against computed 0x1A2C stops the load, with both values in the
                            // details as four hex digits.
                            this.crc[index] = data.GetCrc16(this.platformSettings.GetCrcAddress(index));
                            ushort checkCrc = data.CalcCrc16(this.platformSettings.GetCrcStartAddress(index), this.platformSettings.GetCrcEndAddress(index));
                            if (this.crc[index] != checkCrc)
                            {
                                result.ErrorMessage = Texts.FirmwareUpdateFileCrcError;
                                result.Details = string.Format(Texts.FirmwareUpdateFileCrc + ": {0:X04}   " + Texts.FirmwareUpdateFileCrcError + ": {1:X04}", this.crc[index], checkCrc);
                                return result;
                            }
                        }
                        this.binaryDataList.Add(data);
                    }
                    return result;
                }
                // Procedure 1 uses only the first configured file and its start address, read as
                // raw binary with no size, fill byte or CRC check.
                if (this.procedureId == 1)
                {
                    BinaryDataClass binaryData;
                    PathClass filePath = this.firmwareSettings.GetHexFile(0);
                    uint address = this.platformSettings.GetStartAddress(0);
                    binaryData = new BinaryDataClass();
                    result = binaryData.LoadFromBin(filePath, address);
                    if (!result)
                    {
                        return result;
                    }
                    this.binaryDataList.Add(binaryData);
                    return result;
                }
                result.ErrorMessage = string.Format(Texts.FirmwareUpdateFileProcedureIdNotSupported, this.procedureId);
            }
            return result;
        }

        /// <summary>
        /// Resets every field to its empty value. The "" in deviceId is what
        /// FirmwareUpdateManagerClass.UpdateIsPosible takes as no file loaded, and a null
        /// platformSettings makes GetHasCrc report false.
        /// </summary>
        private void Clear()
        {
            this.platformSettings = null;
            this.firmwareSettings = null;
            this.deviceId = "";
            this.date = DateTime.MinValue;
            this.procedureId = 0;
            this.applicationPlatformId = 0;
            this.validationTag = 0;
            this.emptyState = 0;
            this.packetSize = 0;
            this.messageKind = MessageKindEnum.None;
            this.messageTitle = "";
            this.messageText = "";
            this.crc = null;
            this.binaryDataList.Clear();
        }

        /// <summary>
        /// Pads FirmwareName with spaces to at least 8 characters and keeps longer names whole,
        /// then appends version and release as two digits each. E.g. name "ABC", version 1, release
        /// 2 gives "ABC     V01.02", or "ABC     P01*02" for a developer build.
        /// </summary>
        private string GetDeviceId()
        {
            int length = this.firmwareSettings.FirmwareName.Length;
            string str = this.firmwareSettings.FirmwareName;
            for (int i = length; i < 8; i++)
            {
                str = str + " ";
            }
            if (this.firmwareSettings.IsDeveloper)
            {
                return (str + string.Format("P{0:d02}*{1:d02}", this.firmwareSettings.Version, this.firmwareSettings.Release));
            }
            return (str + string.Format("V{0:d02}.{1:d02}", this.firmwareSettings.Version, this.firmwareSettings.Release));
        }

        /// <summary>
        /// Name for the saved package, e.g. "ABC_V01_R02.hefwf". A developer build uses P instead
        /// of V and appends a non-blank AddOn after a hyphen, untrimmed, e.g.
        /// "ABC_P01_R02-test.hefwf"; other builds ignore AddOn.
        /// </summary>
        private string GetFirmwareFileName()
        {
            string str;
            if (this.firmwareSettings.IsDeveloper)
            {
                str = string.Format("{0}_P{1:d02}_R{2:d02}", this.firmwareSettings.FirmwareName, this.firmwareSettings.Version, this.firmwareSettings.Release);
                if (this.firmwareSettings.AddOn.Trim() != "")
                {
                    str = string.Format("{0}-{1}", str, this.firmwareSettings.AddOn);
                }
            }
            else
            {
                str = string.Format("{0}_V{1:d02}_R{2:d02}", this.firmwareSettings.FirmwareName, this.firmwareSettings.Version, this.firmwareSettings.Release);
            }
            return string.Format("{0}.{1}", str, "hefwf");
        }

        /// <summary>
        /// The read-only wrapper shows the live list, so a later load shows through a list obtained
        /// earlier.
        /// </summary>
        public IList<BinaryDataClass> GetBinaryDataList()
        {
            return this.binaryDataList.AsReadOnly();
        }

        /// <summary>
        /// Indexing the read-only wrapper throws ArgumentOutOfRangeException for a bad index,
        /// whereas GetHasCrc and GetCrc throw IndexOutOfRangeException.
        /// </summary>
        public BinaryDataClass GetData(int index)
        {
            return this.binaryDataList.AsReadOnly()[index];
        }

        public int GetBinaryDataCount()
        {
            return this.binaryDataList.Count;
        }

        /// <summary>
        /// After LoadFromFile platformSettings is null, so every valid index reports false.
        /// </summary>
        public bool GetHasCrc(int index)
        {
            if ((index >= 0) && (index < this.binaryDataList.Count))
            {
                return (this.platformSettings != null) && this.platformSettings.GetWithCrcCheck(index);
            }
            throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
        }

        public ushort GetCrc(int index)
        {
            if ((index >= 0) && (index < this.binaryDataList.Count))
            {
                // Returns 0 where no CRC was recorded, which includes every segment after
                // LoadFromFile.
                return ((this.crc != null) && (index < this.crc.Length)) ? this.crc[index] : (ushort)0;
            }
            throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
        }

        /// <summary>
        /// Returns the same stored value whatever isBootloader is.
        /// </summary>
        public ushort GetPlatformId(bool isBootloader)
        {
            return this.applicationPlatformId;
        }

        /// <summary>
        /// Looks for Platform-{PlatformId}.xml under the fixed network path, e.g. PlatformId 12
        /// gives "Platform-12.xml". A missing file gives a not-found result, and a failed load
        /// wraps the loader's error text. Only a loaded platform goes on to
        /// CreateFromConfiguration.
        /// </summary>
        public ResultClass LoadFromConfiguration(FirmwareSettingsClass firmwareSettings)
        {
            this.Clear();
            this.firmwareSettings = firmwareSettings;
            // The settings object from GetInstance is cleared before anything is read into it.
            this.platformSettings = PlatformSettingsClass.GetInstance();
            this.platformSettings.Clear();
            ResultClass result = true;
            PathClass filePath = (PathClass)string.Format(FirmwareUpdateDefinitions.PlatformFileNetworkPath + "Platform-{0}.xml", firmwareSettings.PlatformId);
            bool platformMissing = true;
            if (FileUtilities.Exists(filePath))
            {
                platformMissing = false;
                result = this.platformSettings.LoadFromFile(filePath);
                if (!result)
                {
                    return new ResultClass(Texts.FirmwareUpdateFileCanNotLoadPlatform, result.ErrorMessage);
                }
            }
            if (platformMissing)
            {
                return new ResultClass(string.Format(Texts.FirmwareUpdateFilePlatformSettingsNotFound, firmwareSettings.PlatformId));
            }
            return this.CreateFromConfiguration();
        }

        /// <summary>
        /// Takes the platform file from the given path, with its file name replaced by
        /// Platform-{PlatformId}.xml. Existence is not checked first, so LoadFromFile's result
        /// decides, and a null or empty path gives the not-found result.
        /// </summary>
        public ResultClass LoadFromConfiguration(FirmwareSettingsClass firmwareSettings, PathClass platformSettingsDirectory)
        {
            this.Clear();
            this.firmwareSettings = firmwareSettings;
            this.platformSettings = PlatformSettingsClass.GetInstance();
            this.platformSettings.Clear();
            ResultClass result = true;
            bool platformMissing = true;
            if (!PathClass.IsNullOrEmpty(platformSettingsDirectory))
            {
                platformMissing = false;
                PathClass filePath = platformSettingsDirectory.ReplaceFileName(string.Format("Platform-{0}.xml", firmwareSettings.PlatformId));
                result = this.platformSettings.LoadFromFile(filePath);
                if (!result)
                {
                    return new ResultClass(Texts.FirmwareUpdateFileCanNotLoadPlatform, result.ErrorMessage);
                }
            }
            if (platformMissing)
            {
                return new ResultClass(string.Format(Texts.FirmwareUpdateFilePlatformSettingsNotFound, firmwareSettings.PlatformId));
            }
            return this.CreateFromConfiguration();
        }

        public ResultClass LoadFromFile(System.IO.Stream stream)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the whole file into memory and decodes it with Encoding.Default only to find the
        /// first '&lt;'. It then parses the bytes from that position on with ReadFromXml. A file
        /// without any '&lt;', such as an empty one, yields an invalid-format result.
        /// </summary>
        public ResultClass LoadFromFile(PathClass filePath)
        {
            this.Clear();

            var length = new FileInfo((string)filePath).Length;

            MemoryStream memoryStream = new MemoryStream((int)length);
            FileUtilities.ReadMemoryStream(filePath, out memoryStream);

            StreamReader reader = new StreamReader(memoryStream, Encoding.Default);

            // Find XML-content start
            string completeContent = reader.ReadToEnd();
            int xmlStartPos = completeContent.IndexOf("<", 0);
            if (xmlStartPos < 0)
            {
                return new ResultClass(Texts.FirmwareUpdateFileInvalidFormat);
            }

            memoryStream.Seek(xmlStartPos, SeekOrigin.Begin);

            // Everything before the XML start is dropped; e.g. a 1000-byte file whose '<' is at
            // position 16 gives a 984-byte buffer.
            int contentLength = (int)length - xmlStartPos;
            var buffer = new byte[contentLength];

            memoryStream.Seek(xmlStartPos, SeekOrigin.Begin);
            memoryStream.Read(buffer, 0, contentLength);
            // The trimmed copy is what the XML reader sees, so the reader starts right at the root
            // element.
            memoryStream = new MemoryStream(buffer, 0, contentLength);

            CommonXmlReaderClass xmlReader = new CommonXmlReaderClass();
            return xmlReader.LoadFromStream(memoryStream, new CommonXmlReadDelegate(this.ReadFromXml), Encoding.Default);
        }

        /// <summary>
        /// Must read the attributes in exactly the order WriteToXml hashes them, since the MD5 is
        /// fed the raw attribute strings one by one. PacketSize, ValidationTag and EmptyState are
        /// read and hashed only for procedure 3 and above, as on the writing side.
        /// </summary>
        private void ReadFromXml(CommonXmlReaderClass reader)
        {
            bool emptyElement;
            reader.ReadStartElement("HeFirmwareFile");
            string content = "";
            Md5Class digest = new Md5Class();
            emptyElement = reader.ReadStartElement("Description");
            digest.Reset();
            this.deviceId = reader.ReadStringAttribute("Firmware", "");
            digest.UpdateString8(this.deviceId);
            content = reader.ReadStringAttribute("Date", "");
            digest.UpdateString8(content);
            // The raw string is hashed before conversion, so the digest does not depend on how the
            // date parses.
            this.date = Convert.ToDateTime(content);
            content = reader.ReadStringAttribute("Procedure", "");
            digest.UpdateString8(content);
            this.procedureId = ushort.Parse(content);
            content = reader.ReadStringAttribute("Platform", "");
            digest.UpdateString8(content);
            this.applicationPlatformId = ushort.Parse(content);
            if (this.procedureId >= 3)
            {
                content = reader.ReadStringAttribute("PacketSize", "");
                digest.UpdateString8(content);
                this.packetSize = int.Parse(content);
                content = reader.ReadStringAttribute("ValidationTag", "");
                digest.UpdateString8(content);
                this.validationTag = StringToUInt(content);
                content = reader.ReadStringAttribute("EmptyState", "");
                digest.UpdateString8(content);
                this.emptyState = (byte)StringToUInt(content);
            }
            if (!emptyElement)
            {
                reader.ReadEndElement();
            }
            emptyElement = reader.ReadStartElement("Message");
            content = reader.ReadStringAttribute("Kind", "");
            digest.UpdateString8(content);
            this.messageKind = (MessageKindEnum)int.Parse(content);
            this.messageTitle = reader.ReadStringAttribute("Title", "");
            digest.UpdateString8(this.messageTitle);
            this.messageText = reader.ReadStringAttribute("Text", "");
            digest.UpdateString8(this.messageText);
            if (!emptyElement)
            {
                reader.ReadEndElement();
            }
            // Reads Data elements in file order until the Digest element. Segment only has to be
            // present, because its value does not place the data, and any other element name stops
            // the read with UserException.
            while (true)
            {
                BinaryDataClass data;
                string elementName = reader.ReadElement();
                if (elementName == "Data")
                {
                    int segment = reader.ReadIntAttribute("Segment", -1);
                    if (segment == -1)
                    {
                        throw new UserException(Texts.FirmwareUpdateFileInvalidFormat);
                    }
                    content = reader.ReadStringContent();
                    digest.UpdateString8(content);
                    data = new BinaryDataClass();
                    data.FromBase64(content);
                    this.binaryDataList.Add(data);
                }
                else
                {
                    if (elementName == @"\Data")
                    {
                        continue;
                    }
                    if (elementName == "Digest")
                    {
                        break;
                    }
                    throw new UserException(Texts.FirmwareUpdateFileInvalidFormat);
                }
            }
            // The digest text in the file must equal the MD5 of every hashed string, otherwise the
            // package is rejected with the invalid-CRC text.
            digest.Final();
            content = reader.ReadStringContent();
            if (content != digest.CodedValue)
            {
                throw new UserException(Texts.FirmwareUpdateFileInvalidCrc);
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Needs both settings and at least HexFileCount segments, which only
        /// CreateFromConfiguration provides. A package read by LoadFromFile has no settings and so
        /// cannot be saved again.
        /// </summary>
        public ResultClass SaveToFile()
        {
            ResultClass result = true;
            if ((this.firmwareSettings == null) || (this.platformSettings == null) || (this.binaryDataList.Count < this.platformSettings.HexFileCount))
            {
                result.ErrorMessage = Texts.FirmwareUpdateFileNotLoaded;
                return result;
            }
            // The package is written to OutputPath with its file-name part replaced by
            // GetFirmwareFileName.
            PathClass filePath = new PathClass((string)this.firmwareSettings.OutputPath);
            filePath = filePath.ReplaceFileName(this.GetFirmwareFileName());
            return XmlWriterClass.SaveToTextFile(filePath, new XmlWriteDelegate(this.WriteToXml), Encoding.Default);
        }

        /// <summary>
        /// Accepts a "0x" or "$" prefix as hex and anything else as decimal. "$1F" becomes "1F"
        /// parsed as hex, "0x1F" keeps its prefix for ParseUInt32, and "31" parses as decimal;
        /// WriteToXml writes these values in decimal.
        /// </summary>
        private static uint StringToUInt(string value)
        {
            bool isHex;
            if (value.StartsWith("0x"))
            {
                isHex = true;
            }
            else if (value.StartsWith("$"))
            {
                isHex = true;
                value = value.Substring(1);
            }
            else
            {
                isHex = false;
            }
            uint result = value.ParseUInt32(isHex);
            return result;
        }

        /// <summary>
        /// Writes the package and feeds each written string into the MD5 in document order.
        /// Segments 0 to HexFileCount-1 go out as Base64 text, and the digest is written last
        /// inside the root.
        /// </summary>
        private void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("HeFirmwareFile");
            writer.WriteStartElement("Description");
            Md5Class digest = new Md5Class();
            digest.Reset();
            string input = this.deviceId;
            digest.UpdateString8(input);
            writer.WriteStringAttribute("Firmware", input);
            // The formatted date string is both hashed and written, so ReadFromXml can hash the
            // attribute text unchanged.
            input = this.date.Format("s");
            digest.UpdateString8(input);
            writer.WriteStringAttribute("Date", input);
            input = this.procedureId.ToString();
            digest.UpdateString8(input);
            writer.WriteStringAttribute("Procedure", input);
            input = this.applicationPlatformId.ToString();
            digest.UpdateString8(input);
            writer.WriteStringAttribute("Platform", input);
            if (this.procedureId >= 3)
            {
                input = this.packetSize.ToString();
                digest.UpdateString8(input);
                writer.WriteStringAttribute("PacketSize", input);
                input = this.validationTag.ToString();
                digest.UpdateString8(input);
                writer.WriteStringAttribute("ValidationTag", input);
                input = this.emptyState.ToString();
                digest.UpdateString8(input);
                writer.WriteStringAttribute("EmptyState", input);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Message");
            input = ((int)this.messageKind).ToString();
            digest.UpdateString8(input);
            writer.WriteStringAttribute("Kind", input);
            input = this.messageTitle;
            digest.UpdateString8(input);
            writer.WriteStringAttribute("Title", input);
            input = this.messageText;
            digest.UpdateString8(input);
            writer.WriteStringAttribute("Text", input);
            writer.WriteEndElement();
            // Relies on SaveToFile's check that the list holds at least HexFileCount segments.
            for (int i = 0; i < this.platformSettings.HexFileCount; i++)
            {
                writer.WriteStartElement("Data");
                writer.WriteInt32Attribute("Segment", i);
                input = this.binaryDataList[i].ToBase64();
                digest.UpdateString8(input);
                writer.WriteString(input);
                writer.WriteEndElement();
            }
            digest.Final();
            writer.WriteStartElement("Digest");
            writer.WriteString(digest.CodedValue);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public string DeviceId
        {
            get
            {
                return this.deviceId;
            }
        }

        public DateTime Date
        {
            get
            {
                return this.date;
            }
        }

        public ushort ProcedureId
        {
            get
            {
                return this.procedureId;
            }
        }

        /// <summary>
        /// Compares against the single stored platform ID, since isBootloader does not change the
        /// value compared.
        /// </summary>
        public bool ValidatePlatformId(ushort platformId, bool isBootloader)
        {
            return (platformId == this.GetPlatformId(isBootloader));
        }

        public uint ValidationTag
        {
            get
            {
                return this.validationTag;
            }
        }

        public byte EmptyState
        {
            get
            {
                return this.emptyState;
            }
        }

        public int PacketSize
        {
            get
            {
                return this.packetSize;
            }
        }

        public MessageKindEnum MessageKind
        {
            get
            {
                return this.messageKind;
            }
        }

        public string MessageTitle
        {
            get
            {
                return this.messageTitle;
            }
        }

        public string MessageText
        {
            get
            {
                return this.messageText;
            }
        }
    }
}
