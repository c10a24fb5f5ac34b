/*
 * Starts an online recording. It sends the StartOnlineRecording request with argument 1, reads the
 * recording size, current time and recording type from the reply, and passes them to
 * onlineRecording.Init before calling StartOnlineRecording on it. Result is true only when a reply
 * arrived.
 */
using MelriNo.Hmg4k.Device.OnlineRecording;
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    public class StartOnlineRecordingJobClass : JobClass
    {
        private OnlineRecordingClass onlineRecording;
        
        public StartOnlineRecordingJobClass(Hmg4kDeviceClass device, OnlineRecordingClass onlineRecording)
            : base(device)
        {
            this.onlineRecording = onlineRecording;
        }

        public ResultClass Result { get; private set; }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            Result = new ResultClass(Texts.StartOnlineRecordingJobError);

            progressValue = 0;
            progressText = Texts.StartOnlineRecordingJobStartProgress;
            connection.Prepare(new ContentTypeClass(ContentTypeEnum.StartOnlineRecording));

            connection.Writer.WriteInt32(0x00000001);

            connection.Transfer(0);

            // Only checks that some bytes arrived, yet three four-byte values are read, so the
            // reply must hold at least 12 bytes.
            if (connection.Reader.UnreadBytes > 0)
            {
                uint rawRecordingSize = connection.Reader.ReadUInt32();                
                int currentTime = connection.Reader.ReadInt32();
                int recordingType = connection.Reader.ReadInt32();

                // Init must run before StartOnlineRecording so the recording object has the size,
                // time and type first.
                onlineRecording.Init(device, rawRecordingSize, currentTime, recordingType);
                onlineRecording.StartOnlineRecording();

                Result = true;
            }

            progressValue = 1;
            progressText = Texts.StartOnlineRecordingJobFinishProgress;
        }

    }
}
