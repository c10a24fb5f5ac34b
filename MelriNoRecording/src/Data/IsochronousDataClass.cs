/*
 * Provides a time axis for evenly spaced samples, computing each time from its record index
 * instead of storing it. Only the spacing, the zero record and the count are kept. GetValue and
 * GetNormalizedValues derive times from the same formula. Adjust shifts the zero record so that
 * times survive trimming.
 */
using System;

namespace MelriNo.Recording.Data {
  public class IsochronousDataClass : TimeDataClass {

    /// <summary>サンプル間隔（秒）</summary>
    protected double secondsPerSample;

    /// <summary>時刻０が何番目の記録か</summary>
    protected int recordNumberAtZero;

    /// <summary>要素数 （ｒｅｃｏｒｄ数）</summary>
    protected int count;

    /// <summary>コンストラクタ</summary>
    /// <param name="count">要素数</param>
    /// <param name="ticksPerSample">時間分解能</param>
    /// <param name="recordNumberAtZero">時刻０が何番目の記録か</param>
    public IsochronousDataClass(int count, int ticksPerSample, int recordNumberAtZero) {
      // For example, ticksPerSample 50 gives a spacing of 0.005.
      this.secondsPerSample = ticksPerSample / 10000.0;
      this.recordNumberAtZero = recordNumberAtZero;
      this.count = count;
    }

    /// <summary>要素数の取得</summary>
    /// <remarks>ｒｅｃｏｒｄ数</remarks>
    /// <returns>配列サイズ</returns>
    public override int Count {
      get { return this.count; }
    }

    /// <summary>データ値の取得</summary>
    /// <param name="index">要素位置</param>
    /// <returns>要素値</returns>
    public override double GetValue(int index) {
      // Records before the zero record get negative times. For example, with zero at 100 and
      // spacing 0.005, index 90 gives -0.05.
      return (index - this.recordNumberAtZero) * this.secondsPerSample;
    }

    public override double[] GetNormalizedValues(int index, int count, RangeStruct range) {
      double[] result = new double[count];
      double span = range.Span;
      double lower = (double) range.LowerValue;
      // The first result equals (GetValue(index) - lower) / span, and each later one adds spacing
      // / span. This matches normalizing GetValue(index + i) without recomputing the full formula.
      double spanNormalizedSampleTime = this.secondsPerSample / span;
      double retInitValue = (index - this.recordNumberAtZero) * this.secondsPerSample / span - lower/span;
      for (int i = 0; i < count; ++i) {
        result[i] = i * spanNormalizedSampleTime + retInitValue;
      }
      return result;
    }

    /// <summary>記録データが重複した場合の調整</summary>
    /// <param name="start">開始場所（ｒｅｃｏｒｄ ，配列識別位置）</param>
    /// <param name="count">配列サイズ（ｒｅｃｏｒｄ数）</param>
    public override void Adjust(int start, int count) {
      // Dropping start leading records moves the zero record down by start, so kept records keep
      // their times. For example, with zero 100 and start 30, the new zero is 70. Old index 130
      // becomes index 100 and still has time 30 × spacing.
      this.recordNumberAtZero -= start;
      this.count = count;
    }
  }

}
