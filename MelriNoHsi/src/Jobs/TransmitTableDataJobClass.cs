using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Firmware;


namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Class that executes the job (transmitting table data) of the interface "Internal table".
    /// </summary>
    public class TransmitTableDataJobClass : JobClass
    {

        public TransmitTableDataJobClass(DeviceClass device) : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.TransmitTableData;


            connection.Prepare(device, MessageNumberEnum.InternalTableToSlave);

            device.TableManager.WriteDataToBuffer(connection.Writer);
            connection.TransmitMultipacket();

            progressValue = 1.0f;
            progressText = Texts.FinishedTransmitTableData;
        }
        
    }
}
