using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads what the smart sensors on the analog smart ports report about themselves.
    /// </summary>
    public class ReceiveAnalogPortsSmartSensorInfosJobClass : JobClass
    {
        public ReceiveAnalogPortsSmartSensorInfosJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingSmartSensorInformation;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.AnalogSmartPortsSmartSensorInfosToMaster));
            connection.Transfer(0);
            device.SensorConfiguration.ReadHsiSensorInformations(connection.Reader);

            progressValue = 1;
            progressText = Texts.ReceivedSmartSensorInformation;
        }
    }
}
