/*
 * Settings of one analog smart port: name, manual measuring range, analog signal, port mode and
 * active flag, serialised in that order (64 + 48 + 16 + 4 + 4 = 136 bytes). The port is handed the
 * HSI readout of its sensor by reference; in SC mode, or with an HSI signal, the sensor decides the
 * range, otherwise the manual range does.
 */
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations
{
    /// <summary>
    /// Settings of one analog smart port.
    /// </summary>
    public class AnalogSmartPortConfigurationClass
    {
        public const int
            PmScPort = 0,
            PmCurrent = 1,
            PmPercent = 2;
        public const int MaxNameLength = 31;
        public const int Size = 136;

        public AnalogSmartPortConfigurationClass(HsiSensorInformationClass hsiSensorInformation)
        {
            HsiSensorInformation = hsiSensorInformation;
            MeasuringRange = new MeasuringRangeClass();
            AnalogSignal = new AnalogSignalClass();
            Name = string.Empty;
        }

        public string Name { get; set; }
        public MeasuringRangeClass MeasuringRange { get; set; }
        public AnalogSignalClass AnalogSignal { get; set; }

        /// <summary>
        /// One of the Pm constants; 0 is the SC port.
        /// </summary>
        public int PortMode { get; set; }
        public bool Active { get; set; }

        /// <summary>
        /// The readout of the sensor on this port.
        /// </summary>
        public HsiSensorInformationClass HsiSensorInformation { get; private set; }

        public void ReadFromBuffer(BufferReaderClass reader)
        {
            Name = reader.ReadString(StringStreamingEnum.L1SizeTrimNul, MaxNameLength);
            MeasuringRange.ReadFromBuffer(reader);
            AnalogSignal.ReadFromBuffer(reader);
            PortMode = reader.ReadInt32();
            Active = reader.ReadBoolean32();
        }

        public void WriteToBuffer(BufferWriterClass writer)
        {
            writer.WriteString(Name, StringStreamingEnum.L1SizeTrimNul, MaxNameLength);
            MeasuringRange.WriteToBuffer(writer);
            AnalogSignal.WriteToBuffer(writer);
            writer.WriteInt32(PortMode);
            writer.WriteBoolean32(Active);
        }

        /// <summary>
        /// Sensor-ranged ports need a sensor readout; manually ranged ports a valid range.
        /// </summary>
        public ResultClass Check()
        {
            ResultClass result = true;

            if (PortMode == PmScPort || AnalogSignal.SignalType == AnalogSignalClass.StHsi)
            {
                if (HsiSensorInformation.PortState <= 0)
                {
                    result = new ResultClass(Texts.NoSensorFoundError);
                }
            }
            else
            {
                result = MeasuringRange.Check();
                if (!result)
                {
                    result.ErrorMessage = Texts.ErrorInvalidSettings;
                }
            }

            return result;
        }

        public bool HasValidSettings
        {
            get { return Check(); }
        }
    }
}
