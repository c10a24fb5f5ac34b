using System;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.TestBench;
using MelriNo.Hsi.Jobs;

namespace MelriNo.Hsi.Production
{
    /// <summary>
    /// The test bench inputs and outputs of a device under test.
    /// </summary>
    public interface IIo
    {
        /// <summary>
        /// Reads the I/O group id and description; with setTestState the device is put in its test
        /// state first.
        /// </summary>
        int Prepare(bool setTestState);

        /// <summary>
        /// Reads the input values from the device.
        /// </summary>
        void Receive();

        /// <summary>
        /// Sends the output values to the device.
        /// </summary>
        void Transmit();

        /// <summary>
        /// The inputs and outputs by name.
        /// </summary>
        TestBenchManagerClass Values { get; }
    }

    /// <summary>
    /// Runs the test bench jobs on one device; each call throws UserException when its job fails.
    /// </summary>
    internal class IoClass : IIo
    {
        private DeviceClass device;

        internal IoClass(DeviceClass device)
        {
            this.device = device;
        }

        public int Prepare(bool setTestState)
        {
            var job = new PrepareTestBenchDialogJobClass(this.device, setTestState);
            Run(job);
            return job.IoGroupId;
        }

        public void Receive()
        {
            Run(new ReceiveTestBenchInputDataJobClass(this.device));
        }

        public void Transmit()
        {
            Run(new TransmitTestBenchOutputDataJobClass(this.device));
        }

        public TestBenchManagerClass Values
        {
            get { return this.device.TestBenchManager; }
        }

        private void Run(JobClass job)
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");
            var result = job.Execute();
            if (!result)
                throw new UserException(result);
        }
    }
}
