namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;

    /// <summary>
    /// Gives the device a new bus address: the Busaddress message with the address character (see
    /// ReceiveBusAddressJobClass); the device answers with the address it now has, and the device
    /// object is addressed with it from then on.
    /// </summary>
    public class TransmitBusAddressJobClass : JobClass
    {
        private readonly char busAddress;

        public TransmitBusAddressJobClass(DeviceClass device, char busAddress)
            : base(device)
        {
            this.busAddress = busAddress;
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.TransmittingBusAddress;
            connection.Prepare(this.device, MessageNumberEnum.Busaddress);
            connection.Writer.WriteByte((byte)this.busAddress);
            connection.Transfer(1);
            if (connection.Reader.ReadByte() != (byte)this.busAddress)
            {
                throw new UserException(Texts.BusAddressNotAccepted);
            }
            this.device.Address = this.busAddress;
            this.progressValue = 1.0f;
            this.progressText = Texts.BusAddressTransmitted;
        }
    }
}
