namespace MelriNo.Io
{
    /// <summary>
    /// How BufferReaderClass and BufferWriterClass stream a string. The first seven are the
    /// formats they handle; the other names, used by the device parts, are aliases of the format
    /// that matches their use:
    /// <list type="bullet">
    /// <item>TerminatedPadded8 (8 bit chars, zero terminated, padded with zeros to the length): F0x00,
    /// NullTerminated, BasicLatin, BigEndianTwosComplement, String, ByteLength, LengthPassedFixed,
    /// Utf8_FixedNullTerminated.</item>
    /// <item>Fix16 (length + 1 UTF-16 units): PackedString, L1SizeTrimNul, SizeAsByte, FillWithNull, the
    /// HMG 4000 strings, whose record sizes (e.g. MeasuringRangeClass.Size 48 with a 13 character
    /// unit) count 2 (n + 1) bytes per string.</item>
    /// <item>UnterminatedPadded8 (8 bit chars padded with zeros to the length, the whole length usable):
    /// Ascii, Bcd, Block, StringFixed, FixLength, BufferSizeAscii, BufferSizeHexZeroTerminated,
    /// Utf8Variable, Utf8_Fixed.</item>
    /// <item>Terminated8 (8 bit chars up to a zero byte): ModBusHsiBp, Utf8_NullTerminated.</item>
    /// <item>Unterminated8 (8 bit chars, no terminator; read up to a zero byte or the end): AnyCharacter,
    /// FixedLength.</item>
    /// </list>
    /// </summary>
    public enum StringStreamingEnum
    {
        /// <summary>7 bit encoded byte count, then UTF-8 bytes.</summary>
        Dynamic = 0,
        /// <summary>Int32 character count, UTF-16 units, zero terminator, one more zero if the count is even.</summary>
        Flex16 = 5,
        /// <summary>UTF-16 units, zero padded to the length, plus a terminator.</summary>
        Fix16 = 2,
        /// <summary>8 bit characters and a zero byte.</summary>
        Terminated8 = 3,
        /// <summary>8 bit characters and a zero byte, padded with zeros to the length.</summary>
        TerminatedPadded8 = 4,
        /// <summary>8 bit characters without terminator.</summary>
        Unterminated8 = 1,
        /// <summary>8 bit characters without terminator, padded with zeros to the length.</summary>
        UnterminatedPadded8 = 6,

        F0x00 = TerminatedPadded8,
        NullTerminated = TerminatedPadded8,
        BasicLatin = TerminatedPadded8,
        BigEndianTwosComplement = TerminatedPadded8,
        String = TerminatedPadded8,
        ByteLength = TerminatedPadded8,
        LengthPassedFixed = TerminatedPadded8,
        Utf8_FixedNullTerminated = TerminatedPadded8,

        PackedString = Fix16,
        L1SizeTrimNul = Fix16,
        SizeAsByte = Fix16,
        FillWithNull = Fix16,

        Ascii = UnterminatedPadded8,
        Bcd = UnterminatedPadded8,
        Block = UnterminatedPadded8,
        StringFixed = UnterminatedPadded8,
        FixLength = UnterminatedPadded8,
        BufferSizeAscii = UnterminatedPadded8,
        BufferSizeHexZeroTerminated = UnterminatedPadded8,
        Utf8Variable = UnterminatedPadded8,
        Utf8_Fixed = UnterminatedPadded8,

        ModBusHsiBp = Terminated8,
        Utf8_NullTerminated = Terminated8,

        AnyCharacter = Unterminated8,
        FixedLength = Unterminated8,
    }
}
