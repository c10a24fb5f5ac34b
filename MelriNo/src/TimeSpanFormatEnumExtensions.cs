/*
 * Maps each TimeSpanFormatEnum value to a display string taken from Texts. Because it is an
 * extension method, callers write format.Format(). The strings come from Texts and are not built
 * here, so wording is changed there rather than in this switch.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MelriNo
{
    public static class TimeSpanFormatEnumExtensions
    {
        /// <summary>
        /// String format of the TimeSpan-Enum
        /// </summary>
        /// <param name="format">TimeSpange-Enum</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:LocalizableStringCheckMissing")]
        public static string Format(this TimeSpanFormatEnum format)
        {
            switch (format)
            {
                case TimeSpanFormatEnum.Millis:
                    return Texts.TimeSpanMilli;
                case TimeSpanFormatEnum.Seconds:
                    return Texts.TimeSpanSec;
                case TimeSpanFormatEnum.Minutes:
                    return Texts.TimeSpanMin;
                case TimeSpanFormatEnum.MinutesSeconds:
                    return Texts.TimeSpanMS;
                case TimeSpanFormatEnum.Hours:
                    return Texts.TimeSpanHours;
                case TimeSpanFormatEnum.HoursMinutes:
                    return Texts.TimeSpanHM;
                case TimeSpanFormatEnum.HoursMinutesSeconds:
                    return Texts.TimeSpanHMS;
                case TimeSpanFormatEnum.Days:
                    return Texts.TimeSpanDays;
                case TimeSpanFormatEnum.DaysHours:
                    return Texts.TimeSpanDH;
                case TimeSpanFormatEnum.DaysHoursMinutes:
                    return Texts.TimeSpanDHM;
                case TimeSpanFormatEnum.DaysHoursMinutesSeconds:
                    return Texts.TimeSpanDHMS;
                // Any value without a case, such as an integer cast to the enum, yields an empty
                // string instead of throwing. Callers get no text rather than an error.
                default:
                    return "";
            }
        }
    }
}
