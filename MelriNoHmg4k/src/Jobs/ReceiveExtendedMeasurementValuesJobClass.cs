using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads the measurement channels and then their current values.
    /// </summary>
    public class ReceiveExtendedMeasurementValuesJobClass : MultiJobClass
    {
        public ReceiveExtendedMeasurementValuesJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            embeddedJob = new ReceiveMeasurementChannelInformationJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveMeasurementValuesJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
        }
    }
}
