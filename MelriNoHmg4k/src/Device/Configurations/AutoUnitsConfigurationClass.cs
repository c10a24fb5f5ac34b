/*
 * Stores one range index per automatic unit type in an 8-slot array: three used types addressed by
 * PressureIndex, TemperatureIndex and FlowIndex, plus five reserve slots. All eight are
 * transferred as Int32 values inside an "AutoUnits" element.
 */
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations {
    public class AutoUnitsConfigurationClass {
        /// <summary>
        /// Public and replaceable; both transfer methods index it up to 7, so any replacement array
        /// needs at least 8 entries.
        /// </summary>
        public int[] RangeIndex;

        public AutoUnitsConfigurationClass() 
            : base() {
            RangeIndex = new int[8];    // 3 + 5
        }

        public const int
            Size = 32,
            CurrentTypeCount = 3,
            ReserveTypeCount = 5,
            PressureIndex = 0,
            TemperatureIndex = 1,
            FlowIndex = 2;

        public void ReadFromBuffer(BufferReaderClass reader) {
            reader.ReadStartElement("AutoUnits");
            for (int i = 0; i < CurrentTypeCount + ReserveTypeCount; i++) {
                RangeIndex[i] = reader.ReadInt32();
            }
            reader.ReadEndElement(true);
        }

        public void WriteToBuffer(BufferWriterClass writer) {
            writer.WriteStartElement("AutoUnits");
            for (int i = 0; i < CurrentTypeCount + ReserveTypeCount; i++) {
                writer.WriteInt32(RangeIndex[i]);
            }
            writer.WriteEndElement(true);
        }
    }
}
