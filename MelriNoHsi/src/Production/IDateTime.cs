/*
 * Reads or sets the device clock through TransferDateTimeJobClass: built without a DateTime the
 * job yields the device time in DeviceDateTime, built with one it writes that value. Both methods
 * throw UserException when the job fails.
 */
using System;
using MelriNo.Hsi.Jobs;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Production
{
    public interface IDateTime
    {
        #region Methods

        DateTime Receive();

        void Transmit(DateTime dateTime);

        #endregion Methods
    }

    internal class DateTimeClass : IDateTime
    {
        #region Fields

        private DeviceClass device;

        #endregion Fields

        #region Constructors

        internal DateTimeClass(DeviceClass device)
        {
            this.device = device;
        }

        #endregion Constructors

        #region Methods

        public DateTime Receive()
        {
            var job = new TransferDateTimeJobClass(this.device);
            var result = job.Execute();
            if (!result)
                throw new UserException(result);
            // Only read after a successful job, so the returned value comes from the device.
            return job.DeviceDateTime;
        }

        public void Transmit(DateTime dateTime)
        {
            var job = new TransferDateTimeJobClass(this.device, dateTime);
            var result = job.Execute();
            if(!result)
            {
                throw new UserException(result);
            }
        }


        #endregion Methods
    }
}
