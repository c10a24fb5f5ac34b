namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;

    /// <summary>
    /// <c>JobClass</c> for activating the pass through mode.
    /// </summary>
    public class EnterPassThroughModeJobClass : JobClass
    {
        /// <summary>
        /// Port number.
        /// </summary>
        private byte portNumber;

        /// <summary>
        /// If true the mode is activated permanently, otherwise for a short time only.
        /// </summary>
        private bool permanent;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnterPassThroughModeJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        /// <param name="portNumber">If not zero, the pass through mode is activated.</param>
        /// <param name="permanent">If true the mode is activated permanently, otherwise for a short time only.</param>
        public EnterPassThroughModeJobClass(DeviceClass device, byte portNumber, bool permanent = false)
            : base(device)
        {
            this.portNumber = portNumber;
            this.permanent = permanent;
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            // Port 0 means deactivate; any other port activates pass-through on that port.
            if (this.portNumber > 0)
            {
                this.progressText = string.Format(Texts.ActivatePassThroughMode, this.portNumber);
            }
            else
            {
                this.progressText = Texts.DeactivatePassThroughMode;
            }

            connection.Prepare(this.device, MessageNumberEnum.PassThrough);
            // Bit 7 carries the permanent flag, and the port number goes in the lower bits. A port
            // number of 128 or more would collide with that flag bit.
            byte data = BitCoding.Set(this.portNumber, 7, this.permanent);
            connection.Writer.WriteByte(data);
            connection.Transfer(1);

            this.progressValue = 1.0f;
            // The same text is set again after transfer so the final state matches the start text.
            if (this.portNumber > 0)
            {
                this.progressText = string.Format(Texts.ActivatePassThroughMode, this.portNumber);
            }
            else
            {
                this.progressText = Texts.DeactivatePassThroughMode;
            }
        }
    }
}
