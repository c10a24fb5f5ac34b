/*
 * Locates a value inside a J1939 message by priority, data page, PDU format and specific, source
 * address, bit position and bit length, stored as seven Int32 values, 28 bytes in all.
 */
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations {
    public class J1939PgnConfigurationClass
    {
        public J1939PgnConfigurationClass() : base() {}

        public int Priority { get; set; }
        public int DataPage { get; set; }
        public int PduFormat { get; set; }
        public int PduSpecific { get; set; }
        public int SourceAddress { get; set; }
        public int BitPosition { get; set; }
        public int BitLength { get; set; }

        /// <summary>
        /// The lower bounds for Priority and SourceAddress are -1, one below the 3-bit priority
        /// range 0–7 and the 8-bit address range 0–255.
        /// </summary>
        public const int 
            PrMin = -1,
            PrMax = 7;
        /// <summary>
        /// PDU format and PDU specific are one byte each, so 0–255.
        /// </summary>
        public const int
            PfMin = 0,
            PfMax = 255;
        public const int
            PsMin = 0,
            PsMax = 255;
        public const int
            SaMin = -1,
            SaMax = 255;
        public const int
            BpMin = 11,
            BpMax = 88;
        public const int
            BlDefault = 8,
            BlMin = 2,
            BlMax = 64;
        public const int
            PgnMin = 0,
            PgnMax = 262143;        // actual J1939 PGN is 18 bits max.
        public const uint
            CidMin = 0,
            CidMax = 0x1fffffff;    // actual J1939 CAN-ID is 29 bits max.
        public const int Size = 28;

        /// <summary>
        /// Keeps the same field order as WriteToBuffer; CanChannelConfigurationClass reads this
        /// record right after Message.
        /// </summary>
        public void ReadFromBuffer(BufferReaderClass reader)
        {
            Priority = reader.ReadInt32();
            DataPage = reader.ReadInt32();
            PduFormat = reader.ReadInt32();
            PduSpecific = reader.ReadInt32();
            SourceAddress = reader.ReadInt32();
            BitPosition = reader.ReadInt32();
            BitLength = reader.ReadInt32();
        }

        public void WriteToBuffer(BufferWriterClass writer)
        {
            writer.WriteInt32(Priority);
            writer.WriteInt32(DataPage);
            writer.WriteInt32(PduFormat);
            writer.WriteInt32(PduSpecific);
            writer.WriteInt32(SourceAddress);
            writer.WriteInt32(BitPosition);
            writer.WriteInt32(BitLength);
        }
    }
}
