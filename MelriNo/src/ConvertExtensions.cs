/*
 * Converts between raw integers and scaled real numbers, and between seconds counts and DateTime.
 * The integer-to-real methods divide by the factor from ValueUtilities.GetDecimalFactor. The
 * real-to-integer methods run the other way through one chain: each narrow type calls ToInt64 or
 * ToUInt64, ToInt64 splits off the sign and calls ToUInt64, and only ToUInt64 multiplies by the
 * factor and rounds. Float inputs are widened and handed to the double chain, while decimal has
 * its own copy of that chain. The withSaturation flag is passed down unchanged, so every step
 * either clamps or throws OverflowException, and the DateTime pair maps a uint seconds count
 * against the ValueUtilities tick bounds.
 */
using System;

namespace MelriNo
{
    /// <summary>
    /// Scaled fixed-point conversions. "decimals" sets the scale through
    /// ValueUtilities.GetDecimalFactor. For example, if the factor for 2 is 100, the raw value 1234
    /// converts to 12.34, and 12.345 converts back to 1234 or 1235 depending on how Math.Round and
    /// the double representation work out.
    /// </summary>
    public static class ConvertExtensions
    {
        #region methods of sbyte, byte, short, ushort, int, uint, long, ulong

        /// <summary>
        /// Raw integer to a real value: the raw value is divided by the decimal factor.
        /// </summary>
        public static double ToDouble(this sbyte value, int decimals)
        {
            // The cast to double comes before the division, so the quotient is never cut off as in
            // integer division; with a factor of 100, the raw value 5 gives 0.05 rather than 0.
            double result = ((double)value) / ValueUtilities.GetDecimalFactor(decimals);
            return result;
        }

        public static double ToDouble(this byte value, int decimals)
        {
            double result = ((double)value) / ValueUtilities.GetDecimalFactor(decimals);
            return result;
        }

        public static double ToDouble(this short value, int decimals)
        {
            double result = ((double)value) / ValueUtilities.GetDecimalFactor(decimals);
            return result;
        }

        public static double ToDouble(this ushort value, int decimals)
        {
            double result = ((double)value) / ValueUtilities.GetDecimalFactor(decimals);
            return result;
        }

        public static double ToDouble(this int value, int decimals)
        {
            double result = ((double)value) / ValueUtilities.GetDecimalFactor(decimals);
            return result;
        }

        public static double ToDouble(this uint value, int decimals)
        {
            double result = ((double)value) / ValueUtilities.GetDecimalFactor(decimals);
            return result;
        }

        public static double ToDouble(this long value, int decimals)
        {
            // A long beyond 2^53 in magnitude may lose its lowest digits in the cast to double,
            // before any scaling happens.
            double result = ((double)value) / ValueUtilities.GetDecimalFactor(decimals);
            return result;
        }

        public static double ToDouble(this ulong value, int decimals)
        {
            // The same loss applies to large ulong values; for example, 9007199254740993 becomes
            // 9007199254740992 in the cast.
            double result = ((double)value) / ValueUtilities.GetDecimalFactor(decimals);
            return result;
        }

        public static decimal ToDecimal(this sbyte value, int decimals)
        {
            decimal result = ((decimal)value) / ((decimal)ValueUtilities.GetDecimalFactor(decimals));
            return result;
        }

        public static decimal ToDecimal(this byte value, int decimals)
        {
            decimal result = ((decimal)value) / ((decimal)ValueUtilities.GetDecimalFactor(decimals));
            return result;
        }

        public static decimal ToDecimal(this short value, int decimals)
        {
            decimal result = ((decimal)value) / ((decimal)ValueUtilities.GetDecimalFactor(decimals));
            return result;
        }

        public static decimal ToDecimal(this ushort value, int decimals)
        {
            decimal result = ((decimal)value) / ((decimal)ValueUtilities.GetDecimalFactor(decimals));
            return result;
        }

        public static decimal ToDecimal(this int value, int decimals)
        {
            decimal result = ((decimal)value) / ((decimal)ValueUtilities.GetDecimalFactor(decimals));
            return result;
        }

        public static decimal ToDecimal(this uint value, int decimals)
        {
            decimal result = ((decimal)value) / ((decimal)ValueUtilities.GetDecimalFactor(decimals));
            return result;
        }

        public static decimal ToDecimal(this long value, int decimals)
        {
            decimal result = ((decimal)value) / ((decimal)ValueUtilities.GetDecimalFactor(decimals));
            return result;
        }

        public static decimal ToDecimal(this ulong value, int decimals)
        {
            decimal result = ((decimal)value) / ((decimal)ValueUtilities.GetDecimalFactor(decimals));
            return result;
        }

        #endregion

        #region methods of double

        /// <summary>
        /// The signed narrow conversions all go through ToInt64 and then check their own range.
        /// With withSaturation they clamp to the limits, and without it they throw
        /// OverflowException.
        /// </summary>
        public static sbyte ToSByte(this double value, int decimals, bool withSaturation)
        {
            sbyte result;

            // Without saturation, an input beyond the long range already throws inside ToInt64 or
            // ToUInt64, so the exception then comes from there and not from the checks below.
            long number = value.ToInt64(decimals, withSaturation);
            // Example with a factor of 1: 129.6 rounds to 130, which is above 127, so the result
            // is 127 with saturation and an OverflowException otherwise.
            if (number > 127)
            {
                if (withSaturation)
                {
                    result = 127;
                }
                else
                {
                    // The message shows the caller's unscaled input, while a message thrown inside
                    // ToUInt64 shows the scaled and rounded value.
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else if (number < -128)
            {
                if (withSaturation)
                {
                    result = -128;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                // Both range checks have passed at this point, so the narrowing cast keeps the
                // exact value.
                result = (sbyte)number;
            }

            return result;
        }

        /// <summary>
        /// Negative inputs are handled inside ToUInt64, which gives 0 under saturation or throws.
        /// Only the upper bound is checked here.
        /// </summary>
        public static byte ToByte(this double value, int decimals, bool withSaturation)
        {
            byte result;

            // Example with a factor of 1: -3.0 rounds to -3 inside ToUInt64, which returns 0 under
            // saturation, so the result is 0 and not 255.
            ulong number = value.ToUInt64(decimals, withSaturation);
            if (number > 255)
            {
                if (withSaturation)
                {
                    result = 255;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                result = (byte)number;
            }

            return result;
        }

        public static short ToInt16(this double value, int decimals, bool withSaturation)
        {
            short result;

            // Example with a factor of 10: 3276.75 scales to exactly 32767.5, which rounds half to
            // even to 32768 and so exceeds 32767.
            long number = value.ToInt64(decimals, withSaturation);
            if (number > 32767)
            {
                if (withSaturation)
                {
                    result = 32767;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else if (number < -32768)
            {
                if (withSaturation)
                {
                    result = -32768;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                result = (short)number;
            }

            return result;
        }

        public static ushort ToUInt16(this double value, int decimals, bool withSaturation)
        {
            ushort result;

            // Only the upper bound of 65535 is tested, as in ToByte.
            ulong number = value.ToUInt64(decimals, withSaturation);
            if (number > 65535)
            {
                if (withSaturation)
                {
                    result = 65535;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                result = (ushort)number;
            }

            return result;
        }


        public static int ToInt32(this double value, int decimals, bool withSaturation)
        {
            int result;

            long number = value.ToInt64(decimals, withSaturation);
            // Results are checked while still a long, so a value already clamped to the long
            // limits by ToInt64 is clamped again to the Int32 limits here.
            if (number > 2147483647)
            {
                if (withSaturation)
                {
                    result = Int32.MaxValue;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else if (number < -2147483648L)
            {
                if (withSaturation)
                {
                    result = Int32.MinValue;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                // Both checks have passed, so the cast is exact, including Int32.MinValue itself.
                result = (int)number;
            }

            return result;
        }

        public static uint ToUInt32(this double value, int decimals, bool withSaturation)
        {
            uint result;

            ulong number = value.ToUInt64(decimals, withSaturation);
            // The bound 4294967295 is UInt32.MaxValue, so the saturated result equals the largest
            // value that passes this test.
            if (number > 4294967295)
            {
                if (withSaturation)
                {
                    result = UInt32.MaxValue;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                result = (uint)number;
            }

            return result;
        }

        /// <summary>
        /// The sign is split off so that the magnitude can be scaled and rounded by ToUInt64, and
        /// then put back. Because of this, rounding is symmetric around zero.
        /// </summary>
        public static long ToInt64(this double value, int decimals, bool withSaturation)
        {
            long result;

            // Negative zero compares equal to 0.0, so it counts as positive and gives 0.
            bool negative = value < 0.0;
            if (negative)
            {
                // Example with a factor of 1: -2.5 becomes 2.5, rounds half to even to 2, and gets
                // its sign back as -2; -3.5 gives -4 in the same way.
                value = -value;
            }

            ulong number = value.ToUInt64(decimals, withSaturation);
            // With saturation, a negative value that is too large ends up as -Int64.MaxValue, not
            // Int64.MinValue. The exception message shows the value after its sign was removed.
            if (number > 9223372036854775807)
            {
                if (withSaturation)
                {
                    result = Int64.MaxValue;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                // Only magnitudes up to Int64.MaxValue reach this cast, so it is exact and the
                // negation below cannot overflow.
                result = (long)number;
            }

            if (negative)
            {
                result = -result;
            }

            return result;
        }

        /// <summary>
        /// Multiplies by the factor first and then rounds with Math.Round, which uses banker's
        /// rounding for doubles: 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public static ulong ToUInt64(this double value, int decimals, bool withSaturation)
        {
            ulong result;

            // Example: if the factor is 100, 0.125 scales to exactly 12.5, and Math.Round gives 12
            // because 12 is the even neighbour.
            double factor = ValueUtilities.GetDecimalFactor(decimals);
            // The parameter is overwritten here, so every exception message below shows the
            // scaled, rounded value and not the caller's input.
            value = Math.Round(value * factor);

            // The value is tested after rounding, so small negatives such as -0.4 with no decimals
            // round to zero and do not count as an overflow.
            if (value < 0.0)
            {
                if (withSaturation)
                {
                    result = 0uL;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                // Depending on the runtime, an out-of-range or NaN double cast to ulong may not
                // throw in unchecked code and may give an unspecified result instead. When the
                // catch does run, saturation gives 0 here, not the maximum.
                try
                {
                    // NaN fails the negative test above, so it also reaches this cast.
                    result = (ulong)value;
                }
                catch
                {
                    if (withSaturation)
                    {
                        result = 0uL;
                    }
                    else
                    {
                        throw new OverflowException("Overflow: " + value.ToString());
                    }
                }
            }

            return result;
        }

        #endregion

        #region methods of float

        /// <summary>
        /// The float is widened to double exactly, so any error from the float representation is
        /// carried into the scaled result. For example, 0.1f is slightly more than 0.1.
        /// </summary>
        public static sbyte ToSByte(this float value, int decimals, bool withSaturation)
        {
            return ((double)value).ToSByte(decimals, withSaturation);
        }

        /// <summary>
        /// As in every float overload here, decimals and withSaturation go to the double method
        /// unchanged.
        /// </summary>
        public static byte ToByte(this float value, int decimals, bool withSaturation)
        {
            return ((double)value).ToByte(decimals, withSaturation);
        }

        public static short ToInt16(this float value, int decimals, bool withSaturation)
        {
            return ((double)value).ToInt16(decimals, withSaturation);
        }

        public static ushort ToUInt16(this float value, int decimals, bool withSaturation)
        {
            return ((double)value).ToUInt16(decimals, withSaturation);
        }

        public static int ToInt32(this float value, int decimals, bool withSaturation)
        {
            return ((double)value).ToInt32(decimals, withSaturation);
        }

        public static uint ToUInt32(this float value, int decimals, bool withSaturation)
        {
            return ((double)value).ToUInt32(decimals, withSaturation);
        }

        public static long ToInt64(this float value, int decimals, bool withSaturation)
        {
            return ((double)value).ToInt64(decimals, withSaturation);
        }

        public static ulong ToUInt64(this float value, int decimals, bool withSaturation)
        {
            // A negative float is handled by the double ToUInt64, so it gives 0 under saturation
            // or throws.
            return ((double)value).ToUInt64(decimals, withSaturation);
        }

        #endregion

        #region methods of decimal

        /// <summary>
        /// Mirrors the double ToSByte, but the chain below scales in decimal, so a base-10 input
        /// such as 1.15m with a factor of 10 gives exactly 11.5, which rounds to 12.
        /// </summary>
        public static sbyte ToSByte(this decimal value, int decimals, bool withSaturation)
        {
            sbyte result;

            // value is never reassigned in this method, so the messages here show the caller's
            // decimal input.
            long number = value.ToInt64(decimals, withSaturation);
            if (number > 127)
            {
                if (withSaturation)
                {
                    result = 127;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else if (number < -128)
            {
                if (withSaturation)
                {
                    result = -128;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                result = (sbyte)number;
            }

            return result;
        }

        public static byte ToByte(this decimal value, int decimals, bool withSaturation)
        {
            byte result;

            ulong number = value.ToUInt64(decimals, withSaturation);
            if (number > 255)
            {
                if (withSaturation)
                {
                    result = 255;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                result = (byte)number;
            }

            return result;
        }

        public static short ToInt16(this decimal value, int decimals, bool withSaturation)
        {
            short result;

            // Example with a factor of 1: -32768.5m has its sign set aside, 32768.5 rounds half to
            // even to 32768, and the result -32768 passes the lower bound.
            long number = value.ToInt64(decimals, withSaturation);
            if (number > 32767)
            {
                if (withSaturation)
                {
                    result = 32767;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else if (number < -32768)
            {
                if (withSaturation)
                {
                    result = -32768;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                result = (short)number;
            }

            return result;
        }

        public static ushort ToUInt16(this decimal value, int decimals, bool withSaturation)
        {
            ushort result;

            ulong number = value.ToUInt64(decimals, withSaturation);
            if (number > 65535)
            {
                if (withSaturation)
                {
                    result = 65535;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                result = (ushort)number;
            }

            return result;
        }


        public static int ToInt32(this decimal value, int decimals, bool withSaturation)
        {
            int result;

            // Results are checked while still a long, so a long-range saturation from ToInt64 is
            // clamped again to the Int32 limits.
            long number = value.ToInt64(decimals, withSaturation);
            if (number > 2147483647)
            {
                if (withSaturation)
                {
                    result = Int32.MaxValue;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else if (number < -2147483648L)
            {
                if (withSaturation)
                {
                    result = Int32.MinValue;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                result = (int)number;
            }

            return result;
        }

        public static uint ToUInt32(this decimal value, int decimals, bool withSaturation)
        {
            uint result;

            ulong number = value.ToUInt64(decimals, withSaturation);
            // Under saturation, a product above the ulong range comes back from ToUInt64 as
            // UInt64.MaxValue and is clamped here to UInt32.MaxValue.
            if (number > 4294967295)
            {
                if (withSaturation)
                {
                    result = UInt32.MaxValue;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                result = (uint)number;
            }

            return result;
        }

        public static long ToInt64(this decimal value, int decimals, bool withSaturation)
        {
            long result;

            // Decimal negation is exact, so splitting off the sign changes no digits, and rounding
            // stays symmetric around zero as in the double version.
            bool negative = value < 0m;
            if (negative)
            {
                value = -value;
            }

            ulong number = value.ToUInt64(decimals, withSaturation);
            if (number > 9223372036854775807)
            {
                if (withSaturation)
                {
                    result = Int64.MaxValue;
                }
                else
                {
                    // The message shows the magnitude, because value was negated above.
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                result = (long)number;
            }

            if (negative)
            {
                result = -result;
            }

            return result;
        }

        /// <summary>
        /// Decimal Math.Round also rounds half to even. The product can throw OverflowException
        /// before the try block is reached when value times factor goes beyond the decimal range.
        /// </summary>
        public static ulong ToUInt64(this decimal value, int decimals, bool withSaturation)
        {
            ulong result;

            // If the factor is 100, 12.345m becomes 1234.5m and rounds to 1234, the even
            // neighbour.
            decimal factor = ((decimal)ValueUtilities.GetDecimalFactor(decimals));
            // value is reassigned here, so the exception messages below show the scaled, rounded
            // value.
            value = Math.Round(value * factor);

            // Rounding comes first, so -0.4m with a factor of 1 rounds to zero and does not count
            // as negative.
            if (value < 0m)
            {
                if (withSaturation)
                {
                    result = 0uL;
                }
                else
                {
                    throw new OverflowException("Overflow: " + value.ToString());
                }
            }
            else
            {
                try
                {
                    // A decimal that is out of range for ulong throws OverflowException on the
                    // cast. With saturation this gives the maximum.
                    result = (ulong)value;
                }
                catch
                {
                    if (withSaturation)
                    {
                        result = UInt64.MaxValue;
                    }
                    else
                    {
                        throw new OverflowException("Overflow: " + value.ToString());
                    }
                }
            }

            return result;
        }

        #endregion

        #region methods of DateTime

        /// <summary>
        /// The int, long and ulong overloads truncate to 32 bits first. For example, -1 becomes
        /// UInt32.MaxValue, which maps to the empty date.
        /// </summary>
        public static DateTime ToDateTime(this int value)
        {
            // The cast keeps the bit pattern, so -2 becomes 4294967294 and then goes through the
            // range check like any other large count.
            return ((uint)value).ToDateTime();
        }

        public static DateTime ToDateTime(this long value)
        {
            // In an unchecked context only the low 32 bits remain: 4294967301 becomes 5, and
            // 4294967296 becomes 0, the empty date.
            return ((uint)value).ToDateTime();
        }

        public static DateTime ToDateTime(this ulong value)
        {
            return ((uint)value).ToDateTime();
        }

        /// <summary>
        /// Seconds since 2000 to a date. Both 0 and UInt32.MaxValue stand for "no date" and map to
        /// ticks 0. One tick is 100 ns, so one second is 10,000,000 ticks.
        /// </summary>
        public static DateTime ToDateTime(this uint value)
        {
            DateTime result;

            // Both markers map to the same ticks, so ToUInt32 turns a UInt32.MaxValue date back
            // into 0, not into UInt32.MaxValue.
            if (value == 0 || value == UInt32.MaxValue)
            {
                // Ticks 0 is DateTime.MinValue, with Kind Unspecified.
                result = new DateTime(0L);
            }
            else
            {
                // The count is widened to long before the multiply, so even UInt32.MaxValue times
                // 10,000,000 (about 4.3e16) fits; the value 86400 gives exactly one day after
                // TicksUntil2000.
                result = new DateTime(ValueUtilities.TicksUntil2000 + ((long)value) * 10000000L);
                // Results at or past TicksUntil2100 are rejected.
                if (result.Ticks >= ValueUtilities.TicksUntil2100)
                {
                    throw new ArgumentOutOfRangeException("value", value, "Value not in 21th century");
                }
            }

            return result;
        }

        /// <summary>
        /// Date to seconds since 2000. Ticks 0 maps back to 0, so the empty date round-trips.
        /// </summary>
        public static uint ToUInt32(this DateTime value)
        {
            uint result;

            if (value.Ticks == 0L)
            {
                result = 0;
            }
            else
            {
                // Ticks does not depend on Kind, so a UTC and a local DateTime with the same clock
                // reading give the same count; no time zone conversion happens here.
                long ticks = value.Ticks;

                // 864000000000 ticks is one day. Values below it are treated as a time span that
                // is already relative, and are converted to seconds directly with no range check.
                if (ticks >= 864000000000L)
                {
                    // Past the one-day shortcut, any date before TicksUntil2000 or at or after
                    // TicksUntil2100 throws, so the subtraction below never gives a negative
                    // count.
                    if (ticks < ValueUtilities.TicksUntil2000 || ticks >= ValueUtilities.TicksUntil2100)
                    {
                        throw new ArgumentOutOfRangeException("value", value, "Value not in 21th century");
                    }

                    // Example: TicksUntil2000 plus 15,000,000 ticks leaves 15,000,000, which is
                    // 1.5 seconds and becomes 1 after the division.
                    ticks -= ValueUtilities.TicksUntil2000;
                }

                // Any fraction of a second is dropped by the integer division.
                result = (uint)(ticks / 10000000L);
            }

            return result;
        }

        #endregion
    }
}
