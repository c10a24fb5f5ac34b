using System;
using MelriNo.Io;

namespace MelriNo.Recording.Data {
  /// <summary>
  /// Time metadata: how the time axis is noted, the sample interval in ticks of 1/10000 s, the
  /// record at time zero with its date and time, and the data type of time stamps.
  /// </summary>
  public sealed class TimeMetaDataClass {

    public readonly RecordingMetaDataClass Parent;

    public TimeMetaDataClass(RecordingMetaDataClass parent) {
      this.Parent = parent;
    }

    public TimeNotationEnum Notation { get; private set; }

    public int TicksPerSample { get; private set; }

    public int RecordNumberAtZero { get; private set; }

    public DateTime DateTimeAtZero { get; set; }

    public RecordingDataTypeEnum DataType { get; private set; }

    /// <summary>Sample interval in seconds; ticks are 1/10000 s.</summary>
    public double SecondsPerSample {
      get { return this.TicksPerSample / 10000.0; }
    }

    public bool HasTimes {
      get { return this.Notation != TimeNotationEnum.None; }
    }

    public bool HasTimeStamps {
      get { return this.Notation == TimeNotationEnum.TimeStamps; }
    }

    public bool IsIsochronous {
      get { return this.Notation == TimeNotationEnum.Isochronous; }
    }

    /// <summary>Absolute times need times and a date and time at zero.</summary>
    public bool AbsolutFormatIsPossible {
      get { return this.HasTimes && (this.DateTimeAtZero.Ticks != 0); }
    }

    public override string ToString() {
      return "TimeMetaData";
    }

    public void WriteToXml(XmlWriterClass writer) {
      writer.WriteStartElement("Time");
      writer.WriteEnum32Element<TimeNotationEnum>("Notation", this.Notation);
      writer.WriteInt32Element("TicksPerSample", this.TicksPerSample);
      writer.WriteInt32Element("RecordNumberAtZero", this.RecordNumberAtZero);
      writer.WriteDateTimeElement("DateTimeAtZero", this.DateTimeAtZero);
      writer.WriteEnum32Element<RecordingDataTypeEnum>("DataType", this.DataType);
      writer.WriteEndElement();
    }

    public void ReadFromXml(XmlReaderClass reader) {
      reader.ReadStartElement("Time");
      this.Notation = reader.ReadEnum32Element<TimeNotationEnum>("Notation");
      this.TicksPerSample = reader.ReadInt32Element("TicksPerSample");
      this.RecordNumberAtZero = reader.ReadInt32Element("RecordNumberAtZero");
      this.DateTimeAtZero = reader.ReadDateTimeElement("DateTimeAtZero");
      this.DataType = reader.ReadEnum32Element<RecordingDataTypeEnum>("DataType");
      reader.ReadEndElement();
    }
  }
}
