/*
 * Collects quality-check data from the device. ReceiveDeviceInformation runs the internal ID,
 * signature and state jobs in that order and stops at the first failure. The properties only read
 * fields of the shared DeviceClass and fetch nothing, so they reflect the last successful reads.
 * GetMeasurementValues and RestoreDeliveryStatus each run one job and return its result.
 */
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Jobs;
using System;
using System.Collections.Generic;

namespace MelriNo.Hsi.Production
{
    internal class QsClass : IQs
    {
        #region Fields
        private DeviceClass device;

        #endregion Fields

        #region Constructors

        internal QsClass(DeviceClass device)
        {
            this.device = device;
        }

        #endregion Constructors

        #region Properties

        public uint MaterialNumber
        {
            get { return this.device.MaterialNumber; }
        }

        public uint SerialNumber
        {
            get { return this.device.SerialNumber; }
        }

        public string SerialAddition
        {
            get { return this.device.SerialAddition; }
        }

        public string SoftwareVersion
        {
            // The full internal ID value, unlike DeviceIdClass.Text, which cuts it to 14
            // characters.
            get { return this.device.InternalId.Value; }
        }

        public string DeviceMode
        {
            // The device mode is turned into text by StateEnumFormatExtensions.Format rather than
            // by the enum's own ToString.
            get { return Device.StateEnumFormatExtensions.Format(this.device.State.DeviceMode); }
        }

        public ushort StateCode
        {
            get { return this.device.State.StateCode; }
        }

        #endregion Properties

        #region Methods

        public void ReceiveDeviceInformation()
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            // A failure throws and skips the remaining jobs, while data from jobs that already
            // succeeded stays on the device.
            ReceiveInternalIdJobClass internalIdJob = new ReceiveInternalIdJobClass(this.device);
            var result = internalIdJob.Execute();
            if (!result)
                throw new UserException(result);

            ReceiveSignatureJobClass signatureJob = new ReceiveSignatureJobClass(this.device);
            result = signatureJob.Execute();
            if (!result)
                throw new UserException(result);

            ReceiveStateJobClass stateJob = new ReceiveStateJobClass(this.device);
            result = stateJob.Execute();
            if (!result)
                throw new UserException(result);
        }


        /// <summary>
        /// Liest die QS-Messwerte vom Gerät aus.
        /// </summary>
        /// <returns>Eine Liste mit Messwerten.</returns>
        public List<float> GetMeasurementValues()
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            ReceiveQsMeasurementValuesJob job = new ReceiveQsMeasurementValuesJob(this.device);
            var result = job.Execute();
            if (!result)
                throw new UserException(result);

            // Returned only after a successful job; failures throw instead of giving an empty
            // list.
            return job.MeasurementValues;
        }

        public byte RestoreDeliveryStatus()
        {
            if (this.device.Connection == null)
                throw new InvalidOperationException("Device has no connection");

            QsRestoreDeliveryStatusJob job = new QsRestoreDeliveryStatusJob(this.device);
            var result = job.Execute();
            if (!result)
                throw new UserException(result);

            // Returns the status byte reported by the job after it succeeded.
            return job.Status;
        }
        #endregion Methods
    }
}
