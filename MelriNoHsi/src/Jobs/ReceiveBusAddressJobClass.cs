/*
 * Asks a device for its bus address over a Bp connection and stores the single returned byte as a
 * character.
 */
using System;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    public class ReceiveBusAddressJobClass : JobClass
    {
        public char BusAddress { get; private set; }

        public ReceiveBusAddressJobClass(DeviceClass device) : base(device)
        {

        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.ObtainingBusAddress;
            connection.Prepare(this.device, MessageNumberEnum.Busaddress);
            connection.Transfer(1);
            // Convert.ToChar maps the byte to the char with the same code, e.g. 65 becomes 'A'.
            this.BusAddress = Convert.ToChar(connection.Reader.ReadByte());
            this.progressValue = 1.0f;
            this.progressText = Texts.BusAddressObtained;
        }
    }
}
