namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;

    /// <summary>
    /// Reads the test state of the device: the TestState message without data; the device answers
    /// with the state it holds (see TransmitTestStateJobClass).
    /// </summary>
    public class ReceiveTestStateJobClass : JobClass
    {
        public ReceiveTestStateJobClass(DeviceClass device)
            : base(device)
        {
        }

        /// <summary>
        /// Gets the test state read from the device.
        /// </summary>
        public bool TestState { get; private set; }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.ReadingTestState;
            connection.Prepare(this.device, MessageNumberEnum.TestState);
            connection.Transfer(1);
            this.TestState = connection.Reader.ReadBoolean();
            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedReadingTestState;
        }
    }
}
