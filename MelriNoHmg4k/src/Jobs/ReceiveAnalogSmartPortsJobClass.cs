using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads the configuration of the analog smart ports.
    /// </summary>
    public class ReceiveAnalogSmartPortsJobClass : JobClass
    {
        public ReceiveAnalogSmartPortsJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingAnalogSmartPorts;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.AnalogSmartPortsToMaster));
            connection.Transfer(0);
            device.SensorConfiguration.ReadAnalogSmartPortFromBuffer(connection.Reader);

            progressValue = 1;
            progressText = Texts.ReceivedAnalogSmartPorts;
        }
    }
}
