/*
 * Sends the StartOnlineRecording request with argument 2 and sets Result to true only when the
 * reply is exactly four bytes holding the value 1. A missing or different reply leaves the restart
 * error message in Result without throwing.
 */
using MelriNo.Hmg4k.Device.OnlineRecording;
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    public class RestartOnlineRecordingJobClass : JobClass
    {
        /// <summary>
        /// Stored by the constructor but not used in ExecuteEmbeddedBp.
        /// </summary>
        private OnlineRecordingClass onlineRecording;

        public RestartOnlineRecordingJobClass(Hmg4kDeviceClass device, OnlineRecordingClass onlineRecording)
            : base(device)
        {
            this.onlineRecording = onlineRecording;
        }

        public ResultClass Result { get; private set; }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            Result = new ResultClass(Texts.RestartOnlineRecordingJobError);

            progressValue = 0;
            progressText = Texts.StartOnlineRecordingJobStartProgress;
            connection.Prepare(new ContentTypeClass(ContentTypeEnum.StartOnlineRecording));
            connection.Writer.WriteInt32(0x00000002);
            connection.Transfer(4);

            // Requires exactly four bytes. A longer or shorter reply counts as failure even if it
            // begins with 1.
            if (connection.Reader.UnreadBytes == 4)
            {
                int success = connection.Reader.ReadInt32();

                if (success == 1)
                {
                    Result = true;
                }        
            }

            progressValue = 1;
            progressText = Texts.StartOnlineRecordingJobFinishProgress;
        }
                
    }
}
