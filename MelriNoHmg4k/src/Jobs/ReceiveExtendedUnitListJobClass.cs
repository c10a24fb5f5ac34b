/*
 * Runs the same port, digital, CAN and virtual channel receive jobs as the extended analog signal
 * list job, in the same order, but ends with the unit list instead of the analog signal list.
 */
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.SensorConf;

namespace MelriNo.Hmg4k.Jobs
{
    public class ReceiveExtendedUnitListJobClass : MultiJobClass
    {
        public ReceiveExtendedUnitListJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            embeddedJob = new ReceiveAnalogSmartPortsJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveDigitalPortsJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveCanConfigurationJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveVirtualChannelsJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            // The unit list is received last, after the four port and channel jobs.
            embeddedJob = new ReceiveUnitListJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
        }
    }
}
