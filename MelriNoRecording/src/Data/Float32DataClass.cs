/*
 * Stores a channel's values in a float array and exposes them as doubles through the
 * ValueDataClass members. Values are narrowed to float on set and widened on get. decimals is
 * stored but not used by any conversion in this class. Write, WriteExtracted and Read hand the
 * array to the Single array methods of the XML writer and reader. Adjust replaces the array with a
 * trimmed copy.
 */
using System;

namespace MelriNo.Recording.Data {
  public class Float32DataClass : ValueDataClass {

    private float[] data;

    /// <summary>コンストラクタ</summary>
    /// <param name="count">要素数</param>
    /// <param name="decimals">小数部分の桁数</param>
    public Float32DataClass(int count, int decimals) {
      data = new float[count];
      this.decimals = decimals;
    }

    /// <summary>要素数の取得</summary>
    public override int Count {
      get { return this.data.Length; }
    }

    /// <summary>データ値の取得</summary>
    /// <param name="index">要素位置</param>
    /// <returns>要素値</returns>
    public override double GetValue(int index) {
      return (double) this.data[index];
    }

    /// <summary>データ値の設定</summary>
    /// <param name="index">要素位置</param>
    /// <param name="value">要素値</param>
    public override void SetValue(int index, double value) {
      // Casting to float rounds to single precision, so for example 0.1 comes back from GetValue
      // as about 0.100000001.
      this.data[index] = (float) value;
    }

    /// <summary>
    /// Maps each value to its place in the range, where lower becomes 0 and lower plus span becomes
    /// 1. For example, lower 10, span 20 and value 15 give 0.25. A span of 0 yields infinities or
    /// NaN.
    /// </summary>
    public override double[] GetNormalizedValues(int index, int count, RangeStruct range) {
      double[] result = new double[count];
      double span = range.Span;
      double lower = (double) range.LowerValue;
      for (int i = 0; i < count; i++) {
        result[i] = (this.data[index + i] - lower) / span;
      }
      return result;
    }

    /// <summary>書き込み</summary>
    /// <param name="writer">書き込み先</param>
    /// <param name="name">要素名</param>
    public override void Write(Io.XmlWriterClass writer, string name) {
      writer.WriteSingleArrayElement(name, this.data);
    }


    public override void WriteExtracted(Io.XmlWriterClass writer, string name, int startIndex, int recordCount) {
      float[] extractedData = new float[recordCount];
      // Array.Copy throws if startIndex plus recordCount runs past the end of the array.
      Array.Copy(this.data, startIndex, extractedData, 0, recordCount);
      writer.WriteSingleArrayElement(name, extractedData);
    }

    /// <summary>読み込み</summary>
    /// <param name="reader">読み込み元</param>
    /// <param name="name">要素名</param>
    public override void Read(Io.XmlReaderClass reader, string name) {
      // Reads into the existing array, so the element count is fixed by the constructor, not by
      // the file.
      reader.ReadSingleArrayElement(name, this.data);
    }

    /// <summary>記録データが重複した場合の調整</summary>
    /// <param name="startIndex">開始場所（ｒｅｃｏｒｄ ，配列識別位置）</param>
    /// <param name="count">配列サイズ（ｒｅｃｏｒｄ数）</param>
    public override void Adjust(int startIndex, int count) {
      // Only count elements starting at startIndex are kept, and Count shrinks to count. For
      // example, with 1000 elements, Adjust(10, 500) keeps old indices 10 to 509 as new indices 0
      // to 499.
      float[] destination = new float[count];
      Array.Copy(data, startIndex, destination, 0, count);
      data = destination;
    }
  }
}
