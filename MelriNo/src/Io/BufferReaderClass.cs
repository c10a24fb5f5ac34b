using System;
using System.IO;
using System.Text;


namespace MelriNo.Io
{
    /// <summary>
    /// Class for buffered reading the underlying stream.
    /// </summary>
    public class BufferReaderClass
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BufferReaderClass"/> class.
        /// </summary>
        /// <param name="stream">The underlying stream for buffered reading.</param>
        public BufferReaderClass(Stream stream)
        {
            // The stream must also support Length and Position, because UnreadBytes uses them.
            if (!stream.CanRead)
            {
                throw new ArgumentException("the stream doesn't support reading.", "stream");
            }

            this.stream = stream;
        }

        #endregion
        #region properties

        /// <summary>
        /// Gets the unread bytes.
        /// </summary>
        public int UnreadBytes
        {
            // The cast to int assumes fewer than 2 GB remain.
            get { return (int)(stream.Length - stream.Position); }
        }

        #endregion

        #region Public Methods

        #region CRC

        /// <summary>
        /// Determines whether CRC is used.
        /// </summary>
        /// <returns>true: a begin CRC was called and no endCRC</returns>
        public bool IsCrcUsed
        {
            get { return useCrc; }
        }
        /// <summary>
        /// Begins the CRC.
        /// </summary>
        public void BeginCrc()
        {
            // CRC sections cannot nest; a second BeginCrc before EndCrc throws.
            if (useCrc)
                throw new InvalidOperationException();

            useCrc = true;
            crc.Reset();
        }
        /// <summary>
        /// Gets the CRC.
        /// </summary>
        /// <returns>CRC</returns>
        public uint GetCrc()
        {
            return crc.Value;
        }
        /// <summary>
        /// Ends the CRC.
        /// </summary>
        /// <returns><para>true: CRC ok</para>
        /// <para>false: CRC error</para></returns>
        public bool EndCrc()
        {
            if (!useCrc)
                throw new InvalidOperationException();

            // The CRC is switched off before the stored value is read, so the four CRC bytes are
            // not fed into the running CRC they are compared with.
            useCrc = false;

            // The stored CRC is a little-endian UInt32 directly after the covered data.
            return crc.Value == ReadUInt32();
        }
        #endregion CRC

        #region Read basic types

        /// <summary>
        /// Reads the byte.
        /// </summary>
        /// <returns>read byte</returns>
        public byte ReadByte()
        {
            int b = stream.ReadByte();
            if (b == -1)
                throw new EndOfStreamException("End of stream reached");

            byte result = (byte)b;

            if (useCrc)
                crc.UpdateByte(result);

            return result;
        }

        /// <summary>
        /// Tries the read u int16.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if [is valid] [the specified value]; otherwise, <c>false</c>.
        /// </returns>
        bool TryReadUInt16(out ushort value)
        {
            // Both bytes are read even when the first read hits the end, so a failed read still
            // advances the stream.
            int h = stream.ReadByte();
            int l = stream.ReadByte();

            // The CRC is only updated when both bytes are valid, so a failed read leaves the CRC
            // unchanged.
            if (useCrc && h >= 0 && l >= 0)
            {
                crc.UpdateByte((byte)h);
                crc.UpdateByte((byte)l);
            }

            // Little-endian: the first byte is the low byte. On failure the value is meaningless
            // and the return is false.
            value = (ushort)((byte)h | ((byte)l << 8));

            return h >= 0 && l >= 0;
        }
        /// <summary>
        /// Tries the read byte.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if [is valid] [the specified value]; otherwise, <c>false</c>.
        /// </returns>
        bool TryReadByte(out byte value)
        {
            int b = stream.ReadByte();

            if (useCrc && b >= 0)
                crc.UpdateByte((byte)b);

            value = (byte)b;

            return b >= 0;
        }

        /// <summary>
        /// Reads the internal buffer.
        /// </summary>
        /// <param name="count">The count.</param>
        void ReadInternalBuffer(int count)
        {
            if (count <= 0)
                throw new ArgumentException("count must be greater then 0.", "count");

            int offset = 0;

            // A single byte goes through ReadByte, which itself updates the CRC, so the CRC loop
            // below must not run in that case.
            if (count == 1)
            {	// read single byte
                buffer[0] = ReadByte();
            }
            else
            {	// read more bytes
                do
                {
                    // Stream.Read may return fewer bytes than asked for, so the loop goes on until
                    // count bytes have arrived; 0 means end of stream.
                    int bytesRead = stream.Read(buffer, offset, count - offset);
                    if (bytesRead == 0)
                        throw new EndOfStreamException("End of stream reached");
                    offset += bytesRead;
                }
                while (offset < count);

                // The CRC is updated only after all bytes have arrived, so a read that ends early
                // leaves the CRC untouched.
                if (useCrc)
                {	// update crc if necessary
                    for (int i = 0; i < count; i++)
                        crc.UpdateByte(buffer[i]);
                }
            }
        }
        #endregion Read basic types

        #region CopyTo

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="size">The size.</param>
        public void CopyTo(BufferWriterClass writer, int size)
        {
			// Every byte goes through ReadByte, so copied bytes count in an active CRC.
			for (int i = 0; i < size; i++)
				writer.WriteByte(ReadByte());
        }
        #endregion CopyTo

        #region Word and dword

        /// <summary>
        /// Reads the unsigned int16.
        /// </summary>
        /// <returns>read unsigned int16</returns>
        public ushort ReadUInt16()
        {

            ReadInternalBuffer(2);                              
            // Little-endian: bytes 0x34 0x12 give 0x1234.
            ushort result = (ushort)(buffer[0] | (buffer[1] << 8));
            return result;
			
        }
        /// <summary>
        /// Reads the unsigned int16 swapped.
        /// </summary>
        /// <returns>read unsigned int16</returns>
        public ushort ReadUInt16Swapped()
        {
            ReadInternalBuffer(2);                              
            // Big-endian: bytes 0x12 0x34 give 0x1234.
            ushort result = (ushort)((buffer[0] << 8) | buffer[1]);
            return result;
		
        }
        /// <summary>
        /// Reads the unsigned int32.
        /// </summary>
        /// <returns>read unsigned int32</returns>
        public uint ReadUInt32()
        {
            ReadInternalBuffer(4);                                                          
            uint result = (uint)(buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24));
            return result;
		
        }
        /// <summary>
        /// Reads the unsigned int32 swapped.
        /// </summary>
        /// <returns>read unsigned int32</returns>
        public uint ReadUInt32Swapped()
        {
            ReadInternalBuffer(4);
            uint result = (uint)((buffer[0] << 24) | (buffer[1] << 16) | (buffer[2] << 8) | buffer[3]);
            return result;
		
        }

        /// <summary>
        /// Reads the unsigned int64.
        /// </summary>
        /// <returns>read unsigned int64</returns>
        public ulong ReadUInt64()
        {

            ReadInternalBuffer(8);
            uint word_l = (uint)(buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24));
            uint word_h = (uint)(buffer[4] | (buffer[5] << 8) | (buffer[6] << 16) | (buffer[7] << 24));

            // The first four bytes are the low word, as in a little-endian 64-bit value.
            ulong result = (((ulong)(word_h)) << 32) | word_l;
            return result;
            
        }
        /// <summary>
        /// Reads the unsigned 64 swapped.
        /// </summary>
        /// <returns>read unsigned int64</returns>
        public ulong ReadUInt64Swapped()
        {

            ReadInternalBuffer(8);
            // Fully big-endian: buffer[0] is the most significant byte of the result.
            uint word_h = (uint)(buffer[3] | (buffer[2] << 8) | (buffer[1] << 16) | (buffer[0] << 24));
            uint word_l = (uint)(buffer[7] | (buffer[6] << 8) | (buffer[5] << 16) | (buffer[4] << 24));
    
            ulong result = (((ulong)(word_h)) << 32) | word_l;
            return result;

        }

        #endregion Word and dword

        #region Byte, word, dword and less
        /// <summary>
        /// Reads the signed byte.
        /// </summary>
        /// <returns>read signed byte</returns>
        public sbyte ReadSByte()
        {
            return (sbyte)ReadByte();
        }
        /// <summary>
        /// Reads the int16.
        /// </summary>
        /// <returns>read int16</returns>
        public short ReadInt16()
        {
            return (short)ReadUInt16();
        }
        /// <summary>
        /// Reads the int16 swapped.
        /// </summary>
        /// <returns>read int16</returns>
        public short ReadInt16Swapped()
        {
            return (short)ReadUInt16Swapped();
        }
        /// <summary>
        /// Reads the int32.
        /// </summary>
        /// <returns>read int32</returns>
        public Int32 ReadInt32()
        {
            return (Int32)ReadUInt32();
        }
        /// <summary>
        /// Reads the int32 swapped.
        /// </summary>
        /// <returns>read int32</returns>
        public Int32 ReadInt32Swapped()
        {
            return (Int32)ReadUInt32Swapped();
        }
        /// <summary>
        /// Reads the int64.
        /// </summary>
        /// <returns>read int64</returns>
        public Int64 ReadInt64()
        {
            return (Int64)ReadUInt64();
        }
        /// <summary>
        /// Reads the int64 swapped.
        /// </summary>
        /// <returns>read int64</returns>
        public Int64 ReadInt64Swapped()
        {
            return (Int64)ReadUInt64Swapped();
        }

        /// <summary>
        /// Reads the single.
        /// </summary>
        /// <returns>read single</returns>
        public unsafe float ReadSingle()
        {
            uint u = ReadUInt32();
            // Reinterprets the 32 bits as an IEEE 754 single, not a numeric conversion.
            float result = *(float*)&u;
            return result;
        }
        /// <summary>
        /// Reads the single swapped.
        /// </summary>
        /// <returns>read single</returns>
        public unsafe float ReadSingleSwapped()
        {
            uint u = ReadUInt32Swapped();
            float result = *(float*)&u;
            return result;
        }
        /// <summary>
        /// Reads the double.
        /// </summary>
        /// <returns>read double</returns>
        public unsafe double ReadDouble()
        {
            ulong u = ReadUInt64();
            double result = *(double*)&u;
            return result;
        }
        /// <summary>
        /// Reads the double swapped.
        /// </summary>
        /// <returns>read double</returns>
        public unsafe double ReadDoubleSwapped()
        {
            ulong u = ReadUInt64Swapped();
            double result = *(double*)&u;
            return result;
        }
        /// <summary>
        /// Reads the boolean.
        /// </summary>
        /// <returns>read boolean</returns>
        public bool ReadBoolean()
        {
            byte b = ReadByte();
            return b != 0;
        }

        /// <summary>
        /// Reads the boolean32.
        /// </summary>
        /// <returns>read boolean</returns>
        public bool ReadBoolean32()
        {
            int i = ReadInt32();
            return i != 0;
        }
        #endregion Byte, word and dword

        #region String

        /// <summary>
        /// Reads the string.
        /// </summary>
        /// <param name="stringStreaming">The string streaming.</param>
        /// <returns>read string</returns>
        public string ReadString(StringStreamingEnum stringStreaming)
        {
            // Padded and fixed forms need a length, which only the other overload takes.
            if (stringStreaming == StringStreamingEnum.TerminatedPadded8 ||
                stringStreaming == StringStreamingEnum.UnterminatedPadded8 ||
                stringStreaming == StringStreamingEnum.Fix16)
            {
                throw new ArgumentException("Padding without length specification not allowed.", "stringStreaming");
            }

            if (stringStreaming == StringStreamingEnum.Dynamic)
            {
                // The length counts UTF-8 bytes, not characters.
                int length = Read7BitEncodedLength();
                byte[] data = ReadData(length);
                UTF8Encoding utf8 = new UTF8Encoding();
                return utf8.GetString(data);
            }
            else
            {
                stringBuilder.Length = 0;

                if (stringStreaming == StringStreamingEnum.Flex16)
                {
                    // The length counts UTF-16 units; a negative value gives an empty string but
                    // still reads the terminator.
                    int length = ReadInt32();
                    for (int i = 0; i < length; i++)
                    {
                        stringBuilder.Append((char)ReadUInt16());
                    }
                    ReadUInt16();   // 0-Terminator								
                    // The terminator and the extra unit keep the total a multiple of 4 bytes: 4 +
                    // 2·length + 2 (+2 for an even length).
                    if ((length % 2) == 0)
                        ReadUInt16();   // adjust
                    return stringBuilder.ToString();
                }
                else if (stringStreaming == StringStreamingEnum.Terminated8 ||
                         stringStreaming == StringStreamingEnum.Unterminated8)
                {
                    // Null-terminated
                    byte by;
                    // Reading stops at a 0 byte or at end of stream without an exception; each
                    // byte is taken as one char, so only ASCII/Latin-1 keeps its meaning.
                    while (TryReadByte(out by))
                    {
                        if (by == 0)
                            break;
                        stringBuilder.Append((char)by);
                    }
                    return stringBuilder.ToString();
                }

                // Any other mode reads nothing and returns an empty string.
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the string.
        /// </summary>
        /// <param name="stringStreaming">The string streaming.</param>
        /// <param name="length">The length.</param>
        /// <returns>read string</returns>
        public string ReadString(StringStreamingEnum stringStreaming, int length)
        {
            // no dynamic length parameter allowed 
            if (stringStreaming == StringStreamingEnum.Dynamic || stringStreaming == StringStreamingEnum.Flex16)
                throw new FormatException("Dynamic string length with length parameter not allowed.");

            if (length < 0)
                throw new ArgumentException("maxLength must be greater or equal 0", "maxLength");

            // Padded forms always consume exactly length units; unpadded ASCII stops right after
            // the first 0.
            bool padded = stringStreaming == StringStreamingEnum.TerminatedPadded8 ||
                          stringStreaming == StringStreamingEnum.UnterminatedPadded8 ||
                          stringStreaming == StringStreamingEnum.Fix16;

            stringBuilder.Length = 0;
            if (stringStreaming == StringStreamingEnum.Fix16)
            {
                // unicode string
                bool doAppend = true;
                for (int i = 0; i < length; i++)
                {
                    ushort character;
                    bool result = TryReadUInt16(out character);

                    if (!result)
                        throw new EndOfStreamException("Error during read string");

                    // After a 0 the rest is still read to keep the stream position right, but not
                    // appended.
                    if (character == 0)
                        doAppend = false;

                    if (doAppend)
                        stringBuilder.Append((char)character);
                }
                // The Fix16 form always has one more UTF-16 unit after the length units, read and
                // dropped.
                ReadUInt16();   // skip terminator
            }
            else
            {
                // ascii string
                byte character;
                bool doAppend = true;
                for (int i = 0; i < length; i++)
                {
                    bool result = TryReadByte(out character);
                    if (!result)
                        throw new EndOfStreamException("Error during read string");

                    if (character == 0)
                    {
                        doAppend = false;
                        if (!padded)
                            break;
                    }

                    if (doAppend)
                        stringBuilder.Append((char)character);

                }
            }

            return stringBuilder.ToString();
        }

        #endregion String

        #region Data / Blob

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        public byte[] ReadData(int count)
        {
            // Zero gives an empty array and reads nothing.
            if (count < 0)
                throw new ArgumentException("count must be greater or equal 0.", "count");

            byte[] result = new byte[count];
            for (int i = 0; i < count; i++)
                result[i] = ReadByte();
            return result;
        }

        /// <summary>
        /// Reads the data swapped.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        public byte[] ReadDataSwapped(int count)
        {
            if (count < 0)
                throw new ArgumentException("count must be greater or equal 0.", "count");

            byte[] result = new byte[count];
            // Fills from the end, so the first byte read becomes the last element.
            for (int i = count - 1; i >= 0; i--)
                result[i] = ReadByte();
            return result;
        }

        /// <summary>
        /// Reads the memory stream.
        /// </summary>
        /// <returns></returns>
        public MemoryStream ReadMemoryStream()
        {
            int length = ReadInt32();

            byte[] data = ReadData(length);
            MemoryStream result = new MemoryStream(data, false);

            return result;
        }

        /// <summary>
        /// Reads the aligned memory stream.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <returns></returns>
        public MemoryStream ReadAlignedMemoryStream(int size)
        {
            int length = ReadInt32();

            byte[] data = ReadData(length);
            // Only the first size bytes are visible in the stream; size larger than length throws.
            MemoryStream result = new MemoryStream(data, 0, size, false);

            return result;
        }
        #endregion Data / Blob

        #endregion

        #region Private Methods
        /// <summary>
        /// Read7s the bit encoded length.
        /// </summary>
        /// <returns></returns>
        int Read7BitEncodedLength()
        {
            int length = 0;
            int shift = 0;
            byte temp;
            do
            {
                // At most four 7-bit groups (28 bits) are accepted; a fifth group throws. Example:
                // 0x96 0x01 gives 0x16 + (1<<7) = 150.
                if (shift == 28)
                    throw new FormatException("Bad 7 Bit-Length");

                temp = ReadByte();
                length |= (temp & 0x7F) << shift;
                shift += 7;
            }
            while ((temp & 0x80) != 0);

            return length;
        }
        #endregion Private Methods

        #region XML-Serializer
        /// <summary>
        /// Reads the start element tag.
        /// </summary>
        /// <param name="name">The name of the element.</param>
        /// <remarks>
        /// <para>It's currently not possible to nest tags with the same name.</para>
        /// <para>CRC calculation must be enabled by call the BeginCrc function</para>
        /// </remarks>
        public void ReadStartElement(string name)
        {
            ReadStartElement(name, true);
        }

        /// <summary>
        /// Reads the start element tag.
        /// </summary>
        /// <param name="name">The name of the element.</param>
        /// <param name="beginCrc">if set to <c>true</c> [begin crc].</param>
        /// <remarks>
        /// <para>It's currently not possible to nest tags with the same name.</para>
        /// </remarks>
        public void ReadStartElement(string name, bool beginCrc)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (beginCrc)
            {
                // The CRC starts before the tag is read, so the tag is part of the checked
                // section.
                BeginCrc();
            }

            // A tag is the CRC32 of its name, computed with Crc32Class.CalculateString16.
            uint crc = Crc32Class.CalculateString16(name);

            if (ReadUInt32() != crc)
            {
                throw new InvalidDataException("Invalid Starttag: " + name);
            }
        }
        /// <summary>
        /// Reads the end element tag.
        /// </summary>
        /// <param name="endCrc">if set to <c>true</c> [end CRC].</param>
        public void ReadEndElement(bool endCrc)
        {
            if (endCrc)
            {
                if (!EndCrc())
                {
                    throw new InvalidDataException("Invalid End-Crc");
                }
            }
            else
            {
                // Without a CRC check the end tag must be a UInt32 with value 0.
                if (ReadUInt32() != 0u)
                {
                    throw new InvalidDataException("Invalid End-Crc");
                }
            }
        }
        #endregion XML-Serializer

        #region Private Membervariablen

        Stream stream;
        bool useCrc;
        byte[] buffer = new byte[8];
        Crc32Class crc = new Crc32Class();
        StringBuilder stringBuilder = new StringBuilder();

        #endregion
    }
}
