/*
 * Provides a time axis whose value is simply the record's offset from the zero record, so nothing
 * is stored but the count and that zero record. Adjust keeps offsets stable when leading records
 * are trimmed.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Recording.Data {
  public sealed class NumberDataClass : TimeDataClass {

    /// <summary>要素数</summary>
    private int count;

    /// <summary>時間零位置</summary>
    private int recordNumberAtZero;

    /// <summary>コンストラクタ</summary>
    /// <param name="count">要素数</param>
    /// <param name="recordNumberAtZero">時刻０が何番目の記録か</param>
    public NumberDataClass(int count, int recordNumberAtZero) {
      this.count = count;
      this.recordNumberAtZero = recordNumberAtZero;
    }

    /// <summary>要素数の取得</summary>
    public override int Count {
      get { return count; }
    }

    /// <summary>データ値の取得</summary>
    /// <param name="index">要素位置</param>
    /// <returns>要素値</returns>
    public override double GetValue(int index) {
      // For example, with the zero record at 5, index 3 gives -2 and index 8 gives 3.
      return index - this.recordNumberAtZero;
    }

    /// <summary>
    /// For example, with lower -2, span 10 and zero 5, index 3 and i = 0 give (0 + 3 - 5 + 2) / 10
    /// = 0.
    /// </summary>
    public override double[] GetNormalizedValues(int index, int count, RangeStruct range) {
      double[] result = new double[count];
      double span = range.Span;
      double lower = (double) range.LowerValue;
      for (int i = 0; i < count; i++) {
        // Uses index - recordNumberAtZero, so this matches GetValue for any
        // recordNumberAtZero.
        result[i] = (i + index - this.recordNumberAtZero - lower) / span;
      }
      return result;
    }

    /// <summary>記録データが重複した場合の調整</summary>
    /// <param name="start">開始場所（ｒｅｃｏｒｄ ，配列識別位置）</param>
    /// <param name="count">配列サイズ（ｒｅｃｏｒｄ数）</param>
    public override void Adjust(int start, int count) {
      // Shifting the zero record by start keeps each kept record's offset unchanged after the
      // first start records are dropped.
      this.recordNumberAtZero -= start;
      this.count = count;
    }
  }
}
