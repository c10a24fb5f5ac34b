/*
 * Holds one process-wide set of firmware-loading settings reached through GetInstance, whose first
 * call builds the object and runs Clear so defaults are in place. Per-image values live in six
 * parallel arrays sized by HexFileCount, and every indexed getter and setter checks its index
 * against that count. SaveToFile and LoadFromFile pass WriteToXml and ReadFromXml as callbacks to
 * the XML helpers, so the two callbacks must visit elements and attributes in the same order.
 * HexFileCount has to be set before any per-image value, because changing it reallocates every
 * array.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Firmware
{
    /// <summary>
    /// Per-image data for image i sits at index i of each array, so start address, size and CRC
    /// fields of one image always share an index.
    /// </summary>
    public class PlatformSettingsClass
    {
        /// <summary>
        /// Defaults applied by Clear: empty state 255, packet size 240 and the fixed validation tag
        /// below.
        /// </summary>
        private static byte DefaultEmptyState = 255;
        private static int DefaultPacketSize = 240;
        private static uint DefaultValidationTag = 0x6B4F6754;

        /// <summary>
        /// Set only by a successful save or load, and reset by Clear; it is separate from the
        /// FileName property.
        /// </summary>
        private PathClass filePath;
        /// <summary>
        /// Current length of all six per-image arrays; they are reallocated together whenever this
        /// changes.
        /// </summary>
        private int hexFileCount;
        private uint[] startAddresses;
        private int[] sizes;
        private bool[] withCrcCheck;
        private uint[] crcAddresses;
        private uint[] crcStartAddresses;
        private uint[] crcEndAddresses;

        /// <summary>
        /// Single shared instance, created lazily by GetInstance.
        /// </summary>
        private static PlatformSettingsClass platformSettings = null;

        /// <summary>
        /// Private, so instances come only through GetInstance, and Clear runs here so a new
        /// instance starts with defaults and one image slot.
        /// </summary>
        private PlatformSettingsClass()
        {
            Clear();
        }

        /// <summary>
        /// The null check means only the first call constructs; later calls return the same object
        /// with whatever values were set or loaded since.
        /// </summary>
        public static PlatformSettingsClass GetInstance()
        {
            if (null == platformSettings)
            {
                platformSettings = new PlatformSettingsClass();
            }
            return platformSettings;
        }

        public PathClass FileName
        {
            get;
            set;
        }

        public ushort ProcedureId
        {
            get;
            set;
        }

        public ushort PlatformId
        {
            get;
            set;
        }
        public int PacketSize
        {
            get;
            set;
        }

        public uint ValidationTag
        {
            get;
            set;
        }

        public byte EmptyState
        {
            get;
            set;
        }

        /// <summary>
        /// Like every indexed accessor here, valid indexes run from 0 to HexFileCount minus 1; with
        /// a count of 2, index 2 or -1 throws IndexOutOfRangeException naming that index.
        /// </summary>
        public void SetWithCrcCheck(int index, bool value)
        {
            if (index >= 0 && index < hexFileCount)
            {
                withCrcCheck[index] = value;
            }
            else
            {
                throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
            }
        }

        public void SetCrcAddress(int index, uint value)
        {
            if (index >= 0 && index < hexFileCount)
            {
                crcAddresses[index] = value;
            }
            else
            {
                throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
            }
        }

        public void SetCrcStartAddress(int index, uint value)
        {
            if (index >= 0 && index < hexFileCount)
            {
                crcStartAddresses[index] = value;
            }
            else
            {
                throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
            }
        }

        public void SetCrcEndAddress(int index, uint value)
        {
            if (index >= 0 && index < hexFileCount)
            {
                crcEndAddresses[index] = value;
            }
            else
            {
                throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
            }
        }

        public bool GetWithCrcCheck(int index)
        {
            if (index >= 0 && index < hexFileCount)
            {
                return withCrcCheck[index];
            }
            else
            {
                throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
            }
        }

        public uint GetCrcAddress(int index)
        {
            if (index >= 0 && index < hexFileCount)
            {
                return crcAddresses[index];
            }
            else
            {
                throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
            }
        }

        public uint GetCrcStartAddress(int index)
        {
            if (index >= 0 && index < hexFileCount)
            {
                return crcStartAddresses[index];
            }
            else
            {
                throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
            }
        }

        public uint GetCrcEndAddress(int index)
        {
            if (index >= 0 && index < hexFileCount)
            {
                return crcEndAddresses[index];
            }
            else
            {
                throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
            }
        }

        /// <summary>
        /// Setting this goes through SetHexFileCount, so assigning the current value keeps existing
        /// data while any other value discards it.
        /// </summary>
        public int HexFileCount
        {
            get
            {
                return hexFileCount;
            }
            set
            {
                SetHexFileCount(value);
            }
        }

        /// <summary>
        /// All six arrays are replaced together with new zero-filled ones; e.g. going from 1 to 3
        /// images yields three slots of 0 addresses, 0 sizes and no CRC check. A negative value
        /// makes array creation throw OverflowException.
        /// </summary>
        private void SetHexFileCount(int value)
        {
            if (hexFileCount != value)
            {
                hexFileCount = value;
                startAddresses = new uint[hexFileCount];
                sizes = new int[hexFileCount];
                withCrcCheck = new bool[hexFileCount];
                crcAddresses = new uint[hexFileCount];
                crcStartAddresses = new uint[hexFileCount];
                crcEndAddresses = new uint[hexFileCount];
            }
        }

        public uint GetStartAddress(int index)
        {
            if (index >= 0 && index < hexFileCount)
            {
                return startAddresses[index];
            }
            else
            {
                throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
            }
        }

        public void SetStartAddress(int index, uint address)
        {
            if (index >= 0 && index < hexFileCount)
            {
                startAddresses[index] = address;
            }
            else
            {
                throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
            }
        }

        public int GetSize(int index)
        {
            if (index >= 0 && index < hexFileCount)
            {
                return sizes[index];
            }
            else
            {
                throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
            }
        }

        public void SetSize(int index, int size)
        {
            if (index >= 0 && index < hexFileCount)
            {
                sizes[index] = size;
            }
            else
            {
                throw new IndexOutOfRangeException(string.Format("The index {0} is out of range.", index));
            }
        }

        /// <summary>
        /// The stored path is updated only when the result converts to true, so a failed save keeps
        /// the previous path.
        /// </summary>
        public ResultClass SaveToFile(PathClass filePath)
        {
            ResultClass result = XmlWriterClass.SaveToTextFile(filePath, new XmlWriteDelegate(WriteToXml));
            if ((bool)result)
            {
                this.filePath = filePath;
            }
            return result;
        }

        /// <summary>
        /// Fields are assigned as ReadFromXml reads them, so a load that fails partway may already
        /// have changed some values even though the stored path stays unchanged.
        /// </summary>
        public ResultClass LoadFromFile(PathClass filePath)
        {
            ResultClass result = XmlReaderClass.LoadFromTextFile(filePath, new XmlReadDelegate(ReadFromXml));
            if ((bool)result)
            {
                this.filePath = filePath;
            }
            return result;
        }

        /// <summary>
        /// Writes a PlatformSettings element with the scalar settings as child elements, then a
        /// HexFiles element with a Count attribute and one HexFile element per image.
        /// </summary>
        private void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("PlatformSettings");
            writer.WriteUInt16Element("ProcedureId", ProcedureId);
            writer.WriteUInt16Element("PlatformId", PlatformId);
            writer.WriteInt32Element("PacketSize", PacketSize);
            writer.WriteByteElement("EmptyState", EmptyState);
            writer.WriteUInt32Element("ValidationTag", ValidationTag);
            writer.WriteStartElement("HexFiles");
            writer.WriteInt32Attribute("Count", hexFileCount);
            // Writes exactly hexFileCount entries, matching the Count attribute that ReadFromXml
            // uses to size its arrays.
            for (int i = 0; i < hexFileCount; ++i)
            {
                writer.WriteStartElement("HexFile");
                writer.WriteUInt32Attribute("StartAddress", startAddresses[i]);
                writer.WriteInt32Attribute("Size", sizes[i]);
                writer.WriteBooleanAttribute("WithCrcCheck", withCrcCheck[i]);
                // The three CRC child elements appear only for images whose WithCrcCheck attribute
                // is true, so entries without a check carry attributes only.
                if (withCrcCheck[i])
                {
                    writer.WriteUInt32Element("CrcAddress", crcAddresses[i]);
                    writer.WriteUInt32Element("CrcStartAddress", crcStartAddresses[i]);
                    writer.WriteUInt32Element("CrcEndAddress", crcEndAddresses[i]);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads in the same sequence WriteToXml writes: scalars first, then the image list.
        /// </summary>
        private void ReadFromXml(XmlReaderClass reader)
        {
            reader.ReadStartElement("PlatformSettings");
            ProcedureId = reader.ReadUInt16Element("ProcedureId");
            PlatformId = reader.ReadUInt16Element("PlatformId");
            PacketSize = reader.ReadInt32Element("PacketSize");
            EmptyState = reader.ReadByteElement("EmptyState");
            ValidationTag = reader.ReadUInt32Element("ValidationTag");
            reader.ReadStartElement("HexFiles");
            // Assigning the count here reallocates the arrays when it differs from the current
            // one, so the loop below always writes into arrays of the read length.
            HexFileCount = reader.ReadInt32Attribute("Count");
            for (int i = 0; i < hexFileCount; ++i)
            {
                reader.ReadStartElement("HexFile");
                startAddresses[i] = reader.ReadUInt32Attribute("StartAddress");
                sizes[i] = reader.ReadInt32Attribute("Size");
                withCrcCheck[i] = reader.ReadBooleanAttribute("WithCrcCheck");
                // CRC elements are read only when the flag is true, mirroring the writer;
                // otherwise the CRC slots keep their existing contents.
                if (withCrcCheck[i])
                {
                    crcAddresses[i] = reader.ReadUInt32Element("CrcAddress");
                    crcStartAddresses[i] = reader.ReadUInt32Element("CrcStartAddress");
                    crcEndAddresses[i] = reader.ReadUInt32Element("CrcEndAddress");
                }
                // Each ReadStartElement is closed by a ReadEndElement, keeping HexFile, HexFiles
                // and PlatformSettings nesting in step with the writer.
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
            reader.ReadEndElement();
        }

        /// <summary>
        /// Restores defaults: both ids 0, packet size 240, empty state 255, the default validation
        /// tag and a single image slot.
        /// </summary>
        public void Clear()
        {
            filePath = (PathClass)"";
            ProcedureId = 0;
            PlatformId = 0;
            PacketSize = DefaultPacketSize;
            EmptyState = DefaultEmptyState;
            ValidationTag = DefaultValidationTag;
            // Reallocation happens only if the count was not already 1, which is why the loop
            // below resets every per-image value explicitly.
            HexFileCount = 1;
            for (int i = 0; i < hexFileCount; ++i)
            {
                startAddresses[i] = 0;
                sizes[i] = 0;
                withCrcCheck[i] = false;
                crcAddresses[i] = 0;
                crcStartAddresses[i] = 0;
                crcEndAddresses[i] = 0;
            }
        }
    }
}
