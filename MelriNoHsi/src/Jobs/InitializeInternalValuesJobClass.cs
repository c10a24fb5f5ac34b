/*
 * Fills one InternalValuesClass by running four receive jobs in a fixed order on the same Bp
 * connection: read-value information, write-value information, read values, then write values.
 * Each sub-job is stored in embeddedJob before it runs, so that field refers to the step currently
 * executing. A failure in any step stops the sequence there.
 */
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;

namespace MelriNo.Hsi.Jobs
{
    public class InitializeInternalValuesJobClass : MultiJobClass
    {
        InternalValuesClass internalValues;

        public InitializeInternalValuesJobClass(DeviceClass device, InternalValuesClass internalValues) : base(device)
        {
            this.internalValues = internalValues;
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.embeddedJob = new ReceiveInternalReadValuesInformationJobClass(device, internalValues);
            this.embeddedJob.ExecuteEmbeddedBp(connection);
            this.embeddedJob = new ReceiveInternalWriteValuesInformationJobClass(device, internalValues);
            this.embeddedJob.ExecuteEmbeddedBp(connection);
            this.embeddedJob = new ReceiveInternalReadValuesJobClass(device, internalValues);
            this.embeddedJob.ExecuteEmbeddedBp(connection);
            this.embeddedJob = new ReceiveInternalWriteValuesJobClass(device, internalValues);
            this.embeddedJob.ExecuteEmbeddedBp(connection);
        }
    }
}
