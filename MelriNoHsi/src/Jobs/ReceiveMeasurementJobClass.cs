/*
 * Fetches the current values of all channels and stores them in the device's MeasurementClass,
 * creating that object on first use. The request can carry a min/max reset byte. The reply length
 * is then compared with CalculateExpectedSize, which sums the wire size of each active channel's
 * value and its optional minimum and maximum. On a match, ReadValue decodes the entries in that
 * same per-channel order. On a mismatch, the measurement is cleared and flagged with a size error
 * instead.
 */
using System.Collections.Generic;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Io;


namespace MelriNo.Hsi.Jobs
{
    public class ReceiveMeasurementJobClass : JobClass
    {
        public ReceiveMeasurementJobClass(DeviceClass device) : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.ReadingMeasuredValues;

            connection.Prepare(device, MessageNumberEnum.MeasuredValues);

            MeasurementClass measured;
            if (device.MeasuredValues != null)
            {
                // Values were present. Update figures and request.
                measured = (MeasurementClass)device.MeasuredValues;
                measured.Update();
                if (measured.ResetMinMaxRequest == true)
                {
                    // The reset byte is sent only when requested. The flag is cleared as soon as
                    // the byte is queued, so the reset goes out once.
                    connection.Writer.WriteByte(1); // Reset request
                    measured.ResetMinMaxRequest = false;
                }
            }
            else
            {
                // Create new object
                measured = new MeasurementClass(device);
                device.MeasuredValues = measured;
            }

            connection.Transfer(0);

            int expectedSize = CalculateExpectedSize();
            int receiveSize = connection.Reader.UnreadBytes;
            measured.HasSizeError = (receiveSize != expectedSize);
            if (measured.HasSizeError == true)
            {
                // We have received a unexpected number of bytes.
                // We can't trust this channel values and report result size error
                measured.Clear();
            }
            else
            {
                //  Read the measurement values from the device array and store in the measrurement object
                for (int i = 0; i < measured.Count; i++)
                {
                    // The read order must mirror CalculateExpectedSize: first the value, then the
                    // minimum, then the maximum, each only if the channel has it.
                    ChannelMetaDataClass channel = measured.GetMetaData(i);

                    double value = ReadValue(connection.Reader, channel);
                    measured.SetValue(i, value);

                    if (channel.HasMinimum == true)
                    {
                        value = ReadValue(connection.Reader, channel);

                        measured.SetMinimum(i, value);
                    }
                    if (channel.HasMaximum == true)
                    {
                        value = ReadValue(connection.Reader, channel);

                        measured.SetMaximum(i, value);
                    }
                }
            }
        }

        /// <summary>
        /// Reads one signed integer whose width depends on the channel's data type, then converts
        /// it to a double using the channel's decimal count. Any data type other than SByte, Int16
        /// or Int32 throws ArgumentOutOfRangeException.
        /// </summary>
        private static double ReadValue(BufferReaderClass reader, ChannelMetaDataClass channel)
        {
            double value;
            int rawValue;
            switch (channel.DataType)
            {
                case ChannelDataTypeEnum.SByte:
                    rawValue = (int)reader.ReadSByte();
                    break;

                case ChannelDataTypeEnum.Int16:
                    rawValue = reader.ReadInt16();
                    break;

                case ChannelDataTypeEnum.Int32:
                    rawValue = reader.ReadInt32();
                    break;

                default:
                    throw new System.ArgumentOutOfRangeException("Invalid dataType: " + channel.DataType.ToString());
            }
            value = rawValue.ToDouble(channel.Decimals);
            return value;
        }

        /// <summary>
        /// A channel whose data type has size s adds s for its value, plus s again for each of the
        /// minimum and maximum it carries. A channel with both therefore adds 3s, and one with
        /// neither adds s.
        /// </summary>
        private int CalculateExpectedSize()
        {
            int bytesPerReceival;
            int result = 0;

            IList<ChannelMetaDataClass> channelList = device.SensorInfo.GetActiveChannelList();

            foreach (ChannelMetaDataClass channel in channelList)
            {
                bytesPerReceival = channel.DataType.Size();
                result += bytesPerReceival;
                if (channel.HasMinimum == true)
                    result += bytesPerReceival;
                if (channel.HasMaximum == true)
                    result += bytesPerReceival;
            }
            return result;
        }
    }
}
