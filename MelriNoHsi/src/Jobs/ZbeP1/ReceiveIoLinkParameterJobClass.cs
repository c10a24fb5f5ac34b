/*
 * Reads one IoLink parameter addressed by a 16-bit index and an 8-bit sub-index. The request
 * carries both values, and the reply is a status byte followed by the parameter data, kept whole
 * in ReceivedData. If the first transfer returns nothing, the request is resent every 100 ms until
 * 1.5 seconds have passed. A timeout or a non-zero status ends in a user error, with statuses 1 to
 * 3 mapped to their own messages. JobName is stored but plays no part in the transfer.
 */
using System;
using System.Threading;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Connection;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class ReceiveIoLinkParameterJobClass : JobClass
    {
        TimeSpan receiveIoLinkParameterTimeout = new TimeSpan(0, 0, 0, 1, 500);

        TimeSpan pollingDelay = new TimeSpan(0, 0, 0, 0, 100);

        public ushort Index { get; private set; }
        public byte SubIndex { get; private set; }
        public string JobName { get; private set; }
        public byte[] ReceivedData { get; private set; }

        public ReceiveIoLinkParameterJobClass(DeviceClass device, ushort index, byte subIndex) : base(device) 
        {
            Index = index;
            SubIndex = subIndex;
        }
        public ReceiveIoLinkParameterJobClass(DeviceClass device, ushort index, byte subIndex, string JobName) : base(device) 
        {
            Index = index;
            SubIndex = subIndex;
            this.JobName = JobName;
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.RipjStartProgress;

            // Connect device.
            connection.Prepare(device, MessageNumberEnum.Hmg3kTriggerSetupToSlave);
            // Index is written before SubIndex, as a UInt16 followed by a byte, adding three bytes
            // after what Prepare wrote.
            connection.Writer.WriteUInt16(Index);
            connection.Writer.WriteByte(SubIndex);
            connection.Transfer(0);

            // Read current time+timeout
            DateTime stopTime = DateTime.Now + receiveIoLinkParameterTimeout;

            // Wait for answer
            byte state = 0;
            bool bytesReceived = connection.Reader.UnreadBytes > 0;
            if (bytesReceived)
            {
                state = connection.Reader.ReadByte();
                // ReceivedData takes every byte left after the status, so its length follows the
                // reply. For example, a 5-byte reply yields 4 data bytes.
                ReceivedData = connection.Reader.ReadData(connection.Reader.UnreadBytes);
            }
            else
            {
                while (bytesReceived == false)
                {
                    // Timeout
                    if (DateTime.Now > stopTime)
                    {
                        device.Connection.Tracer.Trace("Timeout receive parameter");
                        throw new UserException(Texts.RipjTimeoutError);
                    }

                    // Wait for an answer
                    Thread.Sleep(pollingDelay);
                    // The poll rebuilds the request without Index or SubIndex, so only the message
                    // number is sent again.
                    connection.Prepare(device, MessageNumberEnum.Hmg3kTriggerSetupToSlave);
                    connection.Transfer(0);

                    bytesReceived = connection.Reader.UnreadBytes > 0;
                    if (bytesReceived == true)
                    {
                        state = connection.Reader.ReadByte();
                        ReceivedData = connection.Reader.ReadData(connection.Reader.UnreadBytes);
                    }
                }
            }

            // Data is stored before this check, so ReceivedData is already replaced even when a
            // non-zero status throws.
            if (state != 0)
            {
                if (state == 1)
                    throw new UserException(Texts.RipjDeviceNotConnectedError, string.Format(Texts.StateCodeMask, state));
                if (state == 2)
                    throw new UserException(Texts.RipjZbeP1IsBusy, string.Format(Texts.StateCodeMask, state));
                if (state == 3)
                    throw new UserException(Texts.RipjReceiveDataSizeError, string.Format(Texts.StateCodeMask, state));
                throw new UserException(Texts.RipjCommonError, string.Format(Texts.StateCodeMask, state));
            }

            progressValue = 1.0f;
            progressText = Texts.RipjFinishProgress;
        }
    }
}
