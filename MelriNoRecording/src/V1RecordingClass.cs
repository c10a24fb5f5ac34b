/*
 * Loads a legacy binary measurement recording into memory and writes it out again as a recording
 * XML tree through XmlWriterClass. LoadFromFile reads the whole file and checks an 80-byte text
 * header against three signatures. It then reads, in order, a MeasureClass block, a
 * MeasureSettingsStruct, eight ChannelSettingsClass records, the samples grouped by channel and,
 * in protocol mode, a timestamp array and a state-byte array. SaveToBinaryStream runs WriteToXml,
 * which writes metadata, views, favorites, remarks, data and attachments from those fields. A
 * successful load must come first. The time-metadata writer sets ticksPerSample,
 * recordNumberAtZero and dateTimeAtZero, which the time-view writer reads later, so the section
 * order matters.
 */
using System;
using System.IO;
using System.Text;
using MelriNo.Io;
using MelriNo.Wiki;
using MelriNo.Recording.Data;
using MelriNo.Recording.View;

namespace MelriNo.Recording
{
   /// <summary>
   /// Abbild der Struktur der Recorder-Datei <see href="HMGWinV1SourceDoc">MWONET.bas</see>.
   /// </summary>
   class V1RecordingClass
   {
      #region Constants
      /// <summary>
      /// A file is accepted when its decoded header begins with any one of these three signatures.
      /// The same body layout is then read whichever signature matched.
      /// </summary>
      const string FileHeadHmgWinV1 = "MELRINO/HMGWIN/V 1.0/Measure   "; 
      const string FileHeadHMGDESK2 = "HMGDESK V2.XX binary Measurefile for HMG";
      const string FileHeadHMGDESK97 = "HMGDESK Version 97 binary Measurefile  "; 
      #endregion
      #region TickTable
      /// <summary>
      /// Lookup-Tabelle mit der Anzahl der ms per Sample für den jeweiligen Recordingtype.
      /// </summary>
      protected static int[] TickTable = { 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 60000, 120000, 300000, 600000, 2 };

      /// <summary>
      /// ControlColor table for color indices.
      /// </summary>
      protected static int[] ColorConvertTable = { 9, 0, 2, 3, 1, 0, 6, 8, 8, 0, 2, 7, 5, 4, 6, 8 };
      #endregion

      /// <summary>
      /// Number of channels obtained from the result.
      /// </summary>
      /// <returns>Number of channels obtained from the result.</returns>
      protected short GetChannelCount()
      {
         // ChanCount comes straight from the file, but LoadFromFile rejects any value outside
         // 0..8. After a successful load, the cast to short therefore cannot truncate.
         return (short)measureSettings.ChanCount;
      }

      /// <summary>
      /// Read only property channel count.
      /// </summary>
      /// <value>The channel count.</value>
      protected short ChannelCount
      {
         // This is the loop bound for every per-channel writer. It follows the file's channel
         // count, not the eight channel records that are always stored.
         get
         {
            return GetChannelCount();
         }
      }

      /// <summary>
      /// Gets the channel color for an index.
      /// </summary>
      /// <param name="index">Index</param>
      /// <returns>
      /// ControlColor
      /// </returns>
      protected uint GetChannelColorIndex(int index)
      {
         // Two-stage lookup: the channel's Colorindex selects an entry in the 16-entry
         // ColorConvertTable, and that entry selects the colour. For example, Colorindex 4 gives
         // table value 1, so ColorTable[1 % ColorTable.Length] is returned. A Colorindex outside
         // 0..15 throws IndexOutOfRangeException.
         int colorIndex = ColorConvertTable[channelSettings[index].Colorindex];
         // The modulo keeps the second lookup inside ColorTable even if that table is shorter than
         // the largest converted value.
         int colorsIndexCount = colorIndex % ImportedRecordingUtilities.ColorTable.Length;
         return (ImportedRecordingUtilities.ColorTable[colorsIndexCount]);
      }

      /// <summary>
      /// Maps a channel number to its textual id. Values 0..5 become single letters from 'A' upward
      /// (0x41 is 'A'), so 2 gives "C". A value of 6 gives "A-B", and any value above 6 gives
      /// "C-D".
      /// </summary>
      private string GetChannelId(int index)
      {
         string result = "";
         if (index < 6)
         {
            result += (char)(index + 0x41);
         }
         else if (index == 6)
         {
            result += "A-B";
         }
         else
         {
            result += "C-D";
         }
         return result;
      }

      /// <summary>
      /// Repräsentation des Abbilds der Recorder-Datei <see href="HMGWinV1SourceDoc">mwonet.bas</see>.
      /// </summary>
      private MeasureClass measureData = new MeasureClass();
      /// <summary>
      /// The struct is held as a field, so LoadFromFile's ReadFromBuffer call and its later
      /// FirstVal/ActValCount assignments change this stored value in place. Turning it into a
      /// property would make them act on a copy.
      /// </summary>
      private MeasureSettingsStruct measureSettings;
      /// <summary>
      /// The file always holds eight channel records, whatever ChanCount says. All eight are read,
      /// but only the first ChanCount are written out.
      /// </summary>
      private ChannelSettingsClass[] channelSettings = new ChannelSettingsClass[8];
      /// <summary>
      /// Indexed as values[channel][record]. The 16-bit samples are widened to int so that
      /// substituted values below the short range still fit.
      /// </summary>
      private int[][] values;
      /// <summary>
      /// timeStamps and states are allocated only in protocol mode. firstTimeStamp stays 0 when
      /// there are no records.
      /// </summary>
      private int[] timeStamps;
      private int[] states;
      private int firstTimeStamp = 0;

      private const int SecsPerDay = 24 * 60 * 60;
      private const int Hmg3DayOffset = 36526; // points to 01/01/2000, thats 01 Jan 2000 00:00:00
      private const int LegacyDayOffset = 33604; //points to 1/1/1992, thats 01 Jan 1992 00:00:00
      /// <summary>
      /// (36526 - 33604) = 2922 days, times 86400, gives 252,460,800 seconds between the two day
      /// offsets.
      /// </summary>
      private const int LegacyTimeOffset = (Hmg3DayOffset - LegacyDayOffset) * SecsPerDay;

      /// <summary>
      /// Extra whole-day shift for files whose start time lies below LegacyTimeOffset. It is
      /// computed once in LoadFromFile and added by both timestamp converters.
      /// </summary>
      private int timeCorrection;
      /// <summary>
      /// These three are set by WriteTimeMetaData and read by WriteTimeViewDataToXml. WriteToXml
      /// writes metadata before views, which keeps them filled when they are read.
      /// </summary>
      private int ticksPerSample;
      private int recordNumberAtZero;
      private DateTime dateTimeAtZero;
      /// <summary>
      /// Set when any sample carried the null marker. It makes WriteCommonMetaData append the
      /// missing-value explanation.
      /// </summary>
      private bool hasNullValues;

      /// <summary>
      /// Ladet einen V1-Recordingfile
      /// </summary>
      /// <param name="filePath">dateiname</param>
      /// <returns>Resultat des Ladevorgangs</returns>
      public ResultClass LoadFromFile(PathClass filePath)
      {
         // The whole file is read into memory. If reading fails, the reader's result is returned
         // unchanged.
         MemoryStream stream = new MemoryStream();
         ResultClass result = FileUtilities.ReadMemoryStream(filePath, out stream);
         if (!result)
            return result;

         // The bytes are taken out as an array so that the header and the body can be sliced from
         // the same buffer.
         byte[] byteArray = stream.ToArray();

         FileUtilities.ReadMemoryStream(filePath, out stream);

         int headSize = 0;
         // The first 80 bytes are copied into their own stream and decoded with the system default
         // code page. A file shorter than 80 bytes makes Write throw ArgumentException.
         MemoryStream streamUnicode = new MemoryStream(80);
         streamUnicode.Write(byteArray, headSize, 80);
         streamUnicode.Position = 0;
         headSize = 80;
         StreamReader headerReader = new StreamReader(streamUnicode, Encoding.Default);
         // The header check runs before any body parsing, so unknown files stop here with the
         // UnknownDataformat message.
         result = FileHeaderIsValid(headerReader.ReadToEnd());
         if (!result)
            return result;


         // The body view starts right after the 80 header bytes and wraps the existing array
         // rather than copying it.
         stream = new MemoryStream(byteArray, headSize, byteArray.Length - headSize);
         BufferReaderClass reader = new BufferReaderClass(stream);

         // The read order mirrors the file layout: measure block, then settings, then eight
         // channel records. Reordering these calls would misalign every later field.
         measureData.ReadFromBuffer(reader);
         measureSettings.ReadFromBuffer(reader);

         for (int i = 0; i < 8; i++)
         {
            channelSettings[i] = ChannelSettingsClass.CreateFromBuffer(reader);
         }

         // Counts are sanity-checked before any allocation that depends on them. A negative count
         // or more channels than the eight stored records ends the load with UnknownDataformat.
         if (measureSettings.ChanCount < 0 || measureSettings.ChanCount > channelSettings.Length || measureSettings.FullValCount < 0)
         {
            result.ErrorMessage = Texts.UnknownDataformat;
            return result;
         }

         // Each record takes 2 bytes per channel, plus a 4-byte timestamp and a 1-byte state in
         // protocol mode. For example, 4 channels in protocol mode need 8 + 5 = 13 bytes, so 1000
         // records require 13,000 unread bytes. The long arithmetic keeps the product from
         // overflowing.
         long bytesPerRecord = (long)measureSettings.ChanCount * sizeof(short);
         if (measureSettings.ProtMode)
         {
            bytesPerRecord += sizeof(int) + sizeof(byte);
         }
         // The arrays are not interleaved per record in the file, but the total size is the same,
         // so this single check covers all the reads below.
         if (bytesPerRecord * measureSettings.FullValCount > reader.UnreadBytes)
         {
            result.ErrorMessage = Texts.UnknownDataformat;
            return result;
         }

         // Samples are stored channel-major: all FullValCount values of channel 0, then all of
         // channel 1, and so on.
         values = new int[measureSettings.ChanCount][];
         hasNullValues = false;
         for (int i = 0; i < measureSettings.ChanCount; i++)
         {
            values[i] = new int[measureSettings.FullValCount];
            for (int j = 0; j < measureSettings.FullValCount; j++)
            {
               values[i][j] = reader.ReadInt16();
               if (values[i][j] == ImportedRecordingUtilities.SmallNullValue)
               {
                  // A missing sample is replaced by the channel's low range minus one percent of
                  // its span. For example, low 0 and high 1000 give 0 - 1000/100 = -10. The
                  // division is integer, so a span below 100 yields the low range itself. The
                  // range lookup uses the record's Chan value, and a Chan outside 0..7 throws.
                  values[i][j] = measureData.GetChannelLoRange(channelSettings[i].Chan) - (measureData.GetChannelSpan(channelSettings[i].Chan) / 100);
                  hasNullValues = true;
               }
            }
         }

         if (measureSettings.ProtMode)
         {
            // In protocol mode, all timestamps follow the sample block, and all state bytes follow
            // the timestamps.
            timeStamps = new int[measureSettings.FullValCount];
            for (int i = 0; i < measureSettings.FullValCount; i++)
            {
               timeStamps[i] = reader.ReadInt32();
            }
            if(measureSettings.FullValCount > 0)
            {
               firstTimeStamp = timeStamps[0];
            }

            states = new int[measureSettings.FullValCount];
            for (int i = 0; i < measureSettings.FullValCount; i++)
            {
               states[i] = reader.ReadByte();
            }
         }

         timeCorrection = 0;
         // In protocol mode, FirstVal and ActValCount are replaced by the first timestamp and the
         // first-to-last distance, with a floor of 1. For example, first and last both at 5000
         // give 0, which becomes 1.
         if (measureSettings.ProtMode && measureSettings.FullValCount > 0)
         {
            measureSettings.FirstVal = firstTimeStamp;
            measureSettings.ActValCount = timeStamps[measureSettings.FullValCount - 1] - measureSettings.FirstVal;
            if (measureSettings.ActValCount < 1)
            {
               measureSettings.ActValCount = 1;
            }
         }
         // A start time below LegacyTimeOffset gets a correction rounded up to whole days, always
         // one day past the shortfall. A shortfall of 100 gives (0 + 1) * 86400 = 86,400. A
         // shortfall of exactly 86,400 gives 172,800.
         if (measureData.time < LegacyTimeOffset)
         {
            timeCorrection = LegacyTimeOffset - measureData.time;
            timeCorrection = ((timeCorrection / SecsPerDay) + 1) * SecsPerDay;
         }
         return result;
      }

      /// <summary>
      /// The result stays successful unless no signature matches. The comparison is ordinal, so
      /// case and blanks must match exactly.
      /// </summary>
      private static ResultClass FileHeaderIsValid(string header)
      {
         ResultClass result = true;

         // Only the first 40 characters are compared. Each accepted signature, trailing blanks
         // included, has to start them; the two shorter ones are 31 and 39 characters long. A
         // header string shorter than 40 characters makes Substring throw.
         header = header.Substring(0, 40);

         bool isValidFile = header.StartsWith(FileHeadHmgWinV1, StringComparison.Ordinal);
         isValidFile |= header.StartsWith(FileHeadHMGDESK2, StringComparison.Ordinal);
         isValidFile |= header.StartsWith(FileHeadHMGDESK97, StringComparison.Ordinal);
         if (!isValidFile)
         {
            result.ErrorMessage = Texts.UnknownDataformat;
         }

         return result;
      }

      /// <summary>
      /// Writes the common meta data to xml.
      /// </summary>
      /// <param name="writer">Writer</param>
      protected void WriteCommonMetaData(XmlWriterClass writer)
      {
         // The Common section writes the counts plus a start time. StartTime passes through
         // ConvertTimeStampToDateTime, so the timeCorrection computed while loading applies here.
         writer.WriteStartElement("Common");
         writer.WriteInt32Element("ChannelCount", measureSettings.ChanCount);
         writer.WriteInt32Element("RecordCount", measureSettings.FullValCount);
         writer.WriteBoolean32Element("MinMaxValues", false);
         writer.WriteDateTimeElement("StartTime", ConvertTimeStampToDateTime(measureData.Time));

         var sbInfo = new StringBuilder();

         sbInfo.Append(WikiUtilities.ConvertToH1(Texts.OldFormatCaption));

         sbInfo.Append(WikiUtilities.GetBulletListItem(Texts.OriginHMG2020));

         var recordingTypeString = Texts.Recordingtype;

         // Only two recording types occur: protocol mode is reported as an event log, and every
         // other file as a triggered recording graph.
         ImportedRecordingUtilities.RecordingTypeEnum type = ImportedRecordingUtilities.RecordingTypeEnum.TriggerCurv;
         if (measureSettings.ProtMode)
         {
            type = ImportedRecordingUtilities.RecordingTypeEnum.Protocol;
         }
         if (type == ImportedRecordingUtilities.RecordingTypeEnum.TriggerCurv)
            sbInfo.Append(WikiUtilities.GetBulletListItem(string.Format("{0} {1}", recordingTypeString, Texts.RecordinggraphWithTrigger)));
         else
            sbInfo.Append(WikiUtilities.GetBulletListItem(string.Format("{0} {1}", recordingTypeString, Texts.Eventlog)));

         // An end time is listed only in protocol mode, and only when FinishTime is non-zero. In
         // isochronous mode, FinishTime instead becomes DateTimeAtZero in WriteTimeMetaData.
         int finishTime = 0;
         if (measureSettings.ProtMode)
         {
            finishTime = measureData.FinishTime;
         }

         if (finishTime != 0)
            sbInfo.Append(WikiUtilities.GetBulletListItem(string.Format("{0}: {1}", Texts.EndOfRecording, ConvertTimeStampToDateTime(finishTime).Format())));

         // The missing-value explanation is appended as plain lines after the wiki bullet list.
         if (hasNullValues)
         {
            sbInfo.AppendLine("");
            sbInfo.AppendLine(Texts.RecordingWithMissingValues);
            sbInfo.AppendLine(Texts.ValueReplacedByLowestPossibleValue);
            sbInfo.AppendLine("");
            sbInfo.AppendLine(Texts.MissingValuesCausedByCableBrak);
         }
         writer.WriteStringElement("Info", sbInfo.ToString());

         sbInfo = new StringBuilder();
         // The Comment element gets a label line when the trimmed measure name is non-blank,
         // followed by the measure comment.
         var strBuilder = measureData.MeasureName.Trim();
         if (strBuilder != "")
         {
            sbInfo.AppendLine(string.Format("{0}: {1}", Texts.Lable, strBuilder));
         }
         strBuilder = "";
         if (measureData.MCommentLen > 0)
         {
            // Only the first MCommentLen characters of the stored comment are used. A length
            // larger than the string read from the file makes Substring throw
            // ArgumentOutOfRangeException.
            strBuilder = measureData.MComment.Substring(0, measureData.MCommentLen).Trim();
         }

         if (strBuilder != "")
         {
            sbInfo.AppendLine(strBuilder);
         }
         writer.WriteStringElement("Comment", sbInfo.ToString());
         writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the time meta data to xml.
      /// </summary>
      /// <param name="writer">Writer</param>
      protected void WriteTimeMetaData(XmlWriterClass writer)
      {
         writer.WriteStartElement("Time");
         // Protocol files use per-record timestamps with zero at the first raw timestamp. Other
         // files are isochronous, with a fixed sample interval and zero at the trigger.
         TimeNotationEnum notation = TimeNotationEnum.None;
         this.ticksPerSample = 0;
         this.recordNumberAtZero = 0;
         RecordingDataTypeEnum dataType = RecordingDataTypeEnum.Int32;

         if (this.measureSettings.ProtMode)
         {
            notation = TimeNotationEnum.TimeStamps;
            this.ticksPerSample = 10000;
            // WriteToXml runs metadata before data, so this still sees the raw first timestamp,
            // before WriteTimeDataToXml rewrites the array. A protocol file with zero records
            // throws here.
            this.dateTimeAtZero = this.ConvertTimeStampToDateTime(this.timeStamps[0]);
            this.recordNumberAtZero = 0;
         }
         else
         {
            notation = TimeNotationEnum.Isochronous;
            // SampleRate indexes the 16-entry TickTable directly. A value outside 0..15 throws
            // IndexOutOfRangeException.
            this.ticksPerSample = TickTable[measureSettings.SampleRate];
            this.dateTimeAtZero = this.ConvertTimeStampToDateTime(this.measureData.FinishTime);
            // Record number PreTrigger sits at time zero, so earlier records lie at negative times
            // in the view range.
            this.recordNumberAtZero = this.measureSettings.PreTrigger;
         }

         writer.WriteEnum32Element("Notation", notation);
         writer.WriteInt32Element("TicksPerSample", this.ticksPerSample);
         writer.WriteInt32Element("RecordNumberAtZero", this.recordNumberAtZero);
         writer.WriteDateTimeElement("DateTimeAtZero", this.dateTimeAtZero);
         writer.WriteEnum32Element("DataType", dataType);

         writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the state meta data to xml.
      /// </summary>
      /// <param name="writer">Writer</param>
      protected void WriteStateMetaData(XmlWriterClass writer)
      {
         writer.WriteStartElement("State");
         // State data exists only in protocol mode, matching the states array that
         // WriteStateDataToXml emits.
         writer.WriteBoolean32Element("Exists", measureSettings.ProtMode);
         writer.WriteInt32Element("Key", 0);
         writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the channel meta data to xml.
      /// </summary>
      /// <param name="channelNumber">Channel number</param>
      /// <param name="writer">Writer</param>
      protected void WriteChannelMetaData(int channelNumber, XmlWriterClass writer)
      {
         writer.WriteStartElement("Channel");
         // The id is derived from the record's Chan value, not from the channel's position. An
         // empty channel name falls back to the localized word for channel plus that id.
         writer.WriteStringElement("ChannelId", GetChannelId(channelSettings[channelNumber].Chan), 7);
         var caption = channelSettings[channelNumber].ChanName;
         if (caption == "")
         {
            caption = Texts.Channel + " " + GetChannelId(channelSettings[channelNumber].Chan);
         }
         writer.WriteStringElement("Caption", caption, 31);
         
         // The measuring range takes the low and high values at the channel's position and scales
         // both by the channel's Point decimals.
         var sensorNumber = measureData.GetChannelLoRange(channelNumber);
         var response = measureData.GetChannelHiRange(channelNumber);
         var decimals = channelSettings[channelNumber].Point;
         var range = new RangeStruct(ConvertExtensions.ToDouble(sensorNumber, decimals),
            ConvertExtensions.ToDouble((response), decimals));
         writer.WriteRangeElement("MeasuringRange", range);
         writer.WriteInt32Element("Decimals", decimals);
         writer.WriteStringElement("Unit", channelSettings[channelNumber].MUnit, 13);
         writer.WriteEnum32Element("DataType", RecordingDataTypeEnum.Int32);
         writer.WriteInt32Element("Gap", 0);
         writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the common view data to XML.
      /// </summary>
      /// <param name="writer">Writer</param>
      protected void WriteCommonViewDataToXml(XmlWriterClass writer)
      {
         writer.WriteStartElement("Common");
         // XAxis is stored 1-based, and 0 means no XY graphic. For example, XAxis 3 writes
         // XChannel 2 with XyGraphic true.
         short xChannel = (short)(measureSettings.XAxis - 1);
         if (xChannel < 0)
         {
            writer.WriteBoolean32Element("XyGraphic", false);
            writer.WriteInt32Element("XChannel", 0);
         }
         else
         {
            writer.WriteBoolean32Element("XyGraphic", true);
            writer.WriteInt32Element("XChannel", xChannel);
         }
         writer.WriteEnum32Element("MinMaxValues", MinMaxVisibleEnum.Current);
         writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the time view data to XML.
      /// </summary>
      /// <param name="writer">Writer</param>
      protected void WriteTimeViewDataToXml(XmlWriterClass writer)
      {
         writer.WriteStartElement("Time");

         RangeStruct range;
         // Protocol mode spans from 0 to the last minus the first timestamp. Views are written
         // before data, so the raw array is read here, which gives the same difference. A protocol
         // file with zero records throws.
         if (measureSettings.ProtMode)
         {
            range = new RangeStruct(0,
               timeStamps[measureSettings.FullValCount - 1] - timeStamps[0]);
         }
         else
         {
            // The isochronous range runs from -recordNumberAtZero * ms to (FullValCount - 1 -
            // recordNumberAtZero) * ms. For example, ticksPerSample 1000, PreTrigger 100 and 1000
            // records give ms 0.1 and a range of -10 to 89.9.
            double ms = (double)ticksPerSample / 10000;
            range = new RangeStruct((-recordNumberAtZero) * ms,
               ((measureSettings.FullValCount - 1) - recordNumberAtZero) * ms);
         }
         writer.WriteRangeElement("CurrentRange", range);
         // Absolute time is claimed only for protocol files whose zero time is not the default
         // DateTime.
         writer.WriteBoolean32Element("Absolute", measureSettings.ProtMode && dateTimeAtZero.Ticks != 0);
         writer.WriteBoolean32Element("Automatic", true);
         writer.WriteEnum32Element("TimeFormat", TimeSpanFormatEnum.HMS);
         writer.WriteInt32Element("Decimals", 0);
         writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the state view data to XML.
      /// </summary>
      /// <param name="writer">Writer</param>
      protected void WriteStateViewDataToXml(XmlWriterClass writer)
      {
         writer.WriteStartElement("State");
         writer.WriteBoolean32Element("Visible", false);
         writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the view data channel to XML.
      /// </summary>
      /// <param name="channelNumber">Channel number</param>
      /// <param name="writer">Writer</param>
      protected void WriteChannelViewDataToXml(int channelNumber, XmlWriterClass writer)
      {
         ChannelSettingsClass cs = channelSettings[channelNumber];

         writer.WriteStartElement("Channel");

         sbyte decimals = (sbyte)channelSettings[channelNumber].Point;
         // The current range comes from the channel record's ActLoRange and ActHiRange, scaled by
         // its Point decimals.
         RangeStruct range = ImportedRecordingUtilities.ConvertRange(cs.ActLoRange, cs.ActHiRange, decimals);
         writer.WriteRangeElement("CurrentRange", range);
         writer.WriteBoolean32Element("Visible", cs.Active != 0);
         writer.WriteColorElement("Color", GetChannelColorIndex(channelNumber));
         writer.WriteEnum32Element("MinMaxValues", MinMaxVisibleEnum.Current);
         // LeftAxis and RightAxis are bit masks indexed by channel position. For example, LeftAxis
         // 5 (binary 101) puts channels 0 and 2 on the left scale.
         bool leftScale = ((measureSettings.LeftAxis >> channelNumber) & 1) == 1;
         bool rightScale = ((measureSettings.RightAxis >> channelNumber) & 1) == 1;
         writer.WriteBoolean32Element("LeftScale", leftScale);
         writer.WriteBoolean32Element("RightScale", rightScale);
         writer.WriteInt32Element("Gap", 0);
         writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the time data to XML.
      /// </summary>
      /// <param name="writer">Writer</param>
      protected void WriteTimeDataToXml(XmlWriterClass writer)
      {
         if (measureSettings.ProtMode)
         {
            // The stored array is rewritten in place. The marker -1 first becomes 0, then every
            // entry is made relative to firstTimeStamp and clamped at 0. For example, with a first
            // value of 5000, entry 5030 becomes 30 and -1 becomes 0. Later reads of timeStamps see
            // these relative values.
            for (int i = 0; i < timeStamps.Length; i++)
            {
               if (timeStamps[i] == -1)
               {
                  timeStamps[i] = 0;
               }
               timeStamps[i] -= firstTimeStamp;
               if (timeStamps[i] < 0)
               {
                  timeStamps[i] = 0;
               }
            }
            writer.WriteStartElement("Time");
            writer.WriteInt32ArrayElement("TimeStamps", timeStamps);
            writer.WriteEndElement();
         }
      }

      /// <summary>
      /// Writes the channel data to XML.
      /// </summary>
      /// <param name="channelNumber">Channel number</param>
      /// <param name="writer">Writer</param>
      protected void WriteChannelDataToXml(int channelNumber, XmlWriterClass writer)
      {
         writer.WriteStartElement("Channel");
         // Writes the widened sample row for the channel position, including any null
         // substitutions made while loading.
         writer.WriteInt32ArrayElement("Values", values[channelNumber]);
         writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the state data to XML.
      /// </summary>
      /// <param name="writer">Writer</param>
      protected void WriteStateDataToXml(XmlWriterClass writer)
      {
         // States are written only in protocol mode, the only case in which LoadFromFile allocates
         // them.
         if (measureSettings.ProtMode)
         {
            writer.WriteStartElement("State");
            writer.WriteInt32ArrayElement("States", states);
            writer.WriteEndElement();
         }
      }

      /// <summary>
      /// Writes to XML.
      /// </summary>
      /// <param name="writer">Writer</param>
      private void WriteToXml(XmlWriterClass writer)
      {
         // The sections are written in a fixed order. The metadata must precede the views, because
         // the time-view writer relies on fields set during the metadata pass.
         writer.WriteStartElement("MelriNo-Recording");
         writer.WriteInt32Attribute("Version", 600);
         WriteMetaDataToXml(writer);
         WriteViewToXml(writer);
         WriteFavoritesToXml(writer);
         WriteRemarksToXml(writer);
         WriteDataToXml(writer);
         WriteAttachmentsToXml(writer);
         writer.WriteEndElement();
      }

      private void WriteRemarksToXml(XmlWriterClass writer)
      {
         // No remarks are imported, so only a zero count is written.
         writer.WriteStartElement("Remarks", true);
         writer.WriteInt32Element("Count", 0);
         writer.WriteEndElement(true);
      }

      /// <summary>
      /// Writes the attachments to XML.
      /// </summary>
      /// <param name="writer">Writer</param>
      public void WriteAttachmentsToXml(XmlWriterClass writer)
      {
         // No attachments exist in this format, so only a zero count is written.
         writer.WriteStartElement("Attachments");
         writer.WriteInt32Element("Count", 0);
         writer.WriteEndElement();
      }
      /// <summary>
      /// Writes the meta data to XML.
      /// </summary>
      /// <param name="writer">Writer</param>
      private void WriteMetaDataToXml(XmlWriterClass writer)
      {
         // Writes the common, time and state metadata, then one Channel element per channel in
         // position order.
         writer.WriteStartElement("MetaData", true);

         WriteCommonMetaData(writer);
         WriteTimeMetaData(writer);
         WriteStateMetaData(writer);

         for (int i = 0; i < ChannelCount; i++)
         {
            this.WriteChannelMetaData(i, writer);
         }
         writer.WriteEndElement(true);
      }

      /// <summary>
      /// Writes the data to XML.
      /// </summary>
      /// <param name="writer">Writer</param>
      private void WriteDataToXml(XmlWriterClass writer)
      {
         // Time and state data appear only for protocol files, followed by one value array per
         // channel.
         writer.WriteStartElement("Data");

         this.WriteTimeDataToXml(writer);
         this.WriteStateDataToXml(writer);

         for (int i = 0; i < ChannelCount; i++)
         {
            this.WriteChannelDataToXml(i, writer);
         }
         writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the view data to XML.
      /// </summary>
      /// <param name="writer">Writer</param>
      private void WriteViewToXml(XmlWriterClass writer)
      {
         // A single view with a one-sheet layout is created, holding common, time, state, channel
         // and remarks view data.
         writer.WriteStartElement("Views", true);
         writer.WriteInt32Attribute("Count", 1);
         writer.WriteEnum32Element("Layout", SheetLayoutEnum.One);
         writer.WriteStartElement("View", false);

         WriteCommonViewDataToXml(writer);
         WriteTimeViewDataToXml(writer);
         WriteStateViewDataToXml(writer);

         for (int i = 0; i < ChannelCount; i++)
         {
            WriteChannelViewDataToXml(i, writer);
         }

         WriteRemarksViewDataToXml(writer);

         writer.WriteEndElement(false);
         writer.WriteEndElement(true);
      }

      /// <summary>
      /// Writes the remarks view data to XML.
      /// </summary>
      /// <param name="writer">Writer</param>
      protected void WriteRemarksViewDataToXml(XmlWriterClass writer)
      {
         // Remarks display is written as 0, since no remarks are imported.
         writer.WriteStartElement("Remarks");
         writer.WriteUInt32Element("Display", 0);
         writer.WriteEndElement();
      }

      /// <summary>
      /// Writes the favorites to XML.
      /// </summary>
      /// <param name="writer">Writer</param>
      private void WriteFavoritesToXml(XmlWriterClass writer)
      {
         // Favorites are always empty for imported files.
         writer.WriteStartElement("Favorites", true);
         writer.WriteInt32Attribute("Count", 0);
         writer.WriteEndElement(true);
      }

      /// <summary>
      /// Saves to binary stream.
      /// </summary>
      /// <param name="stream">Target stream</param>
      /// <returns></returns>
      public ResultClass SaveToBinaryStream(Stream stream)
      {
         ResultClass result = true;
         try
         {
            // Any exception thrown while building or writing the XML is caught and reported as a
            // failed result carrying no message.
            result = XmlWriterClass.SaveToBinaryStream(stream, this.WriteToXml);
         }
         catch (Exception)
         {
            result = false;
         }
         return result;
      }

      /// <summary>
      /// Both -1 and 0 pass to ToDateTime as 0, unshifted. Any other value is shifted by
      /// timeCorrection - LegacyTimeOffset. For example, 300,000,000 with no correction becomes
      /// 47,539,200.
      /// </summary>
      private DateTime ConvertTimeStampToDateTime(int value)
      {
         if (value == -1)
         {
            value = 0;
         }
         if (value != 0)
         {
            value += timeCorrection - LegacyTimeOffset;
         }
         return ConvertExtensions.ToDateTime(value);
      }

      /// <summary>
      /// Applies the same mapping as ConvertTimeStampToDateTime but returns the shifted seconds as
      /// a double instead of a DateTime.
      /// </summary>
      private double ConvertTimeStamp(int value)
      {
         if (value == -1)
         {
            value = 0;
         }
         if (value != 0)
         {
            value += timeCorrection - LegacyTimeOffset;
         }
         return value;
      }

      #region Nested Classes

      #region MeasureClass
      /// <summary>
      /// Abbild von <c>HMGRECWIN_MEASURE</c> im <see href="HMGWinV1SourceDoc">mwonet.bas</see>.
      /// </summary>
      private class MeasureClass
      {
         /// <summary>
         /// Left internal so that LoadFromFile can compare the raw start time without going through
         /// the Time property.
         /// </summary>
         internal int time;
         private int finishTime;
         private byte[] factoryName;
         private byte[] measureName;

         #region ReadFromFile
         /// <summary>
         /// Ladet aus einem Stream die von mwonet.bas YRecMWONetControl.LoadFromFile() hinter dem Teststring gelesenen Daten.
         /// </summary>
         /// <param name="reader">Oeffnet zu lesenden Stream</param>
         public void ReadFromBuffer(BufferReaderClass reader)
         {
            // Fields are read strictly in file order. Every read advances the reader, including
            // the ones whose values are discarded, and dropping any read would shift all later
            // fields.
            int bytesFullStart = reader.UnreadBytes;

            Mode = reader.ReadByte();
            time = reader.ReadInt32();
            finishTime = reader.ReadInt32();
            Station = reader.ReadInt32();
            // Text fields such as this one are length-prefixed: byte 0 holds the character count,
            // and the property getters decode the rest.
            factoryName = reader.ReadData(16);
            ValNum = reader.ReadInt16();

            channelActive = reader.ReadData(8);

            for (int chan = 0; chan < 8; chan++)
            {
               channelLoRange[chan] = reader.ReadInt16();
            }

            for (int chan = 0; chan < 8; chan++)
            {
               channelHiRange[chan] = reader.ReadInt16();
            }

            channelPoint = reader.ReadData(8);

            for (int chan = 0; chan < 8; chan++)
            {
               channelUnit[chan] = reader.ReadData(6);
            }

            // Only two reference and two scale values are stored in the file. GetChannelRefVal and
            // GetChannelScaleVal map channel indices 4 and 5 onto slots 0 and 1.
            for (int i = 0; i < 2; i++)
            {
               channelRefVal[i] = reader.ReadInt16();
            }
            for (int i = 0; i < 2; i++)
            {
               channelScaleVal[i] = reader.ReadInt16();
            }

            TriggerOperation = reader.ReadByte();

            for (int i = 0; i < 2; i++)
            {
               triggerSource[i] = reader.ReadByte();
            }

            for (int i = 0; i < 2; i++)
            {
               triggerXEdge[i] = reader.ReadByte();
            }
            for (int i = 0; i < 2; i++)
            {
               triggerChannel[i] = reader.ReadByte();
            }
            for (int i = 0; i < 2; i++)
            {
               triggerUnit[i] = reader.ReadData(6);
            }
            for (int i = 0; i < 2; i++)
            {
               triggerPoint[i] = reader.ReadByte();
            }
            for (int i = 0; i < 2; i++)
            {
               triggerVal[i] = reader.ReadInt16();
            }
            for (int i = 0; i < 2; i++)
            {
               triggerIEdge[i] = reader.ReadByte();
            }
            for (int i = 0; i < 2; i++)
            {
               triggerLoLimit[i] = reader.ReadInt16();
            }
            for (int i = 0; i < 2; i++)
            {
               triggerHiLimit[i] = reader.ReadInt16();
            }
            for (int i = 0; i < 2; i++)
            {
               triggerStartMode[i] = reader.ReadByte();
            }
            for (int i = 0; i < 2; i++)
            {
               triggerStartTime[i] = reader.ReadInt32();
            }
            for (int i = 0; i < 2; i++)
            {
               triggerDistance[i] = reader.ReadByte();
            }
            for (int i = 0; i < 2; i++)
            {
               triggerCount[i] = reader.ReadInt16();
            }

            PreO = reader.ReadInt16();
            RateO = reader.ReadByte();
            TriggerState = reader.ReadByte();

            // These eight values and the two that follow are read only to advance past their
            // bytes.
            for (int i = 0; i < 8; i++)
            {
               reader.ReadInt32();
            }
            reader.ReadInt32();
            reader.ReadInt32();

            measureName = reader.ReadData(81);

            FirstTimeO = reader.ReadInt32();
            LastTimeO = reader.ReadInt32();
            FirstValO = reader.ReadInt16();
            LastValO = reader.ReadInt16();
            XAxisO = reader.ReadByte();

            for (int i = 0; i < 8; i++)
            {
               loBound[i] = reader.ReadInt16();
            }

            for (int i = 0; i < 8; i++)
            {
               hiBound[i] = reader.ReadInt16();
            }

            for (int i = 0; i < 8; i++)
            {
               color[i] = reader.ReadByte();
            }

            for (int i = 0; i < 8; i++)
            {
               shape[i] = reader.ReadByte();
            }

            for (int i = 0; i < 8; i++)
            {
               gActive[i] = reader.ReadByte();
            }

            OutputOptions = reader.ReadInt16();
            CurrentLine = reader.ReadInt16();
            MCommentLen = reader.ReadInt16();
            // The comment is read as a string with a limit of 1025, and WriteCommonMetaData later
            // cuts it to MCommentLen characters.
            MComment = reader.ReadString(StringStreamingEnum.F0x00, 1024 + 1);

            for (int i = 0; i < 8; i++)
            {
               name[i] = reader.ReadData(8);
            }
            int bytesFullEnd = reader.UnreadBytes;
         }
         #endregion
         #region Attribute

         #region Read only

         public byte Mode { get; private set; }

         public int Time
         {
            get { return time; }
         }

         public int FinishTime
         {
            get { return finishTime; }
         }

         public int Station { get; private set; }

         public string FactoryName
         {
            get
            {
               // The prefix byte is clamped to the buffer size minus one. For example, a 16-byte
               // buffer with prefix 20 yields 15 characters, and a prefix of 0 yields an empty
               // string after trimming.
               int stringLenght = factoryName[0];
               string s = Encoding.Default.GetString(factoryName, 1, Math.Min(stringLenght, factoryName.Length - 1));

               return s.Trim();
            }
         }

         public short ValNum { get; private set; }

         public byte GetChannelActive(int index)
         {
            // Indices outside 0..7 throw IndexOutOfRangeException before the array is touched.
            if (index < 0 || index > 7)
               throw new IndexOutOfRangeException("Index out of range.");

            return channelActive[index];
         }

         public short GetChannelLoRange(int index)
         {
            if (index < 0 || index > 7)
               throw new IndexOutOfRangeException("Index out of range.");

            return channelLoRange[index];
         }

         public short GetChannelHiRange(int index)
         {
            if (index < 0 || index > 7)
               throw new IndexOutOfRangeException("Index out of range.");

            return channelHiRange[index];
         }

         public int GetChannelSpan(int index)
         {
            if (index < 0 || index > 7)
               throw new IndexOutOfRangeException("Index out of range.");

            // The span is computed in int, so even -32768 to 32767 gives 65535 without overflow.
            return channelHiRange[index] - channelLoRange[index];
         }

         public byte GetChannelPoint(int index)
         {
            if (index < 0 || index > 7)
               throw new IndexOutOfRangeException("Index out of range.");

            return channelPoint[index];
         }

         public string GetChannelUnit(int index)
         {
            if (index < 0 || index > 7)
               throw new IndexOutOfRangeException("Index out of range.");

            int stringLenght = channelUnit[index][0];
            string s = Encoding.Default.GetString(channelUnit[index], 1, Math.Min(stringLenght, channelUnit[index].Length - 1));

            return s.Trim();
         }

         public short GetChannelRefVal(int index)
         {
            // Only indices 4 and 5 are accepted. Index 5, for example, returns channelRefVal[1].
            if (index < 4 || index > 5)
               throw new IndexOutOfRangeException("Index out of range.");

            index -= 4;
            return channelRefVal[index];
         }

         public short GetChannelScaleVal(int index)
         {
            if (index < 4 || index > 5)
               throw new IndexOutOfRangeException("Index out of range.");

            index -= 4;
            return channelScaleVal[index];
         }

         public byte TriggerOperation { get; private set; }

         public byte GetTriggerSource(int index)
         {
            // Trigger data exists for two triggers only, so indices outside 0..1 throw.
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            return triggerSource[index];
         }

         public byte GetTriggerXEdge(int index)
         {
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            return triggerXEdge[index];
         }

         public byte GetTriggerChannel(int index)
         {
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            return triggerChannel[index];
         }

         public string GetTriggerUnit(int index)
         {
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            int stringLenght = triggerUnit[index][0];
            string s = Encoding.Default.GetString(triggerUnit[index], 1, Math.Min(stringLenght, triggerUnit[index].Length - 1));

            return s.Trim();
         }

         public byte GetTriggerPoint(int index)
         {
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            return triggerPoint[index];
         }

         public short GetTriggerVal(int index)
         {
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            return triggerVal[index];
         }

         public byte GetTriggerIEdge(int index)
         {
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            return triggerIEdge[index];
         }

         public short GetTriggerLoLimit(int index)
         {
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            return triggerLoLimit[index];
         }

         public short GetTriggerHiLimit(int index)
         {
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            return triggerHiLimit[index];
         }

         public byte GetTriggerStartMode(int index)
         {
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            return triggerStartMode[index];
         }

         public int GetTriggerStartTime(int index)
         {
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            return triggerStartTime[index];
         }

         public byte GetTriggerDistance(int index)
         {
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            return triggerDistance[index];
         }

         public short GetTriggerCount(int index)
         {
            if (index < 0 || index > 1)
               throw new IndexOutOfRangeException("Index out of range.");

            return triggerCount[index];
         }

         public short PreO { get; private set; }

         public byte RateO { get; private set; }

         public byte TriggerState { get; private set; }

         public string MeasureName
         {
            get
            {
               int stringLenght = measureName[0];
               string s = Encoding.Default.GetString(measureName, 1, Math.Min(stringLenght, measureName.Length - 1));

               return s.Trim();
            }
         }

         public int FirstTimeO { get; private set; }

         public int LastTimeO { get; private set; }

         public short FirstValO { get; private set; }

         public short LastValO { get; private set; }

         public byte XAxisO { get; private set; }

         public short GetLoBound(int index)
         {
            if (index < 0 || index > 8)
               throw new IndexOutOfRangeException("Index out of range.");

            return loBound[index];
         }

         public short GetHiBound(int index)
         {
            if (index < 0 || index > 8)
               throw new IndexOutOfRangeException("Index out of range.");

            return hiBound[index];
         }

         public byte GetColor(int index)
         {
            if (index < 0 || index > 8)
               throw new IndexOutOfRangeException("Index out of range.");

            return color[index];
         }

         public byte GetShape(int index)
         {
            if (index < 0 || index > 8)
               throw new IndexOutOfRangeException("Index out of range.");

            return shape[index];
         }

         public byte GetGActive(int index)
         {
            if (index < 0 || index > 8)
               throw new IndexOutOfRangeException("Index out of range.");

            return gActive[index];
         }

         public short OutputOptions { get; private set; }

         public short CurrentLine { get; private set; }

         public short MCommentLen { get; private set; }

         public string MComment { get; private set; }

         public string GetName(int index)
         {
            if (index < 0 || index > 8)
               throw new IndexOutOfRangeException("Index out of range.");

            int stringLenght = name[index][0];
            string s = Encoding.Default.GetString(name[index], 1, Math.Min(stringLenght, name[index].Length - 1));

            return s.Trim();
         }

         #endregion
         #region read and write
         /// <summary>
         /// The outer arrays are pre-sized. The jagged inner arrays for units and names stay null
         /// until ReadFromBuffer fills them, so their getters throw NullReferenceException before a
         /// load.
         /// </summary>
         private byte[] channelActive = new byte[8];
         private short[] channelLoRange = new short[8];
         private short[] channelHiRange = new short[8];
         private byte[] channelPoint = new byte[8];
         private byte[][] channelUnit = new byte[8][];
         private short[] channelRefVal = new short[8];
         private short[] channelScaleVal = new short[8];

         private byte[] triggerSource = new byte[2];
         private byte[] triggerXEdge = new byte[2];
         private byte[] triggerChannel = new byte[2];
         private byte[][] triggerUnit = new byte[2][];
         private byte[] triggerPoint = new byte[2];
         private short[] triggerVal = new short[2];
         private byte[] triggerIEdge = new byte[2];
         private short[] triggerLoLimit = new short[2];
         private short[] triggerHiLimit = new short[2];
         private byte[] triggerStartMode = new byte[2];
         private int[] triggerStartTime = new int[2];
         private byte[] triggerDistance = new byte[2];
         private short[] triggerCount = new short[2];

         private short[] loBound = new short[8];
         private short[] hiBound = new short[8];
         private byte[] color = new byte[8];
         private byte[] shape = new byte[8];
         private byte[] gActive = new byte[8];

         private byte[][] name = new byte[8][];
         #endregion
         #endregion
      }
      #endregion

      #region MeasureSettingsStruct
      /// <summary>
      /// Abbild von <c>MWONet.HMGRECWIN_MEASURE_SETTINGS</c> im <see href="MWONET.bas">mwonet.bas</see>.
      /// </summary>
      private struct MeasureSettingsStruct
      {
         /// <summary>
         /// Ladet aus einem Stream die von mwonet.bas YRecMWONetControl.LoadFromFile() hinter den Kanaleinstellungen
         /// gelesenen Daten.
         /// </summary>
         /// <param name="reader">Oeffnet zu lesenden Stream</param>
         public void ReadFromBuffer(BufferReaderClass reader)
         {
            // Twelve 32-bit values are read in file order. Any non-zero first value switches the
            // whole file into protocol mode.
            ProtMode = reader.ReadInt32() != 0;
            FirstVal = reader.ReadInt32();
            ActValCount = reader.ReadInt32();
            FullValCount = reader.ReadInt32();
            ChanCount = reader.ReadInt32();
            XAxis = reader.ReadInt32();
            LeftAxis = reader.ReadInt32();
            RightAxis = reader.ReadInt32();
            PreTrigger = reader.ReadInt32();
            SampleRate = reader.ReadInt32();
            CaptionVisible = reader.ReadInt32();
            IsOverlayMeasure = reader.ReadInt32();
         }

         #region Attribute

         public bool ProtMode { get; private set; }

         /// <summary>
         /// FirstVal and ActValCount have public setters because LoadFromFile overwrites them in
         /// protocol mode.
         /// </summary>
         public int FirstVal { get; set; }

         public int ActValCount { get; set; }

         public int FullValCount { get; private set; }

         public int ChanCount { get; private set; }

         public int XAxis { get; private set; }

         public int LeftAxis { get; private set; }

         public int RightAxis { get; private set; }

         public int PreTrigger { get; private set; }

         public int SampleRate { get; private set; }

         public int CaptionVisible { get; private set; }

         public int IsOverlayMeasure { get; private set; }

         #endregion
      }
      #endregion MeasureSettingsStruct

      #region ChannelSettingsClass
      /// <summary>
      /// Abbild von <c>MWONet.HMGRECWIN_RECORDER_CHANNEL_SETTINGS</c> im <see href="MWONET.bas">mwonet.bas</see>.
      /// </summary>
      private class ChannelSettingsClass
      {
         private byte[] chanName;
         private byte[] xName;
         private byte[] mUnit;

         public static ChannelSettingsClass CreateFromBuffer(BufferReaderClass reader)
         {
            ChannelSettingsClass cs = new ChannelSettingsClass();

            // The record is read field by field in file order. The two 16-bit reads whose values
            // are dropped keep the following fields aligned, and ActHiRange is stored before
            // ActLoRange.
            cs.Chan = reader.ReadInt32();
            cs.chanName = reader.ReadData(9);
            cs.xName = reader.ReadData(17);
            reader.ReadInt16();
            cs.Color = reader.ReadInt32();
            cs.Colorindex = reader.ReadInt32();
            cs.Style = reader.ReadInt32();
            cs.Active = reader.ReadInt32();
            cs.FullLoRange = reader.ReadInt32();
            cs.FullHiRange = reader.ReadInt32();
            cs.Point = reader.ReadInt32();
            cs.mUnit = reader.ReadData(6);
            reader.ReadInt16();
            cs.ActHiRange = reader.ReadInt32();
            cs.ActLoRange = reader.ReadInt32();
            cs.TimeOffset = reader.ReadInt32();

            return cs;
         }

         #region Attribute
         public int Chan { get; private set; }

         public string ChanName
         {
            get
            {
               // Uses the same length-prefixed decoding as MeasureClass. An empty name makes
               // WriteChannelMetaData use its fallback caption.
               int stringLenght = chanName[0];
               string s = Encoding.Default.GetString(chanName, 1, Math.Min(stringLenght, chanName.Length - 1));

               return s.Trim();
            }
         }

         public string XName
         {
            get
            {
               int stringLenght = xName[0];
               string s = Encoding.Default.GetString(xName, 1, Math.Min(stringLenght, xName.Length - 1));

               return s.Trim();
            }
         }

         public int Color { get; private set; }

         /// <summary>
         /// This raw value indexes ColorConvertTable in GetChannelColorIndex, so only 0..15 are
         /// usable.
         /// </summary>
         public int Colorindex { get; private set; }

         public int Style { get; private set; }

         public int Active { get; private set; }

         public int FullLoRange { get; private set; }

         public int FullHiRange { get; private set; }

         /// <summary>
         /// Point gives the number of decimals that both the metadata and view writers use to scale
         /// this channel's ranges.
         /// </summary>
         public int Point { get; private set; }

         public string MUnit
         {
            get
            {
               int stringLenght = mUnit[0];
               string s = Encoding.Default.GetString(mUnit, 1, Math.Min(stringLenght, mUnit.Length - 1));

               return s.Trim();
            }
         }

         /// <summary>
         /// The file stores the high value before the low value, and WriteChannelViewDataToXml
         /// passes them in low, high order.
         /// </summary>
         public int ActHiRange { get; private set; }

         public int ActLoRange { get; private set; }

         public int TimeOffset { get; private set; }

         #endregion
      }
      #endregion

      #endregion
   }
}
