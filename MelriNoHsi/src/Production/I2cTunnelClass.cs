/*
 * Passes one I2C transaction through the connected device. Transfer runs a tunnel job with the
 * target address, the bytes to send, the number of bytes to read and a delay, returns the bytes
 * read and keeps the job's I2C status for I2cTransferResult.
 */
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Jobs;
using System;
using System.Collections.Generic;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Production
{
    internal class I2cTunnelClass : II2cTunnel
    {
        #region Fields
        private DeviceClass device;

        /// <summary>
        /// Null until the first successful Transfer; a failed job throws before this is updated, so
        /// the previous value stays.
        /// </summary>
        private ResultClass i2cTransferResult;

        #endregion Fields

        #region Constructors

        internal I2cTunnelClass(DeviceClass device)
        {
            this.device = device;
        }

        #endregion Constructors

        #region Methods

        public IList<byte> Transfer(byte address, IList<byte> transmitData, byte receiveDataCount, int delay)
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            var job = new TransferI2cTunnelJobClass(this.device, address, transmitData, receiveDataCount, delay);
            var result = job.Execute();
            // A failed job throws here; the I2C status reported by the job is stored separately
            // below.
            if (!result)
                throw new UserException(result);
            this.i2cTransferResult = job.I2cResult;
            return job.ReceivedData;
        }
        #endregion Methods

        #region Properties
        public ResultClass I2cTransferResult
        {
            get
            {
                return this.i2cTransferResult;
            }
        }
        #endregion Properties
    }

}
