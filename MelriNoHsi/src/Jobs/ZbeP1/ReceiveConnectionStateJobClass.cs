/*
 * Sends a single connection-state request expecting one reply byte and wraps that byte in a
 * ConnectionStateClass. The result is exposed through State, which stays null until the job has
 * run.
 */
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.ZbeP1;
using MelriNo.Hsi.Connection;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class ReceiveConnectionStateJobClass : JobClass
    {
        public ConnectionStateClass State { get; private set; }

        public ReceiveConnectionStateJobClass(DeviceClass device) : base(device) { }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.RcsjStartProgress;

            // Connection state must be requested once. 
            connection.Prepare(device, MessageNumberEnum.Hmg3RemoteSaveSetup);
            connection.Transfer(1);
            // Exactly one byte is read, and any further reply bytes are left unread in the reader.
            State = new ConnectionStateClass(connection.Reader.ReadByte());

            progressValue = 1.0f;
            progressText = Texts.RcsjFinishProgress;
        }
    }
}
