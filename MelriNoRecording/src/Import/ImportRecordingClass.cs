/*
 * Turns delimited text lines into a recording, then writes that recording out as a binary XML
 * document. LoadFromFile stores the raw lines. A Parse overload then sets or detects the delimiter
 * and the kind of time column. It calls InternalParse, which detects a headline, counts channels
 * and fills the value, time, caption and decimal-count arrays. GetTextValue and GetCaption read
 * those arrays for a table view. SaveToBinaryStream runs WriteToXml, which first derives channel
 * ranges and integer time stamps into shared fields and only then writes the meta, view, favorites
 * and data sections that read them, so the calls must come in the order load, parse, save.
 */
using System;
using System.IO;
using System.Linq;
using MelriNo.Io;
using MelriNo.Recording.Data;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Import
{
    public class ImportRecordingClass
    {
        /// <summary>
        /// Set by Parse(char) or Parse(char, bool); Parse() replaces it with the result of
        /// SearchDelimiter.
        /// </summary>
        public char Delimiter
        {
            get; set;
        }

        /// <summary>
        /// Candidate separators that SearchDelimiter tries; semicolon is also its answer when there
        /// are fewer than two lines.
        /// </summary>
        private char semicolonDelimiter = ';';
        private char commaDelimiter = ',';
        private char tabDelimiter = '\t';
        private char hashtagDelimiter = '#';
        private char verticalBarDelimiter = '|';
        private bool fixedWidth;
        private int lineOffset = 0;

        /// <summary>
        /// Number of value columns; it excludes the first field when that field is a TimeStamps or
        /// FileTimeInSeconds time column.
        /// </summary>
        public int ChannelCount
        {
            get; private set;
        }

        public int RecordCount
        {
            get; private set;
        }

        public int ColumnCount
        {
            get; private set;
        }

        /// <summary>
        /// Lines shown in a preview: the total line count capped at 15.
        /// </summary>
        public int RowCount
        {
            get; private set;
        }

        private bool HasHeadline
        {
            get { return lineOffset == 1; }
        }

        public TimeColumnEnum TimeColumn
        {
            get; set;
        }

        /// <summary>
        /// Indexed as values[channel][record], with records counted from the first data line.
        /// </summary>
        public double[][] values;
        /// <summary>
        /// First-field numbers per record, filled only when TimeColumn is FileTimeInSeconds.
        /// </summary>
        public double[] seconds;
        /// <summary>
        /// Parsed first-field date/times per record, filled only when TimeColumn is TimeStamps.
        /// </summary>
        public DateTime[] timeStamp;
        /// <summary>
        /// Spacing between records in seconds. It comes from ParseTimeColumn or from
        /// Parse(TimeColumnEnum, double), or it is left as the last difference seen by
        /// InternalParse.
        /// </summary>
        private double timeInterval;
        /// <summary>
        /// Largest decimal count, 0 to 4, found in the time values, and used to format and scale
        /// them.
        /// </summary>
        private int timeDecimals = 0;
        /// <summary>
        /// Per channel, the largest decimal count seen over all records; it scales each value to
        /// Int32 on output.
        /// </summary>
        private int[] valueDecimals;
        private const int MaxDecimals = 4;
        private string[] csvData;
        /// <summary>
        /// Filled by WriteToXml before the meta and view writers read it.
        /// </summary>
        private RangeStruct[] channelRanges;
        /// <summary>
        /// Only one of the two stamp arrays is filled per save, chosen by has64BitTime; both hold
        /// offsets in the unit implied by ticksPerSample.
        /// </summary>
        private int[] timeStamps32;
        private long[] timeStamps64;
        /// <summary>
        /// Counts 1/10000 s units per stamp step; 10000 means one stamp step is one second.
        /// </summary>
        private int ticksPerSample;
        /// <summary>
        /// Indexed by timeDecimals. For example, 2 decimals gives 100 units, which is a 0.01 s
        /// step.
        /// </summary>
        private int[] ticksPerSampleTable = new int[] { 10000, 1000, 100, 10, 1 };
        /// <summary>
        /// Parse() sets both search flags; every other Parse overload clears them, keeping the
        /// given or current settings.
        /// </summary>
        private bool searchDelimiter;
        private bool searchTimeColumn;
        /// <summary>
        /// When a time column is present, slot 0 holds its caption and the channel captions follow;
        /// otherwise the channel captions start at 0.
        /// </summary>
        private string[] caption;
        /// <summary>
        /// Set when the spacing of FileTimeInSeconds values changes. The time is then stored as
        /// per-record stamps instead of a single interval.
        /// </summary>
        private bool hasRelativeTime = false;
        /// <summary>
        /// Decided in WriteToXml from the stamp span and read by the meta and data writers.
        /// </summary>
        private bool has64BitTime = false;
        /// <summary>
        /// Only InternalParse's TimeStamps branch sets this, when any stamp has a nonzero
        /// millisecond part.
        /// </summary>
        private bool hasMillis = false;

        public string[] CsvData
        {
            get { return csvData; }
        }

        public PathClass FileName
        {
            get; private set;
        }

        /// <summary>
        /// Must run before any Parse call, because every parse step reads csvData.
        /// </summary>
        public ResultClass LoadFromFile(PathClass filePath)
        {
            FileName = filePath;
            return FileUtilities.ReadAllLines(filePath, out csvData);

        }

        private void SetCounts()
        {
            RowCount = 15;

            ChannelCount = CsvParserClass.CountCsvValues(Delimiter, csvData[1]);
            ColumnCount = ChannelCount;
            RecordCount = csvData.Length;

            if (RecordCount < 15)
            {
                RowCount = RecordCount;
            }


            if (TimeColumn == TimeColumnEnum.TimeStamps || TimeColumn == TimeColumnEnum.FileTimeInSeconds)
            {
                ChannelCount--;
            }

            if ( HasHeadline )
            {
                RecordCount--;
            }
        }

        private bool FirstLineIsHeadline(char delimiter)
        {
            int	parts = CsvParserClass.CountCsvValues(delimiter, csvData[0]);
            for (int index = 0; index < parts; index++)
            {
                string part = CsvParserClass.GetCsvPart(delimiter, csvData[0], index);
                double dVal;
                DateTime dt;
                if ( index == 0 )
                {
                    if ( !part.TryParseDateTime(out dt) && !part.TryParseDouble(out dVal))
                    {
                        return true;
                    }
                }
                else
                {
                    if ( !part.TryParseDouble(out dVal) )
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tries each candidate separator that line 1 holds on its first field, and the last candidate
        /// that yields a parsable field wins. The resulting priority is tab, then semicolon, then
        /// vertical bar, then hash, then comma. Reordering these blocks changes which separator is
        /// chosen.
        /// </summary>
        private char SearchDelimiter()
        {
            char delimiter = '\0';

            if (csvData.Length < 2)
            {
                delimiter = semicolonDelimiter;
            }
            else
            {
                double dVal;
                DateTime dt;

                int index = 1;

                string part = CsvParserClass.GetCsvPart(commaDelimiter, csvData[index], 0);
                if (csvData[index].IndexOf(commaDelimiter) >= 0 && (part.TryParseDateTime(out dt) || part.TryParseDouble(out dVal)))
                {
                    delimiter = commaDelimiter;
                }

				part = CsvParserClass.GetCsvPart(hashtagDelimiter, csvData[index], 0);
                if (csvData[index].IndexOf(hashtagDelimiter) >= 0 && (part.TryParseDateTime(out dt) || part.TryParseDouble(out dVal)))
                {
                    delimiter = hashtagDelimiter;
                }

                part = CsvParserClass.GetCsvPart(verticalBarDelimiter, csvData[index], 0);
                if (csvData[index].IndexOf(verticalBarDelimiter) >= 0 && (part.TryParseDateTime(out dt) || part.TryParseDouble(out dVal)))
                {
                    delimiter = verticalBarDelimiter;
                }

                part = CsvParserClass.GetCsvPart(semicolonDelimiter, csvData[index], 0);
                if (csvData[index].IndexOf(semicolonDelimiter) >= 0 && (part.TryParseDateTime(out dt) || part.TryParseDouble(out dVal)))
                {
                    delimiter = semicolonDelimiter;
                }

                part = CsvParserClass.GetCsvPart(tabDelimiter, csvData[index], 0);
                if (csvData[index].IndexOf(tabDelimiter) >= 0 && (part.TryParseDateTime(out dt) || part.TryParseDouble(out dVal)))
                {
                    delimiter = tabDelimiter;
                }
            }
            return delimiter;
        }

        /// <summary>
        /// Counts decimals from the trailing zero digits of the value converted at MaxDecimals
        /// places. For example, an integer of 12500 passes the %10 and %100 tests as zero, fails
        /// %1000, and yields 2. The result is always between 0 and 4.
        /// </summary>
        private int GetValueDecimals(double value)
        {
            int valueDecimals = 0;

            // Values whose whole-number conversion is zero are shifted up by one before the digits
            // are tested.
            if ( value.ToInt64(0, false) == 0 )
            {
                value++;
            }

            long roundedValue = value.ToInt64(MaxDecimals, false);

            if ( roundedValue % 10 != 0 )
            {
                valueDecimals = 4;
            }
            else if ( roundedValue % 100 != 0 )
            {
                valueDecimals = 3;
            }
            else if (roundedValue % 1000 != 0)
            {
                valueDecimals = 2;
            }
            else if (roundedValue % 10000 != 0)
            {
                valueDecimals = 1;
            }
            else
            {
                valueDecimals = 0;
            }
            return valueDecimals;
        }

        /// <summary>
        /// Scans the first field of every data record, so RecordCount and lineOffset must already
        /// be set. The numeric or date/time reading survives only if every record parses and none
        /// is smaller than the one before. Spacing counts as equal when the differences, rounded to
        /// 5 decimals, all match. For example, 0, 0.5, 1.0 gives equal spacing with an interval of
        /// 0.5 and yields FileTimeInSeconds.
        /// </summary>
        private TimeColumnEnum ParseTimeColumn()
        {
            TimeColumnEnum timeColumn = TimeColumnEnum.None;
            bool isDouble = true;
            bool isDatetime = true;
            bool equalSpacing = true;

            double prevSec = 0.0;
            DateTime prevDateTime = DateTime.MinValue;
            double interval = 0.0;
            double prevInterval = 0.0;

            for (int index = 0; index < this.RecordCount; index++)
            {
                string part = CsvParserClass.GetCsvPart(Delimiter, csvData[this.lineOffset + index], 0);

                double dVal;
                if (!part.TryParseDouble(out dVal))
                {
                    isDouble = false;
                }

                DateTime dt;
                if (!part.TryParseDateTime(out dt))
                {
                    isDatetime = false;
                }

                // On record 0, dVal and dt hold whatever the parse left in them, even when it
                // failed; the flags already record that failure.
                if (index == 0)
                {
                    prevSec = dVal;
                    prevDateTime = dt;
                }
                else
                {
                    if (prevSec > dVal)
                    {
                        isDouble = false;
                    }
                    if (prevDateTime > dt)
                    {
                        isDatetime = false;
                    }

                    if (index == 1)
                    {
						interval = System.Math.Round(dVal - prevSec, MaxDecimals + 1 );
                    }
                    else
                    {
                        prevInterval = interval;
						interval = System.Math.Round(dVal - prevSec, MaxDecimals + 1 );
                        if (prevInterval != interval)
                        {
                            equalSpacing = false;
                        }
                    }

                    prevSec = dVal;
                    prevDateTime = dt;
                }
            }

            // INT mode only possible for equal spacing
            if (equalSpacing)
            {
	            // The interval must fit in an Int32 count of 1/10000 s units, otherwise
	            // isochronous time is ruled out.
	            long iInterval = (long)(interval * 10000);
	            if (iInterval > Int32.MaxValue )
	            {
	                equalSpacing = false;
	            }
            }


            // A field that parses both ways is taken as a number. Numeric but unevenly spaced
            // columns therefore end as None, because isDatetime has been cleared here.
            if (isDouble && isDatetime)
            {
                isDatetime = false;
            }

            if (isDouble && equalSpacing)
            {
                this.timeInterval = interval;
                timeColumn = TimeColumnEnum.FileTimeInSeconds;
            }
            else if (isDatetime)
            {
                timeColumn = TimeColumnEnum.TimeStamps;
            }
            else
            {
                this.timeInterval = 0.0;
            }

            return timeColumn;
        }

        /// <summary>
        /// Column 0 is the time column whenever TimeColumn is not None, and value columns shift
        /// right by one. For UserIsochronous, and for evenly spaced FileTimeInSeconds, the time
        /// shown is computed rather than stored; for example, an interval of 0.5 at record 4 shows
        /// 2.0.
        /// </summary>
        public string GetTextValue(int column, int recordNumber)
        {
			int delta = 0;
            if (TimeColumn != TimeColumnEnum.None)
            {
                delta = 1;
                if (TimeColumn == TimeColumnEnum.TimeStamps)
                {
                    if (column == 0)
                    {
                        if (hasMillis)
                        {
                            return timeStamp[recordNumber].Format(DateTimeFormatEnum.DateTime3, timeDecimals);
                        }
                        return timeStamp[recordNumber].Format();
                    }
                }
                else
                {
                    if (column == 0)
                    {
                        if (hasRelativeTime)
                        {
                            return seconds[recordNumber].Format(timeDecimals);
                        }

                        return (timeInterval * recordNumber).Format(timeDecimals);
                    }
                }
            }

            return values[column - delta][recordNumber].Format(valueDecimals[column - delta]);
        }

        /// <summary>
        /// Any exception while writing becomes a false result instead of propagating.
        /// </summary>
        public ResultClass SaveToBinaryStream(Stream stream)
        {
            ResultClass result = true;
            try
            {
                result = XmlWriterClass.SaveToBinaryStream(stream, WriteToXml);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Derives channelRanges, has64BitTime and the stamp arrays first, because
        /// WriteMetaDataToXml, WriteViewToXml and WriteDataToXml read them.
        /// </summary>
        private void WriteToXml(XmlWriterClass writer)
        {
            channelRanges = new RangeStruct[ChannelCount];
            
            for (int channel = 0; channel < ChannelCount; channel++)
            {
                channelRanges[channel] = GetChannelRange(channel);
            }

            has64BitTime = false;
            if (TimeColumn == TimeColumnEnum.TimeStamps)
            {
                // Stamps are offsets from the first record, whose absolute time is written
                // separately as DateTimeAtZero.
                TimeSpan ts = timeStamp[RecordCount - 1] - timeStamp[0];
                // TimeSpan.Ticks are 100 ns, so dividing by ticksPerSample*1000 gives whole
                // seconds at 10000, or milliseconds at 10 when any stamp has milliseconds.
                ticksPerSample = (int )TimeSpan.TicksPerMillisecond;
                if ( hasMillis )
                {
                    ticksPerSample /= 1000;
                }

                // The span divided by ticksPerSample decides whether the offsets are stored as
                // 64-bit.
                long samples = ts.Ticks / ticksPerSample;
                if (samples < Int32.MinValue || samples > Int32.MaxValue)
                {
                    has64BitTime = true;
                }

                if (has64BitTime)
                {
                    timeStamps64 = new long[RecordCount];
                    timeStamps64[0] = 0;
                    for (int record = 1; record < RecordCount; record++)
                    {
                        ts = timeStamp[record] - timeStamp[0];
                        timeStamps64[record] = ts.Ticks / ((long )ticksPerSample * 1000);
                    }
                }
                else
                {
                    timeStamps32 = new int[RecordCount];
                    timeStamps32[0] = 0;
                    for (int record = 1; record < RecordCount; record++)
                    {
                        ts = timeStamp[record] - timeStamp[0];
                        timeStamps32[record] = (int) (ts.Ticks / (ticksPerSample * 1000));
                    }
                }
            }
            else if (TimeColumn == TimeColumnEnum.FileTimeInSeconds && hasRelativeTime == true)
            {
                ticksPerSample = (int)TimeSpan.TicksPerMillisecond;
                if (hasMillis)
                {
                    ticksPerSample = 10;
                }

                // Only the first and last converted values are checked against the Int32 range to
                // choose the 64-bit array.
                long start = seconds[0].ToInt64(timeDecimals, false);
                long last = seconds[RecordCount - 1].ToInt64(timeDecimals, false);
                if (start < Int32.MinValue || start > Int32.MaxValue)
                {
                    has64BitTime = true;
                }
                if (last < Int32.MinValue || last > Int32.MaxValue)
                {
                    has64BitTime = true;
                }

                if (has64BitTime)
                {
                    timeStamps64 = new long[RecordCount];
                    for (int record = 0; record < RecordCount; record++)
                    {
                        timeStamps64[record] = seconds[record].ToInt64(timeDecimals, false);
                    }
                }
                else
                {
                    timeStamps32 = new int[RecordCount];
                    for (int record = 0; record < RecordCount; record++)
                    {
                        timeStamps32[record] = (int )seconds[record].ToInt32(timeDecimals, false);
                    }
                }
            }

            // The section order is metadata, views, an empty favorites list, then data.
            writer.WriteStartElement("MelriNo-Recording");
            writer.WriteInt32Attribute("Version", 510);

            WriteMetaDataToXml(writer);
            WriteViewToXml(writer);
            writer.WriteStartElement("Favorites", true);
            writer.WriteInt32Element("Count", 0);
            writer.WriteEndElement(true);

            WriteDataToXml(writer);

            writer.WriteEndElement();
        }

        private void WriteMetaDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("MetaData", true);
            WriteCommonMetaDataToXml(writer);
            WriteTimeMetaToXml(writer);
            WriteStateMetaDataToXml(writer);

            for (int channel = 0; channel < ChannelCount; channel++)
            {
                WriteChannelMetaDataToXml(writer, channel);
            }
            writer.WriteEndElement(true);
        }

        private void WriteViewToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Views", true);
            writer.WriteInt32Attribute("Count", 1);
            writer.WriteEnum32Element("Layout", SheetLayoutEnum.One);
            writer.WriteStartElement("View", false);
            WriteCommonViewDataToXml(writer);
            WriteTimeViewDataToXml(writer);
			WriteStateViewDataToXml(writer);
            for (int channel = 0; channel < ChannelCount; channel++)
            {
                WriteChannelViewDataToXml(writer, channel);
            }

            writer.WriteEndElement(false);
            writer.WriteEndElement(true);
        }

        private void WriteDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Data");
            WriteTimeDataToXml(writer);

            for (int channel = 0; channel < ChannelCount; channel++)
            {
                WriteChannelDataToXml(writer, channel);
            }
            writer.WriteEndElement();
        }

        private void WriteCommonMetaDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Common");
            writer.WriteInt32Element("ChannelCount", ChannelCount);
            writer.WriteInt32Element("RecordCount", RecordCount);
            writer.WriteBoolean32Element("MinMaxValues", false);
            writer.WriteDateTimeElement("StartTime", GetStartTime());
            writer.WriteStringElement("Info", "");
            writer.WriteStringElement("Comment", "");
            writer.WriteEndElement();
        }

        /// <summary>
        /// For TimeStamps, ticksPerSample keeps the value WriteToXml set; the other time kinds
        /// overwrite it here, so this must run after the time block of WriteToXml. With no time
        /// column, it stays at the 0 set by InternalParse.
        /// </summary>
        private void WriteTimeMetaToXml(XmlWriterClass writer)
        {
            // The time meta data
            writer.WriteStartElement("Time");

            TimeNotationEnum notation = TimeNotationEnum.None;
            DateTime dt = GetStartTime();
			RecordingDataTypeEnum dataType = RecordingDataTypeEnum.Int32;

            if (TimeColumn == TimeColumnEnum.TimeStamps)
            {
                notation = TimeNotationEnum.TimeStamps;
                if ( has64BitTime )
                {
                    dataType = RecordingDataTypeEnum.Int64;
                }
            }
            else if (TimeColumn == TimeColumnEnum.FileTimeInSeconds)
            {
                if ( hasRelativeTime )
                {
                    notation = TimeNotationEnum.TimeStamps;
                    // timeDecimals is at most 4, so the table index is always in range.
                    ticksPerSample = ticksPerSampleTable[timeDecimals];
                    if (has64BitTime)
                    {
                        dataType = RecordingDataTypeEnum.Int64;
                    }
                    else
                    {
                        dataType = RecordingDataTypeEnum.Int32;
                    }
                }
                else
                {
                    notation = TimeNotationEnum.Isochronous;
                    // For example, an interval of 0.5 s gives Round(10000 * 0.5) = 5000 units per
                    // sample.
                    ticksPerSample = (int)System.Math.Round(TimeSpan.TicksPerMillisecond * timeInterval);
                }
            }
            else if (TimeColumn == TimeColumnEnum.UserIsochronous)
            {
                notation = TimeNotationEnum.Isochronous;
                ticksPerSample = (int)System.Math.Round(TimeSpan.TicksPerMillisecond * timeInterval);
            }

            writer.WriteEnum32Element("Notation", notation);
            writer.WriteInt32Element("TicksPerSample", ticksPerSample);
            writer.WriteInt32Element("RecordNumberAtZero", 0);
            writer.WriteDateTimeElement("DateTimeAtZero", dt);
            writer.WriteEnum32Element("DataType", dataType);
            writer.WriteEndElement();
        }

        private void WriteStateMetaDataToXml(XmlWriterClass writer)
        {
            // The state meta data
            writer.WriteStartElement("State");
            writer.WriteBoolean32Element("Exists", false);
            writer.WriteUInt32Element("Key", 0);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The channel letter counts up from 'A'. The caption skips the time caption slot.
        /// </summary>
        private void WriteChannelMetaDataToXml(XmlWriterClass writer, int channelNumber)
        {
            // Data
            writer.WriteStartElement("Channel");
            writer.WriteStringElement("ChannelId", string.Format("{0}", (char)('A' + channelNumber)), 7);
            writer.WriteStringElement("Caption", GetChannelCaption(channelNumber), 31);
            writer.WriteRangeElement("MeasuringRange", channelRanges[channelNumber]);
            writer.WriteInt32Element("Decimals", valueDecimals[channelNumber]);
            writer.WriteStringElement("Unit", "", 13);
            // Declared Int32 because WriteChannelDataToXml stores each value as an Int32 converted
            // with the channel's Decimals.
            writer.WriteEnum32Element("DataType", RecordingDataTypeEnum.Int32);
            writer.WriteInt32Element("Gap", 0);
            writer.WriteEndElement();
        }

        private void WriteCommonViewDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Common");
            writer.WriteBoolean32Element("XyGraphic", false);
            writer.WriteInt32Element("XChannel", 0);
            writer.WriteEnum32Element("MinMaxValues", MinMaxVisibleEnum.Current);
            writer.WriteEndElement();
        }

        private void WriteTimeViewDataToXml(XmlWriterClass writer)
        {
            // Data
            writer.WriteStartElement("Time");
            // The default range covers record numbers; the branches below replace it with seconds.
            RangeStruct range = new RangeStruct(0, RecordCount - 1);
            bool absolute = false;
            TimeSpanFormatEnum format = TimeSpanFormatEnum.HourMinSec;
            int decimals = this.timeDecimals;

            if (TimeColumn == TimeColumnEnum.TimeStamps)
            {
                // Scales stamp offsets to seconds. For example, ticksPerSample 10 gives 0.001,
                // turning millisecond offsets into seconds, and 10000 gives 1.
                double factor = ticksPerSample / (double)TimeSpan.TicksPerMillisecond;

                if ( has64BitTime)
                {
                	range = new RangeStruct(timeStamps64[0] * factor, timeStamps64[RecordCount - 1] * factor);
                }
                else
                {
                	range = new RangeStruct(timeStamps32[0] * factor, timeStamps32[RecordCount-1] * factor);
                }
                absolute = true;
            }
            else if (TimeColumn == TimeColumnEnum.UserIsochronous)
            {
                // For example, 101 records at 0.5 s give a range of 0 to 50.
                range = new RangeStruct(0, (RecordCount - 1) * timeInterval);
            }
            else if (TimeColumn == TimeColumnEnum.FileTimeInSeconds && hasRelativeTime)
            {
                range = new RangeStruct( seconds[0], seconds[RecordCount-1]);
            }
            else if (TimeColumn == TimeColumnEnum.FileTimeInSeconds)
            {
                range = new RangeStruct(0, (RecordCount-1) * timeInterval);
            }

            writer.WriteRangeElement("CurrentRange", range);
            writer.WriteBoolean32Element("Absolute", absolute);
            writer.WriteBoolean32Element("Automatic", true);
            writer.WriteEnum32Element("TimeFormat", format);
            writer.WriteInt32Element("Decimals", decimals);
            writer.WriteEndElement();
        }

		private void WriteStateViewDataToXml(XmlWriterClass writer)
		{
			// The state view data
			writer.WriteStartElement("State");
			writer.WriteBoolean32Element("Visible", false);
			writer.WriteEndElement();
		}

        /// <summary>
        /// Channel 0 gets the left scale and channel 1 the right scale; all others get neither.
        /// </summary>
        private void WriteChannelViewDataToXml(XmlWriterClass writer, int channelNumber)
        {
            bool leftScale = false;

            if ( channelNumber == 0 )
            {
                leftScale = true;
            }

            bool rightScale = false;

            if ( channelNumber == 1 )
            {
                rightScale = true;
            }

            // Data
            writer.WriteStartElement("Channel");
            writer.WriteRangeElement("CurrentRange", channelRanges[channelNumber]);
            writer.WriteBoolean32Element("Visible", true);
            writer.WriteColorElement("Color", RecordingUtilities.GetDefaultChannelColor(channelNumber));
            writer.WriteEnum32Element("MinMaxValues", MinMaxVisibleEnum.Current);
            writer.WriteBoolean32Element("LeftScale", leftScale);
            writer.WriteBoolean32Element("RightScale", rightScale);
            writer.WriteInt32Element("Gap", 0);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Isochronous time writes no per-record data, since TicksPerSample in the metadata already
        /// defines it.
        /// </summary>
        private void WriteTimeDataToXml(XmlWriterClass writer)
        {
            if (TimeColumn == TimeColumnEnum.TimeStamps)
            {
                writer.WriteStartElement("Time");
                if ( has64BitTime )
                {
                    writer.WriteInt64ArrayElement("TimeStamps", timeStamps64);
                }
                else
                {
                    writer.WriteInt32ArrayElement("TimeStamps", timeStamps32);
                }
                writer.WriteEndElement();
            }
            else if (TimeColumn == TimeColumnEnum.FileTimeInSeconds && hasRelativeTime)
            {
                writer.WriteStartElement("Time");
                if (has64BitTime)
                {
                    writer.WriteInt64ArrayElement("TimeStamps", timeStamps64);
                }
                else
                {
                    writer.WriteInt32ArrayElement("TimeStamps", timeStamps32);
                }
                writer.WriteEndElement();
            }
        }

        private void WriteChannelDataToXml(XmlWriterClass writer, int channelNumber)
        {
            writer.WriteStartElement("Channel");

            for (int count = 0; count < RecordCount; count++)
            {
                writer.WriteInt32Element("Values", values[channelNumber][count].ToInt32(valueDecimals[channelNumber], true));
            }
            writer.WriteEndElement();
        }
        
        /// <summary>
        /// Needs at least one record. A span narrower than 1 is widened upward; for example, a
        /// constant 5 gives 5 to 6.
        /// </summary>
        private RangeStruct GetChannelRange(int channelNumber)
        {
			double maxValue = values[channelNumber][0];
			double minValue = values[channelNumber][0];

            for (int channelIndex = 1; channelIndex < RecordCount; channelIndex++)
            {
                if (values[channelNumber][channelIndex] < minValue)
                {
	                minValue = values[channelNumber][channelIndex];
	            }
				else if (values[channelNumber][channelIndex] > maxValue)
                {
	                maxValue = values[channelNumber][channelIndex];	            
                }
            }
            if ( maxValue - minValue < 1 )
            {
                maxValue = minValue + 1;
            }
            return new RangeStruct(minValue, maxValue);
        }

        /// <summary>
        /// Without absolute stamps, the start is DateTime.MinValue (zero ticks).
        /// </summary>
        private DateTime GetStartTime()
        {
            DateTime startTime;

            if ( TimeColumn == TimeColumnEnum.TimeStamps )
            {
                startTime = timeStamp[0];
            }
            else
            {
                startTime = new DateTime(0);
            }
            return startTime;
        }

        /// <summary>
        /// Uses the given delimiter and keeps whatever TimeColumn currently holds.
        /// </summary>
        public ResultClass Parse(char delimiter)
        {
            return Parse(delimiter, false);
        }
        public ResultClass Parse(char delimiter, bool fixedWidth)
        {
            Delimiter = delimiter;
            this.fixedWidth = fixedWidth;
            this.searchDelimiter = false;
            this.searchTimeColumn = false;

            return InternalParse();
        }

        /// <summary>
        /// Keeps the current Delimiter. The interval is used by UserIsochronous time, and
        /// InternalParse overwrites it when it reads FileTimeInSeconds values.
        /// </summary>
        public ResultClass Parse(TimeColumnEnum timeColumn, double timeInterval)
        {
            this.searchDelimiter = false;
            this.searchTimeColumn = false;
            TimeColumn = timeColumn;
            this.timeInterval = timeInterval;
            return InternalParse();
        }

        public ResultClass Parse(TimeColumnEnum timeColumn)
        {
            this.searchDelimiter = false;
            this.searchTimeColumn = false;
            TimeColumn = timeColumn;
            return InternalParse();
        }

        /// <summary>
        /// Every failure comes back as a result carrying IrErrorSettings rather than as an
        /// exception. This covers both an unparsable field and any exception thrown.
        /// </summary>
        private ResultClass InternalParse()
        {
            ResultClass result;
            try
            {
                ticksPerSample = 0;
                if ( this.searchDelimiter )
                {
                    Delimiter = SearchDelimiter();
                }
                else if (fixedWidth)
                {
                }

                // The headline and RecordCount must be known before ParseTimeColumn, which loops
                // over RecordCount lines from lineOffset.
                this.lineOffset = 0;
                if (FirstLineIsHeadline(this.Delimiter))
                {
                    this.lineOffset = 1;
                }

                RecordCount = this.csvData.Length;
                if ( HasHeadline )
                {
                    RecordCount--;
                }
                

                if (this.searchTimeColumn)
                {
                    TimeColumn = ParseTimeColumn();
                }

                // Runs after the time column is known, because ChannelCount depends on it.
                SetCounts();

                double dVal;
                DateTime dt;
                int dataOffset = 0;
                double prevSeconds = 0.0;
                double prevInterval = 0.0;

                this.values = new double[ChannelCount][];
                this.valueDecimals = new int[ChannelCount];

                for (int index = 0; index < ChannelCount; index++)
                {
                    values[index] = new double[RecordCount];
                }


                if (TimeColumn == TimeColumnEnum.TimeStamps)
                {
                    this.timeStamp = new DateTime[RecordCount];
                }
                else if (TimeColumn == TimeColumnEnum.FileTimeInSeconds)
                {
                    this.seconds = new double[RecordCount];
                }

                // Index of the first value field in each line.
                if (TimeColumn == TimeColumnEnum.FileTimeInSeconds || TimeColumn == TimeColumnEnum.TimeStamps)
                {
                    dataOffset = 1;
                }

                // load captions:
                int caption_offs = 0;
                // Captions come from the headline fields at the same positions as the values, or
                // else are generated from a channel letter.
                if (TimeColumn != TimeColumnEnum.None)
                {
                    this.caption = new string[ChannelCount + 1];
                    this.caption[0] = Texts.IrTime;
                    if (TimeColumn == TimeColumnEnum.TimeStamps || TimeColumn == TimeColumnEnum.FileTimeInSeconds)
                    {
                        if (HasHeadline)
                        {
                            this.caption[0] = CsvParserClass.GetCsvPart(Delimiter, csvData[0], 0);
                        }
                    }
                    caption_offs = 1;
                }
                else
                {
                    this.caption = new string[ChannelCount + 1];
                }


                for (int index = 0; index < ChannelCount; index++)
                {
                    if (HasHeadline)
                    {
                        caption[index + caption_offs] = CsvParserClass.GetCsvPart(Delimiter, csvData[0], index + dataOffset);
                    }
                    else
                    {
                        caption[index + caption_offs] = string.Format(Texts.IrChannel, (char)('A' + index));
                    }
                }

                this.hasRelativeTime = false;
                this.hasMillis = false;
                this.timeDecimals = 0;

                for (int index = 0; index < RecordCount; index++)
                {
                    string line = this.csvData[index + this.lineOffset];

                    // Any record whose first field fails to parse as a date/time aborts the whole
                    // parse.
                    if (TimeColumn == TimeColumnEnum.TimeStamps)
                    {
                        string part = CsvParserClass.GetCsvPart(Delimiter, line, 0);
                        if (part.TryParseDateTime(out dt))
                        {
                            this.timeStamp[index] = dt;
                            if ( timeStamp[index].Millisecond != 0 )
                            {
                                this.hasMillis = true;
                                double secs = dt.Ticks / (double)TimeSpan.TicksPerSecond;
                                // timeDecimals grows to the largest count needed by any
                                // millisecond stamp.
                                int dec = GetValueDecimals(secs);
                                this.timeDecimals = System.Math.Max(dec, timeDecimals);
                            }
                        }
                        else
                        {
                            return new ResultClass(Texts.IrErrorSettings);
                        }
                    }
                    else if (TimeColumn == TimeColumnEnum.FileTimeInSeconds)
                    {
                        string part = CsvParserClass.GetCsvPart(Delimiter, line, 0);
                        if (part.TryParseDouble(out dVal))
                        {
                            this.seconds[index] = dVal;
                            int dec = GetValueDecimals(dVal);
                            if ( index == 0 )
                            {
                                this.timeDecimals = dec;
                            }
                            else
                            {
                                this.timeDecimals = System.Math.Max(dec, timeDecimals);
                            }
                                
                            // Differences start at record 1; from record 2 on, each is compared
                            // with the previous one. For example, 0, 0.5, 1.0, 1.7 gives 5000 and
                            // then 7000 units, so hasRelativeTime is set.
                            if (index == 1 )
                            {
                                timeInterval = dVal - prevSeconds;
                            }
                            else if (index > 1)
                            {
                                prevInterval = this.timeInterval;
                                timeInterval = dVal - prevSeconds;
                                // Intervals are kept in ticks of 1/10000 s, so they differ
                                // only when their tick counts do.
                                if (System.Math.Round(prevInterval * TimeSpan.TicksPerMillisecond) != System.Math.Round(timeInterval * TimeSpan.TicksPerMillisecond))
                                {
                                    hasRelativeTime = true;
                                }
                                // An interval beyond an Int32 count of units fails the parse.
                                long iInterval = (long )(timeInterval * TimeSpan.TicksPerMillisecond);
                                if (iInterval > Int32.MaxValue)
                                {
                                    return new ResultClass(Texts.IrErrorSettings);
                                }
                            }
                            
                        }
                        else
                        {
                            return new ResultClass(Texts.IrErrorSettings);
                        }
                        prevSeconds = dVal;
                    }
                    else if (TimeColumn == TimeColumnEnum.UserIsochronous)
                    {
                        this.timeDecimals = this.GetValueDecimals(timeInterval);
                    }

                    // Every channel field must parse as a number, or the parse fails; each channel
                    // keeps the largest decimal count it has seen.
                    for (int channel = 0; channel < ChannelCount; channel++)
                    {
                        string part = CsvParserClass.GetCsvPart(Delimiter, line, channel + dataOffset);
                        if (part.TryParseDouble(out dVal))
                        {
                            this.values[channel][index] = dVal;

                            int decimals = GetValueDecimals(dVal);
                            if (index == 0)
                            {
                                this.valueDecimals[channel] = decimals;
                            }
                            else
                            {
                                this.valueDecimals[channel] = System.Math.Max(decimals, this.valueDecimals[channel]);
                            }
                        }
                        else
                        {
                            return new ResultClass(Texts.IrErrorSettings);
                        }
                    }
                }
            }
            catch
            {
                result = false;
                result.AssignException(Texts.IrErrorSettings, new Exception());
                return result;
            }
            return result = true;
        }

        /// <summary>
        /// Detects both the delimiter and the time column from the data.
        /// </summary>
        public ResultClass Parse( )
        {
            this.searchDelimiter = true;
            this.searchTimeColumn = true;
            return InternalParse();
        }

        /// <summary>
        /// Maps a channel number to its caption by skipping slot 0 when a time column exists.
        /// </summary>
        private string GetChannelCaption(int channelNumber)
        {
            int caption_offs = 1;
            if (TimeColumn == TimeColumnEnum.None)
            {
                caption_offs = 0;
            }

            return caption[channelNumber + caption_offs];
        }

        /// <summary>
        /// Uses table columns directly, so column 0 is the time caption when a time column exists,
        /// matching GetTextValue.
        /// </summary>
        public string GetCaption(int column)
        {
            return caption[column];
        }
    }
}
