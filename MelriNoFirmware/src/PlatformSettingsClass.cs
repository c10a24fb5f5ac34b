/*
 * Keeps one process-wide set of device settings that GetInstance creates on first use. Its
 * constructor runs Clear, which allocates a single zeroed segment. Per-segment values live in
 * parallel arrays that are all sized by segmentCount; any change to that count reallocates every
 * array. SaveToFile and LoadFromFile pass WriteToXml or ReadFromXml as callbacks to the XML
 * helpers. Those two callbacks must visit elements and attributes in the same order, and the path
 * is recorded only when the helper reports success.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Firmware
{
    public class PlatformSettingsClass
    {
        /// <summary>
        /// Written as the root Version attribute; ReadFromXml rejects any file whose value differs,
        /// so changing the layout means raising this number.
        /// </summary>
        private const int Version = 2;

        /// <summary>
        /// Path of the last successful save or load; Clear empties it. It is separate from the
        /// FileName property, which nothing in this class sets.
        /// </summary>
        private PathClass       filePath;
        private int             segmentCount;
        /// <summary>
        /// The arrays below are parallel: index i describes segment i, and each has exactly
        /// segmentCount entries. The index checks in the accessors rely on that.
        /// </summary>
        private uint[]          startAddresses;
        private uint[]          endAddresses;
        private uint[]          emptyState;
        private CrcTypeEnum[]   crcType;
        /// <summary>
        /// Held only in memory: WriteToXml and ReadFromXml never touch these values, so they are
        /// not kept across a save and load.
        /// </summary>
        private uint[]          crcValues;
        private uint[]          crcAddresses;
        private uint[]          crcStartAddresses;
        private uint[]          crcEndAddresses;

        /// <summary>
        /// Created lazily by GetInstance; the private constructor leaves this as the only way to
        /// get an instance.
        /// </summary>
        static private PlatformSettingsClass platformSettings;
        private PlatformSettingsClass()
        {
            // Clear sets SegmentCount to 1. Because segmentCount starts at 0, that allocates the
            // arrays, which stay null until then.
            Clear();
        }

        static public PlatformSettingsClass GetInstance()
        {
            // Only the first call builds the instance; later calls return the same object, so
            // every caller shares and changes one set of settings.
            if (platformSettings == null)
            {
                platformSettings = new PlatformSettingsClass();
            }

            return platformSettings;
        }

        public PathClass FileName { get; set; }
        public uint BootloaderPlatformId { get; set; }
        public uint ProcedureId { get; set; }
        public uint PacketSize { get; set; }
        public uint ValidationTag { get; set; }
        /// <summary>
        /// Setting this may discard all per-segment data; see SetSegmentCount.
        /// </summary>
        public int SegmentCount
        {
            get
            {
                return segmentCount;
            }
            set
            {
                SetSegmentCount(value);
            }
        }

        /// <summary>
        /// Reallocates only when the count actually changes, and the new arrays are zero-filled.
        /// For example, going from 3 to 2 loses all three segments' addresses, but setting 3 again
        /// while it is already 3 keeps them. A negative value makes the array allocation throw.
        /// </summary>
        private void SetSegmentCount(int value)
        {
            // The early return on an equal count lets ReadFromXml and Clear reuse the existing
            // arrays, which is why they overwrite entries instead of relying on fresh zeros.
            if (segmentCount != value)
            {
                segmentCount        = value;
                startAddresses      = new uint[segmentCount];
                endAddresses        = new uint[segmentCount];
                emptyState          = new uint[segmentCount];
                crcType             = new CrcTypeEnum[segmentCount];
                crcValues           = new uint[segmentCount];
                crcAddresses        = new uint[segmentCount];
                crcStartAddresses   = new uint[segmentCount];
                crcEndAddresses     = new uint[segmentCount];
            }
        }

        /// <summary>
        /// Each accessor checks the index against segmentCount rather than against the array
        /// length. That only works because SetSegmentCount keeps the two equal. An index of -1, or
        /// one equal to the count, throws with the index in the message.
        /// </summary>
        public uint GetCrcValue(int index)
        {
            if (index >= 0 && index < segmentCount)
            {
                return crcValues[index];
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        public void SetCrcValue(int index, uint value)
        {
            if (index >= 0 && index < segmentCount)
            {
                crcValues[index] = value;
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }
        
        public uint GetStartAddress(int index)
        {
            if (index >= 0 && index < segmentCount)
            {
                return startAddresses[index];
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        public void SetStartAddress(int index, uint address)
        {
            if (index >= 0 && index < segmentCount)
            {
                startAddresses[index] = address;
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        public uint GetEndAddress(int index)
        {
            if (index >= 0 && index < segmentCount)
            {
                return endAddresses[index];
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        public void SetEndAddress(int index, uint address)
        {
            if (index >= 0 && index < segmentCount)
            {
                endAddresses[index] = address;
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }
        
        public uint GetCrcAddress(int index)
        {
            if (index >= 0 && index < segmentCount)
            {
                return crcAddresses[index];
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        public void SetCrcAddress(int index, uint value)
        {
            if (index >= 0 && index < segmentCount)
            {
                crcAddresses[index] = value;
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        public CrcTypeEnum GetCrcType(int index)
        {
            if (index >= 0 && index < segmentCount)
            {
                return crcType[index];
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        /// <summary>
        /// The value stored is the CRC type for the segment. WriteToXml and ReadFromXml use None to
        /// decide whether the three CRC address fields exist at all.
        /// </summary>
        public void SetCrcType(int index, CrcTypeEnum size)
        {
            if (index >= 0 && index < segmentCount)
            {
                crcType[index] = size;
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }
        
        public uint GetCrcStartAddress(int index)
        {
            if (index >= 0 && index < segmentCount)
            {
                return crcStartAddresses[index];
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        public void SetCrcStartAddress(int index, uint address)
        {
            if (index >= 0 && index < segmentCount)
            {
                crcStartAddresses[index] = address;
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        public uint GetCrcEndAddress(int index)
        {
            if (index >= 0 && index < segmentCount)
            {
                return crcEndAddresses[index];
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        public void SetCrcEndAddress(int index, uint address)
        {
            if (index >= 0 && index < segmentCount)
            {
                crcEndAddresses[index] = address;
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        public uint GetEmptyState(int index)
        {
            if (index >= 0 && index < segmentCount)
            {
                return emptyState[index];
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        /// <summary>
        /// Stores the value the segment holds when erased. Clear never resets it.
        /// </summary>
        public void SetEmtyState(int index, uint state)
        {
            if (index >= 0 && index < segmentCount)
            {
                emptyState[index] = state;
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("The index {0} is out of range.", index));
            }
        }

        /// <summary>
        /// WriteToXml is called back by the helper. The ResultClass converts to a bool, and a
        /// failed save keeps the previous filePath.
        /// </summary>
        public ResultClass SaveToFile(PathClass filePath)
        {
            ResultClass result = XmlWriterClass.SaveToTextFile(filePath, WriteToXml);
            if (result)
            {
                this.filePath = filePath;
            }
            return result;
        }

        /// <summary>
        /// ReadFromXml assigns straight into this shared instance as it reads. A load that stops
        /// part-way leaves the values read so far in place, and filePath changes only on success.
        /// </summary>
        public ResultClass LoadFromFile(PathClass filePath)
        {
            ResultClass result = XmlReaderClass.LoadFromTextFile(filePath, ReadFromXml);
            if (result)
            {
                this.filePath = filePath;
            }
            return result;
        }

        /// <summary>
        /// The order here is the file format. ReadFromXml reads in exactly this sequence, so
        /// reordering or adding an element needs a matching change there and a new Version.
        /// </summary>
        private void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("MelriNo-PlatformSettings");
            writer.WriteInt32Attribute("Version", Version);
            
            writer.WriteUInt32Element("BootloaderPlatformId", BootloaderPlatformId);
            writer.WriteUInt32Element("ProcedureId", ProcedureId);
            writer.WriteUInt32Element("PacketSize", PacketSize);
            writer.WriteUInt32Element("ValidationTag", ValidationTag);

            writer.WriteStartElement("Segments");
            // Count is written as an attribute before any Segment child, so the reader can size
            // the arrays before reading segments.
            writer.WriteInt32Attribute("Count", segmentCount);
            for (int i = 0; i < segmentCount; i++)
            {
                writer.WriteStartElement("Segment");
                // The address range goes in attributes on Segment, while EmptyState and Crc are
                // child elements. Attributes have to come before the first child is started.
                writer.WriteUInt32Attribute("StartAddress", startAddresses[i]);
                writer.WriteUInt32Attribute("EndAddress", endAddresses[i]);

                writer.WriteUInt32Element("EmptyState", emptyState[i]);
                writer.WriteStartElement("Crc");
                writer.WriteEnum32Attribute("Type", crcType[i]);
                // A segment with type None gets an empty Crc element, with no address children.
                if (crcType[i] != CrcTypeEnum.None)
                {
                    writer.WriteUInt32Element("CrcAddress", crcAddresses[i]);
                    writer.WriteUInt32Element("CrcStartAddress", crcStartAddresses[i]);
                    writer.WriteUInt32Element("CrcEndAddress", crcEndAddresses[i]);
                }
                // The first end element closes Crc, the second closes Segment.
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Read failures are expected to surface as exceptions, such as the UserException below, so
        /// that LoadFromFile reports failure.
        /// </summary>
        private void ReadFromXml(XmlReaderClass reader)
        {
            reader.ReadStartElement("MelriNo-PlatformSettings", true);

            // Read the file version and check for unsupported ones.
            int fileVersion = reader.ReadInt32Attribute("Version");
            // Only an exact match is accepted. A file marked 1 or 3 is refused with a message that
            // shows the version it found.
            if (fileVersion != Version)
            {
                throw new UserException(String.Format(Texts.PfSettingsErrorFormatVersion, fileVersion));
            }
            
            BootloaderPlatformId    = reader.ReadUInt32Element("BootloaderPlatformId");
            ProcedureId             = reader.ReadUInt32Element("ProcedureId");
            PacketSize              = reader.ReadUInt32Element("PacketSize");
            ValidationTag           = reader.ReadUInt32Element("ValidationTag");

            reader.ReadStartElement("Segments");
            // Going through the property, rather than the field, reallocates the arrays when the
            // count changes, so the loop indexes are valid. When the count matches the current
            // one, the arrays are reused. A segment whose type is None then keeps its old CRC
            // addresses, because the block below skips them.
            SegmentCount = reader.ReadInt32Attribute("Count");
            for (int i = 0; i < SegmentCount; i++)
            {
                reader.ReadStartElement("Segment");
                startAddresses[i]           = reader.ReadUInt32Attribute("StartAddress");
                endAddresses[i]             = reader.ReadUInt32Attribute("EndAddress");

                emptyState[i]               = reader.ReadUInt32Element("EmptyState");

                reader.ReadStartElement("Crc");
                crcType[i]                  = reader.ReadEnum32Attribute<CrcTypeEnum>("Type");
                // This mirrors the writer: the three address elements are read only when the type
                // is not None.
                if (crcType[i] != CrcTypeEnum.None)
                {
                    crcAddresses[i]         = reader.ReadUInt32Element("CrcAddress");
                    crcStartAddresses[i]    = reader.ReadUInt32Element("CrcStartAddress");
                    crcEndAddresses[i]      = reader.ReadUInt32Element("CrcEndAddress");
                }
                // This closes Crc; the next end element closes Segment, and the two after the loop
                // close Segments and the root.
                reader.ReadEndElement();

                reader.ReadEndElement();
            }
            reader.ReadEndElement();

            reader.ReadEndElement();
        }

        /// <summary>
        /// Returns the scalar settings to zero and the layout to one segment. GetInstance reaches
        /// this through the constructor, so the first instance always starts from this state.
        /// </summary>
        public void Clear()
        {
            filePath                    = "";

            BootloaderPlatformId        = 0x00000000;
            ProcedureId                 = 0x00000000;
            PacketSize                  = 0x00000000;
            ValidationTag               = 0x00000000;

            // If the count was already 1, the setter keeps the old arrays. This loop is then what
            // zeroes segment 0's addresses and CRC type.
            SegmentCount                = 1;
            for (int i = 0; i < SegmentCount; i++)
            {
                startAddresses[i]       = 0;
                endAddresses[i]         = 0x00000000;
                crcType[i]              = CrcTypeEnum.None;
                crcAddresses[i]         = 0x00000000;
                crcStartAddresses[i]    = 0x00000000;
                crcEndAddresses[i]      = 0x00000000;
            }
        }
    }
}
