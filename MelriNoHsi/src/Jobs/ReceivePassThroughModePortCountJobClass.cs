namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;

    /// <summary>
    /// <c>JobClass</c> for reading the port count of the pass through mode.
    /// </summary>
    public class ReceivePassThroughModePortCountJobClass : JobClass
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReceivePassThroughModePortCountJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        public ReceivePassThroughModePortCountJobClass(DeviceClass device)
            : base(device)
        {
        }

        /// <summary>
        /// Gets the port count read from bp.
        /// </summary>
        public byte PortCount
        {
            get;
            private set;
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.ObtainingPortCountForPassThoughMode;
            connection.Prepare(this.device, MessageNumberEnum.PassThrough);
            connection.Transfer(1);
            // Sends PassThrough with no payload, which queries the count; a payload byte would set
            // the mode instead.
            this.PortCount = connection.Reader.ReadByte();
            this.progressValue = 1.0f;
            this.progressText = Texts.PortCountForPassThoughModeObtained;
        }
    }
}
