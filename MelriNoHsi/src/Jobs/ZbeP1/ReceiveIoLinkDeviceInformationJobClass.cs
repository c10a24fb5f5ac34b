/*
 * Reads three IoLink parameters in sequence through embedded parameter jobs, at indices 0x12, 0x13
 * and 0x00, all with sub-index 0. The first and third are kept as raw bytes in DeviceName and
 * PageInfos. The second is turned into text in MaterialNumber.
 */
using System.Text;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class ReceiveIoLinkDeviceInformationJobClass : MultiJobClass
    {
        public byte[] DeviceName { get; private set; }
        public string MaterialNumber { get; private set; }
        public byte[] PageInfos { get; private set; }

        public ReceiveIoLinkDeviceInformationJobClass(Device.DeviceClass device) : base(device) 
        { }

        public override void ExecuteEmbeddedBp(Connection.BpConnectionClass connection)
        {
            embeddedJob = new ReceiveIoLinkParameterJobClass(device, 0x12, 0x00);
            embeddedJob.ExecuteEmbeddedBp(connection);
            ReceiveIoLinkParameterJobClass job = ((ReceiveIoLinkParameterJobClass)embeddedJob);
            DeviceName = job.ReceivedData;

            embeddedJob = new ReceiveIoLinkParameterJobClass(device, 0x13, 0x00);
            embeddedJob.ExecuteEmbeddedBp(connection);
            job = ((ReceiveIoLinkParameterJobClass)embeddedJob);
            StringBuilder strBld = new StringBuilder();
            // Each byte becomes the char with the same code, and zero bytes are dropped wherever
            // they appear, not only at the end. For example, bytes 0x41, 0x00, 0x42 become "AB".
            foreach (byte b in job.ReceivedData)
            {
                if (b != 0)
                    strBld.Append((char)b);
            }
            MaterialNumber = strBld.ToString();

            embeddedJob = new ReceiveIoLinkParameterJobClass(device, 0x00, 0x00);
            embeddedJob.ExecuteEmbeddedBp(connection);
            job = ((ReceiveIoLinkParameterJobClass)embeddedJob);
            PageInfos = job.ReceivedData;
        }
    }
}
