/*
 * Reads the device's readout filter with the DisplayFilterToMaster request and stores it in
 * device.ReadoutFilter.
 */
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Connection;

namespace MelriNo.Hmg4k.Jobs
{
    public class ReceiveDisplayFilterJobClass : JobClass
    {
        public ReceiveDisplayFilterJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public ResultClass Result { get; private set; }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            // Result starts as failure and becomes true only when the device actually replies, so
            // an empty reply leaves the failure in place without throwing.
            Result = new ResultClass(Texts.StartOnlineRecordingJobError);

            progressValue = 0;
            progressText = Texts.ReceivingDisplayFilterJobStartProgress;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.DisplayFilterToMaster));            
            connection.Transfer(0);

            if (connection.Reader.UnreadBytes > 0)
            {
                int readoutFilter = connection.Reader.ReadInt32();
                // The integer is cast to ReadoutFilterEnum without a range check, so any value the
                // device sends is stored as it is.
                device.ReadoutFilter = (ReadoutFilterEnum)readoutFilter;
                Result = true;
            }
            
            progressValue = 1;
            progressText = Texts.ReceivedDisplayFileterJobFinishProgress;
        }
    }
}
