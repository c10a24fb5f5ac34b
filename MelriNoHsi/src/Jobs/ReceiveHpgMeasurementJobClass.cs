namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;

    /// <summary>
    /// <c>JobClass</c> for reading data of IHD medium measurement.
    /// </summary>
    public class ReceiveHpgMeasurementJobClass : JobClass
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReceiveHpgMeasurementJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        public ReceiveHpgMeasurementJobClass(DeviceClass device)
            : base(device)
        {
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.ReadingMeasuredValues;

            connection.Prepare(this.device, MessageNumberEnum.HpgMeasurementValues);
            connection.Transfer(2);
            try
            {
                // Any read failure becomes a UserException and stops the calling job chain.
                this.device.HpgManager.Measurement.ReadFromBuffer(connection.Reader);
            }
            catch (System.Exception e)
            {
                throw new UserException(Texts.ReadingMeasuredValueError, e);
            }
        }
    }
}
