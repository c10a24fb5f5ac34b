namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;

    /// <summary>
    /// <c>JobClass</c> for initializing the IHD dialog.
    /// </summary>
    public class InitializeHpgDialogJobClass : MultiJobClass
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InitializeHpgDialogJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        public InitializeHpgDialogJobClass(DeviceClass device)
            : base(device)
        {
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            // Texts are read first, and then ranges, measurement and menu, in that order; later
            // reads may use data loaded by earlier ones.
            this.progressValue = 0.0f;
            this.progressText = Texts.ReadingTexts;
            this.ReceiveTexts(connection);

            this.embeddedJob = new ReceiveHpgMeasurementRangesJobClass(this.device);
            this.embeddedJob.ExecuteEmbeddedBp(connection);

            this.embeddedJob = new ReceiveHpgMeasurementJobClass(this.device);
            this.embeddedJob.ExecuteEmbeddedBp(connection);

            this.embeddedJob = new ReceiveHpgMenuJobClass(this.device);
            this.embeddedJob.ExecuteEmbeddedBp(connection);
        }

        /// <summary>
        /// Receives the texts from device.
        /// </summary>
        /// <param name="connection"><c>BpConnectionClass</c> to use.</param>
        private void ReceiveTexts(BpConnectionClass connection)
        {
            connection.Prepare(this.device, MessageNumberEnum.HpgSegmentText);
            // A zero argument is used here, where other calls pass an explicit size.
            connection.ReceiveMultipacket(0);
            try
            {
                this.device.HpgManager.Texts.ReadFromBuffer(connection.Reader);
            }
            catch (System.Exception e)
            {
                // Any parse failure is wrapped so the caller sees a single user-facing error with
                // the cause kept.
                throw new UserException(Texts.IhdTextReadError, e);
            }
        }
    }
}
