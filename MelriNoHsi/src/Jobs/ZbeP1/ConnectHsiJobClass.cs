/*
 * Starts a remote connection setup on the device and polls until it answers with a one-byte state.
 * A timeout or a non-zero state ends in a user error. The request is sent once. If no bytes come
 * back, a freshly prepared request is resent every 500 ms until the 3-second deadline passes.
 */
using System;
using System.Threading;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Connection;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class ConnectHsiJobClass : JobClass
    {
        TimeSpan connectHsiTimeout = new TimeSpan(0, 0, 0, 3, 0);

        TimeSpan pollingDelay = new TimeSpan(0, 0, 0, 0, 500);

        public ConnectHsiJobClass(DeviceClass device) : base(device) { }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.ChjStartProgress;

            // Connect device.
            connection.Prepare(device, MessageNumberEnum.Hmg3RemoteLoadSetup);
            connection.Transfer(0);

            // Read current time+timeout
            DateTime stopTime = DateTime.Now + connectHsiTimeout;

            // Wait for answer
            byte state = 0;
            bool bytesReceived = connection.Reader.UnreadBytes > 0;
            if (bytesReceived)
                state = connection.Reader.ReadByte();
            else
            {
                while (bytesReceived == false)
                {
                    // Timeout
                    if (DateTime.Now > stopTime)
                    {
                        device.Connection.Tracer.Trace("Timeout connect Hsi");
                        throw new UserException(Texts.ChjTimeoutError);
                    }

                    // Wait for an answer
                    Thread.Sleep(pollingDelay);
                    connection.Prepare(device, MessageNumberEnum.Hmg3RemoteLoadSetup);
                    connection.Transfer(0);

                    bytesReceived = connection.Reader.UnreadBytes > 0;
                    if (bytesReceived == true)
                        state = connection.Reader.ReadByte();
                }
            }

            // State 0 means success. State 1 gets its own message saying another command is
            // running, and every other code falls back to the common error. Both messages carry
            // the code.
            if (state != 0)
            {
                if (state == 1)
                    throw new UserException(Texts.ChjOtherCommandRunningError, string.Format(Texts.StateCodeMask, state));
                throw new UserException(Texts.ChjCommonError, string.Format(Texts.StateCodeMask, state));
            }

            progressValue = 1.0f;
            progressText = Texts.ChjFinishProgress;
        }
    }
}
