/*
 * Holds one channel's samples in a typed container picked from the recording data type, plus
 * optional min and max containers of the same type and length. The constructor builds every
 * container through CreateValues. WriteToXml and ReadFromXml walk Values, MinValues and MaxValues
 * in that fixed order inside a Channel element. A file is read back correctly only by a struct
 * built with the same withMinMax setting it was written with. GetActualRange chooses which
 * container answers a range query.
 */
using System;
using System.Linq;
using MelriNo.Io;

namespace MelriNo.Recording.Data {
  /// <summary>
  /// The fields hold references, so copies of this struct share the same value containers.
  /// </summary>
  public struct ChannelDataStruct  {

    /// <summary>整数、もしくは浮動小数点数のデータ値 </summary>
    public readonly ValueDataClass Values;

    /// <summary>整数、もしくは浮動小数点数データの最小値。Values以下の値で保持する</summary>
    public readonly ValueDataClass MinValues;

    /// <summary>整数、もしくは浮動小数点数データの最大値。Values以上の値で保持する</summary>
    public readonly ValueDataClass MaxValues;

    /// <summary>
    /// Each of the four RecordingDataTypeEnum members maps to its container class, and any other
    /// value throws. An unknown type therefore fails at construction rather than on first use.
    /// </summary>
    private static ValueDataClass CreateValues(RecordingDataTypeEnum dataType, int count, int decimals) {
      ValueDataClass onlyValues = null;
      switch (dataType) {
        case RecordingDataTypeEnum.Int32:
          onlyValues = new Int32DataClass(count, decimals);
          break;
        case RecordingDataTypeEnum.Int64:
          onlyValues = new Int64DataClass(count, decimals);
          break;
        case RecordingDataTypeEnum.Single:
          onlyValues = new Float32DataClass(count, decimals);
          break;
        case RecordingDataTypeEnum.Double:
          onlyValues = new Float64DataClass(count, decimals);
          break;
        default: //ありえない
          throw new Exception("Invalid data type");
      }
      return onlyValues;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public ChannelDataStruct(RecordingDataTypeEnum dataType, int count, int decimals, bool withMinMax) {
      Values = CreateValues(dataType, count, decimals);
      // When withMinMax is false, both extra containers stay null and the XML methods skip them.
      if (withMinMax) {
        MinValues = CreateValues(dataType, count, decimals);
        MaxValues = CreateValues(dataType, count, decimals);
      } else {
        MinValues = null;
        MaxValues = null;
      }
    }

    /// <summary>
    /// xmlへの書き込み
    /// </summary>
    public void WriteToXml(XmlWriterClass writer) {
      writer.WriteStartElement("Channel");
      this.Values.Write(writer, "Values");
      if (MinValues != null) {
        this.MinValues.Write(writer, "MinValues");
      }
      if (MaxValues != null) {
        this.MaxValues.Write(writer, "MaxValues");
      }
      writer.WriteEndElement();
    }

    /// <summary>
    /// XMLからの読み込み
    /// </summary>
    public void ReadFromXml(XmlReaderClass reader) {
      reader.ReadStartElement("Channel");
      this.Values.Read(reader, "Values");
      // The reader fills only the containers that already exist, so it is the constructor's
      // withMinMax flag, not the file, that decides whether MinValues and MaxValues are read.
      if (MinValues != null) {
        this.MinValues.Read(reader, "MinValues");
      }
      if (MaxValues != null) {
        this.MaxValues.Read(reader, "MaxValues");
      }
      reader.ReadEndElement();
    }

    /// <summary>
    /// 値の範囲を返します
    /// </summary>
    /// <param name="index">開始位置</param>
    /// <param name="count">要素数</param>
    /// <param name="minMaxSelection">Min, Max, または、Minでもなく、Maxでもない場合（=Values）</param>
    /// <returns>値の範囲</returns>
    public RangeStruct GetActualRange(int index, int count, MinMaxVisibleEnum  minMaxSelection) {
      // Selecting Min or Max requires a struct built with withMinMax true, because otherwise those
      // fields are null.
      if (minMaxSelection == MinMaxVisibleEnum.Min) {
        return this.MinValues.GetActualRange(index, count);
      }
      else if (minMaxSelection == MinMaxVisibleEnum.Max) {
        return this.MaxValues.GetActualRange(index, count);
      }
      else {
        // Any selection other than Min or Max falls through to the plain Values.
        return this.Values.GetActualRange(index, count);
      }
    }
  }
}
