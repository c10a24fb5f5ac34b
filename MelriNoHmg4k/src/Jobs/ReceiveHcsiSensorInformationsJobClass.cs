/*
 * Requests the HCSI sensor information from the device. Parsing of the reply is left entirely to
 * device.SensorConfiguration.ReadHcsiSensorInformationsFromBuffer.
 */
using MelriNo.Hmg4k.Device.OnlineRecording;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Connection;

namespace MelriNo.Hmg4k.Jobs
{
    public class ReceiveHcsiSensorInformationsJobClass : JobClass
    {
        public ReceiveHcsiSensorInformationsJobClass(Hmg4k.Device.Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingHcsiSensorInformation;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.HcsiSensorInformationsToMaster));

            // Passes a fixed 120 to Transfer, unlike the receive jobs that pass 0.
            connection.Transfer(120);
            device.SensorConfiguration.ReadHcsiSensorInformationsFromBuffer(connection.Reader);
                        
            progressValue = 1;
            progressText = Texts.ReceivedHcsiSensorInformation;
        }
    }
}
