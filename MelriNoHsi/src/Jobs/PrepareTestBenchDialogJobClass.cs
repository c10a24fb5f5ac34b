/*
 * Prepares a test bench dialog. It can switch the device into test state, and it reads the test
 * bench group ids, exposing the IO group id afterwards. The Bp and HcsiP paths run the same two
 * steps in opposite order: Bp sets test state first, while HcsiP reads the group ids first.
 */
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    public class PrepareTestBenchDialogJobClass : MultiJobClass
    {
        /// <summary>
        /// When false, no test state is sent and only the group ids are read.
        /// </summary>
        bool setTestState;

        /// <summary>
        /// Copied from the embedded group-id job after it finishes; stays 0 until one of the
        /// execute methods has run.
        /// </summary>
        public int IoGroupId { get; private set; }

        public PrepareTestBenchDialogJobClass(DeviceClass device, bool setTestState) : base(device)
        {
            this.setTestState = setTestState;
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            if (this.setTestState)
            {
                this.embeddedJob = new TransmitTestStateJobClass(device, true);
                this.embeddedJob.ExecuteEmbeddedBp(connection);
            }
            this.embeddedJob = new ReceiveTestBenchGroupIdsJobClass(device);
            this.embeddedJob.ExecuteEmbeddedBp(connection);
            ReceiveTestBenchGroupIdsJobClass internalJob = (ReceiveTestBenchGroupIdsJobClass)embeddedJob;
            this.IoGroupId = internalJob.IoGroupId;
        }

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
            this.embeddedJob = new ReceiveTestBenchGroupIdsJobClass(device);
            this.embeddedJob.ExecuteEmbeddedHcsiP(connection);
            ReceiveTestBenchGroupIdsJobClass internalJob = (ReceiveTestBenchGroupIdsJobClass)embeddedJob;
            this.IoGroupId = internalJob.IoGroupId;
            if (this.setTestState)
            {
                this.embeddedJob = new TransmitTestStateJobClass(device, true);
                this.embeddedJob.ExecuteEmbeddedHcsiP(connection);
            }
        }
    }
}
