namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;
    using MelriNo.Io;

    /// <summary>
    /// <c>JobClass</c> for reading EEPROM signature.
    /// </summary>
    public class ReceiveSignatureJobClass : JobClass
    {
        /// <summary>
        /// Blocksize for bp reads.
        /// </summary>
        private const ushort BlockSize = 16;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReceiveSignatureJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        public ReceiveSignatureJobClass(DeviceClass device)
            : base(device)
        {
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.ReadingSignature;

            // DeviceClass class is not known until receiving has finished
            this.device.ClassNumber = -1;

            connection.Prepare(this.device, MessageNumberEnum.DeviceInfos);
            // Offset 0 with a 16-byte block reads the start of the signature.
            connection.Writer.WriteUInt16(0);
            connection.Transfer(BlockSize);
            this.ReadSignature(connection.Reader);

            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedReadingSignature;
        }

        /// <summary>
        /// Reads responsed data to write all signature properties.
        /// </summary>
        /// <param name="reader">The <c>BufferReaderClass</c> to read from.</param>
        private void ReadSignature(BufferReaderClass reader)
        {
            byte deviceType = reader.ReadByte();
            // Any type code above OsiP is rejected; the check relies on the enum values being in
            // order.
            if (deviceType > (byte)DeviceClassEnum.OsiP)
            {
                throw new UserException(Texts.DeviceTypeNotSupported);
            }

            this.device.ClassNumber = deviceType;
            this.device.SensorType = reader.ReadByte();
            reader.ReadByte(); // read test state, ignore because has effect on specific functions only
            reader.ReadByte(); // skip: adjust status + options

            this.device.MaterialNumber = reader.ReadUInt32();
            this.device.SerialNumber = reader.ReadUInt32();
            // The serial addition is a fixed 4-byte string.
            this.device.SerialAddition = reader.ReadString(StringStreamingEnum.FixedLength, 4);
        }
    }
}
