using System;

namespace MelriNo.Recording.Data {
  public class Int32DataClass : ValueDataClass {

    private int[] data;

    /// <summary>コンストラクタ</summary>
    /// <param name="count">要素数</param>
    /// <param name="decimals">小数部分の桁数</param>
    public Int32DataClass(int count, int decimals) {
      data = new int[count];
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
      // The raw integer is converted using this channel's decimals, so two channels holding the
      // same raw number can report different doubles.
      return this.data[index].ToDouble(this.decimals);
    }

    /// <summary>データ値の設定</summary>
    /// <param name="index">要素位置</param>
    /// <param name="value">要素値</param>
    public override void SetValue(int index, double value) {
      this.data[index] = value.ToInt32(this.decimals, false);
    }

    /// <summary>
    /// Range bounds are multiplied by the decimal factor instead of dividing each sample. For
    /// example, with a factor of 100, lower 1.0 and span 2.0 become 100 and 200, so a raw 150 gives
    /// 0.25.
    /// </summary>
    public override double[] GetNormalizedValues(int index, int count, RangeStruct range) {
      double[] result = new double[count];
      double span = range.Span * ValueUtilities.GetDecimalFactor(this.decimals);
      double lower = ((double) range.LowerValue) * ValueUtilities.GetDecimalFactor(this.decimals);
      for (int i = 0; i < count; i++) {
        result[i] = (this.data[index + i] - lower) / span;
      }
      return result;
    }

    /// <summary>書き込み</summary>
    /// <param name="writer">書き込み先</param>
    /// <param name="name">要素名</param>
    public override void Write(Io.XmlWriterClass writer, string name) {
      writer.WriteInt32ArrayElement(name, this.data);
    }

    public override void WriteExtracted(Io.XmlWriterClass writer, string name, int startIndex, int recordCount) {
      int[] extractedData = new int[recordCount];
      // Array.Copy throws if startIndex plus recordCount runs past the end of the array.
      Array.Copy(this.data, startIndex, extractedData, 0, recordCount);
      writer.WriteInt32ArrayElement(name, extractedData);
    }

     /// <summary>読み込み</summary>
    /// <param name="reader">読み込み元</param>
    /// <param name="name">要素名</param>
    public override void Read(Io.XmlReaderClass reader, string name) {
      // Reads raw integers into the existing array, whose length comes from the constructor count.
      reader.ReadInt32ArrayElement(name, this.data);
    }

    /// <summary>記録データが重複した場合の調整</summary>
    /// <param name="startIndex">開始場所（ｒｅｃｏｒｄ ，配列識別位置）</param>
    /// <param name="count">配列サイズ（ｒｅｃｏｒｄ数）</param>
    public override void Adjust(int startIndex, int count) {
      // Only count elements starting at startIndex are kept, and Count becomes count. For example,
      // Adjust(10, 500) keeps old indices 10 to 509.
      int[] destination = new int[count];
      Array.Copy(data, startIndex, destination, 0, count);
      data = destination;
    }
  }
}
