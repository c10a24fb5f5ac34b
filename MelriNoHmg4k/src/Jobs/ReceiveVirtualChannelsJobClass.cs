using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads the virtual channels.
    /// </summary>
    public class ReceiveVirtualChannelsJobClass : JobClass
    {
        public ReceiveVirtualChannelsJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingVirtualChannels;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.VirtualChannelConfigurationToMaster));
            connection.Transfer(0);
            device.SensorConfiguration.ReadVirtualChannelsFromBuffer(connection.Reader);

            progressValue = 1;
            progressText = Texts.ReceivedVirtualChannels;
        }
    }
}
