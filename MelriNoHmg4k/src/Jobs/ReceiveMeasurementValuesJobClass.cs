using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads the current measurement values: Int32 count (must equal the number of measurement
    /// channels), Int32 flags (bit 0: with min/max), then per channel UInt32 state, Single value,
    /// Single filtered value [, Single minimum, Single maximum].
    /// </summary>
    public class ReceiveMeasurementValuesJobClass : JobClass
    {
        public ReceiveMeasurementValuesJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingMeasurementValues;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.MeasurmentValuesToMaster));
            connection.Transfer(8);

            int count = connection.Reader.ReadInt32();
            bool hasMinMax = (connection.Reader.ReadInt32() & 0x01) != 0;
            if (count != device.MeasurementChannelCount)
            {
                throw new UserException(Texts.MeasurementCountError);
            }

            if (device.MeasurementValues == null)
            {
                device.MeasurementValues = new MeasurementValuesClass(device);
            }

            MeasurementValuesClass values = device.MeasurementValues;
            values.Update();
            values.HasSizeError = false;
            values.HasMinMaxValues = hasMinMax;
            for (int i = 0; i < count; i++)
            {
                values.SetState(i, connection.Reader.ReadUInt32());
                values.SetValue(i, connection.Reader.ReadSingle());
                values.SetFilteredValue(i, connection.Reader.ReadSingle());
                if (hasMinMax)
                {
                    values.SetMinValue(i, connection.Reader.ReadSingle());
                    values.SetMaxValue(i, connection.Reader.ReadSingle());
                }
            }

            progressValue = 1;
            progressText = Texts.ReceivedMeasurementValues;
        }
    }
}
