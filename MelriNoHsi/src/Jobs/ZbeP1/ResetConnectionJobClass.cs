/*
 * Sends the connection-reset request and waits for its one-byte state, using the same
 * send-then-poll scheme as the connect jobs but with a shorter window. It resends every 100 ms and
 * gives up 500 ms after the first transfer. Any non-zero state is reported through a single common
 * error that includes the code.
 */
using System;
using System.Threading;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class ResetConnectionJobClass : JobClass
    {
        TimeSpan resetConnectionTimeout = new TimeSpan(0, 0, 0, 0, 500);

        TimeSpan pollingDelay = new TimeSpan(0, 0, 0, 0, 100);

        public ResetConnectionJobClass(DeviceClass device) : base(device) { }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.RcjStartProgress;

            // Connect device.
            connection.Prepare(device, MessageNumberEnum.Hmg3kRequestRecording);
            connection.Transfer(0);

            // Read current time+timeout
            DateTime stopTime = DateTime.Now + resetConnectionTimeout;

            // Wait for answer
            byte state = 0;
            bool bytesReceived = connection.Reader.UnreadBytes > 0;
            if (bytesReceived)
                state = connection.Reader.ReadByte();
            else
            {
                // With these values, roughly five polls fit before the deadline. The deadline is
                // checked only before each sleep, so a reply to the poll that crosses it is still
                // accepted.
                while (bytesReceived == false)
                {
                    // Timeout
                    if (DateTime.Now > stopTime)
                    {
                        device.Connection.Tracer.Trace("Timeout reset connection");
                        throw new UserException(Texts.RcjTimeoutError);
                    }

                    // Wait for an answer
                    Thread.Sleep(pollingDelay);
                    connection.Prepare(device, MessageNumberEnum.Hmg3kRequestRecording);
                    connection.Transfer(0);

                    bytesReceived = connection.Reader.UnreadBytes > 0;
                    if (bytesReceived == true)
                        state = connection.Reader.ReadByte();
                }
            }

            if (state != 0)
            {
                    throw new UserException(Texts.RcjCommonError, string.Format(Texts.StateCodeMask, state));
            }

            progressValue = 1.0f;
            progressText = Texts.RcjFinishProgress;
        }
    }
}
