/*
 * Requests the device's event list and decodes the reply as one error-code byte followed by events
 * of three bytes each, each wrapped in an EventDataClass. ReceivedEvents is created once in the
 * constructor and cleared at the start of every run. A caller holding that list therefore sees it
 * emptied and refilled.
 */
using System;
using System.Collections.Generic;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.ZbeP1;
using MelriNo.Hsi.Connection;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class ReceiveIoLinkEventJobClass : JobClass
    {
        TimeSpan receiveIoLinkParameterTimeout = new TimeSpan(0, 0, 0, 1, 500);

        TimeSpan pollingDelay = new TimeSpan(0, 0, 0, 0, 100);

        public List<EventDataClass> ReceivedEvents { get; private set; }
        public byte ErrorCode { get; private set; }

        public ReceiveIoLinkEventJobClass(DeviceClass device) : base(device) 
        {
            ReceivedEvents = new List<EventDataClass>();
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            ReceivedEvents.Clear();
            progressValue = 0.0f;
            progressText = Texts.RcsjStartProgress;

            // Request event informations
            connection.Prepare(device, MessageNumberEnum.Hmg3kRecordingSetupToSlave);
            connection.Transfer(1);

            ErrorCode = connection.Reader.ReadByte();
            byte[] event3Bytes = new byte[3];
            // Reads three bytes per iteration for as long as any remain. For example, a 7-byte
            // reply yields the error code plus two events.
            while (connection.Reader.UnreadBytes > 0)
            {
                event3Bytes[0] = connection.Reader.ReadByte();
                event3Bytes[1] = connection.Reader.ReadByte();
                event3Bytes[2] = connection.Reader.ReadByte();

                EventDataClass newEvent = new EventDataClass(event3Bytes);
                ReceivedEvents.Add(newEvent);
            }

            progressValue = 1.0f;
            progressText = Texts.RcsjFinishProgress;
        }
    }
}
