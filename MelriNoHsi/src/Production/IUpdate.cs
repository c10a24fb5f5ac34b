using System;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Hsi.Jobs;
using MelriNo.Io;

namespace MelriNo.Hsi.Production
{
    /// <summary>
    /// Firmware update of a device under test.
    /// </summary>
    public interface IUpdate
    {
        /// <summary>
        /// Loads the firmware file and transmits it to the device; withVerify reads it back and
        /// compares.
        /// </summary>
        void Execute(string firmwareFile, bool withVerify);
    }

    internal class UpdateClass : IUpdate
    {
        private DeviceClass device;

        internal UpdateClass(DeviceClass device)
        {
            this.device = device;
        }

        public void Execute(string firmwareFile, bool withVerify)
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");
            var file = new FirmwareUpdateFileClass();
            var result = file.LoadFromFile(new PathClass(firmwareFile));
            if (!result)
                throw new UserException(result);
            this.device.FirmwareUpdateManager = new FirmwareUpdateManagerClass(file);
            result = new CompleteFirmwareUpdateJobClass(this.device, withVerify).Execute();
            if (!result)
                throw new UserException(result);
        }
    }
}
