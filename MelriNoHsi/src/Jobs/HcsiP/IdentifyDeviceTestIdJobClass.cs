/*
 * Asks the addressed device, or every device when broadcasting, for its test identifier with one
 * request of seven zero bytes. The test identifier from each reply is collected and the list is
 * sorted. Presence is then decided by whether the connection's own test identifier is in that
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs.HcsiP
{
    public class IdentifyDeviceTestIdJobClass : JobClass
    {
        public IList<UInt32> DeviceTestIds { get { return deviceTestIds.AsReadOnly(); } }

        private List<UInt32> deviceTestIds = new List<UInt32>();

        public IdentifyDeviceTestIdJobClass(DeviceClass device)
            : this(device, false) { }

        public IdentifyDeviceTestIdJobClass(DeviceClass device, bool identifyAll)
            : base(device) { broadcast = identifyAll; }

        public bool IsDevicePresent { get; private set; }

        private bool broadcast;

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.IdentifyingDeviceTestId;

            deviceTestIds.Clear();
            IsDevicePresent = false;

            ulong data = 0uL;

            connection.Writer.WriteData(BitConverter.GetBytes(data), 0, 7);

            int responses;

            if (broadcast)
                responses = connection.BulkBroadcast(HcsiPBulkMessageEnum.IdentifyDeviceTestId);
            else
                responses = connection.BulkUnicast(HcsiPBulkMessageEnum.IdentifyDeviceTestId);

            while (responses > 0)
            {
                UInt32 deviceTestId = connection.Reader.ReadUInt32();
                // The remaining seven reply bytes are read and discarded, so the reader is
                // positioned at the next reply.
                byte[] rest = connection.Reader.ReadData(7);
                deviceTestIds.Add(deviceTestId);

                responses--;
            }

            deviceTestIds.Sort();
            // Duplicates stay in the list; with no replies the list is empty and the device counts
            // as absent.
            IsDevicePresent = deviceTestIds.Contains(connection.CanId.DeviceTestId);

            this.progressValue = 1.0f;
        }
    }
}
