/*
 * Holds a device's list of tables and the values of the selected one, converting them between
 * device buffers, separator-delimited text files and the double grid the dialog edits. The list
 * comes from the section manager or from a name list in a buffer. Selecting a table clears the
 * data flag; ReadDataFromBuffer or LoadDataFromFile then set the row count, allocate the grid and
 * fill it. Column queries, the grid and the row layout all use the selected index, so a table must
 * be selected first. Values are stored per column but streamed row by row.
 */
using MelriNo.Hsi.Device.Sections;
using MelriNo.Io;
using System;
using System.Collections.Generic;

namespace MelriNo.Hsi.Device.Service
{
    /// <summary>
    /// Dialogverwaltung
    /// </summary>
    public class TableManagerClass
    {
        /// <summary>
        /// Index into tables used by every column and row access; -1 means no table is selected.
        /// </summary>
        private int currentSelectedTableIndex;
        /// <summary>
        /// True only after a buffer or file has filled the grid for the selected table; cleared by
        /// a selection change and by a successful row count change during a file load.
        /// </summary>
        private bool dataAvailable;
        /// <summary>
        /// Value grid indexed [column][row], sized by AllocateDataMemory from the selected table's
        /// column and row counts.
        /// </summary>
        private double[][] values;

        private List<TableClass> tables = new List<TableClass>();

        /// <summary>
        /// Konstruktor
        /// </summary>
        public TableManagerClass()
        {
            // Goes through the property setter, so dataAvailable also starts false. While the
            // index is -1, any access through tables[CurrentSelectedTableIndex] throws
            // ArgumentOutOfRangeException from the list.
            CurrentSelectedTableIndex = -1;
        }

        /// <summary>
        /// Hole die Tabellendaten aus dem SectionManager
        /// </summary>
        /// <param name="sectionManager">Der Sectionmanager</param>
        public void InitFromSectionManager(SectionManagerClass sectionManager)
        {
            // Clears first so a repeated init replaces the list instead of adding to it.
            tables.Clear();
            for (int i = 0; i < sectionManager.TableCount; i++)
            {
                TableClass table = sectionManager.GetTableByIndex(i);
                tables.Add(table);
            }
        }

        /// <summary>
        /// Hole die Tabellendaten aus einem Buffer
        /// </summary>
        /// <param name="reader">Buffer</param>
        public void InitFromBuffer(BufferReaderClass reader)
        {
            // Takes every remaining byte of the buffer as one name list.
            int size = reader.UnreadBytes;
            string s = reader.ReadString(StringStreamingEnum.String, size);
            // Each ';'-separated part becomes one table, trimmed and numbered by its position:
            // "Main; Aux" gives Main as 0 and Aux as 1. Unlike InitFromSectionManager the list is
            // not cleared, so these tables are appended to any existing ones.
            string[] tableNames = s.Split(';');
            for (int i = 0; i < tableNames.Length; i++)
            {
                tables.Add(new TableClass(tableNames[i].Trim(), (byte)i));
            }
        }

        /// <summary>
        /// Liefert die Information, ob Daten verfügbar sind
        /// </summary>
        public bool DataAvailable { get { return dataAvailable; } }

        /// <summary>
        /// Liefert und Setzt den Tabellenindex
        /// </summary>
        public int CurrentSelectedTableIndex
        {
            get
            {
                return this.currentSelectedTableIndex;
            }
            set
            {
                // Any assignment, even of the same index, drops the availability flag, since the
                // grid was built for the previous selection's layout.
                this.currentSelectedTableIndex = value;
                this.dataAvailable = false;
            }
        }

        /// <summary>
        /// Liefert die Anzahl der Tabellen
        /// </summary>
        public int TableCount { get { return tables.Count; } }

        /// <summary>
        /// Liefert den Namen der Tabelle
        /// </summary>
        /// <param name="index">Index der Tabelle</param>
        /// <returns>Tabellenname</returns>
        public string GetTableName(int index)
        {
            if (index < 0 || index >= TableCount)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return tables[index].Name;
        }

        /// <summary>
        /// Liefert die Nummer der Tabelle
        /// </summary>
        /// <param name="index">Index der Tabelle</param>
        /// <returns>Tabellenummer</returns>
        public byte GetTableNumber(int index)
        {
            if (index < 0 || index >= TableCount)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return tables[index].Number;
        }

        /// <summary>
        /// Liefert die Liste der Tabellenbeschriftungen
        /// </summary>
        public IList<string> TableList
        {
            get
            {
                // Builds a new list on each call, so changes to the result don't reach the tables;
                // it holds captions, not the names GetTableName returns.
                List<string> result = new List<string>(tables.Count);
                foreach (TableClass t in tables)
                {
                    result.Add(t.Caption);
                }
                return result;
            }

        }

        /// <summary>
        /// Liefert den Tabellenspaltentitel der ausgewählten Tabelle
        /// </summary>
        /// <param name="column">Index der Tabellenspalte</param>
        /// <returns>Tabellenspaltentitel</returns>
        public string GetCaption(int column)
        {
            // The check against ColCount already indexes the selected table, so with no selection
            // the list throws before this exception can.
            if (column < 0 || column >= ColCount)
            {
                throw new ArgumentOutOfRangeException("column");
            }
            // LoadDataFromFile compares each trimmed header field of a file against these captions
            // exactly.
            return tables[CurrentSelectedTableIndex].GetColumn(column).Caption;
        }

        /// <summary>
        /// Liefert den Datentyp der Tabellenspalten der ausgewählten Tabelle
        /// </summary>
        /// <param name="column">Index der Tabellenspalte</param>
        /// <returns>Datentyp der Tabellenspalte</returns>
        public byte GetDataType(int column)
        {
            if (column < 0 || column >= ColCount)
            {
                throw new ArgumentOutOfRangeException("column");
            }
            // Returns the raw type code; GetRowDataSize, ExtractValueFromBuffer and
            // InsertValueToBuffer cast it to DialogElementEnum to choose the field width.
            return tables[CurrentSelectedTableIndex].GetColumn(column).Type;
        }

        /// <summary>
        /// Liefert die Nachkommastellen der Tabellenspalten der ausgewählten Tabelle
        /// </summary>
        /// <param name="column">Index der Tabellenspalte</param>
        /// <returns>Nachkommastellen der Tabellenspalte</returns>
        public int GetDecimals(int column)
        {
            if (column < 0 || column >= ColCount)
            {
                throw new ArgumentOutOfRangeException("column");
            }
            return tables[CurrentSelectedTableIndex].GetColumn(column).Decimals;
        }

        /// <summary>
        /// Liefert die Anzahl der Tabellenspalten der ausgewählten Tabelle
        /// </summary>
        public int ColCount { get { return tables[CurrentSelectedTableIndex].ColumnCount; } }

        /// <summary>
        /// Liefert die Anzahl der Tabellenzeilen der ausgewählten Tabelle
        /// </summary>
        public int RowCount { get { return tables[CurrentSelectedTableIndex].RowCount; } }

        /// <summary>
        /// Liefert den Tabellenwert der ausgewählten Tabelle
        /// </summary>
        /// <param name="column">Index der Tabellenspalte</param>
        /// <param name="row">Index der Tabellenzeile</param>
        /// <returns>Tabellenwert</returns>
        public double GetValue(int column, int row)
        {
            if (column < 0 || column >= ColCount)
            {
                throw new ArgumentOutOfRangeException("column");
            }
            // RowCount must agree with the grid from AllocateDataMemory; the file and buffer loads
            // set the row count and allocate the grid together.
            if (row < 0 || row >= RowCount)
            {
                throw new ArgumentOutOfRangeException("row");
            }
            // Column comes first because the grid is stored per column.
            return this.values[column][row];
        }

        /// <summary>
        /// Liefert den Tabellenwert der ausgewählten Tabelle
        /// </summary>
        /// <param name="column">Index der Tabellenspalte</param>
        /// <param name="row">Index der Tabellenzeile</param>
        /// <returns>Tabellenwert</returns>
        public string GetStringValue(int column, int row)
        {
            double v = GetValue(column, row);
            // Formats with the column's decimals; SaveDataToFile writes every cell through this
            // method.
            return v.Format(GetDecimals(column));
        }

        /// <summary>
        /// Setzt den Tabellenwert
        /// </summary>
        /// <param name="value">zu setzender Wert</param>
        /// <param name="column">Index der Tabellenspalte</param>
        /// <param name="row">Index der Tabellenzeile</param>
        public void SetValue(double value, int column, int row)
        {
            if (column < 0 || column >= ColCount)
            {
                throw new ArgumentOutOfRangeException("column");
            }
            if (row < 0 || row >= RowCount)
            {
                throw new ArgumentOutOfRangeException("row");
            }
            // Stores without any range check; ValidateValue is the separate check for user input.
            this.values[column][row] = value;
        }

        /// <summary>
        /// Setzt den Tabellenwert
        /// </summary>
        /// <param name="value">zu setzender Wert</param>
        /// <param name="column">Index der Tabellenspalte</param>
        /// <param name="row">Index der Tabellenzeile</param>
        public void SetStringValue(string value, int column, int row)
        {
            // Parses with ParseDouble and goes straight to SetValue; it does not call
            // ValidateValue, so range checking is up to the caller.
            SetValue(value.ParseDouble(), column, row);
        }
        /// <summary>
        /// Liefert den Speicherbedarf für die Tabellenspalten der ausgewählten Tabelle
        /// </summary>
        /// <returns>Speicherbedarf für die Tabellenspalte</returns>
        public int RowDataSize { get { return GetRowDataSize(); } }

        /// <summary>
        /// Sums the byte width of each column's type: Int16, Float32 and Uint8 columns give 2 + 4 +
        /// 1 = 7 bytes per row. Types without a case add nothing, matching ExtractValueFromBuffer
        /// and InsertValueToBuffer, which read or write no bytes for them.
        /// </summary>
        private int GetRowDataSize()
        {
            int size = 0;

            for (int i = 0; i < ColCount; i++)
            {
                switch ((DialogElementEnum)GetDataType(i))
                {
                    case DialogElementEnum.Float32:
                    case DialogElementEnum.Int32:
                    case DialogElementEnum.Uint32:
                        size += 4;
                        break;
                    case DialogElementEnum.Int16:
                    case DialogElementEnum.Uint16:
                        size += 2;
                        break;
                    case DialogElementEnum.Int8:
                    case DialogElementEnum.Uint8:
                        size++;
                        break;
                    case DialogElementEnum.Float64:
                        size += 8;
                        break;
                }
            }
            return size;
        }

        /// <summary>
        /// Lies die Tabelleninformationen
        /// </summary>
        /// <param name="reader">Buffer</param>
        /// <param name="tableIndex">Index der Tabelle</param>
        public void ReadTableInformationFromBuffer(BufferReaderClass reader, int tableIndex)
        {
            if (tableIndex < 0 || tableIndex >= TableCount)
            {
                throw new ArgumentOutOfRangeException("tableIndex");
            }
            // Takes an explicit index instead of the selection, so information can be read for a
            // table that is not selected.
            tables[tableIndex].ReadTableInformationFromBuffer(reader);
        }

        /// <summary>
        /// Lade die Tabellendaten aus einer Datei
        /// </summary>
        ///<param name="path">Quelldatei</param>
        public ResultClass LoadDataFromFile(PathClass path)
        {
            string[] lines;
            // Reads the whole file at once with Encoding.Default.
            ResultClass result = FileUtilities.ReadAllLines(path, out lines, System.Text.Encoding.Default);
            if (result)
            {
                int lineCount = lines.Length;
                // An empty file only sets the error message; the row count and the grid stay as
                // they were.
                if (lineCount <= 0)
                {
                    result.ErrorMessage = Texts.FileWithNoData;
                }
                else
                {
                    string head = lines[0];
                    // Splits on the first character of the culture's list separator; with ';' the
                    // header "Temp; Time" gives "Temp" and " Time", and the Trim below removes the
                    // space SaveDataToFile puts after each separator.
                    string[] headtext = head.Split(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator[0]);
                    int length = headtext.Length;
                    // The header must have exactly the selected table's column count and, in
                    // order, its captions; otherwise the method returns with the error message set
                    // and changes nothing.
                    if (length != ColCount)
                    {
                        result.ErrorMessage = Texts.FileDoseNotFitTable;
                        return result;
                    }
                    for (int i = 0; i < ColCount; i++)
                    {
                        string caption = headtext[i].Trim();
                        if (caption != GetCaption(i))
                        {
                            result.ErrorMessage = Texts.FileDoseNotFitTable;
                            return result;
                        }
                    }
                    // Every line after the header is one row, so a file of 11 lines gives 10 rows.
                    int rowCount = lineCount - 1;
                    try
                    {
                        // SetRowCount can refuse the count with InvalidOperationException, which
                        // is reported as a file that does not fit; once the count has changed the
                        // old grid no longer matches, so the flag is cleared until the fill below
                        // completes.
                        tables[currentSelectedTableIndex].SetRowCount(rowCount);
                        dataAvailable = false;
                    }
                    catch (InvalidOperationException)
                    {
                        result.ErrorMessage = Texts.FileDoseNotFitTable;
                        return result;
                    }
                    // Allocated only after the row count is set, because the grid size is read
                    // from ColCount and RowCount.
                    AllocateDataMemory();
                    for (int i = 1; i <= RowCount; i++)
                    {
                        string row = lines[i];
                        string[] rowtext = row.Split(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator[0]);
                        for (int cc = 0; cc < ColCount; cc++)
                        {
                            SetStringValue(rowtext[cc].Trim(), cc, i - 1);
                        }
                    }
                    // Reached only after every cell has been stored; an exception while parsing
                    // leaves the flag false.
                    dataAvailable = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Schreibe der Tabellendaten in eine Datei
        /// </summary>
        ///<param name="path">Zieldatei</param>
        public ResultClass SaveDataToFile(PathClass path)
        {
            // Starts as success, but only the result of WriteAllLines is returned.
            ResultClass result = true;

            string[] lines;
            // One header line plus one line per row of the selected table.
            lines = new string[RowCount + 1];
            lines[0] = "";
            for (int i = 0; i < ColCount; i++)
            {
                // The first field goes in bare; each later one gets the list separator and a space
                // in front, giving "Temp; Time" with ';', which LoadDataFromFile splits and trims
                // back.
                if (lines[0] == "")
                {
                    lines[0] += GetCaption(i);
                }
                else
                {
                    lines[0] += string.Format("{0} {1}",
                        System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator[0],
                        GetCaption(i));
                }
            }
            for (int i = 0; i < RowCount; i++)
            {
                lines[i + 1] = "";
                for (int cc = 0; cc < ColCount; cc++)
                {
                    if (lines[i + 1] == "")
                    {
                        // The file holds the text from GetStringValue, so loading parses that
                        // formatted text back rather than the stored double.
                        lines[i + 1] += GetStringValue(cc, i);
                    }
                    else
                    {
                        lines[i + 1] += string.Format("{0} {1}",
                            System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator[0],
                            GetStringValue(cc, i));
                    }
                }
            }

            result = FileUtilities.WriteAllLines(path, lines);
            return result;
        }

        /// <summary>
        /// Lies die Tabellendaten aus einem Buffer
        /// </summary>
        /// <param name="reader">Buffer</param>
        public void ReadDataFromBuffer(BufferReaderClass reader)
        {
            // The row count comes from what is left in the buffer: with a 7-byte row and 30 unread
            // bytes, 30 / 7 = 4 rows are read and the last 2 bytes stay unread.
            int rowDataSize = GetRowDataSize();
            tables[currentSelectedTableIndex].SetRowCount(reader.UnreadBytes / rowDataSize);
            // The grid is rebuilt for the new row count before filling, replacing the previous
            // values.
            AllocateDataMemory();
            for (int r = 0; r < RowCount; r++)
            {
                for (int c = 0; c < ColCount; c++)
                {
                    // The buffer holds rows one after another, each with its columns in order,
                    // while the grid is indexed by column first.
                    values[c][r] = ExtractValueFromBuffer(reader, c);
                }
            }
            dataAvailable = true;
        }

        /// <summary>
        /// Replaces the grid entirely; all cells start at 0.
        /// </summary>
        private void AllocateDataMemory()
        {
            values = new double[ColCount][];
            for (int s = 0; s < ColCount; s++)
            {
                values[s] = new double[RowCount];
            }
        }

        /// <summary>
        /// Schreibe der Tabellendaten in einen Buffer
        /// </summary>
        ///<param name="writer">Buffer</param>
        public void WriteDataToBuffer(BufferWriterClass writer)
        {
            // Writes in the same row-by-row order ReadDataFromBuffer reads, so a buffer read and
            // written again keeps its layout; the grid must already have been allocated by a read
            // or a load.
            for (int r = 0; r < RowCount; r++)
            {
                for (int c = 0; c < ColCount; c++)
                {
                    InsertValueToBuffer(values[c][r], writer, c);
                }
            }
        }

        private double ExtractValueFromBuffer(BufferReaderClass reader, int column)
        {
            double result;
            // Integer fields are converted with the column's decimals, float fields are taken as
            // they are, and an unknown type reads no bytes and yields 0.
            DialogElementEnum type = (DialogElementEnum)GetDataType(column);
            int decimals = GetDecimals(column);
            switch (type)
            {
                case DialogElementEnum.Int8:
                    result = reader.ReadSByte().ToDouble(decimals);
                    break;
                case DialogElementEnum.Uint8:
                    result = reader.ReadByte().ToDouble(decimals);
                    break;
                case DialogElementEnum.Int16:
                    result = reader.ReadInt16().ToDouble(decimals);
                    break;
                case DialogElementEnum.Uint16:
                    result = reader.ReadUInt16().ToDouble(decimals);
                    break;
                case DialogElementEnum.Int32:
                    result = reader.ReadInt32().ToDouble(decimals);
                    break;
                case DialogElementEnum.Uint32:
                    result = reader.ReadUInt32().ToDouble(decimals);
                    break;
                case DialogElementEnum.Float32:
                    result = reader.ReadSingle();
                    break;
                case DialogElementEnum.Float64:
                    result = reader.ReadDouble();
                    break;
                default:
                    result = 0;
                    break;
            }
            return result;
        }

        private void InsertValueToBuffer(double value, BufferWriterClass writer, int column)
        {
            DialogElementEnum type = (DialogElementEnum)GetDataType(column);
            int decimals = GetDecimals(column);
            switch (type)
            {
                case DialogElementEnum.Int8:
                    // Passes false as the second argument, where InternalWriteValueClass and
                    // OutputValueClass pass true to the same conversions.
                    writer.WriteSByte(value.ToSByte(decimals, false));
                    break;
                case DialogElementEnum.Uint8:
                    writer.WriteByte(value.ToByte(decimals, false));
                    break;
                case DialogElementEnum.Int16:
                    writer.WriteInt16(value.ToInt16(decimals, false));
                    break;
                case DialogElementEnum.Uint16:
                    writer.WriteUInt16(value.ToUInt16(decimals, false));
                    break;
                case DialogElementEnum.Int32:
                    writer.WriteInt32(value.ToInt32(decimals, false));
                    break;
                case DialogElementEnum.Uint32:
                    writer.WriteUInt32(value.ToUInt32(decimals, false));
                    break;
                case DialogElementEnum.Float32:
                    // Float32 columns narrow the double through Convert.ToSingle; Float64 columns
                    // below are written unchanged.
                    writer.WriteSingle(Convert.ToSingle(value));
                    break;
                case DialogElementEnum.Float64:
                    writer.WriteDouble(value);
                    break;
            }
        }

        private double GetMinValue(int column)
        {
            double result;
            DialogElementEnum type = (DialogElementEnum)GetDataType(column);
            int decimals = GetDecimals(column);
            switch (type)
            {
                case DialogElementEnum.Int8:
                    result = ((sbyte)-128).ToDouble(decimals);
                    break;
                case DialogElementEnum.Uint8:
                    result = ((byte)0).ToDouble(decimals);
                    break;
                case DialogElementEnum.Int16:
                    result = ((short)-32768).ToDouble(decimals);
                    break;
                case DialogElementEnum.Uint16:
                    result = ((ushort)0).ToDouble(decimals);
                    break;
                case DialogElementEnum.Int32:
                    result = int.MinValue.ToDouble(decimals);
                    break;
                case DialogElementEnum.Uint32:
                    result = (uint.MinValue).ToDouble(decimals);
                    break;
                case DialogElementEnum.Float32:
                    result = float.MinValue;
                    break;
                case DialogElementEnum.Float64:
                    result = double.MinValue;
                    break;
                default:
                    result = 0;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Upper-bound counterpart of GetMinValue; both switches must list the same types for a
        /// column to get a matching range.
        /// </summary>
        private double GetMaxValue(int column)
        {
            double result;
            DialogElementEnum type = (DialogElementEnum)GetDataType(column);
            int decimals = GetDecimals(column);
            switch (type)
            {
                case DialogElementEnum.Int8:
                    result = ((sbyte)127).ToDouble(decimals);
                    break;
                case DialogElementEnum.Uint8:
                    result = ((byte)255).ToDouble(decimals);
                    break;
                case DialogElementEnum.Int16:
                    result = ((short)32767).ToDouble(decimals);
                    break;
                case DialogElementEnum.Uint16:
                    result = ((ushort)65535).ToDouble(decimals);
                    break;
                case DialogElementEnum.Int32:
                    result = int.MaxValue.ToDouble(decimals);
                    break;
                case DialogElementEnum.Uint32:
                    result = (uint.MaxValue).ToDouble(decimals);
                    break;
                case DialogElementEnum.Float32:
                    result = float.MaxValue;
                    break;
                case DialogElementEnum.Float64:
                    result = double.MaxValue;
                    break;
                default:
                    result = 0;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Überprüfen des übergebenen Wertes
        /// </summary>
        /// <param name="value">das zu prüfrenden Value-Wert</param>
        /// <param name="column">die aktuelle Spalte in der Tabelle</param>
        /// <returns>true, wenn Value im zulässigen Bereich liegt</returns>
        public ResultClass ValidateValue(string value, int column)
        {
            // Validates text for one column of the selected table against the bounds of its field
            // type; SetStringValue does not call this, so callers check before storing.
            return Validator.ValidateFloatInput(
                value,
                GetMinValue(column),
                GetMaxValue(column));
        }
    }
}
