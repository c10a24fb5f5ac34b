/*
 * Issues the Io-Link connect request to the device, then polls for its one-byte state reply,
 * turning a timeout or any non-zero state into a user error. When the first transfer returns
 * nothing, the same request is rebuilt and resent every 500 ms. This continues until 2.5 seconds
 * have passed since that first transfer.
 */
using System;
using System.Threading;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class ConnectIoLinkJobClass : JobClass
    {
        TimeSpan connectIoLinkTimeout = new TimeSpan(0, 0, 0, 2, 500);

        TimeSpan pollingDelay = new TimeSpan(0, 0, 0, 0, 500);

        public ConnectIoLinkJobClass(DeviceClass device) : base(device) { }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.CilStartProgress;

            // Connect device.
            connection.Prepare(device, MessageNumberEnum.Hmg3kReceiveRecording);
            connection.Transfer(0);

            // Read current time+timeout
            DateTime stopTime = DateTime.Now + connectIoLinkTimeout;

            // Wait for answer
            byte state = 0;
            bool bytesReceived = connection.Reader.UnreadBytes > 0;
            if(bytesReceived)
                state = connection.Reader.ReadByte();
            else
            {
                // With a 500 ms sleep and a 2.5 s window, about five resends happen. The deadline
                // is checked only before each sleep, so a reply to the resend that crosses the
                // deadline is still accepted.
                while (bytesReceived == false)
                {
                    // Timeout
                    if (DateTime.Now > stopTime)
                    {
                        device.Connection.Tracer.Trace("Timeout connect Io-Link");
                        throw new UserException(Texts.CilTimeoutError);
                    }

                    // Wait for an answer
                    Thread.Sleep(pollingDelay);
                    connection.Prepare(device, MessageNumberEnum.Hmg3kReceiveRecording);
                    connection.Transfer(0);

                    bytesReceived = connection.Reader.UnreadBytes > 0;
                    if (bytesReceived == true)
                        state = connection.Reader.ReadByte();
                }
            }

            // State 1 reports that another command is running, and any other non-zero state
            // reports the common error. The code is formatted into the message in both cases.
            if(state != 0)
            {
                if(state == 1)
                    throw new UserException(Texts.CilOtherCommandRunningError, string.Format(Texts.StateCodeMask, state));
                throw new UserException(Texts.CilCommonError, string.Format(Texts.StateCodeMask, state));
            }

            progressValue = 1.0f;
            progressText = Texts.CilFinishProgress;
        }
    }
}
