/*
 * Refreshes the data needed to show measurement values. It runs three receive jobs in sequence
 * over the same connection: device information, then display filter, then extended measurement
 * values.
 */
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.SensorConf;
using MelriNo.Hmg4k.Device.AdcValues;

namespace MelriNo.Hmg4k.Jobs
{
    public class InitializeMeasurementValuesJobClass : MultiJobClass
    {
        public InitializeMeasurementValuesJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            // Only exceptions stop the sequence. The display filter job reports a missing reply
            // through its Result property, which is not checked here, so the next sub-job still
            // runs.
            embeddedJob = new ReceiveDeviceInformationJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveDisplayFilterJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveExtendedMeasurementValuesJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
        }
    }
}
