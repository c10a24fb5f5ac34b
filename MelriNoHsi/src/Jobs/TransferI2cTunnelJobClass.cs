using System.Collections.Generic;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Writes bytes to an I2C slave of the device and reads bytes back: the I2cTunnel message with
    /// the slave address, the number of bytes to read, the delay between write and read in ms
    /// (UInt16) and the bytes to write; the device answers with the I2C status (0 is success) and
    /// the bytes read.
    /// </summary>
    public class TransferI2cTunnelJobClass : JobClass
    {
        private readonly byte address;
        private readonly IList<byte> transmitData;
        private readonly byte receiveDataCount;
        private readonly int delay;

        public TransferI2cTunnelJobClass(DeviceClass device, byte address, IList<byte> transmitData, byte receiveDataCount, int delay)
            : base(device)
        {
            this.address = address;
            this.transmitData = transmitData;
            this.receiveDataCount = receiveDataCount;
            this.delay = delay;
        }

        /// <summary>
        /// Outcome on the I2C bus.
        /// </summary>
        public ResultClass I2cResult { get; private set; }

        public IList<byte> ReceivedData { get; private set; }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.TransferringI2cData;
            connection.Prepare(device, MessageNumberEnum.I2cTunnel);
            connection.Writer.WriteByte(address);
            connection.Writer.WriteByte(receiveDataCount);
            connection.Writer.WriteUInt16((ushort)delay);
            foreach (byte b in transmitData)
            {
                connection.Writer.WriteByte(b);
            }
            connection.Transfer(1);
            byte status = connection.Reader.ReadByte();
            I2cResult = status == 0 ? new ResultClass() : new ResultClass(string.Format(Texts.I2cTransferError, status));
            List<byte> data = new List<byte>();
            while (connection.Reader.UnreadBytes > 0)
            {
                data.Add(connection.Reader.ReadByte());
            }
            ReceivedData = data;
            progressValue = 1.0f;
        }
    }
}
