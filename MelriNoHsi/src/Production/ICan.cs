/*
 * Finds a CAN device and acts on it. SearchDevice runs a search job and stores the found Id,
 * Protocol and, when asked, Variant; SwitchToHsi and ReceiveSerialNumber then use those stored
 * values. So a successful search must come first: before it, Id is 0, Protocol None and Variant 0,
 * and SwitchToHsi rejects Variant 0.
 */
using System;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Jobs;
using MelriNo.Hsi.Device;
using MelriNo.Ports;

namespace MelriNo.Hsi.Production
{
    public interface ICan
    {
        #region Properties

        int Id { get; }

        CanProtocolEnum Protocol { get; }

        int Variant { get; }

        #endregion Properties

        #region Methods

        void SwitchToHsi();

        uint ReceiveSerialNumber();

        bool SearchDevice();

        bool SearchDevice(bool detectVariant);

        JobClass GetSearchDeviceJob();

        #endregion Methods
    }

    internal class CanClass : ICan
    {
        #region Fields

        private DeviceClass device;

        #endregion Fields

        #region Constructors
        
        internal CanClass(DeviceClass device)
        {
            this.device = device;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// These defaults hold until a successful SearchDevice replaces them.
        /// </summary>
        public int Id { get; private set; } = 0;

        public CanProtocolEnum Protocol { get; private set; } = CanProtocolEnum.None;

        public int Variant { get; private set; } = 0;

        #endregion Properties

        #region Methods

        public void SwitchToHsi()
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            // SwitchToHsi and ReceiveSerialNumber need a serial CAN port, while SearchDevice only
            // needs some connection.
            if (!(this.device.Connection.Port is SerialCanPortClass))
                throw new InvalidOperationException("Device has no connection with serial can port");

            // Same 1-or-2 rule that ConnectionClass applies to its Variant.
            if (this.Variant < 1 || this.Variant > 2)
                throw new UserException(Texts.InvalidVariant);

            // The cast keeps only the low byte of Id.
            var job = new SwitchPermanentToHsiJobClass(this.device, (byte)this.Id, this.Protocol, this.Variant);
            var result = job.Execute();
            if (!result)
                throw new UserException(result);
        }

        public uint ReceiveSerialNumber()
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            if (!(this.device.Connection.Port is SerialCanPortClass))
                throw new InvalidOperationException("Device has no connection with serial can port");

            var job = new ReceiveCanSerialNumberJobClass(this.device, (byte)this.Id, this.Protocol);
            var result = job.Execute();
            if (result)
                return job.SerialNumber;
            else
                throw new UserException(result);
        }

        public bool SearchDevice()
        {
            return SearchDevice(true);
        }

        /// <summary>
        /// On failure nothing is stored, so Id, Protocol and Variant keep their earlier values.
        /// </summary>
        public bool SearchDevice(bool detectVariant)
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            var job = new SearchCanDeviceJobClass(this.device, detectVariant);
            var result = job.Execute();
            if (result)
            {
                this.Id = job.Id;
                // With detectVariant false, Variant keeps whatever an earlier search stored.
                if(detectVariant)
                {
                    this.Variant = job.Variant;
                }
                this.Protocol = job.Protocol;
            }
            return result;
        }

        /// <summary>
        /// Returns the job without running it; whoever executes it does not update this object's
        /// Id, Protocol or Variant.
        /// </summary>
        public JobClass GetSearchDeviceJob()
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            return new SearchCanDeviceJobClass(this.device);
        }

        #endregion Methods
    }

}
