/*
 * Reads and writes single bits and runs of adjacent bits inside byte, UInt16, UInt32 and UInt64
 * values, and across a UInt32 array treated as one long bit field. Every public method first
 * validates its position against the width of its type through CheckParameter. It then builds a
 * mask with GetBitMask and shifts that mask to the field position. Values are passed by value, so
 * the Set methods return the changed copy and callers must store it; only the array overload
 * changes its argument in place. Bit 0 is the least significant bit.
 */
using System;

namespace MelriNo
{
    /// <summary>
    /// Statische Klasse für Bit-Manipulationen
    /// </summary>       
    public static class BitCoding
    {
        /// <summary>
        /// maximale Anzahl Bits, die mit Set() verwendet werden kann.
        /// </summary>
        private const byte MaxOffset8Bit = 8;

        /// <summary>
        /// maximale Anzahl Bits, die mit Set() verwendet werden kann.
        /// </summary>
        private const byte MaxOffset16Bit = 16;

        /// <summary>
        /// maximale Anzahl Bits, die mit Set() verwendet werden kann.
        /// </summary>
        private const byte MaxOffset32Bit = 32;

        /// <summary>
        /// maximale Anzahl Bits, die mit Set() verwendet werden kann.
        /// </summary>
        private const byte MaxOffset64Bit = 64;


        #region Byte

        /// <summary>
        /// Setzt <paramref name="value"/> in einen bitcodierten Wert (<paramref name="bitCodedValue"/>)
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, in den <paramref name="value"/> geschrieben werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <param name="bitCount">Anzahl der zu setzenden Bits</param>
        /// <param name="value">Wert der gesetzte werden soll (wird begrenzt auf <paramref name="bitCount"/> Bits)</param>
        /// <returns>bitcodierter Wert, in den <paramref name="value"/> geschrieben wurde</returns>
        public static byte Set(byte bitCodedValue, int bitOffset, int bitCount, byte value)
        {
            // Rejects the call before any shifting: the field from bitOffset to bitOffset +
            // bitCount - 1 must lie inside the 8 bits. For example, offset 5 with count 4 throws
            // because 9 > 8.
            CheckParameter(bitOffset, bitCount, MaxOffset8Bit);

            // Example with offset 2 and count 3: GetBitMask(3) is 0b111, shifted it becomes
            // 0b11100, and the inverted mask cast to byte is 0xE3. This AND therefore clears bits
            // 2 to 4 and keeps all others.
            bitCodedValue &= (byte)~(GetBitMask(bitCount) << bitOffset);		//Zielbits löschen
            // Extra high bits of value are dropped rather than spilling into neighbouring fields:
            // value 10 (0b1010) with count 3 becomes 0b010.
            value &= (byte)GetBitMask(bitCount);							//Wert auf gewünschte Bitanzahl begrenzen
            // Only the bits cleared above can change here, so the rest of bitCodedValue is
            // preserved; continuing the example, 0b010 shifted by 2 ORs in 0b1000.
            bitCodedValue |= (byte)(value << bitOffset);					//Zielbits setzen

            return bitCodedValue;
        }

        /// <summary>
        /// Setzt ein Bit in einem bitcodierten Wert (<paramref name="bitCodedValue"/>)
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, in den bit geschrieben werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <param name="value">Wert der gesetzte werden soll</param>
        public static byte Set(byte bitCodedValue, int bitOffset, bool value)
        {
            // Single-bit overloads need only 0 <= bitOffset <= 7; no count is involved.
            CheckParameter(bitOffset, MaxOffset8Bit);

            // The int shift and its inverse are narrowed to byte, which keeps exactly the low
            // eight bits. Setting therefore ORs one bit in, and clearing lets every other bit pass
            // through the AND.
            if (value)
                bitCodedValue |= (byte)(1 << bitOffset);
            else
                bitCodedValue &= (byte)~(1 << bitOffset);

            return bitCodedValue;
        }

        /// <summary>
        /// Liest ein Bit in einem bitcodierten Wert (<paramref name="bitCodedValue"/>) aus.
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, aus den gelesen werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <returns>gelesenes Bit</returns>
        public static bool Get(byte bitCodedValue, int bitOffset)
        {
            CheckParameter(bitOffset, MaxOffset8Bit);

            // GetBitMask(1) is 1 as a 64-bit value; shifted to bitOffset and ANDed with the
            // widened input, it gives a nonzero result exactly when that bit is set.
            return (((GetBitMask(1)) << bitOffset) & bitCodedValue) != 0;
        }

        /// <summary>
        /// Liest einen Wert aus einem bitcodierten Wert (<paramref name="bitCodedValue"/>)
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, aus den gelesen werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <param name="bitCount">Anzahl der zu lesenden Bits</param>
        /// <returns>gelesener Wert (beschränkt auf <paramref name="bitCount"/> Bits</returns>
        public static byte Get(byte bitCodedValue, int bitOffset, int bitCount)
        {
            // For count 8 the byte mask is 0xFF, so offset 0 returns the whole value unchanged.
            CheckParameter(bitOffset, bitCount, MaxOffset8Bit);

            byte bitCountMask = (byte)GetBitMask(bitCount);
            byte localField = bitCodedValue;

            // The shift works on an unsigned value, so zeros come in from the top and the field
            // lands at bit 0. For example, 0b10110100 with offset 2 and count 3 becomes
            // 0b00101101, and the mask then leaves 0b101 (5).
            localField >>= bitOffset;	// Werte auf LSB

            localField &= bitCountMask;	// Werte abschneiden falls BitCount kleiner

            return localField;
        }

        #endregion


        #region UInt16

        /// <summary>
        /// Setzt <paramref name="value"/> in einen bitcodierten Wert (<paramref name="bitCodedValue"/>)
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, in den <paramref name="value"/> geschrieben werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <param name="bitCount">Anzahl der zu setzenden Bits</param>
        /// <param name="value">Wert der gesetzte werden soll (wird begrenzt auf <paramref name="bitCount"/> Bits)</param>
        /// <returns>bitcodierter Wert, in den <paramref name="value"/> geschrieben wurde</returns>
        public static UInt16 Set(UInt16 bitCodedValue, int bitOffset, int bitCount, UInt16 value)
        {
            CheckParameter(bitOffset, bitCount, MaxOffset16Bit);

            // Same clear, limit and set steps as the byte overload. The mask is built in 64 bits
            // and narrowed to 16, so with offset 12 and count 4 the cleared bits are 12 to 15.
            bitCodedValue &= (UInt16)~(GetBitMask(bitCount) << bitOffset);		//Zielbits löschen
            value &= (UInt16)GetBitMask(bitCount);							//Wert auf gewünschte Bitanzahl begrenzen
            bitCodedValue |= (UInt16)(value << bitOffset);					//Zielbits setzen

            return bitCodedValue;
        }

        /// <summary>
        /// Setzt ein Bit in einem bitcodierten Wert (<paramref name="bitCodedValue"/>)
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, in den bit geschrieben werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <param name="value">Wert der gesetzte werden soll</param>
        public static UInt16 Set(UInt16 bitCodedValue, int bitOffset, bool value)
        {
            CheckParameter(bitOffset, MaxOffset16Bit);

            // Widths up to 16 fit inside the int shift, so the narrowing cast keeps the intended
            // single bit or its inverse.
            if (value)
                bitCodedValue |= (UInt16)(1 << bitOffset);
            else
                bitCodedValue &= (UInt16)~(1 << bitOffset);

            return bitCodedValue;
        }

        /// <summary>
        /// Liest ein Bit in einem bitcodierten Wert (<paramref name="bitCodedValue"/>) aus.
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, aus den gelesen werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <returns>gelesenes Bit</returns>
        public static bool Get(UInt16 bitCodedValue, int bitOffset)
        {
            CheckParameter(bitOffset, MaxOffset16Bit);

            // FormatStateCode in this library calls this overload to test bit 15 of a ushort state
            // code.
            return (((GetBitMask(1)) << bitOffset) & bitCodedValue) != 0;
        }

        /// <summary>
        /// Liest einen Wert aus einem bitcodierten Wert (<paramref name="bitCodedValue"/>)
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, aus den gelesen werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <param name="bitCount">Anzahl der zu lesenden Bits</param>
        /// <returns>gelesener Wert (beschränkt auf <paramref name="bitCount"/> Bits</returns>
        public static UInt16 Get(UInt16 bitCodedValue, int bitOffset, int bitCount)
        {
            // Example: offset 8 with count 8 extracts the high byte, so 0xAB12 returns 0xAB.
            CheckParameter(bitOffset, bitCount, MaxOffset16Bit);

            UInt16 localField = bitCodedValue;

            UInt16 bitCountMask = (UInt16)GetBitMask(bitCount);

            localField >>= bitOffset;	// Werte auf LSB

            localField &= bitCountMask;	// Werte abschneiden falls BitCount kleiner

            return localField;
        }

        #endregion


        #region UInt32

        /// <summary>
        /// Setzt <paramref name="value"/> in einen bitcodierten Wert (<paramref name="bitCodedValue"/>)
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, in den <paramref name="value"/> geschrieben werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <param name="bitCount">Anzahl der zu setzenden Bits</param>
        /// <param name="value">Wert der gesetzte werden soll (wird begrenzt auf <paramref name="bitCount"/> Bits)</param>
        /// <returns>bitcodierter Wert, in den <paramref name="value"/> geschrieben wurde</returns>
        public static UInt32 Set(UInt32 bitCodedValue, int bitOffset, int bitCount, UInt32 value)
        {
            CheckParameter(bitOffset, bitCount, MaxOffset32Bit);

            // For a full 32-bit field (offset 0, count 32), GetBitMask gives 0xFFFFFFFF; its
            // inverse narrows to 0 and clears the whole value.
            bitCodedValue &= (UInt32)~(GetBitMask(bitCount) << bitOffset);	//Zielbits löschen
            value &= (UInt32)GetBitMask(bitCount);						//Wert auf gewünschte Bitanzahl begrenzen
            // value is already limited to bitCount bits and offset + count <= 32 was checked, so
            // the shift cannot lose set bits.
            bitCodedValue |= (value << bitOffset);					//Zielbits setzen

            return bitCodedValue;
        }

        /// <summary>
        /// Setzt ein Bit in einem bitcodierten Wert (<paramref name="bitCodedValue"/>)
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, in den bit geschrieben werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <param name="value">Wert der gesetzte werden soll</param>
        public static UInt32 Set(UInt32 bitCodedValue, int bitOffset, bool value)
        {
            CheckParameter(bitOffset, MaxOffset32Bit);

            // With bitOffset 31 the int shift is negative. The unchecked cast to UInt32
            // reinterprets it as 0x80000000, and its inverse becomes 0x7FFFFFFF, so the top bit is
            // handled like any other.
            if (value)
                bitCodedValue |= (UInt32)(1 << bitOffset);
            else
                bitCodedValue &= (UInt32)~(1 << bitOffset);

            return bitCodedValue;
        }

        /// <summary>
        /// Liest ein Bit in einem bitcodierten Wert (<paramref name="bitCodedValue"/>) aus.
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, aus den gelesen werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <returns>gelesenes Bit</returns>
        public static bool Get(UInt32 bitCodedValue, int bitOffset)
        {
            CheckParameter(bitOffset, MaxOffset32Bit);

            // FormatStateCode calls this overload to test each bit of its uint state key.
            return (((GetBitMask(1)) << bitOffset) & bitCodedValue) != 0;
        }

        /// <summary>
        /// Liest einen Wert aus einem bitcodierten Wert (<paramref name="bitCodedValue"/>)
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, aus den gelesen werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <param name="bitCount">Anzahl der zu lesenden Bits</param>
        /// <returns>gelesener Wert (beschränkt auf <paramref name="bitCount"/> Bits</returns>
        public static UInt32 Get(UInt32 bitCodedValue, int bitOffset, int bitCount)
        {
            CheckParameter(bitOffset, bitCount, MaxOffset32Bit);

            UInt32 localField = bitCodedValue;

            UInt32 bitCountMask = (UInt32)GetBitMask(bitCount);

            localField >>= bitOffset;	// Werte auf LSB

            localField &= bitCountMask;	// Werte abschneiden falls BitCount kleiner

            return localField;
        }
        #endregion


        #region UInt64

        /// <summary>
        /// Setzt <paramref name="value"/> in einen bitcodierten Wert (<paramref name="bitCodedValue"/>)
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, in den value geschrieben werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <param name="bitCount">Anzahl der zu setzenden Bits</param>
        /// <param name="value">Wert der gesetzte werden soll (wird begrenzt auf <paramref name="bitCount"/> Bits)</param>
        /// <returns>bitcodierter Wert, in den <paramref name="value"/> geschrieben wurde</returns>
        public static UInt64 Set(UInt64 bitCodedValue, int bitOffset, int bitCount, UInt64 value)
        {
            CheckParameter(bitOffset, bitCount, MaxOffset64Bit);

            // All arithmetic stays 64-bit here, so no narrowing casts are needed; bits of the
            // shifted mask beyond bit 63 are simply dropped.
            bitCodedValue &= ~(GetBitMask(bitCount) << bitOffset);	//Zielbits löschen
            value &= GetBitMask(bitCount);						//Wert auf gewünschte Bitanzahl begrenzen

            bitCodedValue |= (value << bitOffset);					//Zielbits setzen

            return (bitCodedValue);
        }

        /// <summary>
        /// Liest einen Wert aus einem bitcodierten Wert (<paramref name="bitCodedValue"/>)
        /// </summary>
        /// <param name="bitCodedValue">bitcodierter Wert, aus den gelesen werden soll</param>
        /// <param name="bitOffset">Bit-Position des LSB</param>
        /// <param name="bitCount">Anzahl der zu lesenden Bits</param>
        /// <returns>gelesener Wert (beschränkt auf <paramref name="bitCount"/> Bits</returns>
        public static UInt64 Get(UInt64 bitCodedValue, int bitOffset, int bitCount)
        {
            // Same rule with a 64-bit width: bitOffset + bitCount must not exceed 64.
            CheckParameter(bitOffset, bitCount, MaxOffset64Bit);

            UInt64 localField = bitCodedValue;

            UInt64 bitCountMask = GetBitMask(bitCount);

            localField >>= bitOffset;	// Werte auf LSB

            localField &= bitCountMask;	// Werte abschneiden falls BitCount kleiner

            return (localField);
        }

        #endregion


        #region uint Array

        /// <summary>
        /// Setzt oder löscht ein Bit im bitcodierten Wert (<paramref name="field"/>)
        /// </summary>
        /// <param name="field">bitcodierter Wert, in den bit geschrieben werden soll</param>
        /// <param name="bitNumber">Nummer des zu schreibenden Bits [0..Anzahl(field)*32-1]</param>
        /// <param name="value">Wert der gesetzt werden soll</param>
        /// <returns>bitcodierter Wert, in den bit geschrieben wurde</returns>
        public static UInt32[] Set(UInt32[] field, int bitNumber, bool value)
        {
            // Treats the array as one long field: the limit field.Length * 32 allows bit numbers 0
            // to Length * 32 - 1, so a two-element array accepts 0 to 63. A null array throws
            // NullReferenceException when field.Length is read.
            CheckParameter(bitNumber, 1, field.Length * MaxOffset32Bit);

            // Bit 40 maps to element 1, bit 8; element 0 holds bits 0 to 31.
            int intPos = bitNumber / MaxOffset32Bit;
            int bitOffset = bitNumber % MaxOffset32Bit;

            // The element is rewritten in place, so the caller's array changes and the returned
            // reference is that same array.
            field[intPos] = BitCoding.Set(field[intPos], bitOffset, value);

            return field;
        }

        /// <summary>
        /// Liest ein Bit im bitcodierten Wert (<paramref name="field"/>)
        /// </summary>
        /// <param name="field">bitcodierter Wert, aus dem bit gelesen werden soll</param>
        /// <param name="bitNumber">Nummer des zu schreibenden Bits [0..Anzahl(field)*32-1]</param>
        /// <returns>gelesenes Bit</returns>
        public static bool Get(UInt32[] field, int bitNumber)
        {
            // Same bounds and element/bit split as the array Set, but the array is left unchanged.
            CheckParameter(bitNumber, 1, field.Length * MaxOffset32Bit);

            int intPos = bitNumber / MaxOffset32Bit;
            int bitOffset = bitNumber % MaxOffset32Bit;

            return BitCoding.Get(field[intPos], bitOffset);
        }

        #endregion


        /// <summary>
        /// Bitmaske mit spezifizierter Länge erstellen.
        /// </summary>
        /// <param name="count">Länge der Bitmaske</param>
        /// <returns>Bitmaske</returns>
        private static UInt64 GetBitMask(int count)
        {
            // Builds a value with the low count bits set by shifting all-ones left and inverting;
            // for count 3, ...11111000 inverts to 0b111.
            UInt64 bitCountMask = UInt64.MaxValue;

            if (count < MaxOffset64Bit)
                bitCountMask <<= count;			// Mask erstellen zum verundeb
            else
                bitCountMask = 0;

            bitCountMask = ~bitCountMask;	// Mask erstellen zum verunden

            return bitCountMask;
        }

        /// <summary>
        /// prüft die BitParameter
        /// </summary>
        /// <param name="bitOffset">erstes Bit [0..<paramref name="MaxBits"/>)</param>
        /// <param name="bitCount">Anzahl der Bits</param>
        /// <param name="MaxBits">maximale Länge in Bits (8 | 16 |32)</param>
        private static void CheckParameter(int bitOffset, int bitCount, int MaxBits)
        {
            // Checked first, so a field running past the top of the type reports this message even
            // if the offset is also negative. Together the three checks require 0 <= bitOffset, 1
            // <= bitCount and bitOffset + bitCount <= MaxBits.
            if ((bitOffset + bitCount) > MaxBits)
            {
                // The single string passed here becomes the exception's ParamName, not its
                // Message.
                throw new ArgumentOutOfRangeException("(bitOffset + bitCount) > MaxBitOffset");
            }

            if (bitOffset < 0)
            {
                throw new ArgumentOutOfRangeException("bitOffset < 0)");
            }

            // bitCount 0 would give an empty mask (GetBitMask(0) is 0), and Set would then change
            // nothing, so at least one bit is required.
            if (bitCount < 1)
            {
                throw new ArgumentOutOfRangeException("bitCount < 1)");
            }
        }

        /// <summary>
        /// prüft die BitParameter
        /// </summary>
        /// <param name="bitOffset">erstes Bit [0..<paramref name="MaxBits"/>)</param>
        /// <param name="MaxBits">maximale Länge in Bits (8 | 16 |32)</param>
        private static void CheckParameter(int bitOffset, byte MaxBits)
        {
            // Equivalent to the three-argument check with a count of 1: valid offsets are 0 to
            // MaxBits - 1, for example 0 to 15 for UInt16.
            if (bitOffset > MaxBits - 1)
            {
                throw new ArgumentOutOfRangeException("bitOffset > MaxBits - 1");
            }

            // Reached only for negative offsets, since offsets that are too large were rejected
            // above.
            if (bitOffset < 0)
            {
                throw new ArgumentOutOfRangeException("bitOffset < 0)");
            }
        }
    }

}
