/*
 * Runs a caller-supplied list of IODD transmit request jobs one after another on the same
 * connection, in list order. An exception from any request stops the rest from running. GetRequest
 * finds the first request whose Parameter equals the given name and returns null when none does.
 */
using System.Collections.Generic;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class TransmitIoLinkParametersJobClass : MultiJobClass
    {
        public byte[] DeviceName { get; private set; }
        public string JobName { get; private set; }

        List<TransmitIoddRequestJobClass> requests;

        public TransmitIoLinkParametersJobClass(DeviceClass device, List<TransmitIoddRequestJobClass> requests, string jobName) : base(device) 
        {
            this.requests = requests;
            JobName = jobName;
        }

        public TransmitIoddRequestJobClass GetRequest(string parameter)
        {
            TransmitIoddRequestJobClass request = null;
            foreach (TransmitIoddRequestJobClass reqTemp in requests)
            {
                if (reqTemp.Parameter == parameter)
                {
                    request = reqTemp;
                    break;
                }
            }
            return request;
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            // The list is the one passed in, not a copy. Changes the caller makes to it after
            // construction affect which requests run here.
            foreach (TransmitIoddRequestJobClass req in requests)
            {
                req.ExecuteEmbeddedBp(connection);
            }
        }
    }
}
