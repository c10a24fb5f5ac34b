/*
 * Sends one hardware reset request of seven zero bytes, broadcast or to the addressed device, and
 * reads no replies.
 */
using System;
using System.Text;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs.HcsiP
{
    public class RequestHardResetJobClass : JobClass
    {
        /// <summary>
        /// Unlike the other jobs here, the one-argument form defaults to broadcasting, so every
        /// device on the bus is reset.
        /// </summary>
        public RequestHardResetJobClass(DeviceClass device)
            : this(device, true) { }

        public RequestHardResetJobClass(DeviceClass device, bool resetAll)
            : base(device) { broadcast = resetAll; }

        private bool broadcast;

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.RequestingHardReset;

            ulong data = 0uL;

            connection.Writer.WriteData(BitConverter.GetBytes(data), 0, 7);

            // The reply count returned by either call is ignored.
            if (broadcast)
                connection.BulkBroadcast(HcsiPBulkMessageEnum.RequestHardwareReset);
            else
                connection.BulkUnicast(HcsiPBulkMessageEnum.RequestHardwareReset);

            this.progressValue = 1.0f;
        }
    }
}
