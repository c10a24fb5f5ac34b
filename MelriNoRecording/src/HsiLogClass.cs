/*
 * Parses a binary HSI log into in-memory arrays and writes it out again as a MelriNo-Recording
 * element, through XmlWriterClass, into a binary stream. The log consists of a header, per-channel
 * descriptors, trailing info text and then fixed-layout records. Callers must run
 * ReadHeaderFromBuffer, then ReadDataFromBuffer (which sizes its arrays from the header), then
 * SaveToBinaryStream. The header struct and channel table are shared state: the read steps fill
 * them, ReadDataFromBuffer drops the final channel when records carry sub-times, and every writer
 * loops over the reduced ChannelCount. Saving writes metadata, then views, then data, and the time
 * metadata step computes fields that the time view later reads.
 */
using System;
using MelriNo.Io;
using MelriNo.Recording.Data;
using System.Collections.Generic;
using MelriNo.Recording.View;

namespace MelriNo.Recording
{
    /// <summary>
    /// Reading overwrites the shared header, channel table and arrays, and saving rewrites
    /// timeStamps in place, so state carries from one call to the next on the same instance.
    /// </summary>
    public class HsiLogClass
    {
        /// <summary>
        /// Byte size of the record block the header describes. Each record holds 4 bytes for a
        /// timestamp, 2 for a state, and each channel's DataSize, tripled when min/max follow the
        /// value; the total is multiplied by RecordCount. Example: with timestamps and states on
        /// and three 2-byte channels with min/max, a record is 4+2+3*6 = 24 bytes, so 1000 records
        /// need 24000. Once ReadDataFromBuffer has decremented ChannelCount for sub-times, the last
        /// channel's size is no longer counted.
        /// </summary>
        public int RecordingDataSize
        {
            get
            {
                int size = 0;
                if (header.HasTimeStamps != 0)
                    size += 4;
                if (header.HasStates != 0)
                    size += 2;
                for (int i = 0; i < header.ChannelCount; i++)
                {
                    size += headerChannels[i].DataSize;
                    if (header.HasMinMax != 0)
                        size += 2 * headerChannels[i].DataSize;
                }
                return size * (int)header.RecordCount;
            }
        }

        /// <summary>
        /// Set by the caller; it is written as StartTime and becomes the isochronous time origin.
        /// </summary>
        public DateTime StartTime { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// Compared against the empty string when Info is built; a non-empty value adds a
        /// recording-device line.
        /// </summary>
        public string SensorId { get; set; }

        #region Reading

        /// <summary>
        /// One channel descriptor as read from the header. Ranges are raw integers paired with a
        /// decimal count, and DataSize is the sample width in bytes that ReadDataFromBuffer
        /// switches on.
        /// </summary>
        private struct ChannelStruct
        {
            public int LowerRange;
            public int UpperRange;
            public short LowerRawRange;
            public short UpperRawRange;
            public string Name;
            public string Unit;
            public byte Decimals;
            public byte DataSize;
        }

        /// <summary>
        /// Flag bytes are tested against zero. HasTimeStamps is the exception: a value of 2 also
        /// means each record carries a 16-bit sub-time and that 64-bit timestamps are produced on
        /// save.
        /// </summary>
        private struct HeaderStruct
        {
            public byte ChannelCount;
            public byte HasTimeStamps;
            public byte HasStates;
            public byte HasMinMax;
            public uint RecordCount;
            public int Samplerate;
            public uint StateCodeId;
            public uint PreTriggerCount;
            public string InfoString;
        }

        private HeaderStruct header;
        /// <summary>
        /// Fixed at 32 entries; ReadHeaderFromBuffer rejects any ChannelCount above this before
        /// filling entries.
        /// </summary>
        private ChannelStruct[] headerChannels = new ChannelStruct[32];
        /// <summary>
        /// Reads fields in exact stream order: four bytes, four 32-bit values, one descriptor per
        /// channel, then all remaining bytes as the info string. The reader must therefore hold
        /// only the header. Returns the channel-count error directly; otherwise it returns whatever
        /// ValidateHeader returns.
        /// </summary>
        public ResultClass ReadHeaderFromBuffer(BufferReaderClass reader)
        {
            ResultClass result = (ResultClass)true;

            // read header
            header.ChannelCount = reader.ReadByte();
            header.HasTimeStamps = reader.ReadByte();
            header.HasStates = reader.ReadByte();
            header.HasMinMax = reader.ReadByte();
            header.RecordCount = reader.ReadUInt32();
            header.Samplerate = reader.ReadInt32();
            header.StateCodeId = reader.ReadUInt32();
            header.PreTriggerCount = reader.ReadUInt32();

            // Checked before the channel loop so that a count above 32 cannot index past
            // headerChannels.
            if (header.ChannelCount > headerChannels.Length)
            {
                result.ErrorMessage = Texts.RecordingHasMoreThan32Channels;
                return result;
            }

            // read channel data
            for (int i = 0; i < header.ChannelCount; i++)
            {
                headerChannels[i].LowerRange = reader.ReadInt32();
                headerChannels[i].UpperRange = reader.ReadInt32();
                headerChannels[i].LowerRawRange = reader.ReadInt16();
                headerChannels[i].UpperRawRange = reader.ReadInt16();
                // Name and unit are read as null-terminated strings, with lengths of 10 and 8
                // passed to the reader.
                headerChannels[i].Name = reader.ReadString(StringStreamingEnum.NullTerminated, 10);
                headerChannels[i].Unit = reader.ReadString(StringStreamingEnum.NullTerminated, 8);
                headerChannels[i].Decimals = reader.ReadByte();
                headerChannels[i].DataSize = reader.ReadByte();
            }

            // read infostring
            header.InfoString = reader.ReadString(StringStreamingEnum.NullTerminated, reader.UnreadBytes);

            //change ext channel names
            IList<string> extChannelNames = ImportedRecordingUtilities.GetExtChannelNames(header.InfoString);
            // Names are applied only when the block lists exactly one line per channel; any other
            // count leaves both the names and the info string untouched. Example: 3 channels with
            // block lines "Temp", "", "Flow" rename channels 0 and 2 and keep channel 1's header
            // name.
            if (extChannelNames.Count == header.ChannelCount && extChannelNames.Count > 0)
            {
                for (int i = 0; i < header.ChannelCount; i++)
                {
                    if (extChannelNames[i] != null && extChannelNames[i] != "")
                        headerChannels[i].Name = extChannelNames[i];
                }
                // The block is removed only after use, so it does not reappear in the Comment
                // element written from InfoString.
                ImportedRecordingUtilities.DeleteExtChannelNames(ref header.InfoString);
            }

            //validate header
            result = ValidateHeader();

            return result;
        }

        /// <summary>
        /// overflows can only occur if LowerRange or UpperRange = < -21474836.47  ||  > 21474836.47; if this range is exceeded then this is interpreted as an error
        /// devides should also not occur, since every division has only the divident uint32
        /// </summary>
        private ResultClass ValidateHeader()
        {
            // Checks run in order and the first failure returns at once with its message; a header
            // that passes every check returns this initial result unchanged.
            ResultClass result = (ResultClass)true;

            if (header.RecordCount == 0)
            {
                result.ErrorMessage = Texts.RecordingHasNoData;
                return result;
            }

            // Caps the record count at one million, which also keeps the int casts of RecordCount
            // during saving in range.
            if (header.RecordCount > 1000000)
            {
                result.ErrorMessage = Texts.RecordingHasMoreThan1000000Data;
                return result;
            }

            if (header.ChannelCount > 32)
            {
                result.ErrorMessage = Texts.RecordingHasMoreThan32Channels;
                return result;
            }

            for (int i = 0; i < header.ChannelCount; i++)
            {
                // Per-channel range check; the error details carry the raw integer bounds, not
                // scaled values.
                if (headerChannels[i].LowerRange > headerChannels[i].UpperRange)
                {
                    result.ErrorMessage = string.Format(Texts.RangeErrorMessageLowerBiggerUpper, i);
                    result.Details = string.Format(Texts.RangeErrorDetailMask, headerChannels[i].LowerRange, headerChannels[i].UpperRange);
                    return result;
                }

                // Allows 0 to 7 decimals.
                if (headerChannels[i].Decimals > 7)
                {
                    result.ErrorMessage = string.Format(Texts.DecimalCountErrorMessage, i);
                    result.Details = string.Format(Texts.DecimalCountErrorDetailMask, headerChannels[i].Decimals);
                    return result;
                }

                // Accepted widths are 0, 1, 2 and 4; 3 and anything above 4 are rejected.
                if (headerChannels[i].DataSize > 4 || headerChannels[i].DataSize == 3)
                {
                    result.ErrorMessage = string.Format(Texts.DataSizeErrorMessage, i);
                    result.Details = string.Format(Texts.DataSizeErrorDetailMask, headerChannels[i].DataSize);
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Set by ReadDataFromBuffer when any sample matches its null marker; WriteCommonMetaData
        /// then appends the missing-value notes to Info. Nothing here resets it to false.
        /// </summary>
        private bool hasNullValues = false;

        /// <summary>
        /// Requires a successful ReadHeaderFromBuffer on the same instance, because array sizes and
        /// field flags come from header and headerChannels. Each record is read as timestamp,
        /// state, sub-time, then per channel the value followed by min and max, each present only
        /// when its flag is set.
        /// </summary>
        public ResultClass ReadDataFromBuffer(BufferReaderClass reader)
        {
            ResultClass result = (ResultClass)true;

            // set variables for easer adressing
            bool hasStates = header.HasStates != 0;
            bool hasMinMax = header.HasMinMax != 0;
            bool hasTimeStamps = header.HasTimeStamps != 0;
            // When HasTimeStamps is 2, the last header channel is not read as values; instead a
            // 16-bit sub-time is read per record, after the state.
            bool hasSubTimes = header.HasTimeStamps == 2;
            int channelCount = header.ChannelCount;
            if (hasSubTimes)
                channelCount--;

            // init data arrays
            InitDataArrays(hasStates, hasMinMax, hasTimeStamps, hasSubTimes);

            // read data arrays
            for (int idxRecord = 0; idxRecord < header.RecordCount; idxRecord++)
            {
                if (hasTimeStamps)
                    timeStamps[idxRecord] = reader.ReadInt32();

                if (hasStates)
                    states[idxRecord] = reader.ReadUInt16();

                if (hasSubTimes)
                    subTimes[idxRecord] = reader.ReadInt16();

                for (int idxChannel = 0; idxChannel < channelCount; idxChannel++)
                {
                    // Only width 2 reads 16-bit fields; every other accepted width takes the
                    // 32-bit branch.
                    if (headerChannels[idxChannel].DataSize == 2)
                    {
                        // data
                        values[idxChannel][idxRecord] = reader.ReadInt16();

                        // min & max
                        if (header.HasMinMax != 0)
                        {
                            minValues[idxChannel][idxRecord] = reader.ReadInt16();
                            maxValues[idxChannel][idxRecord] = reader.ReadInt16();
                        }
                    }
                    else
                    {
                        // data
                        values[idxChannel][idxRecord] = reader.ReadInt32();

                        // min & max
                        if (header.HasMinMax != 0)
                        {
                            minValues[idxChannel][idxRecord] = reader.ReadInt32();
                            maxValues[idxChannel][idxRecord] = reader.ReadInt32();
                        }
                    }

                    //if value = null (0x8000 for 16bit data and 0x80000000 for 32bit data) replace it with the smallest possible value
                    int nullValue = headerChannels[idxChannel].DataSize == 2 ? ImportedRecordingUtilities.SmallNullValue : ImportedRecordingUtilities.NullValue;
                    // Only the value is compared with the null marker; min and max are stored as
                    // read. A 16-bit sample of 0x8000 reads as -32768, matches SmallNullValue
                    // after widening, and is replaced by the channel's raw LowerRange.
                    if (values[idxChannel][idxRecord] == nullValue)
                    {
                        values[idxChannel][idxRecord] = headerChannels[idxChannel].LowerRange;
                        hasNullValues = true;
                    }

                }
            }

            // Lowers the header count after reading, so every save loop and RecordingDataSize see
            // one channel fewer, matching the arrays allocated by InitDataArrays.
            if (hasSubTimes) //hsi may does not support hasSubTimes
                header.ChannelCount--;

            return result;
        }

        /// <summary>
        /// Allocates one RecordCount-long array per enabled stream and per value channel, using the
        /// same reduced channel count as ReadDataFromBuffer so that values[i] lines up with
        /// headerChannels[i]. Arrays for disabled streams keep whatever they held before.
        /// </summary>
        private void InitDataArrays(bool hasStates, bool hasMinMax, bool hasTimeStamps, bool hasSubTimes)
        {
            // state
            if (hasStates)
                states = new int[header.RecordCount];

            // time
            if (hasTimeStamps)
                timeStamps = new int[header.RecordCount];

            // value
            int channelCount = header.ChannelCount;
            if (hasSubTimes)
            {
                subTimes = new short[header.RecordCount];
                channelCount--; // hide last channel if subtimes are used (may not supported by hsi)
            }
            values = new int[channelCount][];

            // min & max
            if (hasMinMax)
            {
                minValues = new int[channelCount][];
                maxValues = new int[channelCount][];
            }
            
            for (int idxChannel = 0; idxChannel < channelCount; idxChannel++)
            {
                values[idxChannel] = new int[header.RecordCount];
                if (hasMinMax)
                {
                    minValues[idxChannel] = new int[header.RecordCount];
                    maxValues[idxChannel] = new int[header.RecordCount];
                }
            }
        }

        #endregion

        #region Saving

        private int[] states;
        private int[] timeStamps;
        /// <summary>
        /// Filled by ReadDataFromBuffer and indexed first by channel, then by record; minValues and
        /// maxValues exist only when HasMinMax is set.
        /// </summary>
        private int[][] values, minValues, maxValues;
        private short[] subTimes;
        /// <summary>
        /// 64-bit timestamps that WriteTimeDataToXml builds when HasTimeStamps is 2.
        /// </summary>
        private long[] ts64;

        /// <summary>
        /// Any exception thrown while writing becomes a false result, so the caller receives no
        /// exception detail.
        /// </summary>
        public ResultClass SaveToBinaryStream(System.IO.Stream stream)
        {
            ResultClass result = (ResultClass)true;
            try
            {
                result = XmlWriterClass.SaveToBinaryStream(stream, WriteComplete);
            }
            catch (Exception)
            {
                result = (ResultClass)false;
            }
            return result;

        }

        /// <summary>
        /// Element order is metadata, views, data. WriteTimeMetaData must run before
        /// WriteTimeViewDataToXml because it sets ticksPerSample, recordNumberAtZero and
        /// dateTimeAtZero, which the view reads.
        /// </summary>
        void WriteComplete(XmlWriterClass writer)
        {
            writer.WriteStartElement("MelriNo-Recording");
            writer.WriteInt32Attribute("Version", 510);

            WriteMetaDataToXml(writer);
            WriteViewToXml(writer);
            WriteDataToXml(writer);

            writer.WriteEndElement();
        }

        #region write meta data to xml

        /// <summary>
        /// Writes the Common, Time and State sections, then one Channel element per remaining
        /// header channel.
        /// </summary>
        void WriteMetaDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("MetaData", true);

            WriteCommonMetaData(writer);
            WriteTimeMetaData(writer);
            WriteStateMetaData(writer);

            for (int idxChannel = 0; idxChannel < header.ChannelCount; idxChannel++)
            {
                // After the reduction, header index i describes the data of channel i, and the
                // metadata is taken from entry i, as the view metadata is.
                WriteChannelMetaData(idxChannel, writer);
            }

            writer.WriteEndElement(true);
        }

        /// <summary>
        /// ChannelId is one-based, so header index 0 is written as "1". Every channel is declared
        /// Int32 whatever its DataSize, matching the int arrays filled on read.
        /// </summary>
        void WriteChannelMetaData(int channelNumber, XmlWriterClass writer)
        {
            ChannelStruct info = headerChannels[channelNumber];

            writer.WriteStartElement("Channel");

            writer.WriteStringElement("ChannelId", (channelNumber + 1).Format(), 7);
            writer.WriteStringElement("Caption", info.Name, 31);

            // The raw integer bounds are converted using the channel's decimal count.
            RangeStruct measuringRange = new RangeStruct(info.LowerRange.ToDouble(info.Decimals), info.UpperRange.ToDouble(info.Decimals));
            writer.WriteRangeElement("MeasuringRange", measuringRange);
            writer.WriteInt32Element("Decimals", info.Decimals);
            writer.WriteStringElement("Unit", info.Unit, 13);
            RecordingDataTypeEnum dataType = RecordingDataTypeEnum.Int32;
            writer.WriteEnum32Element("DataType", dataType);
            writer.WriteInt32Element("Gap", 0);

            writer.WriteEndElement();
        }

        void WriteStateMetaData(XmlWriterClass writer)
        {
            writer.WriteStartElement("State");

            writer.WriteBoolean32Element("Exists", header.HasStates != 0);
            // StateCodeId is written as Key after an unchecked cast to int.
            writer.WriteInt32Element("Key", (int)header.StateCodeId);

            writer.WriteEndElement();
        }

        #region time

        /// <summary>
        /// Time-origin values computed by WriteTimeMetaData and reused by WriteTimeViewDataToXml
        /// during the same save.
        /// </summary>
        int ticksPerSample = 0;
        int recordNumberAtZero = 0;
        DateTime dateTimeAtZero = new DateTime(0);

        /// <summary>
        /// Chooses timestamp notation when HasTimeStamps is set, isochronous when only a positive
        /// Samplerate exists, and otherwise None with zero ticks and origin. The shared fields are
        /// reset first so that a save never inherits values from an earlier one.
        /// </summary>
        void WriteTimeMetaData(XmlWriterClass writer)
        {
            writer.WriteStartElement("Time");

            TimeNotationEnum notation = TimeNotationEnum.None;
            ticksPerSample = 0;
            recordNumberAtZero = 0;
            dateTimeAtZero = new DateTime(0);
            RecordingDataTypeEnum timeStampDataType = RecordingDataTypeEnum.Int32;

            if (header.HasTimeStamps > 0)
            {
                notation = TimeNotationEnum.TimeStamps;
                // The origin comes from the first raw timestamp, read before WriteTimeDataToXml
                // shifts the array to relative values.
                dateTimeAtZero = timeStamps[0].ToDateTime();
                if (header.HasTimeStamps == 2)
                    ticksPerSample = 10; // 1 us = 10 ticks
                else
                    ticksPerSample = 10000; // 1 ms = 10000 ticks

                if(header.HasTimeStamps==2)
                    timeStampDataType = RecordingDataTypeEnum.Int64;
                recordNumberAtZero = 0;
            }
            else
                if (header.Samplerate > 0)
                {
                    notation = TimeNotationEnum.Isochronous;
                    // In isochronous mode, Samplerate is used directly as ticks per sample.
                    ticksPerSample = header.Samplerate;
                    dateTimeAtZero = StartTime;
                    // The pre-trigger shift is applied only when StartTime was set, that is, when
                    // it has non-zero ticks.
                    if (dateTimeAtZero.Ticks != 0)
                        dateTimeAtZero = dateTimeAtZero.AddMilliseconds(header.PreTriggerCount * ticksPerSample / 10.0);
                    // Samples before the trigger get negative times: with PreTriggerCount 100,
                    // record 100 is time zero.
                    recordNumberAtZero = (int)header.PreTriggerCount;

                }

            writer.WriteEnum32Element("Notation", notation);
            writer.WriteInt32Element("TicksPerSample", ticksPerSample);
            writer.WriteInt32Element("RecordNumberAtZero", recordNumberAtZero);
            writer.WriteDateTimeElement("DateTimeAtZero", dateTimeAtZero);
            writer.WriteEnum32Element("DataType", timeStampDataType);

            writer.WriteEndElement();
        }

        #endregion

        /// <summary>
        /// Info is built from Texts entries: the source, a device line only for a non-empty
        /// SensorId, the recording type, and the missing-value notes when hasNullValues is set.
        /// Comment holds the trimmed InfoString, which no longer contains the channel-name block if
        /// that block was applied on read.
        /// </summary>
        void WriteCommonMetaData(XmlWriterClass writer)
        {
            writer.WriteStartElement("Common");

            writer.WriteInt32Element("ChannelCount", header.ChannelCount);
            // This cast stays in range because ValidateHeader caps RecordCount at one million.
            writer.WriteInt32Element("RecordCount", (int)header.RecordCount);
            writer.WriteBoolean32Element("MinMaxValues", header.HasMinMax != 0);
            writer.WriteDateTimeElement("StartTime", StartTime);

            System.Text.StringBuilder infoBuilder = new System.Text.StringBuilder();
            infoBuilder.AppendLine(string.Format(Texts.Source, Texts.HsiDevice));
            if (SensorId != "")
                infoBuilder.AppendLine(string.Format(Texts.RecordingDevice, SensorId));
            infoBuilder.AppendLine(Texts.RecordingtypeHsiLog);
            if (hasNullValues)
            {
                infoBuilder.AppendLine(""); // new line
                infoBuilder.AppendLine(Texts.RecordingWithMissingValues);
                infoBuilder.AppendLine(Texts.ValueReplacedByLowestPossibleValue);
                infoBuilder.AppendLine(""); // new line
                infoBuilder.AppendLine(Texts.MissingValuesCausedByCableBrak);
            }
            writer.WriteStringElement("Info", infoBuilder.ToString());

            //comment (user input)
            System.Text.StringBuilder commentBuilder = new System.Text.StringBuilder();
            // A whitespace-only info string yields an empty Comment; otherwise the trimmed text is
            // written, followed by a line break.
            if (header.InfoString.Trim() != "")
                commentBuilder.AppendLine(header.InfoString.Trim());
            writer.WriteStringElement("Comment", commentBuilder.ToString());

            writer.WriteEndElement();
        }

        #endregion

        #region write data to xml

        /// <summary>
        /// Time and state arrays come first, then one Channel per remaining header channel, in the
        /// same order as the channel metadata.
        /// </summary>
        void WriteDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Data");
            
            WriteTimeDataToXml(writer);
            WriteStateDataToXml(writer);

            //write channel data
            for (int idxChannel = 0; idxChannel < header.ChannelCount; idxChannel++)
            {
                WriteChannelDataToXml(idxChannel, writer);
            }

            writer.WriteEndElement();
        }

        void WriteChannelDataToXml(int channelNumber, XmlWriterClass writer)
        {
            writer.WriteStartElement("Channel");

            writer.WriteInt32ArrayElement("Values", values[channelNumber]);
            // MinValues and MaxValues are written under the same flag that made InitDataArrays
            // allocate them.
            if (header.HasMinMax != 0)
            {
                writer.WriteInt32ArrayElement("MinValues", minValues[channelNumber]);
                writer.WriteInt32ArrayElement("MaxValues", maxValues[channelNumber]);
            }

            writer.WriteEndElement();
        }

        void WriteStateDataToXml(XmlWriterClass writer)
        {
            if (header.HasStates != 0)
            {
                writer.WriteStartElement("State");
                writer.WriteInt32ArrayElement("States", states);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Rewrites timeStamps in place as offsets from the first stamp, keeping 0 for missing
        /// stamps, which are stored as -1 or 0. Example: stamps 1000, -1, 1250 with start 1000
        /// become 0, 0, 250. With sub-times it then builds ts64.
        /// </summary>
        void WriteTimeDataToXml(XmlWriterClass writer)
        {
            if (header.HasTimeStamps != 0)
            {
                // A first stamp of -1 is a missing value, so start falls back to 0 and the other
                // stamps keep their absolute values.
                int start = timeStamps[0];
                if (start == -1)
                    start = 0;

                for (int i = 0; i < timeStamps.Length; i++)
                {
                    //change NoValueStamp (-1, 0xFFFFFFFF) to NoValueStamp in the new format (0) and convert stamps relative to the first stamp
                    if (timeStamps[i] == -1)
                        timeStamps[i] = 0;
                    if (timeStamps[i] == 0)
                        timeStamps[i] = 0;
                    else
                        timeStamps[i] -= start;
                }

                if (header.HasTimeStamps == 2)
                {
                    //make 64bit timestamp (old one did not have 64bit => up to 16 seconds possibly sometime invalid timestamps) 
                    ts64 = new long[timeStamps.Length];
                    // Each 64-bit stamp is the 32-bit stamp times 1000 plus the sub-time divided
                    // by 10 with integer division. Example: stamp 250 with sub-time 345 gives
                    // 250000 + 34 = 250034.
                    for (int i = 0; i < timeStamps.Length; i++)
                        ts64[i] = (long)timeStamps[i]*1000 + subTimes[i]/10;

                    writer.WriteStartElement("Time"); // no attributes
                    writer.WriteInt64ArrayElement("TimeStamps", ts64);
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement("Time"); // no attributes
                    writer.WriteInt32ArrayElement("TimeStamps", timeStamps);//time-0: wegen negative timestamps bei integers
                    writer.WriteEndElement();
                }
            }
        }

        #endregion

        #region write view data to xml

        static int[] Ticks = { 
					1,
					2,
					5,
					10,
					20,
					50,
					100,
					200,
					500,
					1000,
					2000,
					5000,
					10000,
					20000,
					60000,
					120000,
					300000,
					600000,
					1200000,
					3600000,
					7200000,
					18000000,
					36000000,
					72000000,
					216000000,
					432000000,
					864000000,
					30000
			};

        /// <summary>
        /// Writes a single view with a one-sheet layout, holding the common, time and state entries
        /// and one channel entry per header channel, followed by an empty Favorites list.
        /// </summary>
        void WriteViewToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Views", true);

            writer.WriteInt32Attribute("Count", 1);
            writer.WriteEnum32Element("Layout", SheetLayoutEnum.One);

            //write first view

            writer.WriteStartElement("View", false);

            WriteCommonViewDataToXml(writer);
            WriteTimeViewDataToXml(writer);
            WriteStateViewDataToXml(writer);

            for (int idxChannel = 0; idxChannel < header.ChannelCount; idxChannel++)
            {
                WriteChannelViewDataToXml(idxChannel, writer);
            }

            writer.WriteEndElement(false);

            writer.WriteEndElement(true);

            //write favorites

            writer.WriteStartElement("Favorites", true);
            writer.WriteInt32Attribute("Count", 0);
            writer.WriteEndElement(true);

        }

        private void WriteCommonViewDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Common");

            writer.WriteBoolean32Element("XyGraphic", false);
            writer.WriteInt32Element("XChannel", 0);

            writer.WriteEnum32Element("MinMaxValues", MinMaxVisibleEnum.Current);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Computes the initial visible time range: first to last timestamp in timestamp mode,
        /// record indices when Samplerate is -1, and otherwise sample times in milliseconds from
        /// the time metadata. It reads the ts64 and timeStamps fields as they stand at this point
        /// of the save.
        /// </summary>
        private void WriteTimeViewDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Time");

            //current range
            RangeStruct range = default(RangeStruct);
            TimeSpanFormatEnum timeFormat = TimeSpanFormatEnum.TimeStamp;
            if (header.HasTimeStamps > 0)
            {
                if (header.HasTimeStamps == 2)
                    range = new RangeStruct(ts64[0] / 1000d, ts64[header.RecordCount - 1] / 1000d);//ticks are microseconds, convert to milliseconds
                else
                    range = new RangeStruct(timeStamps[0], timeStamps[header.RecordCount - 1]);

            }
            else
            {
                if (header.Samplerate == -1)// event-Modus?
                {
                    range = new RangeStruct(0, header.RecordCount - 1);
                }
                else
                {
                    if (header.Samplerate < 1000) // bei kleiner als 1000 us darf format nicht in TEXTmodus, sonst wird im datavision kein auswertemodus aktiviert
                        timeFormat = TimeSpanFormatEnum.Time;
                    double ticksPerMs = ticksPerSample / 10000d;
                    // Example: ticksPerSample 10000 gives 1 ms per record, so with 100 pre-trigger
                    // records and RecordCount 1100 the range runs from -100 to 999.
                    range = new RangeStruct(
                        (-recordNumberAtZero) * ticksPerMs,
                        (header.RecordCount - 1 - recordNumberAtZero) * ticksPerMs);

                }
            }
            writer.WriteRangeElement("CurrentRange", range);

            // Absolute is set only for timestamp recordings whose first stamp gave a non-zero
            // origin.
            writer.WriteBoolean32Element("Absolute", (header.HasTimeStamps > 0) && (dateTimeAtZero.Ticks != 0));
            writer.WriteBoolean32Element("Automatic", true);

            writer.WriteEnum32Element("TimeFormat", timeFormat);
            writer.WriteInt32Element("Decimals", 0);

            writer.WriteEndElement();
        }

        private void WriteStateViewDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("State");
            writer.WriteBoolean32Element("Visible", false);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Each channel starts visible over its full measuring range, with a default colour chosen
        /// by index. Channel 0 gets the left scale, channel 1 the right scale, and the others
        /// neither.
        /// </summary>
        private void WriteChannelViewDataToXml(int channelNumber, XmlWriterClass writer)
        {
            ChannelStruct info = headerChannels[channelNumber];
            RangeStruct range = new RangeStruct(info.LowerRange.ToDouble(info.Decimals), info.UpperRange.ToDouble(info.Decimals));

            writer.WriteStartElement("Channel");

            writer.WriteRangeElement("CurrentRange", range);
            writer.WriteBoolean32Element("Visible", true);
            writer.WriteColorElement("Color", RecordingUtilities.GetDefaultChannelColor(channelNumber));
            writer.WriteEnum32Element("MinMaxValues", MinMaxVisibleEnum.Current);
            writer.WriteBoolean32Element("LeftScale", channelNumber == 0);
            writer.WriteBoolean32Element("RightScale", channelNumber == 1);
            writer.WriteInt32Element("Gap", 0);

            writer.WriteEndElement();
        }

        #endregion

        #endregion
    }
}
