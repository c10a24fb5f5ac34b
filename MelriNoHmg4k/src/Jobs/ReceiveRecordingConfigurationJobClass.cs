/*
 * Reads the device's recording configuration into device.RecordingConfiguration.
 * OnlineRecordingJobClass later uses its CurveSampleRate to choose the poll interval.
 */
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device.OnlineRecording;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    public class ReceiveRecordingConfigurationJobClass : JobClass
    {
        public ReceiveRecordingConfigurationJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReadingRecordingConfiguration;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.RecordingConfigurationToMaster));
            // Passes a fixed 592 to Transfer. ReadFromBuffer then consumes the reply from
            // connection.Reader.
            connection.Transfer(592);
            device.RecordingConfiguration.ReadFromBuffer(connection.Reader);
            
            progressValue = 1;
            progressText = Texts.ReceivedRecordingConfiguration;
        }

    }
}
