/*
 * Receives the test bench group ids and then the table list over one Bp connection. The group-id
 * job is kept in a field so its result can be queried after the run.
 */
using System.Collections.Generic;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    public class InitializeTableJobClass : MultiJobClass
    {
        ReceiveTestBenchGroupIdsJobClass receiveTestBenchGroupIdsJob;

        public InitializeTableJobClass(DeviceClass device) : base(device)
        {

        }

        /// <summary>
        /// Valid only after ExecuteEmbeddedBp has run; before that receiveTestBenchGroupIdsJob is
        /// null and this call throws.
        /// </summary>
        public IList<int> GetConfigGroupIds()
        {
            return this.receiveTestBenchGroupIdsJob.GetConfigGroupIds();
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.receiveTestBenchGroupIdsJob = new ReceiveTestBenchGroupIdsJobClass(this.device);
            this.embeddedJob = this.receiveTestBenchGroupIdsJob;
            this.embeddedJob.ExecuteEmbeddedBp(connection);
            this.embeddedJob = new ReceiveTableListJobClass(this.device);
            embeddedJob.ExecuteEmbeddedBp(connection);
        }
    }
}
