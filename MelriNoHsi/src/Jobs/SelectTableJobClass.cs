using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Selects the table of TableManager.CurrentSelectedTableIndex on the device: the SelectTable
    /// message with the table number; the device answers with the table information (its
    /// columns), which the following InternalTableToMaster/ToSlave transfers use.
    /// </summary>
    public class SelectTableJobClass : JobClass
    {
        public SelectTableJobClass(DeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.SelectingTable;
            int index = device.TableManager.CurrentSelectedTableIndex;
            connection.Prepare(device, MessageNumberEnum.SelectTable);
            connection.Writer.WriteByte(device.TableManager.GetTableNumber(index));
            connection.Transfer(1);
            device.TableManager.ReadTableInformationFromBuffer(connection.Reader, index);
            progressValue = 1.0f;
        }
    }

    /// <summary>
    /// Reads the names of the device's tables: the TableList message; the device answers with the
    /// names separated by ';' (TableManagerClass.InitFromBuffer).
    /// </summary>
    public class ReceiveTableListJobClass : JobClass
    {
        public ReceiveTableListJobClass(DeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.ReadingTableList;
            connection.Prepare(device, MessageNumberEnum.TableList);
            connection.Transfer(0);
            device.TableManager.InitFromBuffer(connection.Reader);
            progressValue = 1.0f;
        }
    }
}
