using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;


namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// This class executes the jobs of the interface "Ceck and supervision values".
    /// </summary>
    public class ReceiveInternalWriteValuesJobClass : JobClass
    {
        private InternalValuesClass internalValues;



        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="device">Device on which this job is to be executed.</param>
        /// <param name="internalValues">The writing values list.</param>
        public ReceiveInternalWriteValuesJobClass(DeviceClass device, InternalValuesClass internalValues)
            : base(device)
        {
            this.internalValues = internalValues;
        }



        /// <summary>
        /// Overridden. Executes this job.
        /// </summary>
        /// <param name="connection">Device communication</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.ReadingInternalValues;


            connection.Prepare(device, MessageNumberEnum.InternalValues);
            connection.Writer.WriteByte(1);  // WRITING
            connection.Writer.WriteByte(2);  // VALUES

            // Send prefix and read InternalValues.WRITEVALSN
            connection.Transfer();
            internalValues.ReadWirteValuesFromBuffer(connection.Reader);

            progressValue = 1.0f;
            progressText = Texts.FinishedReadingInternalValues;
        }
    }
}
