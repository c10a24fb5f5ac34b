/*
 * Runs a caller-supplied list of IODD request jobs in order on the same connection. Each one's
 * received data is collected in ResponseData, keyed by its Parameter name. ResponseData is cleared
 * at the start of every run. GetRequest returns the first request with a matching name, or null if
 * none matches.
 */
using System.Collections.Generic;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class ReceiveIoLinkParametersJobClass : MultiJobClass
    {
        public Dictionary<string, byte[]> ResponseData { get; private set; }
        public byte[] DeviceName { get; private set; }
        public string JobName { get; private set; }
        public byte[] PageInfos { get; private set; }
        List<ReceiveIoddRequestJobClass> requests;

        public ReceiveIoLinkParametersJobClass(DeviceClass device, List<ReceiveIoddRequestJobClass> requests, string jobName) : base(device) 
        {
            this.requests = requests;
            JobName = jobName;
            ResponseData = new Dictionary<string, byte[]>();
        }

        public ReceiveIoddRequestJobClass GetRequest(string parameter)
        {
            ReceiveIoddRequestJobClass request = null;
            foreach(ReceiveIoddRequestJobClass reqTemp in requests)
            {
                if(reqTemp.Parameter == parameter)
                {
                    request = reqTemp;
                    break;
                }
            }
            return request;
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            ResponseData.Clear();

            foreach(ReceiveIoddRequestJobClass req in requests)
            {
                req.ExecuteEmbeddedBp(connection);
                // Dictionary.Add throws ArgumentException on a duplicate key. Two requests with
                // the same Parameter therefore stop the run at the second one, after its transfer
                // has already happened.
                ResponseData.Add(req.Parameter, req.ReceivedData);
            }
        }
    }
}
