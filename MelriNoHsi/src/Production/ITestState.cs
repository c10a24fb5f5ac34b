/*
 * Writes or reads a single boolean test state on the connected device, each through its own job.
 * Both methods require a connection and turn a failed job into a UserException.
 */
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Jobs;
using System;

namespace MelriNo.Hsi.Production
{
    public interface ITestState
    {
        #region Methods

        /// <summary>
        /// Transmits the value to the device.
        /// </summary>
        /// <param name="value">The value to transmit.</param>
        void Transmit(bool value);

        /// <summary>
        /// Reads the value from the device.
        /// </summary>
        /// <returns>The value from the device.</returns>
        bool Receive();

        #endregion Methods
    }

    public class TestStateClass : ITestState
    {
        #region Fields
        private DeviceClass device;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Internal, so outside this assembly the public class can be used but not created.
        /// </summary>
        internal TestStateClass(DeviceClass device)
        {
            this.device = device;
        }

        #endregion Constructors

        #region Methods

        public void Transmit(bool value)
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            var job = new TransmitTestStateJobClass(this.device, value);
            var result = job.Execute();
            if (!result)
                throw new UserException(result);
        }

        public bool Receive()
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            var job = new ReceiveTestStateJobClass(this.device);
            var result = job.Execute();
            if (!result)
                throw new UserException(result);
            // Only read after a successful job, so the value comes from the device.
            return job.TestState;
        }

        #endregion Methods
    }
}
