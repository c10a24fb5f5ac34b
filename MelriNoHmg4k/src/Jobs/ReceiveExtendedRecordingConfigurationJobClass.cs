/*
 * Receives the complete sensor configuration, including its channel-list update, and then the
 * recording configuration, in that order over one connection.
 */
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device.OnlineRecording;

using md;


namespace MelriNo.Hmg4k.Jobs
{
    public class ReceiveExtendedRecordingConfigurationJobClass : MultiJobClass
    {
        public ReceiveExtendedRecordingConfigurationJobClass(Hmg4k.Device.Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            embeddedJob = new ReceiveCompleteSensorConfigurationJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            // Runs only if the sensor configuration sequence finished without an exception.
            embeddedJob = new ReceiveRecordingConfigurationJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
        }

    }
}
