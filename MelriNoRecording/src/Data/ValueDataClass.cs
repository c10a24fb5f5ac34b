using System;
using MelriNo.Io;

namespace MelriNo.Recording.Data {
  /// <summary>
  /// One series of channel values (values, minima or maxima); decimals is the number of fractional
  /// digits of scaled integer storage.
  /// </summary>
  public abstract class ValueDataClass {

    /// <summary>小数部分の桁数</summary>
    protected int decimals;

    /// <summary>要素数の取得</summary>
    public abstract int Count { get; }

    /// <summary>データ値の取得</summary>
    public abstract double GetValue(int index);

    /// <summary>データ値の設定</summary>
    public abstract void SetValue(int index, double value);

    /// <summary>Values of count records from index, mapped to 0..1 over range.</summary>
    public abstract double[] GetNormalizedValues(int index, int count, RangeStruct range);

    /// <summary>書き込み</summary>
    public abstract void Write(XmlWriterClass writer, string name);

    /// <summary>Writes recordCount values from startIndex.</summary>
    public abstract void WriteExtracted(XmlWriterClass writer, string name, int startIndex, int recordCount);

    /// <summary>読み込み</summary>
    public abstract void Read(XmlReaderClass reader, string name);

    /// <summary>記録データが重複した場合の調整; series that are never overlaid keep their data.</summary>
    public virtual void Adjust(int startIndex, int count) {
    }

    /// <summary>Smallest and largest value of count records from index.</summary>
    public RangeStruct GetActualRange(int index, int count) {
      double min = double.MaxValue;
      double max = double.MinValue;
      for (int i = index; i < index + count; i++) {
        double value = GetValue(i);
        if (value < min) min = value;
        if (value > max) max = value;
      }
      return new RangeStruct(min, max);
    }
  }
}
