/*
 * Holds the operating settings of one CAN port, with PortMode taking one of the Pm constants, and
 * moves them to and from the binary layout as four Int32 values in a fixed order.
 */
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations {
    public class CanPortConfigurationClass {
        public CanPortConfigurationClass() : base() {}

        public int PortMode { get; set; }
        public int Baudrate { get; set; }
        public int EndResistorMode { get; set; }
        public int AcknowledgeMode { get; set; }

        public const int
            PmOff = 0,
            PmHcsi = 1,
            PmListen = 2;
        public const int
            BaudrateCount = 9;
        public const int Size = 16;

        /// <summary>
        /// Reads in exactly the order WriteToBuffer writes; reordering either one shifts every
        /// later field.
        /// </summary>
        public void ReadFromBuffer(BufferReaderClass reader) {
            PortMode = reader.ReadInt32();
            Baudrate = reader.ReadInt32();
            EndResistorMode = reader.ReadInt32();
            AcknowledgeMode = reader.ReadInt32();
        }

        public void WriteToBuffer(BufferWriterClass writer) {
            writer.WriteInt32(PortMode);
            writer.WriteInt32(Baudrate);
            writer.WriteInt32(EndResistorMode);
            writer.WriteInt32(AcknowledgeMode);
        }
    }
}
