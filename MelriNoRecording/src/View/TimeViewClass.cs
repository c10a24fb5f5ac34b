/*
 * Maps the recording's time values to sample indexes and back, formats them as relative spans or
 * absolute clock times, and holds the visible range that scales values onto a normalized axis.
 * SetData stores the time series and picks a default format and decimal count from the sample
 * interval and a span. In automatic mode, format and decimals are picked again from a lookup table
 * each time the visible range changes. Index lookups go through Search, which computes positions
 * directly for evenly spaced notations and bisects the stored values otherwise. Setting
 * CurrentRange also asks the shared CommonViewClass to refresh its current records, and the view
 * state is saved to and read from a "Time" XML element.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using MelriNo.Io;
using MelriNo.Recording.Data;

namespace MelriNo.Recording.View {
	public class TimeViewClass : IValueSeries, ITextSeries, INotifyPropertyChanged {
		#region Structures

		/// <summary>
		/// One cell of the automatic table: the span format and decimal count to use for one
		/// default format at one display-span bucket.
		/// </summary>
		private struct AutomaticModeTableStruct {
			public TimeSpanFormatEnum TimeSpanFormat;
			public int Decimals;

			public AutomaticModeTableStruct(TimeSpanFormatEnum timeSpanFormat, int decimals) {
				this.TimeSpanFormat = timeSpanFormat;
				this.Decimals = decimals;
			}

		}

		#endregion

		#region Constants

		/// <summary>
		/// BestFit takes whichever bracketing sample is nearer, with ties going to the upper one;
		/// ToLower and ToUpper take the lower or upper bracket as it is.
		/// </summary>
		public enum FitModeEnum {
			BestFit,
			ToLower,
			ToUpper,
			NearestValue = BestFit,
		}

		#endregion

		#region Read-Only Data Components

		public readonly TimeMetaDataClass MetaData;

		#endregion

		#region Data Components

		/// <summary>
		/// The time series set by SetData; FullRange, GetValue and the bisection in Search all read
		/// it, so they need SetData to have run first.
		/// </summary>
		private TimeDataClass data;

		/// <summary>
		/// Shared view state; RecordCount bounds every index this class returns, and
		/// UpdateCurrentRecords is called when the visible range changes.
		/// </summary>
		private CommonViewClass common;

		private TimeSpanFormatEnum timeSpanFormat;
		private int decimals;
		private bool absolute;
		private bool automatic;

		/// <summary>
		/// Rows are chosen by the integer value of DefaultTimeSpanFormat and columns by the
		/// display-span bucket from ApplyAutomaticTimeFormat, 0 for the longest span and 9 for the
		/// shortest. With 11 rows and 10 columns, a default format whose value is 11 or more would
		/// throw IndexOutOfRangeException.
		/// </summary>
		private static AutomaticModeTableStruct[,] automaticTable = new AutomaticModeTableStruct[,] {
			{
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Ss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Ss, 2),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Ss, 3),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Ss, 4),
			},
			{
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Ss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Ss, 2),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Ss, 3),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Ss, 4),
			},
			{
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mss, 2),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mss, 3),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mss, 4),
			},
			{
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mss, 2),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mss, 3),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mss, 4),
			},
			{
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 2),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 3),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 4),
			},
			{
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 2),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 3),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 4),
			},
			{
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 2),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 3),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Mmmmss, 4),
			},
			{
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Ddhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 2),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 3),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 4),
			},
			{
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Ddhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 2),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 3),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 4),
			},
			{
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Ddhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 2),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 3),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 4),
			},
			{
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Dhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Ddhhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hhmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.Hhmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 0),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 1),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 2),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 3),
				new AutomaticModeTableStruct(TimeSpanFormatEnum.mmmmss, 4),
			},
		};

		#endregion

		public TimeViewClass(TimeMetaDataClass metaData, CommonViewClass common) {
			this.MetaData = metaData;
			this.common = common;
		}

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(string info) {
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		#endregion

		/// <summary>
		/// The span passed on to SetDefaultTimeFormat is either the visible range or the full
		/// first-to-last range of the new data.
		/// </summary>
		public void SetData(TimeDataClass data, bool useCurrentRangeForDefaultTimeFormat) {
			this.data = data;

			if (useCurrentRangeForDefaultTimeFormat) {
				this.SetDefaultTimeFormat(this.CurrentRange.Span);
			}
			else {
				this.SetDefaultTimeFormat(this.FullRange.Span);
			}
		}

		/// <summary>
		/// Decimals come from the absolute or the relative default, depending on Absolute, while
		/// the format is always the default span format; both go through the property setters, so
		/// listeners are notified.
		/// </summary>
		public void ApplyDefaultTimeFormat() {
			if (this.absolute) {
				this.Decimals = this.DefaultDateTimeDecimals;
			}
			else {
				this.Decimals = this.DefaultTimeSpanDecimals;
			}
			this.TimeSpanFormat = this.DefaultTimeSpanFormat;
		}

		/// <summary>
		/// Derives DefaultTimeSpanFormat, DefaultTimeSpanDecimals and DefaultDateTimeDecimals from
		/// the seconds per sample and the given span.
		/// </summary>
		private void SetDefaultTimeFormat(double span) {

      double spp = this.MetaData.SecondsPerSample;

      if (this.MetaData.Notation == TimeNotationEnum.None) {
        this.DefaultTimeSpanFormat = TimeSpanFormatEnum.Ss;
			  this.DefaultTimeSpanDecimals = 0;
      }

			// Coarse sampling picks a format from the interval alone; below a minute per sample
			// the span also counts. For example, with 0.001 s per sample, a span of 600 s is at
			// least 300 and gets Mss, while 20000 s is at least 18000 and gets Mmmmss.
			if (spp >= 86400) {
				this.DefaultTimeSpanFormat = TimeSpanFormatEnum.Dhhmmss;
			}
			else if (spp >= 3600) {
				this.DefaultTimeSpanFormat = TimeSpanFormatEnum.Ddhhmmss;
			}
			else if (spp >= 60) {
				if (span >= 100 * 3600) {
					this.DefaultTimeSpanFormat = TimeSpanFormatEnum.Hhmmss;
				}
				else if (span >= 5 * 3600) {
					this.DefaultTimeSpanFormat = TimeSpanFormatEnum.Hmmss;
				}
				else {
					this.DefaultTimeSpanFormat = TimeSpanFormatEnum.Mmss;
				}
			}
			else {
				if (span >= 100 * 3600) {
					this.DefaultTimeSpanFormat = TimeSpanFormatEnum.mmmmss;
				}
				else if (span >= 5 * 3600) {
					this.DefaultTimeSpanFormat = TimeSpanFormatEnum.Mmmmss;
				}
				else if (span >= 5 * 60) {
					this.DefaultTimeSpanFormat = TimeSpanFormatEnum.Mss;
				}
				else {
					this.DefaultTimeSpanFormat = TimeSpanFormatEnum.Ss;
				}
			}

			// The decimal count is reset here, so every path below sets it again.
			this.DefaultTimeSpanDecimals = 0;

			int ticksPerSample = this.MetaData.TicksPerSample;

			// Below one second per sample, decimals follow the trailing zeros of TicksPerSample:
			// 25 is not a multiple of 10 and gets 4 decimals, 250 gets 3, and 1000 is a multiple
			// of 1000 but not of 10000, so it gets 1.
			if (spp < 1) {
				if ((ticksPerSample % 10) != 0) {
					this.DefaultTimeSpanDecimals = 4;
				}
				else if ((ticksPerSample % 100) != 0) {
					this.DefaultTimeSpanDecimals = 3;
				}
				else if ((ticksPerSample % 1000) != 0) {
					this.DefaultTimeSpanDecimals = 2;
				}
				else if ((ticksPerSample % 10000) != 0) {
					this.DefaultTimeSpanDecimals = 1;
				}
				else {
					this.DefaultTimeSpanDecimals = 0;
				}
				this.DefaultDateTimeDecimals = this.DefaultTimeSpanDecimals;
			}
			else {
				// At one second per sample or more, the interval is first expressed in the unit it
				// reaches (seconds, minutes, hours or days), and the result's trailing decimal
				// digits decide the decimals.
				if (spp < 60) {
				}
				else if (spp < 3600) {
					spp = spp / 60;
				}
				else if (spp < 86400) {
					spp = spp / 3600;
				}
				else {
					spp = spp / 86400;
				}

				int k = spp.ToInt32(2, false);

				// If k is not a multiple of 10 the span gets 2 decimals, if it is a multiple of 10
				// but not of 100 it gets 1, and otherwise 0.
				if ((k % 10) != 0) {
					this.DefaultTimeSpanDecimals = 2;
				}
				else if ((k % 100) != 0) {
					this.DefaultTimeSpanDecimals = 1;
				}
				else {
					this.DefaultTimeSpanDecimals = 0;
				}

				// Clock times use their own decimal count, taken from TicksPerSample: not a
				// multiple of 1000 gives 2, not a multiple of 10000 gives 1.
				if ((ticksPerSample % 1000) != 0) {
					this.DefaultDateTimeDecimals = 2;
				}
				else if ((ticksPerSample % 10000) != 0) {
					this.DefaultDateTimeDecimals = 1;
				}
				else {
					this.DefaultDateTimeDecimals = 0;
				}
			}
		}

		/// <summary>
		/// Writes the fields directly rather than the properties, so no TimeFormat or Decimals
		/// change event is raised from here.
		/// </summary>
		public void ApplyAutomaticTimeFormat() {
			double displaySpan = this.CurrentRange.Span;

			int index;

			// Buckets the visible span from longest to shortest; for example, 120 s is more than
			// 100 but not more than 300, so it falls into index 6.
			if (displaySpan > 3600 * 24 * 100) {
				index = 0;
			}
			else if (displaySpan > 3600 * 100) {
				index = 1;
			}
			else if (displaySpan > 3600 * 10) {
				index = 2;
			}
			else if (displaySpan > 100 * 60) {
				index = 3;
			}
			else if (displaySpan > 30 * 60) {
				index = 4;
			}
			else if (displaySpan > 5 * 60) {
				index = 5;
			}
			else if (displaySpan > 100) {
				index = 6;
			}
			else if (displaySpan > 10) {
				index = 7;
			}
			else if (displaySpan > 1) {
				index = 8;
			}
			else {
				index = 9;
			}

			// The row is the default format, so the same visible span gives different formats for
			// differently sampled recordings.
			TimeSpanFormatEnum timeSpanFormat = TimeViewClass.automaticTable[(int)this.DefaultTimeSpanFormat, index].TimeSpanFormat;

			this.timeSpanFormat = timeSpanFormat;
			this.decimals = TimeViewClass.automaticTable[(int)this.DefaultTimeSpanFormat, index].Decimals;

			// Absolute clock times drop fractions once more than 300 s are visible, whatever
			// decimals the table gives.
			if (absolute) {
				if (displaySpan > 300) {
					this.decimals = 0;
				}
			}
		}

		public TimeSpanFormatEnum TimeSpanFormat {
			get { return this.timeSpanFormat; }
			// Listeners receive the name "TimeFormat", not the property name, when this value
			// changes.
			set {
				if (value != this.timeSpanFormat) {
					this.timeSpanFormat = value;
					NotifyPropertyChanged("TimeFormat");
				}
			}
		}

		public TimeSpanFormatEnum DefaultTimeSpanFormat { get; private set; }

		public int Decimals {
			get { return decimals; }
			set {
				if (value != this.decimals) {
					this.decimals = value;
					NotifyPropertyChanged("Decimals");
				}
			}
		}

		public int DefaultTimeSpanDecimals { get; private set; }

		public int DefaultDateTimeDecimals { get; private set; }
		
		public bool Absolute {
			get { return this.absolute; }
			set {
				if (value != this.absolute) {
					this.absolute = value;
					NotifyPropertyChanged("Absolute");
				}
			}
		}

		/// <summary>
		/// Turning automatic on applies the automatic format at once; turning it off keeps the
		/// format and decimals that were in use.
		/// </summary>
		public bool Automatic {
			get { return this.automatic; }
			set {
				if (value != this.automatic) {
					this.automatic = value;
					if (automatic) {
						this.ApplyAutomaticTimeFormat();
					}
					NotifyPropertyChanged("Automatic");
				}
			}
		}

		/// <summary>
		/// Computed on each read from the first and last stored value, so the series must have been
		/// set.
		/// </summary>
		public RangeStruct FullRange {
			get {
				RangeStruct range = new RangeStruct(this.data.GetValue(0), this.data.GetValue(this.data.Count - 1));
				return range;
			}
		}

		private RangeStruct currentRange;

		public RangeStruct CurrentRange {
			get {
				return this.currentRange;
			}
			// Spans shorter than four samples are widened from the lower end; with 0.01 s per
			// sample, 10 to 10.01 becomes 10 to 10.04.
			set {
				if (value != this.currentRange) {
					double spp = 4 * this.MetaData.SecondsPerSample;
					if (value.Span < spp) {
						value = new RangeStruct(value.LowerValue, value.LowerValue + spp);
					}
					this.currentRange = value;
					// Records are refreshed only once data exists, so a range can be set before
					// SetData without touching CommonViewClass.
					if (this.data != null) {
						common.UpdateCurrentRecords();
					}
					if (automatic) {
						ApplyAutomaticTimeFormat();
					}
					this.NotifyPropertyChanged("CurrentRange");
				}
			}
		}

		#region Conversions

		public override string ToString() {
			return "TimeView";
		}

		/// <summary>
		/// Returns a sample index clamped to the records, chosen from the two bracketing indexes
		/// that Search finds.
		/// </summary>
		public int GetIndex(double value, FitModeEnum fitMode) {
			int index;

			int lo, hi;

			Search(value, out lo, out hi);

			if (fitMode == FitModeEnum.ToLower) {
				index = lo;
			}
			else if (fitMode == FitModeEnum.ToUpper) {
				index = hi;
			}
			else {
				// With samples at 2 and 3 and a value of 2.5, both distances are 0.5, so the upper
				// index 3 is returned.
				double value1 = Math.Abs(this.data.GetValue(lo) - value);
				double value2 = Math.Abs(this.data.GetValue(hi) - value);
				if (value1 < value2) {
					index = lo;
				}
				else {
					index = hi;
				}
			}

			return index;
		}

		/// <summary>
		/// Gives a fractional sample position by linear interpolation between sample lo and lo+1.
		/// </summary>
		public float GetInterpolatedIndex(double value) {
			float index;

			int lo = this.GetIndex(value, FitModeEnum.ToLower);
			// Keeps lo+1 inside the records. The lower bracketing sample is used, so frac runs
			// from 0 towards 1 between lo and lo+1: with samples at 0, 1 and 2, the value 0.8
			// gives lo 0 and frac 0.8, so the result is 0.8.
			if (lo >= this.common.MetaData.RecordCount - 1) {
				lo = this.common.MetaData.RecordCount - 2;
			}

			double lowerValue = this.GetValue(lo);
			double upperValue = this.GetValue(lo + 1);

			double dx = upperValue - lowerValue;

			// Nearly equal neighbours would make the division blow up, so the whole index is
			// returned instead.
			if (Math.Abs(dx) < 0.0001) {
				index = lo;
			}
			else {
				double frac = (value - lowerValue) / dx;
				index = lo + (float)frac;
			}

			return index;
		}

		/// <summary>
		/// Sets lo and hi to the indexes that bracket the value; both are equal on an exact hit,
		/// and both are clamped to the records.
		/// </summary>
		private void Search(double value, out int lo, out int hi) {

      // Without a time notation, the value is used directly as an offset from RecordNumberAtZero.
      if (this.MetaData.Notation == TimeNotationEnum.None) {
        lo = (int)Math.Floor(value) + this.MetaData.RecordNumberAtZero;
        hi = (int)Math.Ceiling(value) + this.MetaData.RecordNumberAtZero;
      }
      else if (this.MetaData.Notation == TimeNotationEnum.Isochronous) {
        // With evenly spaced samples the position is computed; with 100 ticks per sample, 0.255
        // gives 25.5, so lo is 25 and hi is 26 before RecordNumberAtZero is added.
        double index = (value * 1e4) / this.MetaData.TicksPerSample;
        lo = (int)Math.Floor(index) + this.MetaData.RecordNumberAtZero;
        hi = (int)Math.Ceiling(index) + this.MetaData.RecordNumberAtZero;
      }
      else {
        // Otherwise the stored values are bisected, which needs them to ascend; the loop ends when
        // the bracket is one apart or an exact hit sets both ends to mid.
        lo = 0;
        hi = common.MetaData.RecordCount - 1;

        while (hi - lo > 1) {
          int mid = (lo + hi) / 2;
          double midValue = this.data.GetValue(mid);

          if (midValue > value) {
            hi = mid;
          }
          else if (midValue < value) {
            lo = mid;
          }
          else {
            lo = mid;
            hi = mid;
          }
        }
      }

			// Fix Out of range errors
			if (lo < 0) {
				lo = 0;
			}
			if ((lo) > common.MetaData.RecordCount - 1) {
				lo = common.MetaData.RecordCount - 1;
			}
			if (hi < 0) {
				hi = 0;
			}
			if ((hi) > common.MetaData.RecordCount - 1) {
				hi = common.MetaData.RecordCount - 1;
			}
		}

		public double NormalizeValue(double value) {
			return this.currentRange.NormalizeValue(value);
		}

		public double NormalizeDelta(double delta) {
			return this.currentRange.NormalizeDelta(delta);
		}

		public double CustomizeValue(double normalizedValue) {
			return this.currentRange.CustomizeValue(normalizedValue);
		}

		public double CustomizeDelta(double normalizedDelta) {
			return this.currentRange.CustomizeDelta(normalizedDelta);
		}

		public string ValueToString(double value) {
			return this.ValueToString(value, false);
		}

		/// <summary>
		/// With useDefaults the default format and decimals are used instead of the current ones;
		/// recordings without times show the bare value with no decimals.
		/// </summary>
		public string ValueToString(double value, bool useDefaults) {
			if (MetaData.HasTimes) {
				if (this.Absolute) {
					// Absolute times are DateTimeAtZero plus the value, always shown in the Hhmmss
					// clock format with the chosen decimals.
					DateTime time = ValueUtilities.AddTimeSpan(this.MetaData.DateTimeAtZero, value);
					if (useDefaults) {
						return time.Format(DateTimeFormatEnum.Hhmmss, this.DefaultDateTimeDecimals);
					}
					else {
						return time.Format(DateTimeFormatEnum.Hhmmss, this.decimals);
					}
				}
				else {
					if (useDefaults) {
						return value.FormatTimeSpan(this.DefaultTimeSpanFormat, this.DefaultTimeSpanDecimals);
					}
					else {
						return value.FormatTimeSpan(this.timeSpanFormat, this.decimals);
					}
				}
			}
			else {
				return value.Format(0);
			}
		}

		/// <summary>
		/// Absolute mode formats a difference with decimals only and ignores the current span
		/// format.
		/// </summary>
		public string DeltaToString(double delta) {
			if (MetaData.HasTimes) {
				if (this.Absolute) {
					return delta.FormatTimeSpan(this.decimals);
				}
				else {
					return delta.FormatTimeSpan(this.timeSpanFormat, this.decimals);
				}
			}
			else {
				return delta.Format(0);
			}
		}

		public string NormalizedValueToString(double normalizedValue) {
			string valueString = this.ValueToString(this.CustomizeValue(normalizedValue));
			return valueString;
		}

		public string NormalizedDeltaToString(double normalizedDelta) {
			string deltaString = this.DeltaToString(this.CustomizeDelta(normalizedDelta));
			return deltaString;
		}

		#endregion

		#region Value Series Members

		public double GetValue(int index) {
			return this.data.GetValue(index);
		}

		/// <summary>
		/// Linear interpolation between the two surrounding samples; index 3.25 gives value 3 plus
		/// a quarter of the step to value 4. At the last sample the value is returned as it is.
		/// </summary>
		public double GetInterpolatedValue(float index) {
			double value;
			int i = (int)index;
			float frac = index - i;
			value = this.data.GetValue(i);
			if (i < this.data.Count - 1) {
				value += (this.data.GetValue(i + 1) - value) * frac;
			}
			return value;
		}

		public string GetText(int index) {
			return this.ValueToString(this.GetValue(index));
		}

		/// <summary>
		/// The bool picks the default format and decimals instead of the current ones.
		/// </summary>
		public string GetTableText(int index, bool automatic) {
			return this.ValueToString(this.GetValue(index), automatic);
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Normalized results depend on CurrentRange, so they change whenever the visible range
		/// changes.
		/// </summary>
		public double GetNormalizedValue(int index) {
			return currentRange.NormalizeValue(this.GetValue(index));
		}

		public double GetNormalizedInterpolatedValue(float index) {
			return currentRange.NormalizeValue(this.GetInterpolatedValue(index));
		}

		public double[] GetNormalizedValues(int index, int count) {
			double[] values = this.data.GetNormalizedValues(index, count, this.currentRange);
			return values;
		}

		#endregion

		#region XML

		public void WriteToXml(XmlWriterClass writer) {
			writer.WriteStartElement("Time");
			writer.WriteRangeElement("CurrentRange", this.currentRange);
			writer.WriteBoolean32Element("Absolute", this.Absolute);
			writer.WriteBoolean32Element("Automatic", this.automatic);
			writer.WriteEnum32Element("TimeFormat", this.timeSpanFormat);
			writer.WriteInt32Element("Decimals", this.decimals);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the same layout as the other overload but stores the given range in place of the
		/// visible one, so ReadFromXml reads either.
		/// </summary>
		public void WriteToXml(XmlWriterClass writer, RangeStruct range) {
			writer.WriteStartElement("Time");
			writer.WriteRangeElement("CurrentRange", range);
			writer.WriteBoolean32Element("Absolute", this.Absolute);
			writer.WriteBoolean32Element("Automatic", this.automatic);
			writer.WriteEnum32Element("TimeFormat", this.timeSpanFormat);
			writer.WriteInt32Element("Decimals", this.decimals);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Elements must come in the order they were written. Setting Automatic may apply the
		/// automatic format, but the stored format and decimals read after it then overwrite that
		/// result.
		/// </summary>
		public void ReadFromXml(XmlReaderClass reader) {
			reader.ReadStartElement("Time");
			this.CurrentRange = reader.ReadRangeElement("CurrentRange");
			this.Absolute = reader.ReadBoolean32Element("Absolute");
			this.Automatic = reader.ReadBoolean32Element("Automatic");
			this.TimeSpanFormat = reader.ReadEnum32Element<TimeSpanFormatEnum>("TimeFormat");
			this.Decimals = reader.ReadInt32Element("Decimals");
			reader.ReadEndElement();
		}

		#endregion

		#region ITextSeries Members


		/// <summary>
		/// Caption and CaptionAndUnit return the same text, as the time axis has no separate unit
		/// text here.
		/// </summary>
		public string Caption {
      get { return Texts.TvTime; }
    }

    public string CaptionAndUnit {
      get { return Texts.TvTime; }
    }

    #endregion

		#region Misc

		public uint Color {
			get { return 0; }
		}

		#endregion
	}
}
