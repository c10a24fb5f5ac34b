namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;

    /// <summary>
    /// <c>JobClass</c> for reading data record.
    /// </summary>
    public class ExtentedMeasuringJobClass : MultiJobClass
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtentedMeasuringJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        public ExtentedMeasuringJobClass(DeviceClass device)
            : base(device)
        {
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            // Reads the measurement first; a size error triggers a new information read, because
            // the expected size may be stale.
            this.embeddedJob = new ReceiveMeasurementJobClass(this.device);
            this.embeddedJob.ExecuteEmbeddedBp(connection);

            int tryCounter = 1;
            while (this.device.MeasuredValues.HasSizeError)
            {
                tryCounter++;
                // This allows at most three measurement reads in all, the first one plus two
                // retries, before giving up.
                if (tryCounter > 3)
                {
                    // The exception text is in German and is passed straight to the user.
                    throw new UserException("Die Anzahl der gelesenen Datenbytes stimmt nicht mit der erwarteten Anzahl überein.");
                }

                this.embeddedJob = new ReceiveInformationJobClass(this.device);
                this.embeddedJob.ExecuteEmbeddedBp(connection);
                this.embeddedJob = new ReceiveMeasurementJobClass(this.device);
                this.embeddedJob.ExecuteEmbeddedBp(connection);
            }
        }
    }
}
