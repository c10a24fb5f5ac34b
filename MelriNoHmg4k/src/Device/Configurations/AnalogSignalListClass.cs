/*
 * The analog signals the device offers for its analog smart ports. Transferred inside an
 * "AnalogSignalList" element as an Int32 count followed by the signals, 16 bytes each.
 */
using System.Collections.Generic;
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations
{
    /// <summary>
    /// The list of the analog signals of a sensor configuration.
    /// </summary>
    public class AnalogSignalListClass
    {
        private readonly SensorConfigurationClass sensorConfiguration;

        public AnalogSignalListClass(SensorConfigurationClass sensorConfiguration)
        {
            this.sensorConfiguration = sensorConfiguration;
            AnalogSignals = new List<AnalogSignalClass>();
        }

        public List<AnalogSignalClass> AnalogSignals { get; private set; }

        public void ReadFromBuffer(BufferReaderClass reader)
        {
            reader.ReadStartElement("AnalogSignalList");
            int count = reader.ReadInt32();
            AnalogSignals.Clear();
            for (int i = 0; i < count; i++)
            {
                var analogSignal = new AnalogSignalClass();
                analogSignal.ReadFromBuffer(reader);
                AnalogSignals.Add(analogSignal);
            }
            reader.ReadEndElement(true);
        }

        public void WriteToBuffer(BufferWriterClass writer)
        {
            writer.WriteStartElement("AnalogSignalList");
            writer.WriteInt32(AnalogSignals.Count);
            foreach (AnalogSignalClass analogSignal in AnalogSignals)
            {
                analogSignal.WriteToBuffer(writer);
            }
            writer.WriteEndElement(true);
        }
    }
}
