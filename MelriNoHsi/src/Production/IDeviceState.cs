/*
 * Refreshes and reads the device's operating state. Receive runs ReceiveStateJobClass, which
 * updates device.State, and Mode and Code read from that shared state object. The properties fetch
 * nothing themselves, so they show whatever the last state job on this DeviceClass stored,
 * including one run by another helper.
 */
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Jobs;
using System;

namespace MelriNo.Hsi.Production
{
    public interface IDeviceState
    {
        #region Methods

        void Receive();

        #endregion Methods

        #region Properties

        DeviceModeEnum Mode { get; }

        int Code { get; }

        #endregion Properties
    }

    internal class DeviceStateClass : IDeviceState
    {
        #region Fields

        private DeviceClass device;

        #endregion Fields

        #region Constructors

        internal DeviceStateClass(DeviceClass device)
        {
            this.device = device;
        }

        #endregion Constructors

        #region Methods

        public void Receive()
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            // Nothing is returned; success shows only through the Mode and Code properties.
            var job = new ReceiveStateJobClass(this.device);
            var result = job.Execute();
            if (!result)
                throw new UserException(result);
        }

        #endregion Methods

        #region Properties

        public DeviceModeEnum Mode
        {
            get { return this.device.State.DeviceMode; }
        }

        public int Code
        {
            get { return this.device.State.StateCode; }
        }

        #endregion Properties
    }
}
