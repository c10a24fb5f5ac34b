using System;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Sections;
using MelriNo.Io;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Reads one table of the device configuration (the section manager's tables): selects it in
    /// the table manager and on the device, then reads its rows.
    /// </summary>
    public class ReceiveConfigTableJobClass : MultiJobClass
    {
        private readonly TableClass table;

        public ReceiveConfigTableJobClass(TableClass table, DeviceClass device)
            : base(device)
        {
            this.table = table;
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            TransmitConfigTableJobClass.SelectTable(device, table);
            embeddedJob = new SelectTableJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveTableDataJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
        }

        /// <summary>
        /// The values read, by column and row.
        /// </summary>
        public double[][] GetData()
        {
            var manager = device.TableManager;
            double[][] data = new double[manager.ColCount][];
            for (int c = 0; c < manager.ColCount; c++)
            {
                data[c] = new double[manager.RowCount];
                for (int r = 0; r < manager.RowCount; r++)
                {
                    data[c][r] = manager.GetValue(c, r);
                }
            }
            return data;
        }

        /// <summary>
        /// The values of the first column.
        /// </summary>
        public double[] GetOneColumnData()
        {
            double[][] data = GetData();
            return data.Length > 0 ? data[0] : new double[0];
        }
    }

    /// <summary>
    /// Writes one table of the device configuration: selects it in the table manager and on the
    /// device, then sends the rows.
    /// </summary>
    public class TransmitConfigTableJobClass : MultiJobClass
    {
        private readonly TableClass table;
        private readonly double[][] data;

        public TransmitConfigTableJobClass(TableClass table, double[][] data, DeviceClass device)
            : base(device)
        {
            this.table = table;
            this.data = data;
        }

        public TransmitConfigTableJobClass(TableClass table, double[] data, DeviceClass device)
            : this(table, new double[][] { data }, device)
        {
        }

        /// <summary>
        /// Makes the table the selected one of the device's table manager.
        /// </summary>
        internal static void SelectTable(DeviceClass device, TableClass table)
        {
            var manager = device.TableManager;
            manager.InitFromSectionManager(device.SectionManager);
            for (int i = 0; i < manager.TableCount; i++)
            {
                if (manager.GetTableName(i) == table.Name)
                {
                    manager.CurrentSelectedTableIndex = i;
                    return;
                }
            }
            throw new UserException(string.Format(Texts.TableNotFound, table.Name));
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            SelectTable(device, table);
            embeddedJob = new SelectTableJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);

            var manager = device.TableManager;
            if (data.Length != manager.ColCount)
            {
                throw new UserException(Texts.WrongColumnCountError);
            }
            int rows = data.Length > 0 ? data[0].Length : 0;
            // A zero filled buffer of the row count sizes the table's values; then they are set.
            BufferClass empty = new BufferClass();
            for (int i = 0; i < rows * manager.RowDataSize; i++)
            {
                empty.Writer.WriteByte(0);
            }
            empty.ResetPosition();
            manager.ReadDataFromBuffer(empty.Reader);
            for (int c = 0; c < data.Length; c++)
            {
                for (int r = 0; r < rows; r++)
                {
                    manager.SetValue(data[c][r], c, r);
                }
            }
            embeddedJob = new TransmitTableDataJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
        }
    }
}
