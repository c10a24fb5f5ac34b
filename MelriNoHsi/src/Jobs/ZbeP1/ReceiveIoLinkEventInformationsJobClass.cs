/*
 * Checks the connection state first and fetches the pending events only if its event flag is set.
 * When the flag is clear, Events and ErrorCode are not touched. Events therefore stays null on a
 * fresh instance, and a reused instance keeps the values from its last run.
 */
using System.Collections.Generic;
using MelriNo.Hsi.Device.ZbeP1;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class ReceiveIoLinkEventInformationsJobClass : MultiJobClass
    {
        public bool EventsOccurs { get; private set; }
        public List<EventDataClass> Events { get; private set; }
        public byte ErrorCode { get; private set; }

        public ReceiveIoLinkEventInformationsJobClass(Device.DeviceClass device) : base(device) { }

        public override void ExecuteEmbeddedBp(Connection.BpConnectionClass connection)
        {
            // Read connection state first
            embeddedJob = new ReceiveConnectionStateJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            ReceiveConnectionStateJobClass job1 = (ReceiveConnectionStateJobClass)embeddedJob;
            // EventsOccurs is refreshed on every run, unlike the two event properties below.
            EventsOccurs = job1.State.EventFlag;

            if(EventsOccurs == true)
            {
                // Get event informations
                embeddedJob = new ReceiveIoLinkEventJobClass(device);
                embeddedJob.ExecuteEmbeddedBp(connection);
                ReceiveIoLinkEventJobClass job2 = (ReceiveIoLinkEventJobClass)embeddedJob;
                Events = job2.ReceivedEvents;
                ErrorCode = job2.ErrorCode;
            }

        }
    }
}
