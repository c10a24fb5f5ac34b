/*
 * Builds a synthetic recording in the same element layout RecordingClass reads: sine-wave channels
 * with optional min/max bands and optional random timestamps, one view, and empty favorites,
 * remarks and attachments. WriteExample takes all its settings from the public static fields, and
 * it is passed as the write callback to XmlWriterClass for binary or text output to a file or a
 * memory stream. The CreateBinaryFile overloads overwrite those fields before writing, so their
 * values stay in effect for every later call, including CreateXmlFile and the stream methods.
 */
using System;
using System.IO;

using MelriNo.Io;
using MelriNo.Recording.Data;
using MelriNo.Recording.View;

namespace MelriNo.Recording
{
    public class RecordingExample
    {
        /// <summary>
        /// Defaults used until a CreateBinaryFile overload overwrites them.
        /// </summary>
        public static int ChannelCount = 2;
        public static int RecordCount = 10000;
        public static bool WithMinMax = true;
        public static bool WithTimeStamps = false;
        public static int TicksPerSample = 100;
        public static DateTime StartTime = new DateTime(2011, 5, 1, 12, 30, 0);

        private static void WriteExample(XmlWriterClass writer)
        {
            // Timestamps start at -100 and grow by 1 to 49 per record (Random.Next's upper bound
            // is exclusive). They are always generated but written only when WithTimeStamps is
            // true.
            float[] timeStamps = new float[RecordCount];
            float nextTimeStamp = -100;
            Random random = new Random();
            for (int ii = 0; ii < RecordCount; ii++)
            {
                timeStamps[ii] = nextTimeStamp;
                nextTimeStamp += (random.Next(1, 50));
            }

            short views = 1;

            float[][] values = new float[ChannelCount][];
            float[][] minValues = new float[ChannelCount][];
            float[][] maxValues = new float[ChannelCount][];

            for (int channel = 0; channel < ChannelCount; channel++)
            {
                values[channel] = new float[RecordCount];
                if (WithMinMax)
                {
                    minValues[channel] = new float[RecordCount];
                    maxValues[channel] = new float[RecordCount];
                }
                float oldValue = 0;
                for (int recordNumber = 0; recordNumber < RecordCount; recordNumber++)
                {
                    // 50 + 49.9·sin(record·77/RecordCount + channel) stays within 0.1 to 99.9,
                    // inside the 0–100 measuring range. The channel term shifts each channel's
                    // phase by one radian, e.g. record 0 gives 50 on channel 0 and about 92 on
                    // channel 1.
                    float value = (float)(50 + 49.9 * System.Math.Sin(recordNumber * 77d / RecordCount + channel));
                    values[channel][recordNumber] = value;
                    if (WithMinMax)
                    {
                        // The first record's band is the value itself. Later records take the
                        // smaller of the previous value and the value minus 0 to 4.9, and the
                        // larger of the previous value and the value plus 0 to 4.9, so each band
                        // also covers the previous sample.
                        if (recordNumber == 0)
                        {
                            minValues[channel][recordNumber] = value;
                            maxValues[channel][recordNumber] = value;
                        }
                        else
                        {
                            minValues[channel][recordNumber] = (float)Math.Min(oldValue, value - random.Next(0, 50) / 10f);
                            maxValues[channel][recordNumber] = (float)Math.Max(oldValue, value + random.Next(0, 50) / 10f);
                        }
                    }
                    oldValue = value;
                }
            }

            writer.WriteStartElement("MelriNo-Recording");
            // Must match RecordingClass.CurrentFormatVersion. Anything above 510 makes the reader
            // expect the Remarks and Attachments elements written below.
            writer.WriteInt32Attribute("Version", 600); // RecordingClass.CurrentFormatVersion

            // Sections follow RecordingClass.WriteToXml's order: MetaData, Views, Favorites,
            // Remarks, Data, Attachments.
            writer.WriteStartElement("MetaData", true);

            writer.WriteStartElement("Common");
            writer.WriteInt32Element("ChannelCount", ChannelCount);
            writer.WriteInt32Element("RecordCount", RecordCount);
            writer.WriteBoolean32Element("MinMaxValues", WithMinMax);
            writer.WriteDateTimeElement("StartTime", StartTime);
            writer.WriteStringElement("Info", "");
            writer.WriteStringElement("Comment", "");
            writer.WriteEndElement(); // Common

            writer.WriteStartElement("Time");
            if (WithTimeStamps)
            {
                writer.WriteEnum32Element<TimeNotationEnum>("Notation", TimeNotationEnum.TimeStamps);
            }
            else
            {
                writer.WriteEnum32Element<TimeNotationEnum>("Notation", TimeNotationEnum.Isochronous);
            }
            writer.WriteInt32Element("TicksPerSample", TicksPerSample);
            writer.WriteInt32Element("RecordNumberAtZero", 0);
            writer.WriteDateTimeElement("DateTimeAtZero", StartTime);
            writer.WriteEnum32Element<RecordingDataTypeEnum>("DataType", RecordingDataTypeEnum.Single);
            writer.WriteEndElement(); // Time

            writer.WriteStartElement("State");
            writer.WriteBoolean32Element("Exists", false);
            writer.WriteUInt32Element("Key", 0);
            writer.WriteEndElement(); // State

            for (int channel = 0; channel < ChannelCount; channel++)
            {
                RangeStruct measuringRange = new RangeStruct(0, 100);
                writer.WriteStartElement("Channel");
                writer.WriteStringElement("ChannelId", "Ch" + channel.Format(), 7); // Verweis auf Originalkanal, nach addchannel ergänzt
                writer.WriteStringElement("Caption", Texts.Channel + (channel + 1).Format(), 31);
                writer.WriteRangeElement("MeasuringRange", measuringRange);
                writer.WriteInt32Element("Decimals", 1);
                writer.WriteStringElement("Unit", "bar", 13);
                writer.WriteEnum32Element<RecordingDataTypeEnum>("DataType", RecordingDataTypeEnum.Single);
                writer.WriteInt32Element("Gap", 0);
                writer.WriteEndElement(); // Channel
            }
            writer.WriteEndElement(true); // MetaData

            writer.WriteStartElement("Views", true);
            writer.WriteInt32Attribute("Count", views);
            writer.WriteEnum32Element<SheetLayoutEnum>("Layout", SheetLayoutEnum.One);
            for (int view = 0; view < views; view++)
            {
                writer.WriteStartElement("View", false);

                writer.WriteStartElement("Common");
                writer.WriteBoolean32Element("XyGraphic", false);
                writer.WriteInt32Element("XChannel", 0);
                writer.WriteEnum32Element<MinMaxVisibleEnum>("MinMaxValues", MinMaxVisibleEnum.Current);
                writer.WriteEndElement(); // Common

                writer.WriteStartElement("Time");
                RangeStruct currentRange;
                // Time range = samples × TicksPerSample / 10000, e.g. 10000 records at 100 ticks
                // give 0 to 100. With timestamps the last timestamp is used in place of the record
                // count.
                double factor = TicksPerSample / 10000.0;
                if (WithTimeStamps)
                {
                    currentRange = (new RangeStruct(0, timeStamps[RecordCount - 1] * factor));
                }
                else
                {
                    currentRange = (new RangeStruct(0, RecordCount * factor));
                }
                writer.WriteRangeElement("CurrentRange", currentRange);
                writer.WriteBoolean32Element("Absolute", false);
                writer.WriteBoolean32Element("Automatic", true);
                writer.WriteEnum32Element<TimeSpanFormatEnum>("TimeFormat", TimeSpanFormatEnum.TimeAsClock);
                writer.WriteInt32Element("Decimals", 0);
                writer.WriteEndElement(); // Time

                writer.WriteStartElement("State");
                writer.WriteBoolean32Element("Visible", false);
                writer.WriteEndElement(); // State

                for (int channel = 0; channel < ChannelCount; channel++)
                {
                    writer.WriteStartElement("Channel");
                    RangeStruct measuringRange = new RangeStruct(0, 100);
                    writer.WriteRangeElement("CurrentRange", measuringRange);
                    writer.WriteBoolean32Element("Visible", true);
                    writer.WriteColorElement("Color", RecordingUtilities.GetDefaultChannelColor(channel));
                    writer.WriteEnum32Element<MinMaxVisibleEnum>("MinMaxValues", MinMaxVisibleEnum.Current);
                    writer.WriteBoolean32Element("LeftScale", true);
                    writer.WriteBoolean32Element("RightScale", false);
                    writer.WriteInt32Element("Gap", 0);
                    writer.WriteEndElement(); // Channel
                }
                writer.WriteStartElement("Remarks");
                writer.WriteUInt32Element("Display", 0);
                writer.WriteEndElement(); // Remarks

                writer.WriteEndElement(false); // View
            }
            writer.WriteEndElement(true); // Views

            // Favorites and Remarks are written with Count 0 and no children, because the readers
            // loop over Count.
            writer.WriteStartElement("Favorites", true);
            writer.WriteInt32Attribute("Count", 0);
            writer.WriteEndElement(true); // Favorites

            writer.WriteStartElement("Remarks", true);
            writer.WriteInt32Attribute("Count", 0);
            writer.WriteEndElement(true); // Remarks

            writer.WriteStartElement("Data");

            // A Time element with the timestamp array is written only in timestamp mode.
            if (WithTimeStamps)
            {
                writer.WriteStartElement("Time");
                writer.WriteSingleArrayElement("TimeStamps", timeStamps);
                writer.WriteEndElement();
            }
            for (int channel = 0; channel < ChannelCount; channel++)
            {
                writer.WriteStartElement("Channel");
                writer.WriteSingleArrayElement("Values", values[channel]);
                // Min and max arrays are written only when WithMinMax is set, matching the
                // MinMaxValues flag in the Common metadata.
                if (WithMinMax)
                {
                    writer.WriteSingleArrayElement("MinValues", minValues[channel]);
                    writer.WriteSingleArrayElement("MaxValues", maxValues[channel]);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement(); // Data

            writer.WriteStartElement("Attachments"); // Attachment
            writer.WriteInt32Attribute("Count", 0);
            writer.WriteEndElement(); // Attachment

            writer.WriteEndElement(); // MelriNo-Recording
        }

        public static void CreateBinaryFile(PathClass filePath, int channelCount, int recordCount, bool withMinMax, bool withTimeStamps)
        {
            // Overwrites the shared static settings; TicksPerSample and StartTime keep whatever
            // value they last had.
            RecordCount = recordCount;
            ChannelCount = channelCount;
            WithMinMax = withMinMax;
            WithTimeStamps = withTimeStamps;
            XmlWriterClass.SaveToBinaryFile(filePath, WriteExample);
        }

        public static void CreateBinaryFile(PathClass filePath, int channelCount, int recordCount, int ticksPerSample, DateTime startTime, bool withMinMax, bool withTimeStamps)
        {
            TicksPerSample = ticksPerSample;
            StartTime = startTime;
            // The file name is built from the settings and appended to filePath, e.g. 2 channels,
            // 10000 records, 100 ticks and min/max without timestamps give
            // "2x10000_100tps_MM.herf4".
            string settings = string.Format("{0}x{1}_{2}tps", channelCount, recordCount, ticksPerSample);
            if (withMinMax) settings += "_MM";
            if (withTimeStamps) settings += "_TS";
            settings += ".herf4";
            CreateBinaryFile(filePath + settings, channelCount, recordCount, withMinMax, withTimeStamps);
        }

        public static void CreateXmlFile(PathClass filePath)
        {
            XmlWriterClass.SaveToTextFile(filePath, WriteExample);
        }

        /// <summary>
        /// The stream is returned without rewinding; RecordingClass.ImportBinary seeks to the start
        /// itself.
        /// </summary>
        public static MemoryStream CreateBinaryStream()
        {
            MemoryStream stream = new MemoryStream();
            XmlWriterClass.SaveToBinaryStream(stream, WriteExample);
            return stream;
        }

        public static MemoryStream CreateXmlStream()
        {
            MemoryStream stream = new MemoryStream();
            XmlWriterClass.SaveToTextStream(stream, WriteExample);
            return stream;
        }
    }
}
