using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads the configuration of the digital ports.
    /// </summary>
    public class ReceiveDigitalPortsJobClass : JobClass
    {
        public ReceiveDigitalPortsJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingDigitalPorts;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.DigitalPortsToMaster));
            connection.Transfer(0);
            device.SensorConfiguration.ReadDigitalPortsFromBuffer(connection.Reader);

            progressValue = 1;
            progressText = Texts.ReceivedDigitalPorts;
        }
    }
}
