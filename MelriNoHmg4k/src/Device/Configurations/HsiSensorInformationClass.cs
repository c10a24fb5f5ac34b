/*
 * Decodes one smart sensor's identification record from a device buffer and exposes it as display
 * strings and as per-channel range, decimals, unit and name. ReadFromBuffer reads a port state
 * first and, for states 1 and 2, continues with the identifier, signature, state block and channel
 * records, appending each record to the private channel list that the index-based getters read.
 * State 1 carries a calibration date and exactly one unnamed channel; state 2 carries a count
 * followed by named channels. A state of zero or less leaves the channel list empty and skips all
 * other fields.
 */
namespace MelriNo.Hmg4k.Device.Configurations
{
    using System;
    using System.Collections.Generic;

    using MelriNo.Hsi.Device;
    using MelriNo.Io;

    /// <summary>
    /// The class that encapsulates the readout of an HSI sensor.
    /// </summary>
    public class HsiSensorInformationClass
    {
        /// <summary>
        /// The known analog device types.
        /// </summary>
        private enum AnalogDeviceTypeEnum
        {
            /// <summary>
            /// Unknown device type
            /// </summary>
            Unknown = 0,

            /// <summary>
            /// The device is a pressure device
            /// </summary>
            Pressure = 1,

            /// <summary>
            /// The device is a temperature device
            /// </summary>
            Temperature = 2,

            /// <summary>
            /// The device is a flow device.
            /// </summary>
            Flow = 3,

            /// <summary>
            /// The number of known analog device types.
            /// </summary>
            KnownCount = 4,
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        private int classNumber;

        /// <summary>
        /// For internal use.
        /// </summary>
        private int deviceType;

        /// <summary>
        /// For internal use.
        /// </summary>
        private string serialAddition;

        /// <summary>
        /// For internal use.
        /// </summary>
        private uint key;

        /// <summary>
        /// For internal use.
        /// </summary>
        private ushort code;

        /// <summary>
        /// For internal use.
        /// </summary>
        private byte mode;

        /// <summary>
        /// For internal use.
        /// </summary>
        private string stateText;

        /// <summary>
        /// Gets or sets wich of these types has read successfuly
        ///   1 = Direct read successful
        ///   2 = Direct plus DynamicConfiguration
        /// </summary>
        public int PortState { get; private set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        private string Id { get; set; }

        /// <summary>
        /// Gets or sets the material number.
        /// </summary>
        public uint MaterialNumber { get; private set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public uint SerialNumber { get; private set; }

        /// <summary>
        /// Gets or sets the date of last calibration.
        /// </summary>
        public uint LastCalibrationDate { get; private set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        public StateClass State { get; private set; }

        /// <summary>
        /// Gets the decimals for the given index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The decimals.</returns>
        public int GetDecimals(int index)
        {
            // The index must be below ChannelCount; a PortState 1 readout has only index 0.
            return this.channels[index].Decimals;
        }

        /// <summary>
        /// Gets the range for the given index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The range.</returns>
        public RangeStruct GetRange(int index)
        {
            return this.channels[index].Range;
        }

        /// <summary>
        /// Gets the measuring range as a string.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The measuring range as a string.</returns>
        public string GetMeasuringRangeString(int index)
        {
            // Fills the mask with the lower and upper bound, both formatted with the channel's
            // decimals, then the unit text.
            return string.Format(Texts.HsiSensorSettingsMask, this.channels[index].Range.LowerValue.Format(this.channels[index].Decimals), this.channels[index].Range.UpperValue.Format(this.channels[index].Decimals), this.channels[index].Unit);
        }

        /// <summary>
        /// Reads the channel from buffer.
        /// </summary>
        /// <param name="reader">The reader.</param>
        private void ReadChannelFromBuffer(BufferReaderClass reader)
        {
            var metadata = new ChannelMetaDataClass();

            // Channel record layout: two doubles passed to RangeStruct in read order, an Int32
            // decimal count, then a null-terminated UTF-8 unit in a fixed field of length 13.
            metadata.Range = new RangeStruct(reader.ReadDouble(), reader.ReadDouble());
            metadata.Decimals = reader.ReadInt32();
            metadata.Unit = reader.ReadString(StringStreamingEnum.Utf8_FixedNullTerminated, 13);

            this.channels.Add(metadata);
        }

        /// <summary>
        /// Reads the class from the given buffer.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadFromBuffer(BufferReaderClass reader)
        {
            // Channels are cleared before the state check, so a port reporting no sensor ends with
            // ChannelCount 0 instead of the previous sensor's channels; Id, signature and
            // calibration values are not reset and keep their earlier contents.
            this.PortState = reader.ReadInt32();
            this.channels.Clear();

            if (this.PortState <= 0)
            {
                return;
            }

            // Identifier, signature and state block come in this fixed order for both port states.
            this.Id = reader.ReadString(StringStreamingEnum.Utf8_NullTerminated);
            this.ReadSignature(reader);
            this.ReadState(reader);

            if (this.PortState == 1)
            {
                // Only state 1 carries a calibration date, so GetLastCalibrationDate reflects the
                // last single-channel readout.
                this.LastCalibrationDate = reader.ReadUInt32();
                this.ReadChannelFromBuffer(reader);
            }
            else if (this.PortState == 2)
            {
                // Each named record is a null-terminated name followed by a channel record; the
                // name is attached to the entry just appended, and a count of zero or less adds no
                // channels.
                var channelCount = reader.ReadInt32();
                while (channelCount > 0)
                {
                    var name = reader.ReadString(StringStreamingEnum.Utf8_NullTerminated);
                    this.ReadChannelFromBuffer(reader);

                    this.channels[this.channels.Count - 1].Name = name;
                    channelCount--;
                }
            }
        }

        /// <summary>
        /// Reads the state from buffer.
        /// </summary>
        /// <param name="reader">The reader.</param>
        private void ReadState(BufferReaderClass reader)
        {
            // State block: a UInt32, a UInt16, the mode byte later shown by GetState, one skipped
            // byte, then a fixed 61-length text.
            this.key = reader.ReadUInt32();
            this.code = reader.ReadUInt16();
            this.mode = reader.ReadByte();
            reader.ReadByte();
            this.stateText = reader.ReadString(StringStreamingEnum.Utf8_FixedNullTerminated, 61);
        }

        /// <summary>
        /// Reads the signature from buffer.
        /// </summary>
        /// <param name="reader">The reader.</param>
        private void ReadSignature(BufferReaderClass reader)
        {
            // Signature
            this.classNumber = reader.ReadByte();
            // The class number and device type bytes drive GetShortDeviceId; two bytes are
            // skipped, then material number, serial number and a 4-character fixed serial suffix
            // follow.
            this.deviceType = (int)reader.ReadByte();
            reader.ReadByte();
            reader.ReadByte();

            this.MaterialNumber = reader.ReadUInt32();
            this.SerialNumber = reader.ReadUInt32();
            this.serialAddition = reader.ReadString(StringStreamingEnum.Utf8_Fixed, 4);
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <returns>The state.</returns>
        public string GetState()
        {
            // Casts the raw mode byte to DeviceModeEnum for formatting.
            return ((DeviceModeEnum)this.mode).Format();
        }

        /// <summary>
        /// Gets the material number.
        /// </summary>
        /// <returns>The material number.</returns>
        public string GetMaterialNumber()
        {
            return this.MaterialNumber.Format();
        }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        /// <returns>The serial number.</returns>
        public string GetSerialNumber()
        {
            // The serial suffix is prepended without a separator.
            return this.serialAddition + this.SerialNumber.Format();
        }

        /// <summary>
        /// Gets the last calibration date.
        /// </summary>
        /// <returns>The last calibration date.</returns>
        public string GetLastCalibrationDate()
        {
            return this.LastCalibrationDate.ToDateTime().Format(DateTimeFormatEnum.Default, 0);
        }

        /// <summary>
        /// Gets the complete device id.
        /// </summary>
        /// <returns>The complete device id.</returns>
        public string GetCompleteDeviceId()
        {
            return this.Id;
        }

        /// <summary>
        /// Gets the short device id.
        /// </summary>
        /// <returns>The short device id.</returns>
        public string GetShortDeviceId()
        {
            // Starts from at most the first eight characters of the identifier, trimmed; a shorter
            // identifier is used whole. Id must have been read first, since it has no default
            // text.
            var result = this.Id.Substring(0, Math.Min(this.Id.Length, 8)).Trim();

            // For class number 1 the device type replaces the identifier with a sensor-type text.
            // When the trimmed prefix is HSI in any case, a type of 4 or more becomes Unknown and
            // is stored back, so later calls also see Unknown. Example: prefix hsi with type 7
            // gives AnalogHsiSensor0, while another prefix with type 7 matches no case and keeps
            // the trimmed identifier.
            if (this.classNumber == 1)
            {
                if (result.ToUpper() == "HSI")
                {
                    if (this.deviceType >= (int)AnalogDeviceTypeEnum.KnownCount)
                    {
                        this.deviceType = (int)AnalogDeviceTypeEnum.Unknown;
                    }
                }

                switch (this.deviceType)
                {
                    case (int)AnalogDeviceTypeEnum.Pressure:
                        result = Texts.AnalogHsiSensor1;
                        break;

                    case (int)AnalogDeviceTypeEnum.Temperature:
                        result = Texts.AnalogHsiSensor2;
                        break;

                    case (int)AnalogDeviceTypeEnum.Flow:
                        result = Texts.AnalogHsiSensor3;
                        break;

                    case (int)AnalogDeviceTypeEnum.Unknown:
                        result = Texts.AnalogHsiSensor0;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the channel count.
        /// </summary>
        public int ChannelCount
        {
            get
            {
                return this.channels.Count;
            }
        }

        /// <summary>
        /// Gets the name of the channel for the given index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The channel name.</returns>
        public string GetChannelName(int index)
        {
            // Names are only set for state 2 channels; a state 1 channel keeps whatever
            // ChannelMetaDataClass starts with.
            return this.channels[index].Name;
        }

        /// <summary>
        /// Gets the unit for the given index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The unit.</returns>
        public string GetUnit(int index)
        {
            return this.channels[index].Unit;
        }

        /// <summary>
        /// The list of all available channels.
        /// </summary>
        private List<ChannelMetaDataClass> channels = new List<ChannelMetaDataClass>();
    }
}
