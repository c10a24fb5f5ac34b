/*
 * Writes a view of a recording to a TDMS file as a chain of segments, each a 28-byte lead-in
 * followed by metadata and, for channel values, raw data. WriteFile opens the file and calls the
 * writers in a fixed order: the root object, one group named after the recording file, the time
 * channel, then each visible channel. Every channel gets a declaring segment, separate Minimum and
 * Maximum segments, one segment holding all exported values, and a closing unit_string segment.
 * Only records from CurrentFirstRecord for CurrentRecordCount records are exported. Each segment
 * is first built in MemoryStreams so its lengths are known when the lead-in is written ahead of
 * its bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using MelriNo.Recording.View;
using MelriNo.Recording.Data;

namespace MelriNo.Recording.Export.Tdms
{
    /// <summary>
    /// Has no instance fields; every method works only on the writer and arguments passed in, so
    /// one instance can write several files in turn.
    /// </summary>
    internal class TdmsFileClass
    {
        /// <summary>
        /// Written first in every segment lead-in by WriteLeadIn.
        /// </summary>
        public const UInt32 TdmsTag = 0x6D534454;
        /// <summary>
        /// Written as the version field of every lead-in.
        /// </summary>
        public const UInt32 TdmsVersion = 4712;

        /// <summary>
        /// Used alone, as mask 2, only for the final unit_string segment of each channel.
        /// </summary>
        public const UInt32 MetaDataTag = 2;
        /// <summary>
        /// Shift binds tighter than |, so this is 2 | 4 = 6; used for root, group, Minimum and
        /// Maximum segments.
        /// </summary>
        public const UInt32 MetaDataNewObjectTag = MetaDataTag | 1 << 2;
        /// <summary>
        /// 6 | 8 = 14; used for each channel's declaring segment and for its values segment.
        /// </summary>
        public const UInt32 MetaDataRawDataNewObjectTag = MetaDataNewObjectTag | 1 << 3;
        // Bytes of a raw data index: this length, data type, dimension and number of values.
        public const UInt32 RawDataIndexLength = 20;

        #region WriteFile

        // 1904-01-01 UTC in local standard time; ToLocalTime would use the zone's historical offset
        // of 1904 where the time zone data has one (Paris +0:09), not the offset of today.
        private static readonly DateTime DateTimeBase = new DateTime(1904, 1, 1).Add(TimeZoneInfo.Local.BaseUtcOffset);
        /// <summary>
        /// Counts in units of 2^-64 second: one millisecond is 0.001 × 2^64, about 1.84e16 units;
        /// WriteDateTime multiplies component counts by these.
        /// </summary>
        private static readonly Double FractionsPerMillisecond = 0.001 / Math.Pow(2, -64);
        private static readonly Double FractionsPerMicrosecond = 0.000001 / Math.Pow(2, -64);
        /// <summary>
        /// One nanosecond is about 1.84e10 units, so a 100-nanosecond tick step is about 1.84e12.
        /// </summary>
        private static readonly Double FractionsPerNanosecond = 0.000000001 / Math.Pow(2, -64);

        /// <summary>
        /// Writes one property entry: name, type code as UInt32, then a value whose layout depends
        /// on the type; BuildMetaData calls it for each property in list order.
        /// </summary>
        private void WriteProperty(BinaryWriter writer, TdmsPropertyStruct property)
        {
            // property name
            writer.Write(property.Name.Length);
            // The Int32 written before this is the character count; every name passed in this
            // class is an ASCII literal, so it equals the byte count of the characters written
            // here.
            writer.Write(property.Name.ToCharArray());

            // property data type
            writer.Write((UInt32)property.DataType);

            // property value
            switch (property.DataType)
            {
                case TdmsDataType.Int32:
                    // Convert accepts a boxed number of another type as long as it fits in Int32;
                    // a larger value throws OverflowException.
                    Int32 int32Value = Convert.ToInt32(property.Value);

                    writer.Write(int32Value);
                    break;

                case TdmsDataType.Double:
                    Double dValue = Convert.ToDouble(property.Value);

                    writer.Write(dValue);
                    break;

                case TdmsDataType.String:
                    // The value must be a String; another type throws InvalidCastException, and a
                    // null string makes GetBytes throw.
                    String sValue = (String)property.Value;
                    Byte[] sValueBytes = System.Text.Encoding.UTF8.GetBytes(sValue);
                    // The prefix is the UTF-8 byte count, not the character count, so a letter
                    // such as ä counts 2.
                    UInt32 sValueLength = (UInt32)sValueBytes.Length;

                    writer.Write(sValueLength);

                    // An empty string writes only the zero length.
                    if (sValueLength > 0)
                    {
                        writer.Write(sValueBytes);
                    }
                    break;

                case TdmsDataType.DateTime:
                    // Unboxing needs a DateTime value; the 16-byte layout comes from
                    // WriteDateTime.
                    WriteDateTime(writer, (DateTime)property.Value);
                    break;

                default:
                    // Int8, Boolean and the other codes have no value writer, so such a property
                    // stops the export with NotImplementedException.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Writes a timestamp as 16 bytes: an unsigned count of 2^-64 second units for the part
        /// below one second, then signed whole seconds since DateTimeBase.
        /// </summary>
        private static void WriteDateTime(BinaryWriter writer, DateTime timeStamp)
        {
            DateTime x = DateTime.SpecifyKind(timeStamp, DateTimeKind.Local);

            // Subtract ignores Kind, so the timestamp is measured from DateTimeBase as a plain
            // clock reading.
            TimeSpan distanceSince1904 = timeStamp.Subtract(DateTimeBase);

            // The cast truncates; the part below one second is rebuilt next from three components.
            Int64 totalSeconds = (Int64)distanceSince1904.TotalSeconds;

            // Splits the sub-second part into milliseconds 0 to 999, microseconds 0 to 999 from
            // the ticks inside the current millisecond, and nanoseconds 0 to 900 in steps of 100
            // from the last tick digit; 1.5 ms past a second gives 1, 500 and 0.
            UInt64 millisec = (UInt64)distanceSince1904.Milliseconds;
            UInt64 microsec = (UInt64)Math.Floor((distanceSince1904.Ticks % TimeSpan.TicksPerMillisecond) / 10d);
            UInt64 nanosec = (UInt64)((distanceSince1904.Ticks % 10) * 100);

            // DateTimeBase uses the standard offset, so a summer reading is an hour ahead of it:
            // 12:00 at +2 h is 10:00 UTC, minus the base 01:00 gives 11 h, and taking off 3600 s
            // leaves the 10 h that 10:00 UTC lies past the base.
            if (timeStamp.IsDaylightSavingTime())
            {
                totalSeconds -= 3600;
            }

            // The fraction goes before the seconds; for 1.5 ms it is 1 × 1.84e16 + 500 × 1.84e13,
            // about 2.77e16.
            writer.Write((UInt64)(FractionsPerMillisecond * millisec + microsec * FractionsPerMicrosecond + nanosec * FractionsPerNanosecond));
            writer.Write(totalSeconds);
        }

        /// <summary>
        /// Writes the whole file for the current view; the call order here fixes the order of
        /// objects in the file.
        /// </summary>
        public void WriteFile(ExportSettingsClass exportSettings, RecordingViewClass recordingView)
        {
            // FileMode.Create replaces an existing file; if a writer below throws, finally still
            // closes it, keeping the segments written so far.
            FileStream fs = new FileStream(exportSettings.Path, FileMode.Create);

            BinaryWriter writer = new BinaryWriter(fs);

            try
            {
            String fileName = Path.GetFileNameWithoutExtension(exportSettings.Path);
            String title = Texts.TdmsTitle;
            String description = recordingView.Recording.MetaData.Common.Info;

            // Only an empty string triggers the fallback to the text built by CreateInfos.
            if (description == "")
            {
                description = recordingView.Recording.MetaData.Common.CreateInfos();
            }

            String author = Texts.TdmsAuthor;
            DateTime start = recordingView.MetaData.Common.StartTime;

            WriteFileHeader(writer, fileName, title, description, author, start);

            String groupName = recordingView.Recording.FilePath.FileNameWithoutExtension;
            String groupDescription = "";
            // Single quotes in the name are doubled inside the quoted path: a file named a'b gives
            // /'a''b'.
            String groupPath = "/'" + groupName.Replace("'", "''") + "'";

            // Channel paths below extend groupPath, and the group segment is written before any of
            // them.
            WriteChannelGroup(writer, groupName, groupPath, groupDescription);

            // Write time channel

            String timeName = Texts.TdmsTime;
            String timePath = groupPath + "/'" + timeName + "'";
            TdmsDataType timeChannelDataType = TdmsDataType.Double;

            // DateTime values are chosen only when the recording has times, an absolute format is
            // possible and the settings ask for the date; every other case stays Double.
            if (recordingView.Time.MetaData.HasTimes)
            {
                if (recordingView.Time.MetaData.AbsolutFormatIsPossible && exportSettings.WithDate)
                {
                    timeChannelDataType = TdmsDataType.DateTime;
                }
            }

            String timeUnit = "";

            // The seconds unit goes only with numeric times; DateTime channels and recordings
            // without times get an empty unit, which the data channels also receive as their x
            // unit.
            if (recordingView.Time.MetaData.HasTimes &&
                timeChannelDataType == TdmsDataType.Double)
            {
                timeUnit = "s";
            }

            // The time channel is written first in the group, before any data channel.
            WriteDateTimeChannel(recordingView, exportSettings, writer, timePath, timeChannelDataType, timeUnit);

            // Write all visible channels

            for (Int32 i = 0; i < recordingView.MetaData.Common.ChannelCount; i++)
            {
                // Hidden channels produce no segments; index i addresses the view, metadata and
                // data channels alike.
                if (recordingView.GetChannel(i).IsVisible)
                {
                    String channelName = recordingView.MetaData.GetChannel(i).Caption;
                    String channelPath = groupPath + "/'" + channelName.Replace("'", "''") + "'";

                    WriteDoubleChannel(recordingView, i, writer, channelPath, timeUnit);
                }
            }
            }
            finally
            {
                writer.Close();
            }
        }

        /// <summary>
        /// Limits a numeric time to a number of fraction digits picked from TicksPerSample: below
        /// 10 gives 4, each further factor of ten drops one, and 10000 or more gives 0; 250 ticks
        /// per sample gives 2 digits.
        /// </summary>
        private Double FormatDoubleTimeValue(RecordingViewClass recordingView, Double value)
        {
            if (recordingView.Time.MetaData.HasTimes)
            {
                Int32 timeFracDigits;

                if (recordingView.Time.MetaData.TicksPerSample < 10)
                {
                    timeFracDigits = 4;
                }
                else if (recordingView.Time.MetaData.TicksPerSample < 100)
                {
                    timeFracDigits = 3;
                }
                else if (recordingView.Time.MetaData.TicksPerSample < 1000)
                {
                    timeFracDigits = 2;
                }
                else if (recordingView.Time.MetaData.TicksPerSample < 10000)
                {
                    timeFracDigits = 1;
                }
                else
                {
                    timeFracDigits = 0;
                }

                // The value goes through Format with that digit count and back through
                // ParseDouble, so a double is returned.
                return value.Format(timeFracDigits).ParseDouble();
            }
            else
            {
                // Without times the value is formatted with no fraction digits.
                return value.Format(0).ParseDouble();
            }
        }

        /// <summary>
        /// Writes the time channel as five segments in order: declaration, Minimum, Maximum, all
        /// values, unit_string.
        /// </summary>
        private void WriteDateTimeChannel(RecordingViewClass recordingView,
                                          ExportSettingsClass exportSettings,
                                          BinaryWriter writer,
                                          String channelPath,
                                          TdmsDataType channelDataType,
                                          String timeUnit)
        {
            TimeMetaDataClass timeMetaData = recordingView.MetaData.Time;
            TimeDataClass timeData = recordingView.Recording.Data.Time;

            TdmsRawDataIndexStruct rawDataIndex = new TdmsRawDataIndexStruct();

            // ***************************************
            // Write meta data of the channel

            IList<TdmsPropertyStruct> properties = new List<TdmsPropertyStruct>();

            properties.Add(new TdmsPropertyStruct("name", TdmsDataType.String, Texts.TdmsTime));
            properties.Add(new TdmsPropertyStruct("description", TdmsDataType.String, ""));
            properties.Add(new TdmsPropertyStruct("unit_string", TdmsDataType.String, ""));

            rawDataIndex.Length = TdmsFileClass.RawDataIndexLength;
            rawDataIndex.DataType = channelDataType;
            // Count zero: this segment declares the object and its type without values.
            rawDataIndex.NumberOfValues = 0;

            this.WriteSimpleSegment(writer, channelPath, rawDataIndex, properties, TdmsFileClass.MetaDataRawDataNewObjectTag);

            // ***************************************
            // Write minimum Property

            properties = new List<TdmsPropertyStruct>();

            // Minimum is the time of the first exported record, not a search over the values.
            Double firstValue = timeData.GetValue(recordingView.Common.CurrentFirstRecord);

            if (channelDataType == TdmsDataType.DateTime)
            {
                // AddTimeSpan combines DateTimeAtZero with the time value to give the absolute
                // timestamp.
                properties.Add(new TdmsPropertyStruct("Minimum", channelDataType,
                                                      ValueUtilities.AddTimeSpan(recordingView.Time.MetaData.DateTimeAtZero, firstValue)));
            }
            else if (channelDataType == TdmsDataType.Double)
            {
                properties.Add(new TdmsPropertyStruct("Minimum", channelDataType,
                                                      this.FormatDoubleTimeValue(recordingView, firstValue)));
            }
            else
            {
                throw new NotImplementedException();
            }

            // 0xFFFFFFFF makes BuildMetaData write only this marker, so the DataType and count
            // left in the reused struct are not written.
            rawDataIndex.Length = 0xFFFFFFFF;

            this.WriteSimpleSegment(writer, channelPath, rawDataIndex, properties, TdmsFileClass.MetaDataNewObjectTag);

            // ***************************************
            // Write maximum Property

            properties = new List<TdmsPropertyStruct>();

            // The last exported record is CurrentFirstRecord + CurrentRecordCount - 1; first 100
            // and count 50 give 149.
            Double lastValue = timeData.GetValue(recordingView.Common.CurrentFirstRecord + recordingView.Common.CurrentRecordCount - 1);

            if (channelDataType == TdmsDataType.DateTime)
            {
                properties.Add(new TdmsPropertyStruct("Maximum", channelDataType,
                                                      ValueUtilities.AddTimeSpan(recordingView.Time.MetaData.DateTimeAtZero, lastValue)));
            }
            else if (channelDataType == TdmsDataType.Double)
            {
                properties.Add(new TdmsPropertyStruct("Maximum", channelDataType,
                                                      this.FormatDoubleTimeValue(recordingView, lastValue)));
            }
            else
            {
                throw new NotImplementedException();
            }

            rawDataIndex.Length = 0xFFFFFFFF;

            this.WriteSimpleSegment(writer, channelPath, rawDataIndex, properties, TdmsFileClass.MetaDataNewObjectTag);

            // ***************************************
            // Write Meta Data of Data Segment

            MemoryStream metaDataStream = new MemoryStream();

            // Metadata and values are buffered apart because the lead-in needs both lengths before
            // either is written.
            BinaryWriter metaDataWriter = new BinaryWriter(metaDataStream);

            MemoryStream dataStream = new MemoryStream();

            BinaryWriter dataWriter = new BinaryWriter(dataStream);

            // No properties here; this segment carries only the index and the values.
            properties = new List<TdmsPropertyStruct>();

            rawDataIndex.Length = TdmsFileClass.RawDataIndexLength;
            rawDataIndex.DataType = channelDataType;
            // The count matches the loop below, which writes one value per exported record.
            rawDataIndex.NumberOfValues = (UInt64)recordingView.Common.CurrentRecordCount;

            BuildMetaData(metaDataWriter, channelPath, properties, rawDataIndex);

            for (Int32 i = 0; i < recordingView.Common.CurrentRecordCount; i++)
            {
                // Export position i is record i + CurrentFirstRecord in the recording.
                Double timeValue = timeData.GetValue(i + recordingView.Common.CurrentFirstRecord);

                if (channelDataType == TdmsDataType.DateTime)
                {
                    // Each DateTime value takes 16 bytes through WriteDateTime; each Double takes
                    // 8.
                    WriteDateTime(dataWriter, ValueUtilities.AddTimeSpan(recordingView.Time.MetaData.DateTimeAtZero, timeValue));
                }
                else if (channelDataType == TdmsDataType.Double)
                {
                    dataWriter.Write(this.FormatDoubleTimeValue(recordingView, timeValue));
                }
                else
                {
                    throw new NotImplementedException();
                }
            }

            // The segment length covers metadata plus values; the second length marks where the
            // values begin.
            WriteLeadIn(writer, TdmsFileClass.MetaDataRawDataNewObjectTag, metaDataStream.Length + dataStream.Length, metaDataStream.Length);

            // Metadata must precede values here to match the two lengths just written.
            writer.BaseStream.Write((metaDataStream).ToArray(), 0, (Int32)metaDataStream.Length);
            writer.BaseStream.Write((dataStream).ToArray(), 0, (Int32)dataStream.Length);

            // ***************************************
            // Write unit_string Property

            properties = new List<TdmsPropertyStruct>();

            // timeUnit is s for numeric times, otherwise empty.
            properties.Add(new TdmsPropertyStruct("unit_string", TdmsDataType.String, timeUnit));

            rawDataIndex.Length = 0xFFFFFFFF;

            // Mask 2 alone, for a segment that only carries the unit_string property.
            this.WriteSimpleSegment(writer, channelPath, rawDataIndex, properties, TdmsFileClass.MetaDataTag);
        }

        /// <summary>
        /// Writes one data channel in the same five-segment order as the time channel, storing each
        /// exported value as a Double rounded to the channel's Decimals.
        /// </summary>
        private void WriteDoubleChannel(RecordingViewClass recordingView,
                                        Int32 channelIndex,
                                        BinaryWriter writer,
                                        String channelPath,
                                        String timeUnit)
        {
            ChannelMetaDataClass channelMetaData = recordingView.MetaData.GetChannel(channelIndex);
            ChannelDataClass channelData = recordingView.Recording.Data.GetChannel(channelIndex);

            TdmsRawDataIndexStruct rawDataIndex = new TdmsRawDataIndexStruct();

            // ***************************************
            // Write meta data of the channel

            IList<TdmsPropertyStruct> properties = new List<TdmsPropertyStruct>();

            properties.Add(new TdmsPropertyStruct("name", TdmsDataType.String, channelMetaData.Caption));
            properties.Add(new TdmsPropertyStruct("description", TdmsDataType.String, ""));
            properties.Add(new TdmsPropertyStruct("unit_string", TdmsDataType.String, ""));

            // Waveform properties are added only for isochronous time: a start time, an offset, a
            // fixed step per sample and the sample count.
            if (recordingView.Time.MetaData.IsIsochronous)
            {
                properties.Add(new TdmsPropertyStruct("wf_xname", TdmsDataType.String, Texts.TdmsTime));
                properties.Add(new TdmsPropertyStruct("wf_xunit_string", TdmsDataType.String, timeUnit));
                // The waveform starts at the first exported record, which is later than zero for a
                // zoomed view.
                properties.Add(new TdmsPropertyStruct("wf_start_time", TdmsDataType.DateTime, recordingView.Time.MetaData.DateTimeAtZero));
                properties.Add(new TdmsPropertyStruct("wf_start_offset", TdmsDataType.Double, recordingView.Recording.Data.Time.GetValue(recordingView.Common.CurrentFirstRecord)));
                properties.Add(new TdmsPropertyStruct("wf_increment", TdmsDataType.Double, recordingView.Time.MetaData.SecondsPerSample));
                properties.Add(new TdmsPropertyStruct("wf_samples", TdmsDataType.Int32, recordingView.Common.CurrentRecordCount));
            }

            rawDataIndex.Length = TdmsFileClass.RawDataIndexLength;
            rawDataIndex.DataType = TdmsDataType.Double;
            // Count zero, as for the time channel: the object is declared before its values
            // segment.
            rawDataIndex.NumberOfValues = 0;

            this.WriteSimpleSegment(writer, channelPath, rawDataIndex, properties, TdmsFileClass.MetaDataRawDataNewObjectTag);

            // ***************************************
            // Write minimum Property

            rawDataIndex = new TdmsRawDataIndexStruct();

            properties = new List<TdmsPropertyStruct>();

            // Minimum and Maximum come from the channel's measuring range rounded to Decimals, not
            // from the exported values.
            properties.Add(new TdmsPropertyStruct("Minimum", TdmsDataType.Double,
                                                    Math.Round(channelMetaData.MeasuringRange.LowerValue, channelMetaData.Decimals)));

            rawDataIndex.Length = 0xFFFFFFFF;

            this.WriteSimpleSegment(writer, channelPath, rawDataIndex, properties, TdmsFileClass.MetaDataNewObjectTag);

            // ***************************************
            // Write maximum Property

            rawDataIndex = new TdmsRawDataIndexStruct();

            properties = new List<TdmsPropertyStruct>();

            properties.Add(new TdmsPropertyStruct("Maximum", TdmsDataType.Double,
                                                    Math.Round(channelMetaData.MeasuringRange.UpperValue, channelMetaData.Decimals)));

            rawDataIndex.Length = 0xFFFFFFFF;

            this.WriteSimpleSegment(writer, channelPath, rawDataIndex, properties, TdmsFileClass.MetaDataNewObjectTag);

            // ***************************************
            // Write Meta Data of Raw Data Segment

            MemoryStream metaDataStream = new MemoryStream();

            BinaryWriter metaDataWriter = new BinaryWriter(metaDataStream);

            MemoryStream dataStream = new MemoryStream();

            BinaryWriter dataWriter = new BinaryWriter(dataStream);

            rawDataIndex = new TdmsRawDataIndexStruct();

            properties = new List<TdmsPropertyStruct>();

            rawDataIndex.Length = TdmsFileClass.RawDataIndexLength;
            rawDataIndex.DataType = TdmsDataType.Double;
            rawDataIndex.NumberOfValues = (UInt64)recordingView.Common.CurrentRecordCount;

            this.BuildMetaData(metaDataWriter, channelPath, properties, rawDataIndex);

            for (Int32 i = 0; i < recordingView.Common.CurrentRecordCount; i++)
            {
                // Math.Round rounds halves to even: 0.125 with Decimals 2 gives 0.12, not 0.13.
                dataWriter.Write(Math.Round(channelData.Values.GetValue(i + recordingView.Common.CurrentFirstRecord), channelMetaData.Decimals));
            }

            WriteLeadIn(writer, TdmsFileClass.MetaDataRawDataNewObjectTag, metaDataStream.Length + dataStream.Length, metaDataStream.Length);

            writer.BaseStream.Write((metaDataStream).ToArray(), 0, (Int32)metaDataStream.Length);
            writer.BaseStream.Write((dataStream).ToArray(), 0, (Int32)dataStream.Length);

            // ***************************************
            // Write unit_string Property

            properties = new List<TdmsPropertyStruct>();

            // The unit goes last, in a mask 2 segment after the values.
            properties.Add(new TdmsPropertyStruct("unit_string", TdmsDataType.String, channelMetaData.Unit));

            rawDataIndex.Length = 0xFFFFFFFF;

            this.WriteSimpleSegment(writer, channelPath, rawDataIndex, properties, TdmsFileClass.MetaDataTag);
        }

        /// <summary>
        /// Writes the group object in a single segment with name and description and no raw data
        /// index.
        /// </summary>
        private void WriteChannelGroup(BinaryWriter writer,
                                       String groupName,
                                       String groupPath,
                                       String groupDescription)
        {
            TdmsRawDataIndexStruct p = new TdmsRawDataIndexStruct();

            // ***************************************
            // Write meta data of the group

            IList<TdmsPropertyStruct> properties = new List<TdmsPropertyStruct>();

            properties.Add(new TdmsPropertyStruct("name", TdmsDataType.String, groupName));
            properties.Add(new TdmsPropertyStruct("description", TdmsDataType.String, groupDescription));

            p.Length = 0xFFFFFFFF;

            this.WriteSimpleSegment(writer, groupPath, p, properties, TdmsFileClass.MetaDataNewObjectTag);
        }

        /// <summary>
        /// Writes the root object / in five segments: the first sets name with empty description,
        /// title and author and DateTime.Now as datetime, and each later one writes one of those
        /// properties again with its real value.
        /// </summary>
        private void WriteFileHeader(BinaryWriter writer,
                                     String fileName,
                                     String title,
                                     String description,
                                     String author,
                                     DateTime start)
        {
            String filePath = "/";

            TdmsRawDataIndexStruct rawDataIndex = new TdmsRawDataIndexStruct();

            IList<TdmsPropertyStruct> properties = new List<TdmsPropertyStruct>();

            properties.Add(new TdmsPropertyStruct("name", TdmsDataType.String, fileName));
            properties.Add(new TdmsPropertyStruct("description", TdmsDataType.String, ""));
            properties.Add(new TdmsPropertyStruct("title", TdmsDataType.String, ""));
            properties.Add(new TdmsPropertyStruct("author", TdmsDataType.String, ""));
            // The last segment writes datetime again, with the view's start time.
            properties.Add(new TdmsPropertyStruct("datetime", TdmsDataType.DateTime, DateTime.Now));

            rawDataIndex.Length = 0xFFFFFFFF;

            this.WriteSimpleSegment(writer, filePath, rawDataIndex, properties, TdmsFileClass.MetaDataNewObjectTag);

            properties = new List<TdmsPropertyStruct>();

            properties.Add(new TdmsPropertyStruct("description", TdmsDataType.String, description));

            rawDataIndex.Length = 0xFFFFFFFF;

            this.WriteSimpleSegment(writer, filePath, rawDataIndex, properties, TdmsFileClass.MetaDataNewObjectTag);

            properties = new List<TdmsPropertyStruct>();

            properties.Add(new TdmsPropertyStruct("title", TdmsDataType.String, title));

            rawDataIndex.Length = 0xFFFFFFFF;

            this.WriteSimpleSegment(writer, filePath, rawDataIndex, properties, TdmsFileClass.MetaDataNewObjectTag);

            properties = new List<TdmsPropertyStruct>();

            properties.Add(new TdmsPropertyStruct("author", TdmsDataType.String, author));

            rawDataIndex.Length = 0xFFFFFFFF;

            this.WriteSimpleSegment(writer, filePath, rawDataIndex, properties, TdmsFileClass.MetaDataNewObjectTag);

            properties = new List<TdmsPropertyStruct>();

            properties.Add(new TdmsPropertyStruct("datetime", TdmsDataType.DateTime, start));

            rawDataIndex.Length = 0xFFFFFFFF;

            this.WriteSimpleSegment(writer, filePath, rawDataIndex, properties, TdmsFileClass.MetaDataNewObjectTag);
        }

        /// <summary>
        /// Writes a metadata-only segment: both lead-in lengths equal the metadata size since no
        /// values follow.
        /// </summary>
        private void WriteSimpleSegment(BinaryWriter writer,
                                        String path,
                                        TdmsRawDataIndexStruct dataIndex,
                                        IList<TdmsPropertyStruct> properties,
                                        UInt32 tocMask)
        {
            MemoryStream metaDataStream = new MemoryStream();

            BinaryWriter metaDataWriter = new BinaryWriter(metaDataStream);

            this.BuildMetaData(metaDataWriter, path, properties, dataIndex);

            WriteLeadIn(writer, tocMask, metaDataWriter.BaseStream.Length, metaDataWriter.BaseStream.Length);

            writer.BaseStream.Write((metaDataWriter.BaseStream as MemoryStream).ToArray(), 0, (Int32)metaDataWriter.BaseStream.Length);
        }

        /// <summary>
        /// Serializes one object's metadata: a leading Int32, the path, the raw data index and the
        /// properties, in that order.
        /// </summary>
        private void BuildMetaData(BinaryWriter metaWriter,
                                   String path,
                                   IList<TdmsPropertyStruct> properties,
                                   TdmsRawDataIndexStruct rawDataIndex)
        {
            // ***************************************
            // Hier wird immer Chunk 1 genommen
            Int32 rawDataIndexNumber = 1;
            // Each call writes exactly one path, so this leading Int32 is always 1.
            metaWriter.Write(rawDataIndexNumber);

            // ***************************************
            // Hier wird der Kanalpfad geschrieben
            Byte[] pathBytes = System.Text.Encoding.UTF8.GetBytes(path);
            // The prefix is the UTF-8 byte count of the path, so non-ASCII letters count more than
            // once.
            metaWriter.Write(pathBytes.Length);
            metaWriter.Write(pathBytes);

            // ***************************************
            // Write Raw Data index structure

            metaWriter.Write(rawDataIndex.Length);

            // 0xFFFFFFFF stands alone; any other Length is followed by 4 + 4 + 8 = 16 bytes,
            // making 20 with the length field itself.
            if (rawDataIndex.Length != 0xFFFFFFFF)
            {
                metaWriter.Write((UInt32)rawDataIndex.DataType);
                metaWriter.Write(rawDataIndex.ArrayDimension);
                metaWriter.Write(rawDataIndex.NumberOfValues);
            }

            // ***************************************
            // Write properties
            metaWriter.Write((UInt32)properties.Count);

            foreach (TdmsPropertyStruct property in properties)
            {
                WriteProperty(metaWriter, property);
            }

            // Flush makes sure the MemoryStream holds all bytes before callers read its Length and
            // ToArray.
            metaWriter.Flush();
        }

        /// <summary>
        /// Writes the 28-byte lead-in: tag, mask and version as UInt32, then two Int64 lengths;
        /// segmentLength counts all bytes after the lead-in and metaDataLength only the metadata
        /// part.
        /// </summary>
        private static void WriteLeadIn(BinaryWriter writer, UInt32 tocMask, Int64 segmentLength, Int64 metaDataLength)
        {
            writer.Write(TdmsFileClass.TdmsTag);
            writer.Write(tocMask);
            writer.Write(TdmsFileClass.TdmsVersion);
            writer.Write(segmentLength);
            writer.Write(metaDataLength);
        }

        #endregion
    }
}
