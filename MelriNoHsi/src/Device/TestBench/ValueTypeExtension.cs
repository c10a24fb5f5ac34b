/*
 * Maps each ValueTypeEnum value to its text name, byte size, signedness and numeric range by using
 * the enum's integer value as an index into parallel static tables. Text and IsNumber check the
 * index against the 14 entries of the name tables. Size, IsSigned, Min and Max call IsNumber
 * first, so only the ten numeric types 0-9 reach their ten-entry tables; String, Bool, Bool8 and
 * Void throw IndexOutOfRangeException there.
 */
using System;

namespace MelriNo.Hsi.Device.TestBench {
    public static class ValueTypeExtension {
		/// <summary>
		/// count is the length of the name tables and of Number; numberTypeCount matches the length
		/// of the size, sign and range tables.
		/// </summary>
		const int count = 14;
		const int numberTypeCount = 10;
		/// <summary>
		/// Ranges are held as double so signed, unsigned and floating types share one table; for
		/// example Int16 (index 1) gives -32768 to 32767.
		/// </summary>
		static readonly double[] MinValues = new double[] { -128, -32768, -2147483648, -9223372036854775808, 0, 0, 0, 0, float.MinValue, double.MinValue };
		static readonly double[] MaxValues = new double[] { 127, 32767, 2147483647, 9223372036854775807, 255, 65535, 4294967295, 18446744073709551615, float.MaxValue, double.MaxValue };
		static readonly string[] Texts = new string[] { "int8", "int16", "int32", "int64", "uint8", "uint16", "uint32", "uint64", "float32", "float64", "string", "bool", "bool8", "void" };
		static readonly string[] TextsCapitalBegin = new string[] { "Int8", "Int16", "Int32", "Int64", "Uint8", "Uint16", "Uint32", "Uint64", "Float32", "Float64", "String", "Bool", "Bool8", "Void" };
		static readonly int[] Sizes = new int[] { 1, 2, 4, 8, 1, 2, 4, 8, 4, 8 };
        static readonly bool[] Signed = new bool[] { true, true, true, true, false, false, false, false, false, false};
		/// <summary>
		/// Marks indices 0-9 as numeric; this is the gate that keeps the ten-entry tables from
		/// being indexed by 10-13.
		/// </summary>
		static readonly bool[] Number = new bool[] { true, true, true, true, true, true, true, true, true, true, false, false, false, false };
		/// <summary>
		/// Example: Int32 has value 2, IsNumber(2) is true, and Sizes[2] returns 4.
		/// </summary>
		public static int Size(this ValueTypeEnum elementType)
		{
			int i = (int)elementType;
			if (!elementType.IsNumber()) {
                throw new IndexOutOfRangeException();
			}
			return ValueTypeExtension.Sizes[i];
		}
        public static bool IsSigned(this ValueTypeEnum elementType)
        {
			int i = (int)elementType;
			if (!elementType.IsNumber()) {
                throw new IndexOutOfRangeException();
			}
			return ValueTypeExtension.Signed[i];
		}
		/// <summary>
		/// The flag only chooses the spelling; UInt16 (5) gives "Uint16" with it and "uint16"
		/// without.
		/// </summary>
		public static string Text(this ValueTypeEnum elementType, bool capitalBegin)
		{
			if (capitalBegin) {
				int i = (int)elementType;
				if (i < 0 || i >= count) {
                    throw new IndexOutOfRangeException();
				}
				return ValueTypeExtension.TextsCapitalBegin[i];
			}
			else {
				return elementType.Text();
			}
		}
		public static string Text(this ValueTypeEnum elementType)
		{
			int i = (int)elementType;
			if (i < 0 || i >= count) {
                throw new IndexOutOfRangeException();
			}
			return ValueTypeExtension.Texts[i];
		}
		public static double Min(this ValueTypeEnum elementType)
		{
			int i = (int)elementType;
			if (!elementType.IsNumber()) {
                throw new IndexOutOfRangeException();
			}
			return ValueTypeExtension.MinValues[i];
		}
		public static double Max(this ValueTypeEnum elementType)
		{
			int i = (int)elementType;
			if (!elementType.IsNumber()) {
                throw new IndexOutOfRangeException();
			}
            return ValueTypeExtension.MaxValues[i];
		}
		/// <summary>
		/// Throws for values outside 0-13 instead of returning false, so a bad cast fails the same
		/// way in every method here.
		/// </summary>
		public static bool IsNumber(this ValueTypeEnum elementType)
		{
			int i = (int)elementType;
			if (i < 0 || i >= count) {
                throw new IndexOutOfRangeException();
			}
			return ValueTypeExtension.Number[i];
		}

    }

}

namespace MelriNo.Hsi.Device.TestBench
{
    /// <summary>
    /// Value type of a test bench value or function; 0-13 index the tables of ValueTypeExtension.
    /// None (no parameter, as the test bench dialog names it) is Void.
    /// </summary>
    public enum ValueTypeEnum
    {
        /// <summary>
        /// The values are the table indices, so any reordering must be matched in every table of
        /// ValueTypeExtension.
        /// </summary>
        SByte = 0,
        Int16 = 1,
        Int32 = 2,
        Int64 = 3,
        Byte = 4,
        UInt16 = 5,
        UInt32 = 6,
        UInt64 = 7,
        Single = 8,
        Double = 9,
        String = 10,
        Bool = 11,
        Bool8 = 12,
        Void = 13,
        /// <summary>
        /// None shares value 13 with Void, so both give "void" and count as non-numeric.
        /// </summary>
        None = Void,
    }
}
