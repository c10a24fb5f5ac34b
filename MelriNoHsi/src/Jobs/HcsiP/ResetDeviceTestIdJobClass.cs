/*
 * Asks the addressed device, or all devices, to reset its test identifier, then checks the status
 * byte of each reply. Failures are collected into one text with a line per device. They are raised
 * together as a single user exception after every reply has been read.
 */
using System;
using System.Text;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs.HcsiP
{
    public class ResetDeviceTestIdJobClass : JobClass
    {
        public ResetDeviceTestIdJobClass(DeviceClass device)
            : this(device, false) { }

        public ResetDeviceTestIdJobClass(DeviceClass device, bool resetAll)
            : base(device) { broadcast = resetAll; }

        private bool broadcast;

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.ResettingDeviceTestId;

            ulong data = 0uL;

            connection.Writer.WriteData(BitConverter.GetBytes(data), 0, 7);

            int responses;

            if (broadcast)
                responses = connection.BulkBroadcast(HcsiPBulkMessageEnum.ResetDeviceTestId);
            else
                responses = connection.BulkUnicast(HcsiPBulkMessageEnum.ResetDeviceTestId);

            StringBuilder sb = new StringBuilder();

            while (responses > 0)
            {
                UInt32 deviceTestId = connection.Reader.ReadUInt32();
                byte[] rest = connection.Reader.ReadData(7);
                responses--;

                // Status 0 means success. Status 1 gets its own message and any other value gets a
                // generic one, each prefixed with the test identifier; for example, 0x1A2B gives
                // "0x00001A2B: ".
                switch (rest[0])
                {
                    case 0x00: break;
                    case 0x01:
                        sb.AppendFormat("0x{0:X8}: ", deviceTestId);
                        sb.AppendLine(Texts.DeviceTestIdError1);
                        break;
                    default:
                        sb.AppendFormat("0x{0:X8}: ", deviceTestId);
                        sb.AppendLine(Texts.DeviceTestIdError);
                        break;
                }
            }

            // When this throws, the final assignment is skipped and progress stays at 0.
            if (sb.Length > 0)
                throw new UserException(Texts.ResetDeviceTestIdError, sb.ToString());

            this.progressValue = 1.0f;
        }
    }
}
