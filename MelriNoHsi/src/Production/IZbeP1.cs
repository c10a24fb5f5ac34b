/*
 * Switches a device reached through a ZbeP1 link between HSI and IO-Link and reads its IO-Link
 * serial number. Each switch comes in two forms: the Get method checks for a connection and builds
 * the job without running it, and the matching void method runs that job and throws UserException
 * on failure. The HSI switch and reset use the same connect and disconnect jobs ConnectionClass
 * runs for IO-Link.
 */
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Jobs;
using MelriNo.Hsi.Jobs.ZbeP1;
using MelriNo.Io;
using System;
using System.IO;

namespace MelriNo.Hsi.Production
{
    public interface IZbeP1
    {
        #region Methods

        void SwitchToHsi();

        JobClass GetSwitchToHsiJob();

        void ResetConnection();

        JobClass GetResetConnectionJob();

        void SwitchToIoLink();

        JobClass GetSwitchToIoLinkJob();

        string ReceiveIoLinkSerialNumber();

        #endregion Methods
    }

    internal class ZbeP1Class : IZbeP1
    {
        #region Fields
        private DeviceClass device;

        #endregion Fields
        #region Constructors

        internal ZbeP1Class(DeviceClass device)
        {
            this.device = device;
        }

        #endregion Constructors

        #region Methods

        public void SwitchToHsi()
        {
            // Going through the Get method keeps the connection check in one place.
            var job = GetSwitchToHsiJob();
            var result = job.Execute();
            if (!result)
                throw new UserException(result);
        }

        public JobClass GetSwitchToHsiJob()
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            return new ConnectHpgConfigurableDeviceJobClass(device);
        }

        public void ResetConnection()
        {
            var job = GetResetConnectionJob();
            var result = job.Execute();
            if (!result)
                throw new UserException(result);
        }

        public JobClass GetResetConnectionJob()
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            return new DisconnectHpgConfigurableDeviceJobClass(device);
        }


        public void SwitchToIoLink()
        {
            var job = GetSwitchToIoLinkJob();
            var result = job.Execute();
            if (!result)
                throw new UserException(result);
        }

        public JobClass GetSwitchToIoLinkJob()
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            return new ExtendedConnectIoLinkJobClass(device);
        }

        public string ReceiveIoLinkSerialNumber()
        {
            // The trace entry is written before the read job runs.
            device.Connection.Tracer.Trace("Read Io-Link serial number", null, 0);

            var job = new ReceiveIoLinkParameterJobClass(device, 21, 0);
            var result = job.Execute();
            var serialNumber = "";
            if (result)
            {
                var memoryStream = new MemoryStream(job.ReceivedData);
                var bufferReader = new BufferReaderClass(memoryStream);
                // All remaining bytes of the received data are decoded as a variable-length UTF-8
                // string.
                serialNumber = bufferReader.ReadString(StringStreamingEnum.Utf8Variable, bufferReader.UnreadBytes);
            }
            else
            {
                // A failed read throws, so the empty initial value is never returned.
                throw new UserException(result);
            }
            return serialNumber;
        }

        #endregion Methods
    }
}
