using System;
using System.IO;
using System.Text;

namespace MelriNo.Io
{
  ///<summary>
  ///	Implements sequential generic writing to a stream.
  ///</summary>
  public class BufferWriterClass
  {
    private Stream stream;
    private bool useCrc;
    /// <summary>
    /// Scratch space for one value of up to 8 bytes; shared, so a writer instance must not be used
    /// from two threads at once.
    /// </summary>
    private byte[] buffer = new byte[8];
    private Crc32Class crc = new Crc32Class();

    ///<param name="stream">
    ///	The stream to write to. It must support writing.
    ///</param>
    public BufferWriterClass(Stream stream)
    {
      if (!stream.CanWrite)
      {
        throw new ArgumentException("the stream doesn't support writing.", "stream");
      }
      this.stream = stream;
    }

    public bool IsCrcUsed
    {
      get { return this.useCrc; }
    }

    ///<summary>
    ///	Calculate the crc until EndCrc is called.
    ///</summary>
    public void BeginCrc()
    {
      // Crc sections cannot nest; a second BeginCrc before EndCrc throws.
      if (this.useCrc)
      {
        throw new InvalidOperationException();
      }
      this.useCrc = true;
      // Reset here means GetCrc covers only bytes written since this call.
      this.crc.Reset();
    }

    ///<returns>
    ///	The calculated crc of all written data since beginning with BeginCrc.
    ///</returns>
    public uint GetCrc()
    {
      return this.crc.Value;
    }

    ///<summary>
    ///	Switch off crc calculation.
    ///</summary>
    ///<param name="endCrc">
    ///	If true the calculated crc is written after the last data.
    ///</param>
    public void EndCrc(bool endCrc)
    {
      // The single & evaluates both sides, so this throws only when a checksum is requested
      // without BeginCrc; EndCrc(false) is accepted even when no crc is running.
      if (!this.useCrc & endCrc)
      {
        throw new InvalidOperationException();
      }
      // Crc is switched off before the trailer is written, so the crc value itself never feeds
      // into the checksum.
      this.useCrc = false;
      if (endCrc)
      {
        this.WriteUInt32(this.crc.Value);
      }
      else
      {
        // Without a checksum four zero bytes are still written, so the element frame keeps the
        // same size either way.
        this.WriteUInt32(0);
      }
    }

    /// <summary>
    /// Copies 'size' bytes from the reader.
    /// </summary>
    public void CopyFrom(BufferReaderClass reader, int size)
    {
      for (int i = 0; i < size; i++)
      {
        WriteByte(reader.ReadByte());
      }
    }

    ///<param name="value">
    ///	The byte to write.
    ///</param>
    public void WriteByte(byte value)
    {
      // Every byte path funnels through WriteByte, WriteInternalBuffer or WriteData so the crc
      // sees exactly the bytes that reach the stream.
      if (this.useCrc)
      {
        this.crc.UpdateByte(value);
      }
      this.stream.WriteByte(value);
    }

    ///<summary>
    ///	Write the first 'count' bytes of the private 'buffer' to the stream.
    ///</summary>
    private void WriteInternalBuffer(int count)
    {
      if (this.useCrc)
      {
        for (int i = 0; i < count; i++)
        {
          this.crc.UpdateByte(this.buffer[i]);
        }
      }
      this.stream.Write(this.buffer, 0, count);
    }

    ///<param name="value">
    ///	The unsighed 16 bit value to write.
    ///</param>
    public void WriteUInt16(UInt16 value)
    {
      // Normal order is least significant byte first, e.g. 0x1234 is written as 34 12.
      this.buffer[0] = (byte)value;
      this.buffer[1] = (byte)(value >> 8);
      this.WriteInternalBuffer(2);
    }

    ///<param name="value">
    ///	The unsighed 16 bit swapped value to write.
    ///</param>
    public void WriteUInt16Swapped(UInt16 value)
    {
      // Swapped order is most significant byte first, e.g. 0x1234 is written as 12 34.
      this.buffer[0] = (byte)(value >> 8);
      this.buffer[1] = (byte)value;
      this.WriteInternalBuffer(2);
    }

    ///<param name="value">
    ///	The unsighed 32 bit value to write.
    ///</param>
    public void WriteUInt32(UInt32 value)
    {
      this.buffer[0] = (byte)value;
      this.buffer[1] = (byte)(value >> 8);
      this.buffer[2] = (byte)(value >> 16);
      this.buffer[3] = (byte)(value >> 24);
      this.WriteInternalBuffer(4);
    }

    ///<param name="value">
    ///	The unsighed 32 bit swapped value to write.
    ///</param>
    public void WriteUInt32Swapped(UInt32 value)
    {
      this.buffer[0] = (byte)(value >> 24);
      this.buffer[1] = (byte)(value >> 16);
      this.buffer[2] = (byte)(value >> 8);
      this.buffer[3] = (byte)(value);
      this.WriteInternalBuffer(4);
    }

    ///<param name="value">
    ///	The unsighed 64 bit value to write.
    ///</param>
    public void WriteUInt64(UInt64 value)
    {
      this.buffer[0] = (byte)value;
      this.buffer[1] = (byte)(value >> 8);
      this.buffer[2] = (byte)(value >> 16);
      this.buffer[3] = (byte)(value >> 24);
      this.buffer[4] = (byte)(value >> 32);
      this.buffer[5] = (byte)(value >> 40);
      this.buffer[6] = (byte)(value >> 48);
      this.buffer[7] = (byte)(value >> 56);
      this.WriteInternalBuffer(8);
    }

    ///<param name="value">
    ///	The unsighed 64 bit swapped value to write.
    ///</param>
    public void WriteUInt64Swapped(UInt64 value)
    {
      this.buffer[0] = (byte)(value >> 56);
      this.buffer[1] = (byte)(value >> 48);
      this.buffer[2] = (byte)(value >> 40);
      this.buffer[3] = (byte)(value >> 32);
      this.buffer[4] = (byte)(value >> 24);
      this.buffer[5] = (byte)(value >> 16);
      this.buffer[6] = (byte)(value >> 8);
      this.buffer[7] = (byte)(value);
      this.WriteInternalBuffer(8);
    }

    ///<param name="value">
    ///	The signed 8 bit value to write.
    ///</param>
    public void WriteSByte(SByte value)
    {
      this.WriteByte((byte)value);
    }

    ///<param name="value">
    ///	The signed 16 bit value to write.
    ///</param>
    public void WriteInt16(Int16 value)
    {
      this.WriteUInt16((UInt16)value);
    }

    ///<param name="value">
    ///	The signed 16 bit swapped value to write.
    ///</param>
    public void WriteInt16Swapped(Int16 value)
    {
      this.WriteUInt16Swapped((UInt16)value);
    }

    ///<param name="value">
    ///	The signed 32 bit value to write.
    ///</param>
    public void WriteInt32(Int32 value)
    {
      this.WriteUInt32((UInt32)value);
    }

    ///<param name="value">
    ///	The signed 32 bit swapped value to write.
    ///</param>
    public void WriteInt32Swapped(Int32 value)
    {
      this.WriteUInt32Swapped((UInt32)value);
    }

    ///<param name="value">
    ///	The signed 64 bit value to write.
    ///</param>
    public void WriteInt64(Int64 value)
    {
      this.WriteUInt64((UInt64)value);
    }

    ///<param name="value">
    ///	The signed 64 bit swapped value to write.
    ///</param>
    public void WriteInt64Swapped(Int64 value)
    {
      this.WriteUInt64Swapped((UInt64)value);
    }

    ///<param name="value">
    ///	The 32 bit float value to write.
    ///</param>
    public unsafe void WriteSingle(float value)
    {
      // Reinterprets the float bits unchanged, so NaN payloads and negative zero are preserved,
      // e.g. 1.0f gives 0x3F800000.
      UInt32 uInt32 = *((UInt32*)&value);
      this.WriteUInt32(uInt32);
    }

    ///<param name="value">
    ///	The 32 bit float swapped value to write.
    ///</param>
    public unsafe void WriteSingleSwapped(float value)
    {
      UInt32 uInt32 = *((UInt32*)&value);
      this.WriteUInt32Swapped(uInt32);
    }

    ///<param name="value">
    ///	The 64 bit double value to write.
    ///</param>
    public unsafe void WriteDouble(double value)
    {
      // Bit copy of the double, e.g. 1.0 gives 0x3FF0000000000000.
      UInt64 uInt64 = (UInt64)(*((Int64*)&value));
      this.WriteUInt64(uInt64);
    }

    ///<param name="value">
    ///	The 64 bit double swapped value to write.
    ///</param>
    public unsafe void WriteDoubleSwapped(double value)
    {
      UInt64 uInt64 = (UInt64)(*((Int64*)&value));
      this.WriteUInt64Swapped(uInt64);
    }

    ///<param name="value">
    ///	The boolean value to write.
    ///</param>
    public void WriteBoolean(bool value)
    {
      if (value)
      {
        this.WriteByte(1);
      }
      else
      {
        this.WriteByte(0);
      }
    }

    ///<param name="value">
    ///	The boolean value to write. It is represented as 32 bit. (BinaryWriter compatibility)
    ///</param>
    public void WriteBoolean32(bool value)
    {
      if (value)
      {
        this.WriteUInt32(1);
      }
      else
      {
        this.WriteUInt32(0);
      }
    }
    /// <summary>
    /// Writes a string as: <br/>
    /// 8 bit data: define stringStreaming with Terminated8
    /// 
    /// </summary>
    ///<param name="value">
    ///	The string value to write.
    ///</param>
    ///<param name="stringStreaming">
    ///	Defines length, terminating and padding.
    ///</param>
    public void WriteString(String value, StringStreamingEnum stringStreaming)
    {
      // These formats need a reserved length and are only accepted by the overload that takes one.
      if (
        stringStreaming == StringStreamingEnum.TerminatedPadded8 |
        stringStreaming == StringStreamingEnum.UnterminatedPadded8 |
        stringStreaming == StringStreamingEnum.Fix16
        )
      {
        throw new ArgumentException("Padding without length specification not allowed.", "stringStreaming");
      }
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }
      // Dynamic is a 7-bit encoded byte count followed by UTF-8 bytes; the count is in bytes, not
      // characters.
      if (stringStreaming == StringStreamingEnum.Dynamic)
      {
        UTF8Encoding utf8Encoding = new UTF8Encoding();
        Byte[] buffer = utf8Encoding.GetBytes(value);
        this.Write7BitEncodedLength(buffer.Length);
        this.WriteData(buffer, 0, buffer.Length);
      }
      else if (stringStreaming == StringStreamingEnum.Flex16)
      {
        // Flex16 writes the character count, the UTF-16 code units, a zero terminator, and one
        // more zero when the count is even; e.g. "ab" gives 4+2+2+2+2 = 12 bytes, "abc" gives
        // 4+6+2 = 12, keeping the total a multiple of 4.
        int length = value.Length;
        this.WriteInt32(length);
        for (int i = 0; i < length; i++)
        {
          this.WriteUInt16((ushort)value[i]);
        }
        this.WriteUInt16(0);
        if (length % 2 == 0)
        {
          this.WriteUInt16(0);
        }
      }
      else
      {
        // 8 bit formats keep only the low byte of each character, so characters above 0xFF lose
        // information.
        for (int i = 0, n = value.Length; i < n; i++)
        {
          this.WriteByte((byte)value[i]);
        }
      }
      if (stringStreaming == StringStreamingEnum.Terminated8)
      {
        this.WriteByte(0);
      }
    }

    /// <summary>
    /// Writes a string as:<br/>
    /// 8 bit data: define stringStreaming with Terminated8, TerminatedPadded8, UnterminatedPadded8
    /// </summary>
    ///<param name="value">
    ///	The string value to write.
    ///</param>
    ///<param name="stringStreaming">
    ///	With length there is no variable length coding: Dynamic and Flex16 here not allowed.
    ///</param>
    ///<param name="length">
    ///	Total length in bytes reserved for the string.
    ///</param>
    public void WriteString(String value, StringStreamingEnum stringStreaming, int length)
    {
      if (stringStreaming == StringStreamingEnum.Dynamic | stringStreaming == StringStreamingEnum.Flex16)
      {
        throw new FormatException("Dynamic string with length not allowed.");
      }
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }
      if (length < 0)
      {
        throw new ArgumentException("length must be greater or equal 0", "length");
      }
      if (stringStreaming == StringStreamingEnum.Fix16)
      {
        // Fix16 writes min(text, length) characters, a terminator, then zeros up to length, so it
        // always writes length+1 code units, e.g. length 4 gives 10 bytes.
        Int32 size = Math.Min(value.Length, length);
        for (int i = 0; i < size; i++)
        {
          this.WriteUInt16((ushort)value[i]);
        }
        this.WriteUInt16(0);
        while (size < length)
        {
          this.WriteUInt16(0);
          size++;
        }
      }
      else
      {
        bool terminate = stringStreaming == StringStreamingEnum.Terminated8 | stringStreaming == StringStreamingEnum.TerminatedPadded8;
        bool pad = stringStreaming == StringStreamingEnum.TerminatedPadded8 | stringStreaming == StringStreamingEnum.UnterminatedPadded8;
        Int32 size;
        if (terminate)
        {
          // One byte is reserved for the terminator; with length 0 this is -1, the loop writes
          // nothing and the terminator is still written, giving 1 byte.
          size = Math.Min(value.Length, length - 1);
        }
        else
        {
          size = Math.Min(value.Length, length);
        }
        for (int i = 0; i < size; i++)
        {
          this.WriteByte((byte)value[i]);
        }
        if (terminate)
        {
          this.WriteByte(0);
          size++;
        }
        // Unpadded formats write only the clipped text and terminator, so fewer than length bytes
        // may appear.
        if (pad)
        {
          while (size < length)
          {
            this.WriteByte(0);
            size++;
          }
        }
      }
    }

    ///<summary>
    ///	Writes data stream.
    ///</summary>
    ///<param name="data">
    ///	Data array. It can't be null.
    ///</param>
    ///<param name="offset">
    ///	Offset where the writing begins.
    ///</param>
    ///<param name="count">
    ///	Bytes to write.
    ///</param>
    public void WriteData(byte[] data, int offset, int count)
    {
      if (count < 0)
      {
        throw new ArgumentException("count must be greater or equal 0.", "count");
      }
      if (this.useCrc)
      {
        for (int i = 0; i < count; i++)
        {
          // Bytes are counted from offset, matching exactly the range passed to the stream.
          this.crc.UpdateByte(data[i + offset]);
        }
      }
      this.stream.Write(data, offset, count);
    }

    ///<summary>
    ///	Byte swapping writing of data stream.
    ///</summary>
    ///<param name="data">
    ///	Data array. It can't be null.
    ///</param>
    ///<param name="count">
    ///	Bytes to write.
    ///</param>
    public void WriteDataSwapped(byte[] data, int count)
    {
      if (count < 0)
      {
        throw new ArgumentException("count must be greater or equal 0.", "count");
      }
      // Writes the first count bytes of data in reverse order, e.g. 01 02 03 becomes 03 02 01.
      for (int i = count - 1; i >= 0; i--)
      {
        this.WriteByte(data[i]);
      }
    }

    ///<summary>
    ///	Writes data stream.
    ///</summary>
    ///<param name="memoryStream">
    ///	Data value. It can't be null.
    ///</param>
    public void WriteMemoryStream(MemoryStream memoryStream)
    {
      if (memoryStream == null)
      {
        throw new ArgumentNullException("memoryStream");
      }
      // The length prefix is the whole stream, independent of its current position; the position
      // is restored afterwards.
      int size = (int)memoryStream.Length;
      this.WriteInt32(size);
      long position = memoryStream.Position;
      memoryStream.Position = 0;
      for (int i = 0; i < size; i++)
      {
        this.WriteByte((byte)memoryStream.ReadByte());
      }
      memoryStream.Position = position;
    }

    protected void Write7BitEncodedLength(int value)
    {
      // The limit caps the encoding at 4 bytes.
      if (value < 0 || value > 0x0FFFFFFF) throw new System.ArgumentOutOfRangeException("value", "Out of Range 0..0x0FFFFFFF");
      // Low 7 bits first with the high bit set on every byte except the last, e.g. 300 is written
      // as AC 02.
      while (value >= 0x80)
      {
        this.WriteByte((Byte)(value | 0x80));
        value >>= 7;
      }
      this.WriteByte((Byte)value);
    }


    /// <summary>
    /// Writes an elementname (only 7 bit code, 0-127, zerobyte terminated) with crc beginning. Use WriteEndElement to stop crc calculation.
    /// </summary>
    public void WriteStartElement(string name)
    {
      this.WriteStartElement(name, true);
    }

    /// <summary>
    /// Writes an elementname (only 7 bit code, 0-127, zerobyte terminated).
    /// </summary>
    public void WriteStartElement(string name, bool beginCrc)
    {
      if (name == null)
      {
        throw new ArgumentNullException("name");
      }
      if (beginCrc)
      {
        this.BeginCrc();
      }
      // The name is written only as a 4 byte hash; when beginCrc is true the hash is inside the
      // crc section.
      uint crc = Crc32Class.CalculateString16(name);
      this.WriteUInt32(crc);
    }

    /// <summary>
    /// End element tag and crc calculation.
    /// </summary>
    /// <param name="endCrc">If true the calculated crc is written after the last data.</param>
    public void WriteEndElement(bool endCrc)
    {
      this.EndCrc(endCrc);
    }

    /// <summary>
    /// End element by writing 4 zerobytes (no crc).
    /// </summary>
    public void WriteEndElement()
    {
      // Four zero bytes, the same size as the trailer written by EndCrc.
      this.WriteUInt32(0);
    }
  }
}
