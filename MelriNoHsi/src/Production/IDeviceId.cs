/*
 * Reads either the external or the internal identifier of the device, chosen once in the
 * constructor, and exposes its parts. Receive runs the matching job, which fills device.Id or
 * device.InternalId, then keeps that IdClass here. Until Receive succeeds, the properties read the
 * default IdClass created with this object.
 */
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Jobs;
using System;

namespace MelriNo.Hsi.Production
{
    public interface IDeviceId
    {
        #region Methods

        void Receive();

        #endregion Methods

        #region Properties

        string Text { get; }

        string Family { get; }

        int Version { get; }

        int Release { get; }

        bool IsPreview { get; }

        #endregion Properties
    }

    internal class DeviceIdClass : IDeviceId
    {
        #region Fields

        private DeviceClass device;
        /// <summary>
        /// Fixed for the object's lifetime; true selects the external ID job and device.Id, false
        /// the internal ones.
        /// </summary>
        private bool external;
        private IdClass id = new IdClass();

        #endregion Fields

        #region Constructors

        internal DeviceIdClass(DeviceClass device, bool external)
        {
            this.device = device;
            this.external = external;
        }

        #endregion Constructors

        #region Methods

        public void Receive()
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            ResultClass result;
            if (this.external)
            {
                var job = new ReceiveIdJobClass(this.device);
                result = job.Execute();
            }
            else
            {
                var job = new ReceiveInternalIdJobClass(this.device);
                result = job.Execute();
            }

            if (!result)
                throw new UserException(result);

            // The job writes its result into the device, so the ID is taken from there after it
            // succeeds.
            if (this.external)
                this.id = this.device.Id;
            else
                this.id = this.device.InternalId;
        }

        #endregion Methods

        #region Properties

        public string Text
        {
            // Only the first 14 characters are returned; Substring throws
            // ArgumentOutOfRangeException when the value is shorter.
            get { return this.id.Value.Substring(0, 14); }
        }

        public string Family
        {
            get { return this.id.Family; }
        }

        public int Version
        {
            get { return this.id.Version; }
        }

        public int Release
        {
            get { return this.id.Release; }
        }

        public bool IsPreview
        {
            get { return this.id.IsPreview; }
        }

        #endregion Properties
    }
}
