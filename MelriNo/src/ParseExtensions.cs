using System;
using System.Globalization;

namespace MelriNo {
    public static class ParseExtensions {
        private static string FixDecimalSeparator(string s) {
            if (s == null)
                return (s);
            string sep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            if (sep != ".")
            {
                s = s.Replace(".", sep);
            }
            if (sep != ",")
            {
                s = s.Replace(",", sep);
            }
            return (s);
        }

        private static System.Globalization.NumberStyles FixHexTrailer(ref string s) {
            System.Globalization.NumberStyles ns = System.Globalization.NumberStyles.Integer;
            if (s != null)
            {
                s = s.Trim();
                if (s.Length > 1)
                {
                    if (s[0] == '$')
                    {
                        s = s.Substring(1);
                        ns = System.Globalization.NumberStyles.HexNumber;
                        return (ns);
                    }
                }
                if (s.Length > 2)
                {
                    if (s[0] == '0' && (s[1] == 'x' || s[1] == 'X'))
                    {
                        s = s.Substring(2);
                        ns = System.Globalization.NumberStyles.HexNumber;
                    }
                }
            }
            return (ns);
        }

        private static string FixDecimalSeparatorInDateTime(string s) {
            if (s == null)
                return (s);
            s = s.Trim();
            int pos = s.Length - 1;
            while (pos > 0)
            {
                if (!char.IsDigit(s, pos))
                {
                    string sep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                    int sepLen = sep.Length;
                    if (s.Substring(pos, sepLen) == sep)
                    {
                        s = s.Remove(pos, sepLen);
                        s = s.Insert(pos, ".");
                    }
                    break;
                }
                pos--;
            }
            return (s);
        }

        /// <summary>
        /// Parse a string as an Boolean
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static bool ParseBoolean(this string s) {
            bool val;
            if (!TryParseBoolean(s, out val))
            {
                throw new FormatException("Invalid boolean value");
            }
            return (val);
        }

        /// <summary>
        /// Parse a string as an Boolean using a specified format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="format">A string containing the allowed true: and false: values.</param>
        /// <returns></returns>
        public static bool ParseBoolean(this string s, string format) {
            format = format.Trim();
            int pos = format.IndexOf(",");
            if ((pos < 1) || (pos > format.Length - 2))
            {
                throw (new FormatException("invalid boolean format string"));
            }

            bool val;
            if (!TryParseBoolean(s, out val, format))
            {
                throw new FormatException("Invalid boolean value");
            }
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an Boolean
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool TryParseBoolean(this string s, out bool value) {
            bool res = true;
            if (s == null)
            {
                value = false;
                return (false);
            }
            s = s.Trim().ToLowerInvariant();
            if (s == "0")
            {
                value = false;
            }
            else if (s == "1")
            {
                value = true;
            }
            else if (s == "false")
            {
                value = false;
            }
            else if (s == "true")
            {
                value = true;
            }
            else if (s == "f")
            {
                value = false;
            }
            else if (s == "t")
            {
                value = true;
            }
            else if (s == "no")
            {
                value = false;
            }
            else if (s == "yes")
            {
                value = true;
            }
            else
            {
                value = false;
                res = false;
            }
            return (res);
        }

        /// <summary>
        /// Try to parse a string as an Boolean using a specified format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <param name="format">A string containing the allowed true: and false: values.</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool TryParseBoolean(this string s, out bool value, string format) {
            bool res = TryParseBoolean(s, out value);
            if (res == false && s != null)
            {
                s = s.Trim().ToLowerInvariant();
                format = format.Trim().ToLowerInvariant();
                int pos = format.IndexOf(",");
                if ((pos >= 1) && (pos <= format.Length - 2))
                {
                    // true
                    if (s == format.Substring(pos + 1).Trim().ToLower())
                    {
                        value = true;
                        res = true;
                    }
                    // false
                    else if (s == format.Substring(0, pos).Trim().ToLower())
                    {
                        value = false;
                        res = true;
                    }
                }
            }
            return (res);
        }

        /// <summary>
        /// Parse a string as an SByte in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static sbyte ParseSByte(this string s) {
            return (s.ParseSByte(false));
        }

        /// <summary>
        /// Parse a string as an SByte
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns></returns>
        public static sbyte ParseSByte(this string s, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            sbyte val = sbyte.Parse(s, ns);
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an SByte in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseSByte(this string s, out sbyte value) {
            return(s.TryParseSByte(out value, false));
        }

        /// <summary>
        /// Try to parse a string as an SByte
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseSByte(this string s, out sbyte value, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            bool res = sbyte.TryParse(s, ns, System.Globalization.CultureInfo.CurrentCulture, out value);
            return (res);
        }

        /// <summary>
        /// Parse a string as an Byte in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static byte ParseByte(this string s) {
            return (s.ParseByte(false));
        }

        /// <summary>
        /// Parse a string as an Byte
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns></returns>
        public static byte ParseByte(this string s, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            byte val = byte.Parse(s, ns);
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an Byte in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseByte(this string s, out byte value) {
            return(s.TryParseByte(out value, false));
        }

        /// <summary>
        /// Try to parse a string as an Byte
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseByte(this string s, out byte value, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            bool res = byte.TryParse(s, ns, System.Globalization.CultureInfo.CurrentCulture, out value);
            return (res);
        }

        /// <summary>
        /// Parse a string as an Int16 in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static Int16 ParseInt16(this string s) {
            return (s.ParseInt16(false));
        }

        /// <summary>
        /// Parse a string as an Int16
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns></returns>
        public static Int16 ParseInt16(this string s, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            Int16 val = Int16.Parse(s, ns);
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an Int16 in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseInt16(this string s, out Int16 value) {
            return(s.TryParseInt16(out value, false));
        }

        /// <summary>
        /// Try to parse a string as an Int16
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseInt16(this string s, out Int16 value, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            bool res = Int16.TryParse(s, ns, System.Globalization.CultureInfo.CurrentCulture, out value);
            return (res);
        }

        /// <summary>
        /// Parse a string as an UInt16 in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static UInt16 ParseUInt16(this string s) {
            return (s.ParseUInt16(false));
        }

        /// <summary>
        /// Parse a string as an UInt16
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns></returns>
        public static UInt16 ParseUInt16(this string s, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            UInt16 val = UInt16.Parse(s, ns);
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an UInt16 in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseUInt16(this string s, out UInt16 value) {
            return(s.TryParseUInt16(out value, false));
        }

        /// <summary>
        /// Try to parse a string as an UInt16
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseUInt16(this string s, out UInt16 value, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            bool res = UInt16.TryParse(s, ns, System.Globalization.CultureInfo.CurrentCulture, out value);
            return (res);
        }

        /// <summary>
        /// Parse a string as an Int32 in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static Int32 ParseInt32(this string s) {
            return (s.ParseInt32(false));
        }

        /// <summary>
        /// Parse a string as an Int32
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns></returns>
        public static Int32 ParseInt32(this string s, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            Int32 val = Int32.Parse(s, ns);
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an Int32 in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseInt32(this string s, out Int32 value) {
            return(s.TryParseInt32(out value, false));
        }

        /// <summary>
        /// Try to parse a string as an Int32
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseInt32(this string s, out Int32 value, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            bool res = Int32.TryParse(s, ns, System.Globalization.CultureInfo.CurrentCulture, out value);
            return (res);
        }

        /// <summary>
        /// Parse a string as an UInt32 in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static UInt32 ParseUInt32(this string s) {
            return (s.ParseUInt32(false));
        }

        /// <summary>
        /// Parse a string as an UInt32
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns></returns>
        public static UInt32 ParseUInt32(this string s, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            UInt32 val = UInt32.Parse(s, ns);
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an UInt32 in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseUInt32(this string s, out UInt32 value) {
            return(s.TryParseUInt32(out value, false));
        }

        /// <summary>
        /// Try to parse a string as an UInt32
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseUInt32(this string s, out UInt32 value, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            bool res = UInt32.TryParse(s, ns, System.Globalization.CultureInfo.CurrentCulture, out value);
            return (res);
        }

        /// <summary>
        /// Parse a string as an Int64 in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static Int64 ParseInt64(this string s) {
            return (s.ParseInt64(false));
        }

        /// <summary>
        /// Parse a string as an Int64
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns></returns>
        public static Int64 ParseInt64(this string s, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            Int64 val = Int64.Parse(s, ns);
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an Int64 in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseInt64(this string s, out Int64 value) {
            return(s.TryParseInt64(out value, false));
        }

        /// <summary>
        /// Try to parse a string as an Int64
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseInt64(this string s, out Int64 value, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            bool res = Int64.TryParse(s, ns, System.Globalization.CultureInfo.CurrentCulture, out value);
            return (res);
        }

        /// <summary>
        /// Parse a string as an UInt64 in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static UInt64 ParseUInt64(this string s) {
            return (s.ParseUInt64(false));
        }

        /// <summary>
        /// Parse a string as an UInt64
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns></returns>
        public static UInt64 ParseUInt64(this string s, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            UInt64 val = UInt64.Parse(s, ns);
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an UInt64 in decimal format
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseUInt64(this string s, out UInt64 value) {
            return(s.TryParseUInt64(out value, false));
        }

        /// <summary>
        /// Try to parse a string as an UInt64
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <param name="asHex">The representation of the value: false=dez, true=hex</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static ResultClass TryParseUInt64(this string s, out UInt64 value, bool asHex) {
            System.Globalization.NumberStyles ns = FixHexTrailer(ref s);
            if (asHex)
            {
                ns = System.Globalization.NumberStyles.HexNumber;
            }
            bool res = UInt64.TryParse(s, ns, System.Globalization.CultureInfo.CurrentCulture, out value);
            return (res);
        }

        /// <summary>
        /// Parse a string as an Single/float
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static float ParseSingle(this string s)
        {
            s = FixDecimalSeparator(s);
            float val;
            if (s == "-INF")
            {
                val = Single.NegativeInfinity;
            }
            else if (s == "INF")
            {
                val = Single.PositiveInfinity;
            }
            else
            {
                val = Single.Parse(s);
                if (val == 0.0 && s[0] == '-')
                {
                    val = -0.0f;
                }
            }
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an float
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool TryParseSingle(this string s, out Single value) {
            value = 0.0f;
            bool res = true;
            s = FixDecimalSeparator(s);
            if (s == "-INF")
            {
                value = Single.NegativeInfinity;
            }
            else if (s == "INF")
            {
                value = Single.PositiveInfinity;
            }
            else
            {
                res = Single.TryParse(s, out value);
                if (res && value == 0.0 && s[0] == '-')
                {
                    value = -0.0f;
                }
            }
            return (res);
        }

        /// <summary>
        /// Parse a string as an double
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static double ParseDouble(this string s) {
            s = FixDecimalSeparator(s);
            double val;
            if (s == "-INF")
            {
                val = double.NegativeInfinity;
            }
            else if (s == "INF")
            {
                val = double.PositiveInfinity;
            }
            else
            {
                val = double.Parse(s);
                if (val == 0.0 && s[0] == '-')
                {
                    val = -0.0;
                }
            }
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an double
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static Boolean TryParseDouble(this string s, out double value) {
            value = 0.0;
            bool res = true;
            s = FixDecimalSeparator(s);
            if (s == "-INF")
            {
                value = double.NegativeInfinity;
            }
            else if (s == "INF")
            {
                value = double.PositiveInfinity;
            }
            else
            {
                res = double.TryParse(s, out value);
                if (res && value == 0.0 && s[0] == '-')
                {
                    value = -0.0;
                }
            }
            return (res);
        }

        /// <summary>
        /// Parse a string as a decimal value
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static decimal ParseDecimal(this string s) {
            s = FixDecimalSeparator(s);
            decimal val = decimal.Parse(s);
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an decimal value
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static Boolean TryParseDecimal(this string s, out decimal value) {
            value = 0;
            s = FixDecimalSeparator(s);
            bool res = Decimal.TryParse(s, out value);
            return (res);
        }

        /// <summary>
        /// Parse a string as a TimeSpan in the format "#d#h#m#s#ms"
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static double ParseTimeSpan(this string s)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }

            double val;
            if (!TryParseTimeSpan(s, out val))
            {
                throw new FormatException(s + "is an invalid time span format.");
            }
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an TimeSpan in the format "#d#h#m#s#ms"
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool TryParseTimeSpan(this string s, out double value)
        {
            value = 0.0;

            if (String.IsNullOrEmpty(s))
            {
                return (false);
            }

            s = s.ToLower();
            s = s.Trim();

            bool isNegative = false;
            bool ok = true;
            int pos = s.IndexOf('-');
            if (pos > 0)
            {
                ok = false;
            }
            else
            {
                if (pos == 0)
                {
                    s = s.Remove(0, 1);
                    isNegative = true;
                }

                double day;
                s = s.ParseTimeSpanPart("d", out day, ref ok);

                double hr;
                s = s.ParseTimeSpanPart("h", out hr, ref ok);

                double min;
                s = s.ParseTimeSpanPart("m", out min, ref ok);

                double sec;
                s = s.ParseTimeSpanPart("s", out sec, ref ok);

                double mSec;
                s = s.ParseTimeSpanPart("ms", out mSec, ref ok);

                if (ok)
                {
                    if (s.Trim() != "")
                    {
                        ok = false;
                    }
                    else
                    {
                        value = ValueUtilities.EncodeTimeSpan(day, hr, min, sec, mSec);
                        if (isNegative)
                        {
                            value = -value;
                        }
                    }
                }
            }
            return (ok);
        }

        private static string ParseTimeSpanPart(this string s, string unit, out double value, ref bool ok)
        {
            string res = s;
            value = 0.0;
            int pos1 = s.IndexOf(unit);
            int pos2 = pos1 + unit.Length;
            bool restIsChar = false;
            if (pos1 <= 0)
            {
                restIsChar = true;
            }
            else
            {
                if (char.IsLetter(s, pos1 - 1))
                {
                    restIsChar = true;
                }

                if (pos2 < s.Length)
                {
                    if (char.IsLetter(s, pos2))
                    {
                        restIsChar = true;
                    }
                }
            }

            if (!restIsChar)
            {
                string v = s.Substring(0, pos1);
                if (Double.TryParse(v, out value))
                {
                    res = s.Remove(0, pos1 + unit.Length);
                }
                else
                {
                    ok = false;
                }
            }
            return (res);
        }

        /// <summary>
        /// Parse a string as a DateTime
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static DateTime ParseDateTime(this string s) {
            return (s.ParseDateTime(false));
        }

        /// <summary>
        /// Parse a string as a DateTime
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="asXml">Flag indicating a DateTime value in xml data format</param>
        /// <returns></returns>
        public static DateTime ParseDateTime(this string s, bool asXml) {
            DateTime val;
            if (asXml)
            {
                val = System.Xml.XmlConvert.ToDateTime(s, System.Xml.XmlDateTimeSerializationMode.Local);
            }
            else
            {
                s = FixDecimalSeparatorInDateTime(s);
                val = DateTime.Parse(s, CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite | System.Globalization.DateTimeStyles.AllowInnerWhite | System.Globalization.DateTimeStyles.NoCurrentDateDefault);
            }
            if (val.Ticks / 864000000000 == 0)
            {
                throw (new FormatException("date settings missing"));
            }
            return (val);
        }

        /// <summary>
        /// Parse a string as a DateTime
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="format">A string containing the desired format.<br/>
        /// y = year, M = month, d = day, h = hour, m = minute, s = second, q = millisecond<br/>
        /// Sample: yyyy-MM-ddThh:mm:ss or yyyy-MM-dd hh:mm:ss.qqq or dd.MM.yyyy hh:mm:ss
        /// </param>
        /// <returns></returns>
        public static DateTime ParseDateTime(this string s, string format) {
            DateTime val = DateTime.ParseExact(s, format, System.Globalization.DateTimeFormatInfo.InvariantInfo,
                System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite);
            if (val.Ticks / 864000000000 == 0)
            {
                throw (new FormatException("date settings missing"));
            }
            return (val);
        }

        /// <summary>
        /// Parse a string as a DateTime
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="format">A string containing the desired formats.<br/>
        /// y = year, M = month, d = day, h = hour, m = minute, s = second, q = millisecond<br/>
        /// Sample: yyyy-MM-ddThh:mm:ss or yyyy-MM-dd hh:mm:ss.qqq or dd.MM.yyyy hh:mm:ss
        /// </param>
        /// <returns></returns>
        public static DateTime ParseDateTime(this string s, string[] format) {
            DateTime val = DateTime.ParseExact(s, format, System.Globalization.DateTimeFormatInfo.InvariantInfo,
                System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite);
            if (val.Ticks / 864000000000 == 0)
            {
                throw (new FormatException("date settings missing"));
            }
            return (val);
        }

        /// <summary>
        /// Try to parse a string as a DateTime
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool TryParseDateTime(this string s, out DateTime value) {
            return (TryParseDateTime(s, out value, false));
        }

        /// <summary>
        /// Try to parse a string as a DateTime
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <param name="asXml">Flag indicating a DateTime value in xml data format</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool TryParseDateTime(this string s, out DateTime value, bool asXml) {
            bool res = true;
            value = new DateTime(0);
            if (asXml)
            {
                try
                {
                    value = s.ParseDateTime(true);
                }
                catch
                {
                    res = false;
                }
            }
            else
            {
                s = FixDecimalSeparatorInDateTime(s);
                res = DateTime.TryParse(s, CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite | System.Globalization.DateTimeStyles.AllowInnerWhite | System.Globalization.DateTimeStyles.NoCurrentDateDefault, out value);
            }
            if (!res)
            {
                value = new DateTime(0);
            }
            else if (value.Ticks / 864000000000 == 0)
            {
                res = false;
            }
            return (res);
        }

        /// <summary>
        /// Try to parse a string as a DateTime
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <param name="format">A string containing the desired format.<br/>
        /// y = year, M = month, d = day, h = hour, m = minute, s = second, q = millisecond<br/>
        /// Sample: yyyy-MM-ddThh:mm:ss or yyyy-MM-dd hh:mm:ss.qqq or dd.MM.yyyy hh:mm:ss
        /// </param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool TryParseDateTime(this string s, out DateTime value, string format) {
            bool res = DateTime.TryParseExact(s, format, System.Globalization.DateTimeFormatInfo.InvariantInfo,
                System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite,
                out value);
            if (!res)
            {
                value = new DateTime(0);
            }
            else if (value.Ticks / 864000000000 == 0)
            {
                res = false;
            }
            return (res);
        }

        /// <summary>
        /// Try to parse a string as a DateTime
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <param name="format">A string containing the desired formats.<br/>
        /// y = year, M = month, d = day, h = hour, m = minute, s = second, q = millisecond<br/>
        /// Sample: yyyy-MM-ddThh:mm:ss or yyyy-MM-dd hh:mm:ss.qqq or dd.MM.yyyy hh:mm:ss
        /// </param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool TryParseDateTime(this string s, out DateTime value, string[] format) {
            bool res = DateTime.TryParseExact(s, format, System.Globalization.DateTimeFormatInfo.InvariantInfo,
                System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite,
                out value);
            if (!res)
            {
                value = new DateTime(0);
            }
            else if (value.Ticks / 864000000000 == 0)
            {
                res = false;
            }
            return (res);
        }

        /// <summary>
        /// Parse a string as an pure Date
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static DateTime ParseDate(this string s) {
            s = FixDecimalSeparatorInDateTime(s);
            DateTime val = DateTime.Parse(s, CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite | System.Globalization.DateTimeStyles.AllowInnerWhite | System.Globalization.DateTimeStyles.NoCurrentDateDefault);
            if (val.Ticks % 864000000000 != 0)
            {
                throw (new FormatException("time settings not allowed"));
            }
            if (val.Ticks / 864000000000 == 0)
            {
                throw (new FormatException("date settings missing"));
            }
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an pure Date
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool TryParseDate(this string s, out DateTime value) {
            s = FixDecimalSeparatorInDateTime(s);
            bool res = DateTime.TryParse(s, CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite | System.Globalization.DateTimeStyles.AllowInnerWhite | System.Globalization.DateTimeStyles.NoCurrentDateDefault, out value);
            if (res)
            {
                if (value.Ticks % 864000000000 != 0)
                {
                    res = false;
                }
                if (value.Ticks / 864000000000 == 0)
                {
                    res = false;
                }
            }
            else
            {
                value = new DateTime(0);
            }
            return (res);
        }

        /// <summary>
        /// Parse a string as an pure time
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        public static DateTime ParseTime(this string s) {
            s = FixDecimalSeparatorInDateTime(s);
            DateTime val = DateTime.Parse(s, CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite | System.Globalization.DateTimeStyles.AllowInnerWhite | System.Globalization.DateTimeStyles.NoCurrentDateDefault);
            if (val.Ticks / 864000000000 != 0)
            {
                throw (new FormatException("date settings not allowed"));
            }
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an pure time
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool TryParseTime(this string s, out DateTime value) {
            s = FixDecimalSeparatorInDateTime(s);
            bool res = DateTime.TryParse(s, CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite | System.Globalization.DateTimeStyles.AllowInnerWhite | System.Globalization.DateTimeStyles.NoCurrentDateDefault, out value);
            if (res)
            {
                if (value.Ticks / 864000000000 != 0)
                {
                    res = false;
                }
            }
            else
            {
                value = new DateTime(0);
            }
            return (res);
        }

        /// <summary>
        /// Parse a string as an color value with without alpha
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        /// <remarks>the string has to be of the format "#RRGGBB"</remarks>
        public static uint ParseColor(this string s)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }

            uint val;
            if (!TryParseColor(s, out val))
            {
                throw new FormatException(s + " is an invalid color format.");
            }
            return (val);
        }

        /// <summary>
        /// Try to parse a string as an color value
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool TryParseColor(this string s, out uint value)
        {
            value = 0;
            if (String.IsNullOrEmpty(s))
            {
                return (false);
            }

            bool ok = false;
            // format: "#RRGGBB"
            s = s.Trim();
            if (s.Length == 7)
            {
                if (s[0] == '#')
                {
                    s = s.Substring(1);
                    ok = TryParseUInt32(s, out value, true);
                }
            }
            return (ok);
        }

        /// <summary>
        /// Parse a string as an IPv4 address
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <returns></returns>
        /// <remarks>the address has to be of the format "xxx.xxx.xxx.xxx"</remarks>
        public static System.Net.IPAddress ParseIpV4Address(this string s)
        {
            System.Net.IPAddress ip = System.Net.IPAddress.Parse(s);
            if (ip.GetAddressBytes().Length > 4)
            {
                throw new FormatException("Not IPv4 format");
            }
            return (ip);
        }

        /// <summary>
        /// Try to parse a string as an IPv4 address
        /// </summary>
        /// <param name="s">A string containing the value</param>
        /// <param name="value">The result value</param>
        /// <returns>
        /// True if successful else false
        /// </returns>
        public static bool TryParseIpV4Address(this string s, out System.Net.IPAddress value)
        {
            bool ok = System.Net.IPAddress.TryParse(s, out value);
            if (value != null)
            {
                if (value.GetAddressBytes().Length > 4)
                {
                    ok = false;
                }
            }
            return (ok);
        }

    }
}
