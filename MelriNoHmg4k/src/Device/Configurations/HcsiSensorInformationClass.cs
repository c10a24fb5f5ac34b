/*
 * Holds what a connected smart sensor reports about itself: its measuring range, channel number,
 * two numeric identifiers and two strings. ReadFromBuffer reads a leading existence flag first and
 * the remaining fields only when that flag is set.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations {
    public class HcsiSensorInformationClass
    {
        public HcsiSensorInformationClass() : base()
        {
            MeasuringRange = new MeasuringRangeClass();
        }

        public void ReadFromBuffer(BufferReaderClass reader)
        {
            Exists = reader.ReadBoolean32();
            // Without a sensor nothing more is read, and the other properties keep their previous
            // values, at first null strings and zeros; HcsiChannelConfigurationClass tests Exists
            // before touching DeviceId.
            if (Exists)
            {
                MeasuringRange.ReadFromBuffer(reader);
                ChannelNumber = reader.ReadInt32();
                Id = reader.ReadUInt32();
                MaterialNumber = reader.ReadUInt32();
                SerialAddition = reader.ReadString(StringStreamingEnum.L1SizeTrimNul, SerialAdditionLength);
                DeviceId = reader.ReadString(StringStreamingEnum.L1SizeTrimNul, DeviceIdLength);
            }
        }

        public bool Exists { get; private set; }
        public MeasuringRangeClass MeasuringRange { get; private set; }
        public int ChannelNumber { get; private set; }
        public uint Id { get; private set; }
        public uint MaterialNumber { get; private set; }
        public string SerialAddition { get; private set; }
        public string DeviceId { get; private set; }
        /// <summary>
        /// Except for NextCalibrationDate, every property has a private setter, so code outside
        /// this class can only read the record.
        /// </summary>
        public DateTime LastCalibrationDate { get; private set; }
        public DateTime NextCalibrationDate { get; set; }

        public const uint SignatureSerialMask = 0xfffff;
        public const int SerialAdditionLength = 5;
        public const int DeviceIdLength = 15;
    }
}
