using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads the CAN port with its CAN and HCSI channels.
    /// </summary>
    public class ReceiveCanConfigurationJobClass : JobClass
    {
        public ReceiveCanConfigurationJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingCanConfiguration;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.CanConfigurationToMaster));
            connection.Transfer(0);
            device.SensorConfiguration.ReadCanConfigurationFromBuffer(connection.Reader);

            progressValue = 1;
            progressText = Texts.ReceivedCanConfiguration;
        }
    }
}
