using MelriNo.Io;

namespace MelriNo.Recording
{
    /// <summary>
    /// A text remark anchored at one record (point of time) or spanning two records, on no channel,
    /// one channel or all channels.
    /// </summary>
    public class RemarkClass
    {
        public RemarkClass()
        {
            Text = "";
        }

        public RemarkClass(int recordNumber)
            : this()
        {
            RecordNumber1 = recordNumber;
            RecordNumber2 = recordNumber;
            TimeOption = TimeOptionEnum.PointOfTime;
        }

        public RemarkClass(int recordNumber1, int recordNumber2)
            : this()
        {
            RecordNumber1 = recordNumber1;
            RecordNumber2 = recordNumber2;
            TimeOption = TimeOptionEnum.TimeSpan;
        }

        public int RecordNumber1 { get; set; }

        public int RecordNumber2 { get; set; }

        public TimeOptionEnum TimeOption { get; set; }

        public ChannelOptionEnum ChannelOption { get; set; }

        /// <summary>Channel number, used when ChannelOption is One.</summary>
        public int Channel { get; set; }

        public string Text { get; set; }

        public bool IsSpanRemark()
        {
            return TimeOption == TimeOptionEnum.TimeSpan;
        }

        public void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Remark");
            writer.WriteEnum32Element<TimeOptionEnum>("TimeOption", TimeOption);
            writer.WriteInt32Element("RecordNumber1", RecordNumber1);
            writer.WriteInt32Element("RecordNumber2", RecordNumber2);
            writer.WriteEnum32Element<ChannelOptionEnum>("ChannelOption", ChannelOption);
            writer.WriteInt32Element("Channel", Channel);
            writer.WriteStringElement("Text", Text);
            writer.WriteEndElement();  //<Remark>
        }

        public void ReadFromXml(XmlReaderClass reader)
        {
            reader.ReadStartElement("Remark");
            TimeOption = reader.ReadEnum32Element<TimeOptionEnum>("TimeOption");
            RecordNumber1 = reader.ReadInt32Element("RecordNumber1");
            RecordNumber2 = reader.ReadInt32Element("RecordNumber2");
            ChannelOption = reader.ReadEnum32Element<ChannelOptionEnum>("ChannelOption");
            Channel = reader.ReadInt32Element("Channel");
            Text = reader.ReadStringElement("Text");
            reader.ReadEndElement();
        }
    }
}
