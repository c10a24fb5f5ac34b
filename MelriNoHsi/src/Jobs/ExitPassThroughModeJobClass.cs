namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;

    /// <summary>
    /// <c>JobClass</c> for deactivating the pass through mode.
    /// </summary>
    public class ExitPassThroughModeJobClass : JobClass
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExitPassThroughModeJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        public ExitPassThroughModeJobClass(DeviceClass device)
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
            this.progressText = Texts.DeactivatePassThroughMode;

            connection.Prepare(this.device, MessageNumberEnum.PassThrough);
            // A zero byte means port 0 with no permanent flag, the same frame
            // EnterPassThroughModeJobClass sends for deactivation.
            connection.Writer.WriteByte(0);
            connection.Transfer(1);

            this.progressValue = 1.0f;
            this.progressText = Texts.DeactivatePassThroughMode;
        }
    }
}
