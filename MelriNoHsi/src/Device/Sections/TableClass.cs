using System;
using System.Collections.Generic;
using System.Linq;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// A TableClass represents a single Table inside the RecordedDataSection. Table
    /// holds some information about the Table itself, and a List of Columns.
    /// </summary>
    public class TableClass
    {

        /// <summary>
        /// Once this is set, later table info read from a buffer is only checked against the stored
        /// columns, never applied.
        /// </summary>
        bool tableInfoInitialized;
        bool rowCountInitialized;

        /// <summary>
        /// Number of the table (<b>not</b> TableId )
        /// </summary>
        public byte Number { get; private set; }

        /// <summary>
        /// Device internal name of the table. Must be constant over the whole device life.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Displayed name of the table.
        /// </summary>
        public string Caption { get; private set; }

        /// <summary>
        /// Number of columns the tabel has.
        /// </summary>
        public int ColumnCount { get; private set; }

        /// <summary>
        /// Number of rows the tabel has.
        /// If the dataBytes, representing the table comes with the DataStream says a different value,
        /// that assumption is used.
        /// </summary>
        public int RowCount { get; private set; }

        /// <summary>
        /// Contains the <see name="TextLinkSection.Texts"/> index of the Tables Caption.
        /// Only valid if this table was created by <see cref="CreateFromXmlV03"/>.
        /// </summary>
        public ushort TextId { get; private set; }

        /// <summary>
        /// Id of the table as read from the config file; 0 if the table wasn't created by
        /// <see cref="CreateFromXmlV03"/>.
        /// </summary>
        public ushort TableId { get; private set; }

        /// <summary>
        /// The columns of the tables.
        /// This content is valid after <see cref="CreateFromXmlV03"/> or 
        /// <see cref="ReadTableInformationFromBuffer"/> has been called.
        /// </summary>
        public List<ColumnClass> columnList = new List<ColumnClass>();

        /// <summary>
        /// Returns a specific Column of the Table.
        /// </summary>
        /// <param name="columnIndex">Index of the Column that's content should be returned</param>
        /// <returns>The specified <see cref="ColumnClass"/> </returns>
        public ColumnClass GetColumn(int columnIndex)
        {
            return columnList[columnIndex];
        }

        /// <summary>
        /// Basic constructor for a table.
        /// </summary>
        /// <param name="name">Text that is used for internal references.</param>
        /// <param name="number">Number of the table. Doesn't need to be sequential.</param>
        public TableClass(string name, byte number)
            : this()
        {
            this.Name = name;
            this.Caption = name;
            this.TableId = 0;
            this.TextId = 0;
            this.Number = number;
        }
        /// <summary>
        /// Basic constructor.
        /// </summary>
        public TableClass()
            : base()
        {
            tableInfoInitialized = false;
            rowCountInitialized = false;
        }

        /// <summary>
        /// Helperfunction, especially abstracted to make Version 3 easier to implement.
        /// Creates a new instance of a TableClass from a deviceconfig file.
        /// </summary>
        /// <param name = "reader" > The <see name="CommonXmlReader"/> that should be used to read the data.
        /// The <see name="CommonXmlReader"/> must be in the correct position. </param>
        /// <param name = "text" > The <see name="TextsClass"/> in the respective TextLinkSection.
        /// It must be valid as the Caption is written to the texts if reading it was successful. </param>
        /// <returns> Returns a new Instance of <see name="TableClass"/> </returns>
        public static TableClass CreateFromXmlV03(CommonXmlReaderClass reader, TextsClass text)
        {
            var retVal = new TableClass();

            // Read Parameters
            // Number
            var number = reader.ReadIntAttribute("Number", -1);
            if (number < 0 || number > Byte.MaxValue)
            {
                throw new FormatException("Table-Number missing or out of range");
            }
            retVal.Number = (byte)number;

            // TableID
            var id = reader.ReadIntAttribute("Id", 0);
            // Checked as an int before narrowing, so an out-of-range id throws instead of wrapping
            // round.
            if (id < 0 || id > UInt16.MaxValue)
            {
                throw new FormatException("Table-Id out of range");
            }
            retVal.TableId = (ushort)id;

            // Name
            retVal.Name = reader.ReadStringAttribute("Name", "");
            if (retVal.Name == "")
            {
                throw new FormatException("Missing Name in Table: " + retVal.TableId);
            }
            ResultClass result = Validator.ValidateStrictName(retVal.Name);
            if (!result)
            {
                throw new FormatException("Invalid Name in Table: " + retVal.TableId);
            }

            // Caption
            retVal.Caption = reader.ReadStringAttribute("Caption", "");
            if (retVal.Caption == "")
            {
                throw new FormatException("Missing Caption in Table: " + retVal.TableId);
            }

            // Columns
            retVal.ColumnCount = reader.ReadIntAttribute("Columns", -1);
            if (retVal.ColumnCount < 1)
            {
                throw new FormatException("Columns missing or out of range in Table: " + retVal.TableId);
            }

            // Rows
            retVal.RowCount = reader.ReadIntAttribute("Rows", -1);
            if (retVal.RowCount < 1)
            {
                throw new FormatException("Rows missing or out of range in Table: " + retVal.TableId);
            }

            // Look for items in Table-Node (Columns)
            List<string> columnCaptionList = new List<string>();
            // Consumes child elements until the closing table tag; any tag other than Column is
            // rejected.
            while (true)
            {
                var n = reader.ReadElement();
                if (n == "\\Table")
                {
                    break; //End of table element
                }
                if (n == "Column")
                {
                    //Read Column from Xml
                    ColumnClass col = ColumnClass.CreateFromXmlV03(reader, text);
                    // Captions must be unique within one table; each column has already added its
                    // caption to the texts before this check.
                    if (columnCaptionList.Contains(col.Caption))
                    {
                        //Column with same caption was already added
                        throw new FormatException("Double ColumnCaption: " + col.Caption);
                    }
                    columnCaptionList.Add(col.Caption);

                    retVal.columnList.Add(col);
                    continue;
                }

                //Unknown Element-Type
                throw new FormatException("Unexpected Tag in Table:" + n);
            }

            // Columns are required even if the Columns attribute was positive; ColumnCount itself
            // is not compared with the list length.
            if (retVal.columnList.Count <= 0)
                //If the table has no items even if the config-file declared it...
                throw new FormatException("Empty Table");

            // Add Table-caption to text list
            retVal.TextId = (ushort)text.AddText(retVal.Caption);

            // Sets that the number of columns and rows can't be changed.
            retVal.tableInfoInitialized = true;
            // Both flags are set, so later buffer data and row counts are only checked against
            // these config values.
            retVal.rowCountInitialized = true;

            return retVal;
        }

        /// <summary>
        /// Returns the size an entry in one row of the table needs to represented in dataformat.
        /// </summary>
        /// <returns>Size in bytes the Table needs in dataformat</returns>
        public int GetRowDataSize()
        {
            int retVal = 0;  //Sum of the sizes of all columns

            //Per Row
            for (int i = 0; i < ColumnCount; ++i)
            {
                //Per Column
                DialogElementEnum type = (DialogElementEnum)GetDataType(i);   //Type of Column

                // Byte widths: 1 for 8-bit, 2 for 16-bit, 4 for 32-bit and Float32, 8 for Float64.
                // Example: Int16 + Float32 gives 6 bytes per row. Other types add 0.
                if (type == DialogElementEnum.Float32 || type == DialogElementEnum.Int32 || type == DialogElementEnum.Uint32)
                    retVal += 4;
                else if (type == DialogElementEnum.Int16 || type == DialogElementEnum.Uint16)
                    retVal += 2;
                else if (type == DialogElementEnum.Int8 || type == DialogElementEnum.Uint8)
                    retVal += 1;
                else if (type == DialogElementEnum.Float64)
                    retVal += 8;
            }

            return retVal;
        }

        /// <summary>
        /// Returns the data type of a column.
        /// </summary>
        /// <param name="column">Index of the column to get the data type for.</param>
        /// <returns>Data type of the column as <see cref="DialogElementEnum"/>.</returns>
        public byte GetDataType(int column)
        {
            // The range comes from ColumnCount, not columnList.Count, so if they differ columnList
            // can still throw.
            if (column < 0 || column >= ColumnCount)
                throw new ArgumentOutOfRangeException("column");

            return columnList[column].Type;
        }

        /// <summary>
        /// Gets called when a file is started do be downloaded. This method then reads the table information.
        /// That means there is the number of columns the table has, and information about every column (name,
        /// type, decimals) that are recived sequential.
        /// If all table information are recived for the current table it can/should be (and is) checked 
        /// for unexpected values - e.g. wrong datatype for a column. If that values are not equal to the
        /// stored once an InvalidOperationException is thrown.
        /// If this method is called for the more than once (with the same number) the checks are only applied
        /// and nothing is recorded (because data is already there).
        /// </summary>
        /// <param name="reader">The stream reader for the stream containig the data.</param>
        public void ReadTableInformationFromBuffer(BufferReaderClass reader)
        {
            if (!tableInfoInitialized)
            {
                //Init, take the columns as received
                ColumnCount = reader.UnreadBytes / 16;   //every entry has the size of 16, shall be ColumnCount
                columnList.Clear();
                for (int i = 0; i < ColumnCount; ++i)
                    columnList.Add(new ColumnClass(reader.ReadString(StringStreamingEnum.LengthPassedFixed, 14), reader.ReadByte(), reader.ReadByte()));

                // The first call fixes the layout; later calls only compare.
                tableInfoInitialized = true;

                return;
            }

            //does Column exist?
            if (ColumnCount != reader.UnreadBytes / 16)
            {
                //Number of Columns changed to an unknown value! 
                throw new InvalidOperationException("ColumnCount != ReceivedColumnCount");
            }

            //Are types of columns correct?
            for (int i = 0; i < ColumnCount; ++i)
            {
                // Captions are read only to move the reader forward; a changed caption is not
                // treated as an error.
                reader.ReadString(StringStreamingEnum.LengthPassedFixed, 14);
                if (columnList[i].Type != reader.ReadByte())
                {
                    //Type of a Column changed to an unknown value!
                    throw new InvalidOperationException(string.Format("Column {0}: Type != ReceivedType", i));
                }
                if (columnList[i].Decimals != reader.ReadByte())
                {
                    //Decimals of a Column changed to an unknown value!
                    throw new InvalidOperationException(string.Format("Column {0}: Decimals != ReceivedDecimals", i));
                }
            }
        }

        /// <summary>
        /// Tries to set the number of rows the current table has. 
        /// Can be called multiple times - if new value is different than a <see cref="InvalidOperationException"/> gets thrown.
        /// If it is the first time the Function gets called (and the number is not yet initizlized) the value
        /// gets "copied" from the configfile to the "real" place and an initialized flag is set.
        /// If the flag is set and the functions gets called again there are no changes, just a security check
        /// for an InvalidOperationException (Number of rows from DataStream doesn't equal to one from Configfile).
        /// </summary>
        /// <param name="value">Number of rows for the current table.</param>
        public void SetRowCount(int value)
        {
            if (!rowCountInitialized)
            {
                //Init many/first time - assume that all rows are present.
                RowCount = value;
                // Only the first value is kept; a table from CreateFromXmlV03 already has this
                // flag set, so its config row count is what gets compared.
                rowCountInitialized = true;

                return;
            }

            if (RowCount != value)
            {
                //Data is different than assumed (Row-Count)
                throw new InvalidOperationException("RowCount != value");
            }
        }
    }
}
