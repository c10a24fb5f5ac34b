using System;

namespace MelriNo
{
    /// <summary>
    /// Helpers for scaled values and for time values stored as seconds since a reference time.
    /// </summary>
    public static class ValueUtilities
    {
        /// <summary>
        /// Ticks of 2000-01-01 00:00, the zero of device and recording time stamps.
        /// </summary>
        public static readonly long TicksUntil2000 = new DateTime(2000, 1, 1).Ticks;

        /// <summary>
        /// Ticks of 2100-01-01 00:00, the first time stamp out of range.
        /// </summary>
        public static readonly long TicksUntil2100 = new DateTime(2100, 1, 1).Ticks;

        /// <summary>
        /// 10 to the power of decimals, e.g. 2 gives 100.
        /// </summary>
        public static double GetDecimalFactor(int decimals)
        {
            return Math.Pow(10, decimals);
        }

        /// <summary>
        /// The smallest step with the given decimals, e.g. 2 gives 0.01.
        /// </summary>
        public static double GetDecimalStep(int decimals)
        {
            return 1.0 / GetDecimalFactor(decimals);
        }

        /// <summary>
        /// Rounds the value down to a multiple of step, e.g. 17.3 with step 5 gives 15.
        /// </summary>
        public static double RoundDoubleDownByStep(double value, double step)
        {
            return Math.Floor(value / step) * step;
        }

        /// <summary>
        /// True when upper is greater than lower after rounding both to the decimals.
        /// </summary>
        public static bool CheckDoubleSpan(double lower, double upper, int decimals)
        {
            return Math.Round(upper, decimals) > Math.Round(lower, decimals);
        }

        /// <summary>
        /// The time the given seconds after zero.
        /// </summary>
        public static DateTime AddTimeSpan(DateTime zero, double seconds)
        {
            return zero.AddTicks((long)Math.Round(seconds * TimeSpan.TicksPerSecond));
        }

        /// <summary>
        /// Seconds from zero to dateTime, negative when dateTime lies before zero.
        /// </summary>
        public static double GetTimeSpan(this DateTime zero, DateTime dateTime)
        {
            return (double)(dateTime.Ticks - zero.Ticks) / TimeSpan.TicksPerSecond;
        }

        /// <summary>
        /// The time span of the parts in seconds.
        /// </summary>
        public static double EncodeTimeSpan(double days, double hours, double minutes, double seconds, double milliseconds)
        {
            return days * 86400 + hours * 3600 + minutes * 60 + seconds + milliseconds / 1000;
        }

        /// <summary>
        /// The date part of a time in seconds (e.g. since 1970): the seconds of the day are removed.
        /// </summary>
        public static uint ExtractDate(uint seconds)
        {
            return seconds - seconds % 86400;
        }
    }
}
