/*
 * Sends the data of the current section and then receives the next section over one Bp connection,
 * by running two embedded jobs in sequence.
 */
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    public class PostSectionDialogJobClass : MultiJobClass
    {
        int currentSectionId;
        int nextSectionId;

        public PostSectionDialogJobClass(DeviceClass device, int currentSectionId, int nextSectionId) : base(device)
        {
            this.currentSectionId = currentSectionId;
            this.nextSectionId = nextSectionId;
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            // The current section is transmitted before the next one is received, and each job
            // finishes before the following one starts.
            this.embeddedJob = new TransmitSectionDataJobClass(device, currentSectionId);
            this.embeddedJob.ExecuteEmbeddedBp(connection);
            this.embeddedJob = new ReceiveSectionJobClass(device, nextSectionId);
            this.embeddedJob.ExecuteEmbeddedBp(connection);
        }
    }
}
