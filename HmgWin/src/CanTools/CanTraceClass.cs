namespace MelriNo.HmgWin.CanTools
{
    #region 'using'

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    using MelriNo.Document;
    using MelriNo.Graphic;
    using MelriNo.Io;

    #endregion 'using'

    /// <summary>
    /// A CAN trace document (.hectf), shown as a table either chronologic or grouped by id.
    /// </summary>
    /// <remarks>
    /// The file is XML text:
    /// <c>&lt;CanTrace StartMillis StartDays StopMillis StopDays&gt;</c> (times in CanFestival format:
    /// milliseconds from midnight and days since 1.1.1984), an <c>&lt;IdList IdListLength&gt;</c> of
    /// <c>&lt;Entry&gt;</c> elements (IdListEntryClass attributes) and a <c>&lt;Messages Count&gt;</c> list of
    /// <c>&lt;Message Id Length Data TimeStamp Direction/&gt;</c> elements, time stamps in milliseconds
    /// from the start.
    /// </remarks>
    public class CanTraceClass : IDocument, ITable
    {
        #region Fields

        private uint startMillis;
        private ushort startDays;
        private uint stopMillis;
        private ushort stopDays;
        private CanInterpreterEnum canInterpreterMode;
        private CanInterpreterClass interpreter = new CanInterpreterClass();

        #endregion Fields

        #region Properties

        /// <summary>Gets or sets the file path.</summary>
        public PathClass FilePath { get; set; }

        /// <summary>Gets whether the trace has been loaded from or saved to its file.</summary>
        public bool HasEverBeenSaved { get; private set; }

        /// <summary>Gets or sets the sort order of the table.</summary>
        public SortModeEnum SortMode { get; set; }

        /// <summary>Gets or sets the list mode (chronologic or grouped by id).</summary>
        public ListModeEnum ListMode { get; set; }

        /// <summary>Gets or sets how messages are decoded.</summary>
        public CanInterpreterEnum CanInterpreterMode
        {
            get { return canInterpreterMode; }
            set
            {
                canInterpreterMode = value;
                switch (value)
                {
                    case CanInterpreterEnum.CANopen: interpreter = new CanOpenInterpreterClass(); break;
                    case CanInterpreterEnum.J1939: interpreter = new J1939InterpreterClass(); break;
                    default: interpreter = new CanInterpreterClass(); break;
                }
            }
        }

        /// <summary>Gets the start time in seconds since 2000.</summary>
        public uint StartTime { get { return ToSeconds(startMillis, startDays); } }

        /// <summary>Gets the stop time in seconds since 2000.</summary>
        public uint StopTime { get { return ToSeconds(stopMillis, stopDays); } }

        /// <summary>Gets the messages in chronologic order.</summary>
        public CanTimeListClass CanTimeList { get; private set; }

        /// <summary>Gets the id list (one entry per id) as read from the file.</summary>
        public CanIdListClass CanIdList { get; private set; }

        /// <summary>The id list entries sorted by id, the rows of the grouped list.</summary>
        private List<IdListEntryClass> groupedEntries = new List<IdListEntryClass>();

        #endregion Properties

        /// <summary>
        /// Initializes a new, empty trace.
        /// </summary>
        public CanTraceClass()
        {
            CanTimeList = new CanTimeListClass();
            CanIdList = new CanIdListClass();
            SortMode = SortModeEnum.Ascending;
        }

        #region IDocument

        /// <summary>The trace is never edited.</summary>
        public bool IsModified()
        {
            return false;
        }

        /// <summary>A trace can always be closed.</summary>
        public ResultClass CanClose()
        {
            return new ResultClass(true);
        }

        /// <summary>Nothing to release.</summary>
        public void Close()
        {
        }

        /// <summary>
        /// Loads the trace from FilePath.
        /// </summary>
        public ResultClass LoadFromFile()
        {
            ResultClass result = XmlReaderClass.LoadFromTextFile(FilePath, ReadFromXml);
            if (result)
            {
                HasEverBeenSaved = true;
            }
            return result;
        }

        /// <summary>
        /// Saves the trace to FilePath.
        /// </summary>
        public ResultClass SaveToFile()
        {
            ResultClass result = XmlWriterClass.SaveToTextFile(FilePath, WriteToXml);
            if (result)
            {
                HasEverBeenSaved = true;
            }
            return result;
        }

        /// <summary>
        /// The file name, shown in the list of open traces.
        /// </summary>
        public override string ToString()
        {
            return FilePath.FileName;
        }

        private void ReadFromXml(XmlReaderClass reader)
        {
            reader.ReadStartElement("CanTrace");
            startMillis = reader.ReadUInt32Attribute("StartMillis");
            startDays = (ushort)reader.ReadUInt32Attribute("StartDays");
            stopMillis = reader.ReadUInt32Attribute("StopMillis");
            stopDays = (ushort)reader.ReadUInt32Attribute("StopDays");
            CanIdList = CanIdListClass.CreateCanIdListFromXml(reader);
            groupedEntries = new List<IdListEntryClass>(CanIdList.IdList);
            groupedEntries.Sort((a, b) => a.Id.CompareTo(b.Id));
            CanTimeList = new CanTimeListClass();
            reader.ReadStartElement("Messages");
            int count = reader.ReadInt32Attribute("Count");
            for (int i = 0; i < count; i++)
            {
                reader.ReadStartElement("Message");
                CanMessageClass message = new CanMessageClass();
                message.Id = reader.ReadUInt32Attribute("Id");
                message.Length = reader.ReadInt32Attribute("Length");
                message.Data = reader.ReadUInt64Attribute("Data");
                message.TimeStamp = reader.ReadUInt32Attribute("TimeStamp");
                message.Direction = reader.ReadUInt32Attribute("Direction");
                reader.ReadEndElement();
                CanTimeList.Messages.Add(message);
            }
            reader.ReadEndElement();
            reader.ReadEndElement();
        }

        private void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("CanTrace");
            writer.WriteUInt32Attribute("StartMillis", startMillis);
            writer.WriteUInt32Attribute("StartDays", startDays);
            writer.WriteUInt32Attribute("StopMillis", stopMillis);
            writer.WriteUInt32Attribute("StopDays", stopDays);
            writer.WriteStartElement("IdList");
            writer.WriteInt32Attribute("IdListLength", CanIdList.IdList.Count);
            foreach (IdListEntryClass entry in CanIdList.IdList)
            {
                writer.WriteStartElement("Entry");
                WriteMessageAttributes(writer, entry);
                writer.WriteUInt32Attribute("CycleTime", entry.CycleTime);
                writer.WriteInt32Attribute("Count", entry.Count);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Messages");
            writer.WriteInt32Attribute("Count", CanTimeList.Messages.Count);
            foreach (CanMessageClass message in CanTimeList.Messages)
            {
                writer.WriteStartElement("Message");
                WriteMessageAttributes(writer, message);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        private static void WriteMessageAttributes(XmlWriterClass writer, CanMessageClass message)
        {
            writer.WriteUInt32Attribute("Id", message.Id);
            writer.WriteInt32Attribute("Length", message.Length);
            writer.WriteUInt64Attribute("Data", message.Data);
            writer.WriteUInt32Attribute("TimeStamp", message.TimeStamp);
            writer.WriteUInt32Attribute("Direction", message.Direction);
        }

        private static uint ToSeconds(uint millis, ushort days)
        {
            DateTime dateTime = new DateTime(2000, 1, 1);
            CanTraceUtilities.DecodeDateTime(millis, days, ref dateTime);
            return dateTime.ToUInt32();
        }

        #endregion IDocument

        #region Export

        /// <summary>
        /// Exports the messages to a PEAK trace file (.trc, version 1.1); status messages are
        /// written as comment lines.
        /// </summary>
        /// <param name="filePath">The output file.</param>
        /// <returns>The result.</returns>
        public ResultClass ExportPeakCanTrc(PathClass filePath)
        {
            try
            {
                DateTime start = StartTime.ToDateTime();
                using (StreamWriter writer = new StreamWriter((string)filePath, false, Encoding.ASCII))
                {
                    writer.WriteLine(";$FILEVERSION=1.1");
                    writer.WriteLine(";$STARTTIME={0}", start.ToOADate().ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteLine(";   Start time: {0:dd.MM.yyyy HH:mm:ss}", start);
                    writer.WriteLine(";   Message Number, Time Offset (ms), Type, ID (hex), Data Length, Data Bytes (hex)");
                    writer.WriteLine(";---+--   ----+----  --+--  ----+---  +  -+ -- -- -- -- -- -- --");
                    int number = 0;
                    foreach (CanMessageClass message in CanTimeList.Messages)
                    {
                        number++;
                        string time = message.TimeStamp.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
                        if (CanMessageClass.IsStatusCanMessage(message.Id))
                        {
                            writer.WriteLine(";{0,5}) {1,11}  Status  {2:X8}  TEC={3}, REC={4}", number, time, message.Id, (ushort)message.Data, (ushort)(message.Data >> 16));
                            continue;
                        }
                        StringBuilder line = new StringBuilder();
                        bool extended = (message.Id & CanMessageClass.ExtendedIdFlag) != 0;
                        string id = extended ? (message.Id & 0x1fffffff).ToString("X8") : message.Id.ToString("X4");
                        line.AppendFormat("{0,6}) {1,11}  {2}  {3,12}  {4}  ", number, time, message.Direction == CanMessageClass.DirectionTransmit ? "Tx" : "Rx", id, message.Length);
                        byte[] data = BitConverter.GetBytes(message.Data);
                        for (int i = 0; i < message.Length && i < 8; i++)
                        {
                            line.AppendFormat("{0:X2} ", data[i]);
                        }
                        writer.WriteLine(line.ToString().TrimEnd());
                    }
                }
                return new ResultClass(true);
            }
            catch (Exception exception)
            {
                return new ResultClass(exception);
            }
        }

        #endregion Export

        #region ITable

        /// <summary>Gets the row count of the current list.</summary>
        public int RowCount
        {
            get { return ListMode == ListModeEnum.Grouped ? groupedEntries.Count : CanTimeList.Messages.Count; }
        }

        /// <summary>Gets the column count.</summary>
        public int ColumnCount { get { return 5; } }

        /// <summary>Gets the text lines per row: one, plus the decoded line.</summary>
        public int LinesPerRow { get { return interpreter.TotalLineCount; } }

        /// <summary>Gets the caption of a column.</summary>
        public string GetCaption(int column)
        {
            string[] captions = ListMode == ListModeEnum.Grouped
                ? new string[] { "Id", "DLC", "Data", "Cycle [ms]", "Count" }
                : new string[] { "Time [s]", "Dir", "Id", "DLC", "Data" };
            return captions[column];
        }

        /// <summary>Gets the text of a cell; rows are in ascending order.</summary>
        public string GetCell(int row, int column)
        {
            if (ListMode == ListModeEnum.Grouped)
            {
                IdListEntryClass entry = groupedEntries[row];
                switch (column)
                {
                    case 0: return GetDecodedText(entry, true);
                    case 1: return entry.Length.ToString();
                    case 2: return GetDecodedText(entry, false);
                    case 3: return entry.CycleTime.ToString();
                    default: return entry.Count.ToString();
                }
            }
            CanMessageClass message = CanTimeList.Messages[row];
            switch (column)
            {
                case 0: return (message.TimeStamp / 1000.0).ToString("0.000");
                case 1: return message.Direction == CanMessageClass.DirectionTransmit ? "Tx" : "Rx";
                case 2: return GetDecodedText(message, true);
                case 3: return message.Length.ToString();
                default: return GetDecodedText(message, false);
            }
        }

        /// <summary>Gets the lines of a cell.</summary>
        public string[] GetMultiLineCell(int row, int column)
        {
            return GetCell(row, column).Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
        }

        /// <summary>Gets the alignment of a column.</summary>
        public AlignmentEnum GetColumnAlignment(int column)
        {
            bool isNumber = ListMode == ListModeEnum.Grouped ? (column == 1 || column > 2) : (column == 0 || column == 3);
            return isNumber ? AlignmentEnum.TopRight : AlignmentEnum.TopLeft;
        }

        /// <summary>Gets the width of a column.</summary>
        public int GetColumnWidth(int column, CanvasClass canvas)
        {
            int idChars = interpreter.HasDecoder ? 40 : 8;
            int dataChars = interpreter.HasDecoder ? 56 : 23;
            int[] chars = ListMode == ListModeEnum.Grouped
                ? new int[] { idChars, 3, dataChars, 10, 8 }
                : new int[] { 10, 3, idChars, 3, dataChars };
            return (int)Math.Max(canvas.GetTextWidth(new string('0', chars[column])), canvas.GetTextWidth(GetCaption(column)));
        }

        /// <summary>
        /// Only the highlighted message of the chronologic list; row is counted in view order.
        /// </summary>
        public bool IsCellHighlighted(int row, int column)
        {
            if (ListMode == ListModeEnum.Grouped)
            {
                return false;
            }
            int index = SortMode == SortModeEnum.Descending ? RowCount - 1 - row : row;
            return index == CanTimeList.HighlightedIndex;
        }

        private string GetDecodedText(CanMessageClass message, bool id)
        {
            interpreter.Begin(message);
            string result = id ? interpreter.GetId() : interpreter.GetData();
            interpreter.End();
            return result;
        }

        #endregion ITable
    }

    /// <summary>
    /// The messages of a trace in chronologic order.
    /// </summary>
    public class CanTimeListClass
    {
        /// <summary>Gets the messages.</summary>
        public List<CanMessageClass> Messages { get; private set; }

        /// <summary>Gets or sets the index of the highlighted message, -1 for none.</summary>
        public int HighlightedIndex { get; set; }

        /// <summary>
        /// Initializes a new, empty list.
        /// </summary>
        public CanTimeListClass()
        {
            Messages = new List<CanMessageClass>();
            HighlightedIndex = -1;
        }

        /// <summary>Gets the number of messages received from the bus.</summary>
        public int ReceiveMessageCount { get { return Count(CanMessageClass.DirectionReceive); } }

        /// <summary>Gets the number of messages sent by the topside.</summary>
        public int TransmitMessageCount { get { return Count(CanMessageClass.DirectionTransmit); } }

        /// <summary>Gets the number of status messages.</summary>
        public int StateMessageCount
        {
            get { return Messages.FindAll(m => CanMessageClass.IsStatusCanMessage(m.Id)).Count; }
        }

        private int Count(uint direction)
        {
            return Messages.FindAll(m => !CanMessageClass.IsStatusCanMessage(m.Id) && m.Direction == direction).Count;
        }

        /// <summary>
        /// Searches the first message with the id.
        /// </summary>
        /// <param name="id">The id (bit 29 set for extended frames).</param>
        /// <returns>The index, -1 if no message has the id.</returns>
        public int SearchEntryById(uint id)
        {
            return Messages.FindIndex(m => m.Id == id);
        }

        /// <summary>
        /// Searches the next message with the id from a start index on, forward or backward.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="startIndex">The first index to look at.</param>
        /// <param name="forward">True to search to higher indices.</param>
        /// <returns>The index, -2 if there is no further message with the id.</returns>
        public int SearchEntryById(uint id, int startIndex, bool forward)
        {
            for (int i = startIndex; i >= 0 && i < Messages.Count; i += forward ? 1 : -1)
            {
                if (Messages[i].Id == id)
                {
                    return i;
                }
            }
            return -2;
        }

        /// <summary>
        /// Searches the message at a time: the first one at or after it in ascending order, the
        /// last one at or before it in descending order.
        /// </summary>
        /// <param name="time">The time in seconds from the start.</param>
        /// <param name="sortMode">The sort order of the view.</param>
        /// <returns>The index, -1 if there is none.</returns>
        public int SearchEntryByTime(float time, SortModeEnum sortMode)
        {
            double millis = Math.Round(time * 1000.0);
            if (sortMode == SortModeEnum.Descending)
            {
                return Messages.FindLastIndex(m => m.TimeStamp <= millis);
            }
            return Messages.FindIndex(m => m.TimeStamp >= millis);
        }
    }
}
