using System;
using MelriNo.Io;

namespace MelriNo.Recording.Data {
  /// <summary>
  /// Time axis of a recording: one time in seconds per record. Only time stamps are stored in the
  /// file; computed axes write and read nothing.
  /// </summary>
  public abstract class TimeDataClass {

    /// <summary>要素数の取得</summary>
    public abstract int Count { get; }

    /// <summary>データ値の取得（秒）</summary>
    public abstract double GetValue(int index);

    /// <summary>Times of count records from index, mapped to 0..1 over range.</summary>
    public virtual double[] GetNormalizedValues(int index, int count, RangeStruct range) {
      double[] result = new double[count];
      for (int i = 0; i < count; i++) {
        result[i] = (GetValue(index + i) - range.LowerValue) / range.Span;
      }
      return result;
    }

    /// <summary>記録データが重複した場合の調整</summary>
    public abstract void Adjust(int start, int count);

    public virtual void WriteToXml(XmlWriterClass writer) {
    }

    public virtual void ReadFromXml(XmlReaderClass reader) {
    }

    public virtual void ExtractToXml(XmlWriterClass writer, int startIndex, int recordCount) {
    }
  }

  /// <summary>
  /// Time stamps stored per record as 32-bit counts of ticksPerSample ticks (1/10000 s each).
  /// </summary>
  public class TimeStamp32DataClass : TimeDataClass {

    private int[] data;
    private double secondsPerTick;

    public TimeStamp32DataClass(int count, int ticksPerSample) {
      this.data = new int[count];
      this.secondsPerTick = ticksPerSample / 10000.0;
    }

    public override int Count {
      get { return this.data.Length; }
    }

    public override double GetValue(int index) {
      return this.data[index] * this.secondsPerTick;
    }

    public override void Adjust(int start, int count) {
      int[] destination = new int[count];
      Array.Copy(this.data, start, destination, 0, count);
      this.data = destination;
    }

    public override void WriteToXml(XmlWriterClass writer) {
      writer.WriteStartElement("Time");
      writer.WriteInt32ArrayElement("TimeStamps", this.data);
      writer.WriteEndElement();
    }

    public override void ReadFromXml(XmlReaderClass reader) {
      reader.ReadStartElement("Time");
      reader.ReadInt32ArrayElement("TimeStamps", this.data);
      reader.ReadEndElement();
    }

    public override void ExtractToXml(XmlWriterClass writer, int startIndex, int recordCount) {
      int[] extractedData = new int[recordCount];
      Array.Copy(this.data, startIndex, extractedData, 0, recordCount);
      writer.WriteStartElement("Time");
      writer.WriteInt32ArrayElement("TimeStamps", extractedData);
      writer.WriteEndElement();
    }
  }

  /// <summary>
  /// Time stamps stored per record as 64-bit counts of ticksPerSample ticks (1/10000 s each).
  /// </summary>
  public class TimeStamp64DataClass : TimeDataClass {

    private long[] data;
    private double secondsPerTick;

    public TimeStamp64DataClass(int count, int ticksPerSample) {
      this.data = new long[count];
      this.secondsPerTick = ticksPerSample / 10000.0;
    }

    public override int Count {
      get { return this.data.Length; }
    }

    public override double GetValue(int index) {
      return this.data[index] * this.secondsPerTick;
    }

    public override void Adjust(int start, int count) {
      long[] destination = new long[count];
      Array.Copy(this.data, start, destination, 0, count);
      this.data = destination;
    }

    public override void WriteToXml(XmlWriterClass writer) {
      writer.WriteStartElement("Time");
      writer.WriteInt64ArrayElement("TimeStamps", this.data);
      writer.WriteEndElement();
    }

    public override void ReadFromXml(XmlReaderClass reader) {
      reader.ReadStartElement("Time");
      reader.ReadInt64ArrayElement("TimeStamps", this.data);
      reader.ReadEndElement();
    }

    public override void ExtractToXml(XmlWriterClass writer, int startIndex, int recordCount) {
      long[] extractedData = new long[recordCount];
      Array.Copy(this.data, startIndex, extractedData, 0, recordCount);
      writer.WriteStartElement("Time");
      writer.WriteInt64ArrayElement("TimeStamps", extractedData);
      writer.WriteEndElement();
    }
  }
}
