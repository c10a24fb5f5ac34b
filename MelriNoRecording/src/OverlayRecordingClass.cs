using System;
using System.Collections.Generic;
using System.IO;

using MelriNo.Io;
using MelriNo.Recording.Data;
using MelriNo.Recording.View;

namespace MelriNo.Recording
{
    /// <summary>
    /// A temporary recording that lays channels of a second recording over channels of a base
    /// recording. The base channels come first and keep the base record count; the overlay channels
    /// follow with the overlay record count and are shifted by OverlayOffset records: base record i
    /// shows overlay record i - OverlayOffset. FinishOverlay cuts both to the records they share.
    /// </summary>
    public class OverlayRecordingClass : RecordingClass
    {
        private RecordingClass baseRecording;
        private RecordingClass overlayRecording;
        private List<ChannelMetaDataClass> channelMetaData = new List<ChannelMetaDataClass>();
        private List<ChannelDataClass> channelData = new List<ChannelDataClass>();

        public int BaseChannelCount { get; private set; }

        public int OverlayRecordCount { get; private set; }

        public int OverlayOffset { get; set; }

        public PathClass GetFilePath()
        {
            return FilePath;
        }

        /// <summary>
        /// Builds the overlay from the checked channels of both recordings; the time axis and
        /// record count are those of the base recording.
        /// </summary>
        public void Build(RecordingClass baseRecording, bool[] baseChannelChecked, RecordingClass overlayRecording, bool[] overlayChannelChecked)
        {
            this.baseRecording = baseRecording;
            this.overlayRecording = overlayRecording;
            channelMetaData.Clear();
            channelData.Clear();
            for (int i = 0; i < baseChannelChecked.Length; i++)
            {
                if (baseChannelChecked[i])
                {
                    channelMetaData.Add(baseRecording.MetaData.GetChannel(i));
                    channelData.Add(baseRecording.Data.GetChannel(i));
                }
            }
            BaseChannelCount = channelMetaData.Count;
            for (int i = 0; i < overlayChannelChecked.Length; i++)
            {
                if (overlayChannelChecked[i])
                {
                    channelMetaData.Add(overlayRecording.MetaData.GetChannel(i));
                    channelData.Add(overlayRecording.Data.GetChannel(i));
                }
            }
            OverlayRecordCount = overlayRecording.MetaData.Common.RecordCount;
            OverlayOffset = 0;
            FilePath = baseRecording.FilePath;

            MemoryStream stream = new MemoryStream();
            XmlWriterClass.SaveToBinaryStream(stream, WriteOverlayToXml);
            ImportBinary(stream);
        }

        /// <summary>
        /// Keeps only the records where base and overlay channels overlap at the current offset.
        /// </summary>
        public void FinishOverlay()
        {
            int baseCount = MetaData.Common.RecordCount;
            int base0 = Math.Max(0, OverlayOffset);
            int count = Math.Min(baseCount, OverlayRecordCount + OverlayOffset) - base0;
            data.FinishOverlay(base0, base0 - OverlayOffset, count);
            MetaData.Common.SetRecordCount(count);
            OverlayRecordCount = count;
            OverlayOffset = 0;
        }

        private void WriteOverlayToXml(XmlWriterClass writer)
        {
            int recordCount = baseRecording.MetaData.Common.RecordCount;
            writer.WriteStartElement("MelriNo-Recording");
            writer.WriteInt32Attribute("Version", CurrentFormatVersion);

            writer.WriteStartElement("MetaData", true);
            writer.WriteStartElement("Common");
            writer.WriteInt32Element("ChannelCount", channelMetaData.Count);
            writer.WriteInt32Element("RecordCount", recordCount);
            writer.WriteBoolean32Element("MinMaxValues", false);
            writer.WriteDateTimeElement("StartTime", baseRecording.MetaData.Common.StartTime);
            writer.WriteStringElement("Info", "");
            writer.WriteStringElement("Comment", "");
            writer.WriteEndElement();  //<Common>
            baseRecording.MetaData.Time.WriteToXml(writer);
            WriteStateMetaDataToXml(writer);
            foreach (ChannelMetaDataClass channel in channelMetaData)
            {
                channel.WriteToXml(writer);
            }
            writer.WriteEndElement(true);  //<MetaData>

            writer.WriteStartElement("Views", true);
            writer.WriteInt32Attribute("Count", 1);
            writer.WriteEnum32Element<SheetLayoutEnum>("Layout", SheetLayoutEnum.One);
            writer.WriteStartElement("View", false);
            writer.WriteStartElement("Common");
            writer.WriteBoolean32Element("XyGraphic", false);
            writer.WriteInt32Element("XChannel", 0);
            writer.WriteEnum32Element<MinMaxVisibleEnum>("MinMaxValues", MinMaxVisibleEnum.Current);
            writer.WriteEndElement();  //<Common>
            writer.WriteStartElement("Time");
            writer.WriteRangeElement("CurrentRange", new RangeStruct(baseRecording.Data.Time.GetValue(0), baseRecording.Data.Time.GetValue(recordCount - 1)));
            writer.WriteBoolean32Element("Absolute", false);
            writer.WriteBoolean32Element("Automatic", true);
            writer.WriteEnum32Element<TimeSpanFormatEnum>("TimeFormat", TimeSpanFormatEnum.TimeAsClock);
            writer.WriteInt32Element("Decimals", 0);
            writer.WriteEndElement();  //<Time>
            writer.WriteStartElement("State");
            writer.WriteBoolean32Element("Visible", false);
            writer.WriteEndElement();  //<State>
            for (int channel = 0; channel < channelMetaData.Count; channel++)
            {
                writer.WriteStartElement("Channel");
                writer.WriteRangeElement("CurrentRange", channelMetaData[channel].MeasuringRange);
                writer.WriteBoolean32Element("Visible", true);
                writer.WriteColorElement("Color", RecordingUtilities.GetDefaultChannelColor(channel));
                writer.WriteEnum32Element<MinMaxVisibleEnum>("MinMaxValues", MinMaxVisibleEnum.Current);
                writer.WriteBoolean32Element("LeftScale", true);
                writer.WriteBoolean32Element("RightScale", false);
                writer.WriteInt32Element("Gap", 0);
                writer.WriteEndElement();  //<Channel>
            }
            writer.WriteStartElement("Remarks");
            writer.WriteUInt32Element("Display", 0);
            writer.WriteEndElement();  //<Remarks>
            writer.WriteEndElement(false);  //<View>
            writer.WriteEndElement(true);  //<Views>

            writer.WriteStartElement("Favorites", true);
            writer.WriteInt32Attribute("Count", 0);
            writer.WriteEndElement(true);  //<Favorites>
            new RemarksClass().WriteToXml(writer);

            writer.WriteStartElement("Data");
            baseRecording.Data.Time.WriteToXml(writer);
            foreach (ChannelDataClass channel in channelData)
            {
                writer.WriteStartElement("Channel");
                channel.Values.Write(writer, "Values");
                writer.WriteEndElement();  //<Channel>
            }
            writer.WriteEndElement();  //<Data>

            new Attachments.AttachmentsClass().WriteToXml(writer);
            writer.WriteEndElement();  //<MelriNo-Recording>
        }
    }
}
