/*
 * Sends one software reset request of seven zero bytes, to the addressed device or broadcast to
 * all, without reading any replies.
 */
using System;
using System.Text;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs.HcsiP
{
    public class RequestSoftResetJobClass : JobClass
    {
        /// <summary>
        /// The one-argument form addresses only the given device.
        /// </summary>
        public RequestSoftResetJobClass(DeviceClass device)
            : this(device, false) { }

        public RequestSoftResetJobClass(DeviceClass device, bool resetAll)
            : base(device) { broadcast = resetAll; }

        private bool broadcast;

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.RequestingSoftReset;

            ulong data = 0uL;

            connection.Writer.WriteData(BitConverter.GetBytes(data), 0, 7);

            // Any reply count returned here is discarded, so progress reaches 1.0 whether or not a
            // device answered.
            if (broadcast)
                connection.BulkBroadcast(HcsiPBulkMessageEnum.RequestSoftwareReset);
            else
                connection.BulkUnicast(HcsiPBulkMessageEnum.RequestSoftwareReset);

            this.progressValue = 1.0f;
        }
    }
}
