/*
 * Polls an online recording over the protocol connection until the device reports an error or a
 * finished state. Each pass sends the current Command, lets onlineRecording parse the reply and
 * then sleeps for a time chosen by the configured curve sample rate.
 */
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.OnlineRecording;
using MelriNo.Hmg4k.Connection;

namespace MelriNo.Hmg4k.Jobs
{
    public class OnlineRecordingJobClass : JobClass
    {

        /// <summary>
        /// Public and read again on every pass, so another thread can change the command while the
        /// loop is running.
        /// </summary>
        public RecordingCommandEnum Command;
        private OnlineRecordingClass onlineRecording;

        /// <summary>
        /// Sleep in milliseconds, indexed by RecordingConfiguration.CurveSampleRate. The table has
        /// 24 entries, so the index must lie in 0 to 23. Indexes 0 to 6 give 5 ms, 7 gives 10 ms,
        /// 11 gives 200 ms, and 12 and above give 500 ms.
        /// </summary>
        public readonly int[] sleepTimeTable = new int[]
        {	// [ms]
            5,  5,  5,  5,  5,  5,  5,
            10,
            20,
            50,
            100,
            200,
            500,
            500,
            500,
            500,
            500,
            500,
            500,
            500,
            500,
            500,
            500,
            500
        };

        public OnlineRecordingJobClass(Hmg4kDeviceClass device, OnlineRecordingClass onlineRecording, RecordingCommandEnum command)
            : base(device)
        {
            this.onlineRecording = onlineRecording;
            this.Command = command;
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {

            while (true)
            {
                progressValue = 0;
                progressText = Texts.OnlineRecordingJobStartProgress;
                connection.Prepare(new ContentTypeClass(ContentTypeEnum.OnlineRecording));
                // Takes a snapshot of Command so that the value sent and the value tested below
                // are the same even if Command changes mid-pass.
                RecordingCommandEnum currentCommand = Command;
                connection.Writer.WriteInt32((int)currentCommand);
                connection.Transfer(4);

                RecordingStateEnum recordingState = onlineRecording.UpdateData(connection.Reader);
                // A manual trigger is sent only once and then turns into a Data request. If
                // another thread replaced Command after the send, that new command is left alone.
                if (currentCommand == RecordingCommandEnum.ManualTrigger && Command == RecordingCommandEnum.ManualTrigger)
                {
                    Command = RecordingCommandEnum.Data;
                }
                if (recordingState == RecordingStateEnum.Error 
                    || recordingState == RecordingStateEnum.Finished
                    || recordingState == RecordingStateEnum.AllFinished)
                {
                    break;
                }

                // Example: CurveSampleRate 9 gives a 50 ms pause before the next poll.
                System.Threading.Thread.Sleep(sleepTimeTable[device.RecordingConfiguration.CurveSampleRate]);
            }

            progressValue = 1;
            progressText = Texts.OnlineRecordingJobFinishProgress;
        }

    }
}
