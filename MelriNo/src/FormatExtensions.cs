using System;
using System.Text;
using System.Net;
using System.Globalization;
#if COMPACT_FRAMEWORK
#else
using System.Xml;
#endif

namespace MelriNo
{
    /// <summary>
    /// Contains common extensions methods for formatting values in custom ways or converting them to strings.
    /// </summary>
    public static class FormatExtensions
    {
        /// <summary>
        /// Converts the value to either "1" for true and "0" for false.
        /// </summary>
        public static string Format(this bool value)
        {
            if (value)
                return "1";
            else
                return "0";
        }

        /// <summary>
        /// Converts the value of a Boolean to a String using the specified format.
        /// </summary>
        /// <param name="value">Boolean to convert</param>
        /// <param name="format">"<i>falseString</i>, <i>trueString</i>" format string</param>
        /// <returns>The value of this instance as specified by <i>format</i></returns>
        public static string Format(this bool value, string format)
        {
            format = format.Trim();
            int com = format.IndexOf(",");
            if (com < 1 || com > format.Length - 2)
                throw new FormatException("invalid boolean format string");
            if (value)
                return format.Substring(com + 1);
            else
                return format.Substring(0, com);
        }

        /// <summary>
        /// Converts the value of a sbyte to its equivalent string representation.
        /// </summary>
        public static string Format(this sbyte value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a sbyte to its equivalent string representation.
        /// </summary>
        public static string Format(this sbyte value, bool asHex)
        {
            if (asHex)
                return value.ToString("X2");
            else
                return value.ToString();
        }

        /// <summary>
        /// Converts the value of a sbyte to its equivalent string representation.
        /// </summary>
        public static string Format(this sbyte value, int places)
        {
            return value.Format(places, false);
        }

        /// <summary>
        /// Converts the value of a sbyte to its equivalent string representation.
        /// </summary>
        /// <param name="places">Total number of places to show; zero pads on left to reach the specified number of places</param>
        /// <param name="asHex">If false shows a decimal value, if true shows a hexadecimal value (uppercase)</param>
        public static string Format(this sbyte value, int places, bool asHex)
        {
            if (places < 0 || places > 99)
                throw new ArgumentOutOfRangeException("places", places, "Places < 0 or > 99");
            return value.ToString((asHex ? "X" : "D") + places.ToString());
        }



        /// <summary>
        /// Converts the value of a byte to its equivalent string representation.
        /// </summary>
        public static string Format(this byte value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a byte to its equivalent string representation.
        /// </summary>
        public static string Format(this byte value, bool asHex)
        {
            if (asHex)
                return value.ToString("X2");
            else
                return value.ToString();
        }

        /// <summary>
        /// Converts the value of a byte to its equivalent string representation.
        /// </summary>
        public static string Format(this byte value, int places)
        {
            return value.Format(places, false);
        }

        /// <summary>
        /// Converts the value of a byte to its equivalent string representation.
        /// </summary>
        /// <param name="places">Total number of places to show; zero pads on left to reach the specified number of places</param>
        /// <param name="asHex">If false shows a decimal value, if true shows a hexadecimal value (uppercase)</param>
        public static string Format(this byte value, int places, bool asHex)
        {
            if (places < 0 || places > 99)
                throw new ArgumentOutOfRangeException("places", places, "Places < 0 or > 99");
            return value.ToString((asHex ? "X" : "D") + places.ToString());
        }


        /// <summary>
        /// Converts the value of a short to its equivalent string representation.
        /// </summary>
        public static string Format(this short value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a short to its equivalent string representation.
        /// </summary>
        public static string Format(this short value, bool asHex)
        {
            if (asHex)
                return value.ToString("X4");
            else
                return value.ToString();
        }

        /// <summary>
        /// Converts the value of a short to its equivalent string representation.
        /// </summary>
        public static string Format(this short value, int places)
        {
            return value.Format(places, false);
        }

        /// <summary>
        /// Converts the value of a short to its equivalent string representation.
        /// </summary>
        /// <param name="places">Total number of places to show; zero pads on left to reach the specified number of places</param>
        /// <param name="asHex">If false shows a decimal value, if true shows a hexadecimal value (uppercase)</param>
        public static string Format(this short value, int places, bool asHex)
        {
            if (places < 0 || places > 99)
                throw new ArgumentOutOfRangeException("places", places, "Places < 0 or > 99");
            return value.ToString((asHex ? "X" : "D") + places.ToString());
        }


        /// <summary>
        /// Converts the value of a ushort to its equivalent string representation.
        /// </summary>
        public static string Format(this ushort value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a ushort to its equivalent string representation.
        /// </summary>
        public static string Format(this ushort value, bool asHex)
        {
            if (asHex)
                return value.ToString("X4");
            else
                return value.ToString();
        }

        /// <summary>
        /// Converts the value of a ushort to its equivalent string representation.
        /// </summary>
        public static string Format(this ushort value, int places)
        {
            return value.Format(places, false);
        }

        /// <summary>
        /// Converts the value of a ushort to its equivalent string representation.
        /// </summary>
        /// <param name="places">Total number of places to show; zero pads on left to reach the specified number of places</param>
        /// <param name="asHex">If false shows a decimal value, if true shows a hexadecimal value (uppercase)</param>
        public static string Format(this ushort value, int places, bool asHex)
        {
            if (places < 0 || places > 99)
                throw new ArgumentOutOfRangeException("places", places, "Places < 0 or > 99");
            return value.ToString((asHex ? "X" : "D") + places.ToString());
        }


        /// <summary>
        /// Converts the value of a int to its equivalent string representation.
        /// </summary>
        public static string Format(this int value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a int to its equivalent string representation.
        /// </summary>
        public static string Format(this int value, bool asHex)
        {
            if (asHex)
                return value.ToString("X8");
            else
                return value.ToString();
        }

        /// <summary>
        /// Converts the value of a int to its equivalent string representation.
        /// </summary>
        public static string Format(this int value, int places)
        {
            return value.Format(places, false);
        }

        /// <summary>
        /// Converts the value of a int to its equivalent string representation.
        /// </summary>
        /// <param name="places">Total number of places to show; zero pads on left to reach the specified number of places</param>
        /// <param name="asHex">If false shows a decimal value, if true shows a hexadecimal value (uppercase)</param>
        public static string Format(this int value, int places, bool asHex)
        {
            if (places < 0 || places > 99)
                throw new ArgumentOutOfRangeException("places", places, "Places < 0 or > 99");
            return value.ToString((asHex ? "X" : "D") + places.ToString());
        }


        /// <summary>
        /// Converts the value of a uint to its equivalent string representation.
        /// </summary>
        public static string Format(this uint value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a uint to its equivalent string representation.
        /// </summary>
        public static string Format(this uint value, bool asHex)
        {
            if (asHex)
                return value.ToString("X8");
            else
                return value.ToString();
        }

        /// <summary>
        /// Converts the value of a uint to its equivalent string representation.
        /// </summary>
        public static string Format(this uint value, int places)
        {
            return value.Format(places, false);
        }

        /// <summary>
        /// Converts the value of a uint to its equivalent string representation.
        /// </summary>
        /// <param name="places">Total number of places to show; zero pads on left to reach the specified number of places</param>
        /// <param name="asHex">If false shows a decimal value, if true shows a hexadecimal value (uppercase)</param>
        public static string Format(this uint value, int places, bool asHex)
        {
            if (places < 0 || places > 99)
                throw new ArgumentOutOfRangeException("places", places, "Places < 0 or > 99");
            return value.ToString((asHex ? "X" : "D") + places.ToString());
        }


        /// <summary>
        /// Converts the value of a long to its equivalent string representation.
        /// </summary>
        public static string Format(this long value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a long to its equivalent string representation.
        /// </summary>
        public static string Format(this long value, bool asHex)
        {
            if (asHex)
                return value.ToString("X16");
            else
                return value.ToString();
        }

        /// <summary>
        /// Converts the value of a long to its equivalent string representation.
        /// </summary>
        public static string Format(this long value, int places)
        {
            return value.Format(places, false);
        }

        /// <summary>
        /// Converts the value of a long to its equivalent string representation.
        /// </summary>
        /// <param name="places">Total number of places to show; zero pads on left to reach the specified number of places</param>
        /// <param name="asHex">If false shows a decimal value, if true shows a hexadecimal value (uppercase)</param>
        public static string Format(this long value, int places, bool asHex)
        {
            if (places < 0 || places > 99)
                throw new ArgumentOutOfRangeException("places", places, "Places < 0 or > 99");
            return value.ToString((asHex ? "X" : "D") + places.ToString());
        }


        /// <summary>
        /// Converts the value of a ulong to its equivalent string representation.
        /// </summary>
        public static string Format(this ulong value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a ulong to its equivalent string representation.
        /// </summary>
        public static string Format(this ulong value, bool asHex)
        {
            if (asHex)
                return value.ToString("X16");
            else
                return value.ToString();
        }

        /// <summary>
        /// Converts the value of a ulong to its equivalent string representation.
        /// </summary>
        public static string Format(this ulong value, int places)
        {
            return value.Format(places, false);
        }

        /// <summary>
        /// Converts the value of a ulong to its equivalent string representation.
        /// </summary>
        /// <param name="places">Total number of places to show; zero pads on left to reach the specified number of places</param>
        /// <param name="asHex">If false shows a decimal value, if true shows a hexadecimal value (uppercase)</param>
        public static string Format(this ulong value, int places, bool asHex)
        {
            if (places < 0 || places > 99)
                throw new ArgumentOutOfRangeException("places", places, "Places < 0 or > 99");
            return value.ToString((asHex ? "X" : "D") + places.ToString());
        }


        /// <summary>
        /// Selects the standard numeric format string for a floating point value according to the specified format.
        /// </summary>
        /// <param name="format">Optimization to use in selecting the format string</param>
        /// <param name="places">Places used according to the format</param>
        private static string GetFloatFormatString(this double value, FloatFormatEnum format, int places)
        {
            if (places < 0 || places > 99)
                throw new ArgumentOutOfRangeException("places", places, "Places < 0 or > 99");
            string formatString = string.Empty;
            int exponent;
            switch (format)
            {
                case FloatFormatEnum.FixDecimals:
                    formatString = "F" + places.ToString();
                    break;
                case FloatFormatEnum.MaxDecimals:
                    exponent = value == 0 ? 0 : (int)Math.Log10(Math.Abs(value));
                    formatString = "G" + (places + exponent).ToString();
                    break;
                case FloatFormatEnum.Significants:
                    exponent = (int)Math.Log10(value);
                    if (exponent < places)
                        formatString = "G" + places.ToString();
                    else
                        formatString = "G" + exponent.ToString();
                    break;
                case FloatFormatEnum.Scientific:
                    formatString = "e" + places.ToString();
                    break;
                case FloatFormatEnum.Auto:
                    formatString = "G" + places.ToString();
                    break;
            }
            return formatString;
        }


        /// <summary>
        /// Converts the value of a float/single to its equivalent string representation in optimal format.
        /// i.e. maximum of 7 significant digits.
        /// </summary>
        public static string Format(this float value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a float/single to its equivalent string representation in optimal format.
        /// i.e. maximum of 7 significant digits.
        /// </summary>
        /// <param name="asXml">If true it uses the XmlConvert class to convert, which returns a fixed format string</param>
        public static string Format(this float value, bool asXml)
        {
            if (asXml)
                return XmlConvert.ToString(value);

            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a float/single to its equivalent string representation in a fixed number of decimals.
        /// </summary>
        /// <param name="fixDecimals">Number of digits behind decimal point</param>
        public static string Format(this float value, int fixDecimals)
        {
            return value.Format(FloatFormatEnum.FixDecimals, fixDecimals);
        }


        /// <summary>
        /// Converts the value of a float/single to its equivalent string representation using the specified format.
        /// </summary>
        /// <param name="format">Optimization to use in selecting the format string</param>
        /// <param name="places">Places used according to FormatString.
        /// The value specifies the number of decimals to be shown for FormatString.FixDecimals,
        /// The value specifies the maximum number of decimals to be shown for FormatString.MaxDecimals and FormatString.Auto
        /// and the number of significant digits to be shown for FormatString.Significants and FormatString.Scientific.</param>
        public static string Format(this float value, FloatFormatEnum format, int places)
        {
            string formatString = GetFloatFormatString(value, format, places);
            string valueString = value.ToString(formatString);
            return valueString;
        }


        /// <summary>
        /// Converts the value of a double to its equivalent string representation in optimal format.
        /// i.e. maximum of 15 significant digits.
        /// </summary>
        public static string Format(this double value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a double to its equivalent string representation in optimal format.
        /// i.e. maximum of 15 significant digits.
        /// </summary>
        /// <param name="asXml">If true it uses the XmlConvert class to convert, which returns a fixed format string</param>
        public static string Format(this double value, bool asXml)
        {
            if (asXml)
                return XmlConvert.ToString(value);

            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a double to its equivalent string representation in a fixed number of decimals.
        /// </summary>
        /// <param name="fixDecimals">Number of digits behind decimal point</param>
        public static string Format(this double value, int fixDecimals)
        {
            return value.Format(FloatFormatEnum.FixDecimals, fixDecimals);
        }


        /// <summary>
        /// Converts the value of a double to its equivalent string representation using the specified format.
        /// </summary>
        /// <param name="format">Optimization to use in selecting the format string</param>
        /// <param name="places">Places used according to FormatString.
        /// The value specifies the number of decimals to be shown for FormatString.FixDecimals,
        /// The value specifies the maximum number of decimals to be shown for FormatString.MaxDecimals and FormatString.Auto
        /// and the number of significant digits to be shown for FormatString.Significants and FormatString.Scientific.</param>
        public static string Format(this double value, FloatFormatEnum format, int places)
        {
            string formatString = GetFloatFormatString(value, format, places);
            string valueString = value.ToString(formatString);
            return valueString;
        }


        /// <summary>
        /// Converts the value of a decimal to its equivalent string representation in optimal format.
        /// </summary>
        public static string Format(this decimal value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a decimal to its equivalent string representation in optimal format.
        /// </summary>
        /// <param name="asXml">If true it uses the XmlConvert class to convert, which returns a fixed format string</param>
        public static string Format(this decimal value, bool asXml)
        {
            if (asXml)
                return XmlConvert.ToString(value);

            return value.ToString();
        }

        /// <summary>
        /// Converts the value of a decimal to its equivalent string representation in a fixed number of decimals.
        /// </summary>
        /// <param name="fixDecimals">Number of digits behind decimal point</param>
        public static string Format(this decimal value, int fixDecimals)
        {
            return value.Format(FloatFormatEnum.FixDecimals, fixDecimals);
        }


        /// <summary>
        /// Converts the value of a decimal to its equivalent string representation using the specified format.
        /// </summary>
        /// <param name="format">Optimization to use in selecting the format string</param>
        /// <param name="places">Places used according to FormatString.
        /// The value specifies the number of decimals to be shown for FormatString.FixDecimals,
        /// The value specifies the maximum number of decimals to be shown for FormatString.MaxDecimals and FormatString.Auto
        /// and the number of significant digits to be shown for FormatString.Significants and FormatString.Scientific.</param>
        public static string Format(this decimal value, FloatFormatEnum format, int places)
        {
            string formatString = GetFloatFormatString((double)value, format, places);
            string valueString = value.ToString(formatString);

            return valueString;
        }


        /// <summary>
        /// Converts the value of a float/single to its equivalent string representation of a timespan in optimal format.
        /// </summary>
        public static string FormatTimeSpan(this float value)
        {
            return FormatTimeSpan((double)value, 0);
        }

        /// <summary>
        /// Converts the value of a float/single to its equivalent string representation of a timespan in optimal format.
        /// </summary>
        /// <param name="fixDecimals">Number of digits to use behind the decimal point, if Seconds or more are displayed.
        /// Millis are always displayed as integer number, since a floating point number cannot hold the precision
        /// needed for the timespan format.</param>
        public static string FormatTimeSpan(this float value, int fixDecimals)
        {
            return FormatTimeSpan((double)value, fixDecimals);
        }

        /// <summary>
        /// Converts the value of a float/single to its equivalent string representation of a timespan using the specified format.
        /// </summary>
        /// <param name="fixDecimals">Number of digits to use behind the decimal point, if Seconds or more are displayed.
        /// Millis are always displayed as integer number, since a floating point number cannot hold the precision
        /// needed for the timespan format.</param>
        public static string FormatTimeSpan(this float value, TimeSpanFormatEnum format, int fixDecimals)
        {
            return FormatTimeSpan((double)value, format, fixDecimals);
        }


        /// <summary>
        /// Converts the value of a double to its equivalent string representation of a timespan in optimal format.
        /// </summary>
        public static string FormatTimeSpan(this double value)
        {
            return FormatTimeSpan(value, 0);
        }

        /// <summary>
        /// Converts the value of a double to its equivalent string representation of a timespan in optimal format.
        /// </summary>
        /// <param name="fixDecimals">Number of digits to use behind the decimal point, if Seconds or more are displayed.
        /// Millis are always displayed as integer number, since a floating point number cannot hold the precision
        /// needed for the timespan format.</param>
        public static string FormatTimeSpan(this double value, int fixDecimals)
        {
            TimeSpanFormatEnum format;
            if (value >= 86400)
                format = TimeSpanFormatEnum.DaysHoursMinutesSeconds;
            else if (value >= 3600)
                format = TimeSpanFormatEnum.HoursMinutesSeconds;
            else if (value >= 60)
                format = TimeSpanFormatEnum.MinutesSeconds;
            else
                format = TimeSpanFormatEnum.Seconds;
            return FormatTimeSpan(value, format, fixDecimals);
        }

        /// <summary>
        /// Converts the value of a double to its equivalent string representation of a timespan using the specified format
        /// without decimals.
        /// </summary>
        public static string FormatTimeSpan(this double value, TimeSpanFormatEnum format)
        {
            return FormatTimeSpan(value, format, 0);
        }

        /// <summary>
        /// Converts the value of a double to its equivalent string representation of a timespan using the specified format.
        /// </summary>
        /// <param name="fixDecimals">Number of digits to use behind the decimal point, if Seconds or more are displayed.
        /// Millis are always displayed as integer number, since a floating point number cannot hold the precision
        /// needed for the timespan format.</param>
        public static string FormatTimeSpan(this double value, TimeSpanFormatEnum format, int fixDecimals)
        {
            if (fixDecimals < 0 || fixDecimals > 99)
                throw new ArgumentOutOfRangeException("fixDecimals", fixDecimals, "fixDecimals < 0 or > 99");
            string n = "";
            if (value < 0)
            {
                value = -value;
                n = "-";
            }
            int s = (int)value;
            int m = s / 60;
            int h = m / 60;
            int d = h / 24;
            string cFormat = "";
            string c;
            if (fixDecimals > 0)
            {
                cFormat += ".";
                for (int ix = 0; ix < fixDecimals; ix++)
                {
                    cFormat += "0";
                }
            }

            c = Texts.UnknownFormat;
            switch (format)
            {
                case TimeSpanFormatEnum.Millis:
                    c = String.Format(n + "{0:0" + cFormat + "} ms", value * 1000);
                    break;
                case TimeSpanFormatEnum.Seconds:
                    c = String.Format(n + "{0:0" + cFormat + "} s", value);
                    break;
                case TimeSpanFormatEnum.Minutes:
                    c = String.Format(n + "{0:0" + cFormat + "} m", value / 60);
                    break;
                case TimeSpanFormatEnum.MinutesSeconds:
                    value = Math.Round(value, Math.Min(fixDecimals, 15), MidpointRounding.AwayFromZero);
                    m = (int)value / 60;
                    c = String.Format(n + "{0} m {1:00" + cFormat + "} s", m, value - m * 60);
                    break;
                case TimeSpanFormatEnum.Hours:
                    c = String.Format(n + "{0:0" + cFormat + "} h", value / 3600);
                    break;
                case TimeSpanFormatEnum.HoursMinutes:
                    c = String.Format(n + "{0} h {1:00" + cFormat + "} m", h, value / 60 - h * 60);
                    break;
                case TimeSpanFormatEnum.HoursMinutesSeconds:
                    c = String.Format(n + "{0} h {1:00} m {2:00" + cFormat + "} s", h, m % 60, value - m * 60);
                    break;
                case TimeSpanFormatEnum.Days:
                    c = String.Format(n + "{0:0" + cFormat + "} d", value / 86400);
                    break;
                case TimeSpanFormatEnum.DaysHours:
                    c = String.Format(n + "{0} d {1:00" + cFormat + "} h", d, value / 3600 - d * 24);
                    break;
                case TimeSpanFormatEnum.DaysHoursMinutes:
                    c = String.Format(n + "{0}d {1:00} h {2:00" + cFormat + "} m", d, h % 24, value / 60 - h * 60);
                    break;
                case TimeSpanFormatEnum.DaysHoursMinutesSeconds:
                    c = String.Format(n + "{0} d {1:00} h {2:00} m ", d, h % 24, m % 60);
                    c += String.Format("{0:00" + cFormat + "} s", value - m * 60);
                    break;
            }
            return c;
        }


        /// <summary>
        /// Converts the value of a DateTime to its equivalent string representation of both date and time in short format.
        /// </summary>
        public static string Format(this DateTime value)
        {
            return value.Format(DateTimeFormatEnum.DateTime, 0);
        }

        /// <summary>
        /// Converts the value of a DateTime to its equivalent string representation.
        /// </summary>
        /// <param name="asXml">If true it uses the XmlConvert class to convert, which returns the "s" format string</param>
        public static string Format(this DateTime value, bool asXml)
        {
            if (asXml)
                return XmlConvert.ToString(value, XmlDateTimeSerializationMode.Local);
            else
                return value.Format(DateTimeFormatEnum.DateTime, 0);
        }

        /// <summary>
        /// Converts the value of a DateTime to its equivalent string representation using the specified format.
        /// </summary>
        /// <param name="format">Follows the standard structure</param>
        public static string Format(this DateTime value, string format)
        {
            return value.ToString(format, DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Converts the value of the date part of a DateTime to its equivalent string representation in short format.
        /// </summary>
        public static string FormatDate(this DateTime value)
        {
            return value.Format(DateTimeFormatEnum.Date, 0);
        }

        /// <summary>
        /// Converts the value of the time part of a DateTime to its equivalent string representation in short format.
        /// </summary>
        public static string FormatTime(this DateTime value)
        {
            return value.Format(DateTimeFormatEnum.Time, 0);
        }

        /// <summary>
        /// Converts the value of a DateTime to its equivalent string representation using the specified format.
        /// </summary>
        /// <param name="fixDecimals">Number of digits to use behind the decimal point when showing the time part of the specified value</param>
        public static string Format(this DateTime value, DateTimeFormatEnum format, int fixDecimals)
        {
            if (fixDecimals < 0 || fixDecimals > 99)
                throw new ArgumentOutOfRangeException("fixDecimals", fixDecimals, "fixDecimals < 0 or > 99");
            if (value.Ticks == 0)
                return "---";

            string c = Texts.UnknownFormat;
            string timeFormat = "HH:mm:ss";

            if (fixDecimals > 0)
            {
                timeFormat += CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                for (int ix = 0; ix < fixDecimals; ix++)
                {
                    timeFormat += "f";
                }
            }

            switch (format)
            {
                case DateTimeFormatEnum.Date:
                    c = value.ToString("d");
                    break;
                case DateTimeFormatEnum.Time:
                    c = value.ToString(timeFormat);
                    break;
                case DateTimeFormatEnum.DateTime:
                    c = value.ToString("d") + " " + value.ToString(timeFormat);
                    break;
            }
            return c;
        }

        /// <summary>
        /// Converts the value of an IP address to its equivalent string representation for XML.
        /// </summary>
        public static string Format(this IPAddress value)
        {
            string s = value.ToString();
            return s;
        }

        /// <summary>
        /// Converts the value of a int to its equivalent string representation.
        /// </summary>
        public static string FormatColor(this int value)
        {
            return FormatColor((uint)value);
        }

        /// <summary>
        /// Converts the value of a uint to its equivalent string representation.
        /// </summary>
        public static string FormatColor(this uint value)
        {
            value &= 0XFFFFFF; // force to 24 bits
            string s = "#" + value.ToString("X6");
            return s;
        }


        /// <summary>
        /// Analyzes the state code with the specified state key, and converts the resulting value to its equivalent string representation of numbers.
        /// </summary>
        public static string FormatStateCode(this uint stateCode, uint stateKey)
        {
            return FormatStateCode((ushort)(stateCode & 0xFFFF), stateKey);
        }

        /// <summary>
        /// Analyzes the state code with the specified state key, and converts the resulting value to its equivalent string representation of numbers.
        /// </summary>
        public static string FormatStateCode(this int stateCode, uint stateKey)
        {
            return FormatStateCode((ushort)(stateCode & 0xFFFF), stateKey);
        }

        /// <summary>
        /// Analyzes the state code with the specified state key, and converts the resulting value to its equivalent string representation of numbers.
        /// </summary>
        public static string FormatStateCode(this ushort stateCode, uint stateKey)
        {
            string s = "";
            if (BitCoding.Get(stateCode, 15))
            {
                s = "* ";
                stateCode = BitCoding.Set(stateCode, 15, false);
            }

            if (stateKey == 0)
                return s + stateCode.Format();

            uint bits = (stateKey >> 16) & 15;
            if (bits > 15 || bits == 0)
                bits = 15;

            uint value = 0;
            uint alloc = 0;
            for (int ix = (int)bits - 1; ix >= 0; ix--)
            {
                value = value << 1;
                if (BitCoding.Get(stateCode, ix))
                    value |= (uint)1;
                alloc++;
                if (BitCoding.Get(stateKey, ix) || ix == 0)
                {
                    if (s != "" && s != "* ")
                        s += "-";

                    if (alloc == bits)
                        s += string.Format("{0}", value);
                    else if (alloc <= 3)
                        s += string.Format("{0:0}", value);
                    else if (alloc <= 6)
                        s += string.Format("{0:00}", value);
                    else if (alloc <= 9)
                        s += string.Format("{0:000}", value);
                    else if (alloc <= 13)
                        s += string.Format("{0:0000}", value);
                    else
                        s += string.Format("{0:00000}", value);

                    value = 0;
                    alloc = 0;
                }
            }

            return s;
        }


        /// <summary>
        /// Formats the specified format string by replacing all format specifiers with text.
        /// </summary>
        /// <param name="format">Format string with format specifiers</param>
        public static string Format(this string format, object arg0)
        {
            return Format(format, new object[] { arg0 });
        }

        /// <summary>
        /// Formats the specified format string by replacing all format specifiers with text.
        /// </summary>
        /// <param name="format">Format string with format specifiers</param>
        public static string Format(this string format, object arg0, object arg1)
        {
            return Format(format, new object[] { arg0, arg1 });
        }

        /// <summary>
        /// Formats the specified format string by replacing all format specifiers with text.
        /// </summary>
        /// <param name="format">Format string with format specifiers</param>
        public static string Format(this string format, object arg0, object arg1, object arg2)
        {
            return Format(format, new object[] { arg0, arg1, arg2 });
        }

        /// <summary>
        /// Formats the specified format string by replacing all format specifiers with text.
        /// </summary>
        /// <param name="format">Format string with format specifiers</param>
        public static string Format(this string format, object arg0, object arg1, object arg2, object arg3)
        {
            return Format(format, new object[] { arg0, arg1, arg2, arg3 });
        }

        /// <summary>
        /// Formats the specified format string by replacing all format specifiers with text.
        /// </summary>
        /// <param name="format">Format string with format specifiers</param>
        public static string Format(this string format, object arg0, object arg1, object arg2, object arg3, object arg4)
        {
            return Format(format, new object[] { arg0, arg1, arg2, arg3, arg4 });
        }

        /// <summary>
        /// Formats the specified format string by replacing all format specifiers with text.
        /// </summary>
        /// <param name="format">Format string with format specifiers</param>
        /// <param name="args">Substitution values accessible by index. Is a value is not a String, ToString() is used.</param>
        /// <exception cref="ArgumentNullException">if format or args is null</exception>
        /// <exception cref="FormatException">if format specifiers are not in standard structure</exception>
        public static string Format(this string format, params object[] args)
        {
            if (format == null)
                throw new ArgumentNullException("format");
            if (args == null)
                throw new ArgumentNullException("args");

            format = format.Replace("&", "&7E;");
            format = format.Replace("{{", "&7B;");
            format = format.Replace("}}", "&7D;");

            var parser = new StringParserClass(format);
            StringBuilder b = new StringBuilder(format.Length + args.Length * 8);
            while (true)
            {
                char ch;
                string key = parser.GetNextSubstring(new char[] { '{' }, out ch);  // itertor of outer curly opening braces
                b.Append(key);
                if (ch != '{')
                    break;   // all braces are replaced

                // set default values for optional properties of format element
                int width = 0;
                int places = 0;
                string formatDescr = "";

                key = parser.GetNextSubstring(new char[] { ',', ':', '}' }, out ch); // iterator of inner closing
                if (key.Length == 0)
                    throw new FormatException("{ with no content");
                int index;
                if (!key.TryParseInt32(out index))
                    throw new FormatException("index missing");
                if (index < 0 || index >= args.Length)
                    throw new FormatException("index not in args");
                if (ch == ',')
                {
                    key = parser.GetNextSubstring(new char[] { ':', '}' }, out ch);
                    if (key.Length == 0)
                        throw new FormatException("missing width entry");
                    if (!key.TryParseInt32(out width))
                        throw new FormatException("invalid width entry");
                    if (width < -1e6 || width > 1e6)
                        throw new FormatException("width to long");
                }
                if (ch == ':')
                {
                    key = parser.GetNextSubstring('}');  // get inside part from {:}
                    if (key.Length == 0)
                        throw new FormatException("missing format entry");
                    if (key.Length > 1)
                    {
                        if (Char.IsDigit(key, 1))
                        {
                            formatDescr = key.Substring(0, 1);
                            if (!key.Substring(1).TryParseInt32(out places))
                                throw new FormatException("invalid places entry");
                        }
                        else
                        {
                            formatDescr = key.Substring(0, 2);
                            if (key.Length > 2)
                            {
                                if (!key.Substring(2).TryParseInt32(out places))
                                    throw new FormatException("invalid places entry");
                            }
                        }
                    }
                    else
                        formatDescr = key;
                }

                object value = args[index];
                if (formatDescr == "")
                    key = value.ToString();
                else if (formatDescr == "D")
                {
                    if (value is DateTime)
                        key = Convert.ToDateTime(value).Format(DateTimeFormatEnum.Date, places);
                    else if (value is ulong)
                        key = Convert.ToUInt64(value).Format(places);
                    else
                        key = Convert.ToInt64(value).Format(places);
                }
                else if (formatDescr == "X")
                {
                    if (value is sbyte)
                        key = Convert.ToSByte(value).Format(places, true);
                    else if (value is short)
                        key = Convert.ToInt16(value).Format(places, true);
                    else if (value is int)
                        key = Convert.ToInt32(value).Format(places, true);
                    else if (value is long)
                        key = Convert.ToInt64(value).Format(places, true);
                    else
                        key = Convert.ToUInt64(value).Format(places, true);
                }
                else if (formatDescr == "F")
                {
                    if (value is decimal)
                        key = Convert.ToDecimal(value).Format(places);
                    else
#if COMPACT_FRAMEWORK
                        key = Convert.ToDouble(value).Format(places);
#else
                        key = Convert.ToDouble(value).Format(FloatFormatEnum.FixDecimals, places);
#endif
                }
                else if (formatDescr == "S")
                    key = value.ToString();
                else if (formatDescr == "DT")
                    key = Convert.ToDateTime(value).Format(DateTimeFormatEnum.DateTime, places);
                else if (formatDescr == "T")
                    key = Convert.ToDateTime(value).Format(DateTimeFormatEnum.Time, places);
                else if (formatDescr == "TS")
                    key = Convert.ToDouble(value).FormatTimeSpan(places);
                else if (formatDescr == "C")
                    key = Convert.ToUInt32(value).FormatColor();
                else
                    throw new FormatException("unknown format descriptor");

                int d = Math.Abs(width) - key.Length;
                if (d > 0)
                {
                    if (width < 0)
                        key = key.PadRight(-width);
                    else
                        key = key.PadLeft(width);
                }

                b.Append(key);

            }
            b.Replace("&7B;", "{");
            b.Replace("&7D;", "}");
            b.Replace("&7E;", "&");

            return b.ToString();
        }

    }
}
