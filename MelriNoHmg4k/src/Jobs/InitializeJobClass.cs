/*
 * Fills the device object by running the device-information receive job and then the
 * measurement-channel-information receive job, in that order, over one shared protocol connection.
 */
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.Initialization;

namespace MelriNo.Hmg4k.Jobs
{
    public class InitializeJobClass : MultiJobClass
    {
        public InitializeJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            // Each sub-job replaces embeddedJob before it runs; an exception from the first
            // sub-job skips the second.
            embeddedJob = new ReceiveDeviceInformationJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveMeasurementChannelInformationJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
        }
    }
}
