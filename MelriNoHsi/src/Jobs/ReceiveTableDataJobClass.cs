using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Firmware;


namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Class that executes the job (reading table data) of the interface "Internal table".
    /// </summary>
    public class ReceiveTableDataJobClass : JobClass
    {
        public ReceiveTableDataJobClass(DeviceClass device) : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.ReadingTableData;


            connection.Prepare(device, MessageNumberEnum.InternalTableToMaster);
            
            int dataSize = device.TableManager.RowDataSize;            
            connection.ReceiveMultipacket(dataSize);

            device.TableManager.ReadDataFromBuffer(connection.Reader);

            progressValue = 1.0f;
            progressText = Texts.FinishedReadingTableData;
        }

    }
}
