/*
 * Reads a device's CRC together with its width in bits. Over Bp the width is inferred from how
 * many bytes the reply holds. Over HcsiP the reply states the width in a byte after a fixed
 * header. Crc is widened to ulong whatever the width, and any unsupported width raises an error.
 */
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    public class ReceiveCrcJobClass : JobClass
    {
        /// <summary>
        /// Width of Crc in bits: 8, 16 or 32, or 64 on the Bp path only.
        /// </summary>
        public int Size { get; private set; }
        public ulong Crc { get; private set; }

        public ReceiveCrcJobClass(DeviceClass device) : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.ReadingCrc;
            connection.Prepare(this.device, MessageNumberEnum.DeviceId);
            connection.Writer.WriteByte((byte)DeviceIdentifierEnum.Crc);
            connection.Transfer(1);
            // The reply length decides the width, e.g. 2 unread bytes give Size 16 and a UInt16
            // CRC; any other count, including 0, means no CRC.
            switch (connection.Reader.UnreadBytes)
            {
                case 1:
                    this.Size = 8;
                    this.Crc = connection.Reader.ReadByte();
                    break;
                case 2:
                    this.Size = 16;
                    this.Crc = connection.Reader.ReadUInt16();
                    break;
                case 4:
                    this.Size = 32;
                    this.Crc = connection.Reader.ReadUInt32();
                    break;
                case 8:
                    this.Size = 64;
                    this.Crc = connection.Reader.ReadUInt64();
                    break;
                default:
                    throw new UserException(Texts.NoCrcReceived);
            }
            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedReadingCrc;
        }

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.ReadingCrc;
            connection.Transfer(HcsiPTransferMessageEnum.DeviceId, 0);
            // Reads and discards the first 17 bytes of the device-id reply, so the width byte is
            // read next.
            connection.Reader.ReadData(17);
            this.Size = connection.Reader.ReadByte();
            // Unlike Bp, HcsiP has no 64-bit case, so a width of 64 is rejected here.
            switch (this.Size)
            {
                case 8:
                    this.Crc = connection.Reader.ReadByte();
                    break;
                case 16:
                    this.Crc = connection.Reader.ReadUInt16();
                    break;
                case 32:
                    this.Crc = connection.Reader.ReadUInt32();
                    break;
                default:
                    throw new UserException(Texts.NoCrcReceived);
            }
            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedReadingCrc;
        }
    }
}
