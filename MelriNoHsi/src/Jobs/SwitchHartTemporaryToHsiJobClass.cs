using System;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Switches a HART sensor to HSI until its next reset: a HART short frame (the port sends the
    /// preamble) to the polling address with the device specific command 128 and no data; the
    /// sensor answers with the same command and two status bytes, both 0 when it switched.
    /// </summary>
    public class SwitchHartTemporaryToHsiJobClass : JobClass
    {
        private const byte SwitchCommand = 128;
        private readonly byte pollingAddress;

        public SwitchHartTemporaryToHsiJobClass(DeviceClass device, byte pollingAddress)
            : base(device)
        {
            this.pollingAddress = pollingAddress;
        }

        public override void ExecuteEmbeddedBp(MelriNo.Hsi.Connection.BpConnectionClass connection)
        {
            var port = connection.Port as MelriNo.Ports.SerialPortClass;
            progressValue = 0.0f;
            progressText = Texts.SwitchingToHsi;
            byte[] request = { 0x02, (byte)(0x80 | (pollingAddress & 0x3F)), SwitchCommand, 0, 0 };
            request[4] = (byte)(request[0] ^ request[1] ^ request[2] ^ request[3]);
            byte[] reply = new byte[7];
            try
            {
                port.DiscardAll();
                port.TransmitData(request, 0, request.Length);
                port.ReceiveData(reply, 0, reply.Length);
            }
            catch (Exception ex)
            {
                throw new UserException(string.Format(Texts.SwitchToHsiError, pollingAddress), ex);
            }
            byte check = 0;
            for (int i = 0; i < reply.Length - 1; i++)
            {
                check ^= reply[i];
            }
            if (reply[0] != 0x06 || reply[2] != SwitchCommand || reply[4] != 0 || reply[5] != 0 || check != reply[6])
            {
                throw new UserException(string.Format(Texts.SwitchToHsiError, pollingAddress));
            }
            progressValue = 1.0f;
        }
    }
}
