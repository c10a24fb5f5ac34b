/*
 * Sends the StartOnlineRecording request with a zero argument and records the outcome in Result.
 * Result is true when the device sends any reply bytes, and a failure message otherwise.
 */
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.OnlineRecording;

namespace MelriNo.Hmg4k.Jobs
{
    public class PrepareOnlineRecordingJobClass : JobClass
    {

        public PrepareOnlineRecordingJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public ResultClass Result { get; private set; }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.PrepareOnlineRecordingJobStartProgress;
            connection.Prepare(new ContentTypeClass(ContentTypeEnum.StartOnlineRecording));
            // The integer written here is what separates this request from the restart and start
            // jobs, which send the same content type with arguments 2 and 1.
            connection.Writer.WriteInt32(0x00000000);
            connection.Transfer(0);

            if (connection.Reader.UnreadBytes > 0)
            {
                // The reply value is read and discarded. Only the presence of reply bytes decides
                // success.
                connection.Reader.ReadInt32();

                Result = true;
            }
            else
            {
                Result = new ResultClass(Texts.PrepareOnlineRecordingJobError);
            }
            progressValue = 1;
            progressText = Texts.PrepareOnlineRecordingJobFinishProgress;
        }

    }
}
