/*
 * Rebuilds the device's sensor configuration by running seven receive jobs in a fixed order over
 * one connection: smart analog ports, digital ports, extended CAN configuration, virtual channels,
 * unit list, analog signal list and smart sensor infos. Only after all of them have written into
 * device.SensorConfiguration does it recompute the current channel list.
 */
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device.OnlineRecording;

using md;


namespace MelriNo.Hmg4k.Jobs
{
    public class ReceiveCompleteSensorConfigurationJobClass : MultiJobClass
    {
        public ReceiveCompleteSensorConfigurationJobClass(Hmg4k.Device.Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            embeddedJob = new ReceiveAnalogSmartPortsJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveDigitalPortsJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveExtendedCanConfigurationJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveVirtualChannelsJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveUnitListJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveAnalogSignalListJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveAnalogPortsSmartSensorInfosJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            // Must stay after every sub-job, because the channel list is derived from all the data
            // they received. An exception from any sub-job skips this update.
            device.SensorConfiguration.UpdateCurrentChannelList();
        }

    }
}
