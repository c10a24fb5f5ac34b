/*
 * Discovers each device's instance identifiers through a series of identify requests, one per
 * index, sent to the addressed device or broadcast to all. Round 0 reads how many slots each reply
 * announces and allocates one array per key. Later rounds fill slots at the index each reply
 * carries. Once all rounds finish, the arrays are copied into the list that the property exposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs.HcsiP
{
    public class IdentifyDeviceInstanceJobClass : JobClass
    {
        /// <summary>
        /// Read-only wrapper over the live list, so it always reflects the most recent run.
        /// </summary>
        public IList<UInt32[]> Instances { get { return instances.AsReadOnly(); } }

        private List<UInt32[]> instances = new List<UInt32[]>();

        public IdentifyDeviceInstanceJobClass(DeviceClass device)
            : this(device, false) { }

        public IdentifyDeviceInstanceJobClass(DeviceClass device, bool identifyAll)
            : base(device) { broadcast = identifyAll; }

        private bool broadcast;

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.IdentifyingDeviceInstance;

            var devices = new Dictionary<UInt32, UInt32[]>();

            instances.Clear();

            ulong data = 0uL;
            int index = 0;
            int max = 0;

            do
            {
                // The payload is the index byte followed by six zero bytes taken from the
                // eight-byte zero value, seven bytes in all.
                connection.Writer.WriteByte((byte)index);
                connection.Writer.WriteData(BitConverter.GetBytes(data), 0, 6);

                int responses;

                if (broadcast)
                    responses = connection.BulkBroadcast(HcsiPBulkMessageEnum.IdentifyDeviceInstance);
                else
                    responses = connection.BulkUnicast(HcsiPBulkMessageEnum.IdentifyDeviceInstance);

                while (responses > 0)
                {
                    UInt32 deviceTestId = connection.Reader.ReadUInt32();
                    byte[] rest = connection.Reader.ReadData(7);
                    byte idx = rest[0];
                    byte count = rest[1];
                    UInt32 deviceInstanceId = BitConverter.ToUInt32(rest, 3);

                    responses--;

                    // Only round 0 allocates arrays and sets max, so the number of rounds is fixed
                    // after it. A largest count of 2 gives rounds 0, 1 and 2; no replies leave max
                    // at 0 and a single round.
                    if (index == 0)
                    {
                        if (!devices.ContainsKey(deviceTestId))
                            devices[deviceTestId] = new UInt32[count + 1];

                        max = Math.Max(max, count);
                    }

                    if (devices.ContainsKey(deviceTestId))
                        devices[deviceTestId][idx] = deviceInstanceId;
                }

                index++;
            }
            while (index <= max);

            instances.AddRange(devices.Values);

            this.progressValue = 1.0f;
        }
    }
}
