namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;

    /// <summary>
    /// Writes test state to device.
    /// </summary>
    public class TransmitTestStateJobClass : JobClass
    {
        /// <summary>
        /// Test state to write to device.
        /// </summary>
        private bool state;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmitTestStateJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        /// <param name="state">Test state to write to device.</param>
        public TransmitTestStateJobClass(DeviceClass device, bool state)
            : base(device)
        {
            this.state = state;
        }

        /// <summary>
        /// Gets the test state written to device.
        /// </summary>
        public bool State
        {
            get
            {
                return this.state;
            }
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.WritingTestState;

            connection.Prepare(this.device, MessageNumberEnum.TestState);
            connection.Writer.WriteBoolean(this.state);
            connection.Transfer(1);
            // The device echoes the state it holds, and a mismatch means the write was refused.
            // Each direction has its own error text.
            if (connection.Reader.ReadBoolean() != this.state)
            {
                if (this.state)
                {
                    throw new UserException(Texts.WritingTestStateError);
                }
                else
                {
                    throw new UserException(Texts.WritingTestStateError2);
                }
            }

            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedWritingTestState;
        }

        /// <summary>
        /// Not applicapable for non-device specific transfers.
        /// </summary>
        /// <param name="connection"><c>HcsiPConnectionClass</c> to use.</param>
        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
        }
    }
}
