using System;
using System.IO;

namespace MelriNo.Io
{
  ///<summary>
  ///	Implements a circular byte buffer.
  ///</summary>
  public class CircularBufferClass
  {
    private byte[] buffer;
    private int writePosition;
    private int readPosition;
    private int totalSize;

    ///<param name="totalSize">
    ///	The total size of the circular buffer stream.
    ///</param>
    public CircularBufferClass(int totalSize)
    {
      this.buffer = new byte[totalSize];
      this.totalSize = totalSize;
    }

    /// <summary>
    /// Wraps to 0 past the end, e.g. size 4: 3 goes to 0.
    /// </summary>
    private int GetNextPosition(int position)
    {
      int tmp = position + 1;
      if (tmp >= this.totalSize) tmp = 0;
      return tmp;
    }

    ///<returns>
    ///	The total size of the circular buffer in bytes.
    ///</returns>
    public int TotalSize
    {
      get { return this.totalSize; }
    }

    ///<returns>
    ///	The used size of the circular buffer in bytes.
    ///</returns>
    public int UsedSize
    {
      get
      {
        // With size 8, write 2 and read 6 gives 2-6+8 = 4 used bytes.
        int tmp = this.writePosition - this.readPosition;
        if (tmp < 0)
        {
          tmp += this.totalSize;
        }
        return tmp;
      }
    }

    ///<returns>
    ///	The free size of the circular buffer in bytes.
    ///</returns>
    public int FreeSize
    {
      // One slot always stays unused so that full and empty can be told apart by positions alone;
      // a buffer of size 4 holds at most 3 bytes.
      get
      {
        int tmp = this.readPosition - this.writePosition;
        // Equal positions mean empty, so the whole buffer minus the reserved slot is free.
        if (tmp <= 0)
        {
          tmp += this.totalSize;
        }
        return Math.Max(tmp - 1, 0);
      }
    }

    public bool IsFull
    {
      // Full when advancing the write position would make it equal to the read position, which
      // would look empty.
      get { return GetNextPosition(writePosition) == readPosition; }
    }

    public bool IsEmpty
    {
      get { return readPosition == writePosition; }
    }

    ///<returns>
    ///	8 bit unsigned value.
    ///</returns>
    public byte ReadUint8()
    {
      if (IsEmpty)
      {
        throw new EndOfStreamException();
      }

      byte tmp = this.buffer[readPosition];
      readPosition++;
      if (readPosition == this.buffer.Length)
      {
        readPosition = 0;
      }
      return tmp;
    }

    ///<returns>
    ///	8 bit signed value.
    ///</returns>
    public sbyte ReadInt8()
    {
      return (sbyte)ReadUint8();
    }

    ///<param name="value">
    ///	8 bit unsigned value.
    ///</param>
    public void WriteUint8(byte value)
    {
      if (this.IsFull)
      {
        throw new EndOfStreamException();
      }
      this.buffer[writePosition] = value;
      writePosition++;

      if (writePosition == this.buffer.Length)
      {
        writePosition = 0;
      }
    }

    ///<param name="value">
    ///	8 bit signed value.
    ///</param>
    public void WriteInt8(sbyte value)
    {
      this.WriteUint8((byte)value);
    }

    ///<summary>
    ///	Read data array.
    ///</summary>
    ///<param name="data">
    ///	Data array. It can't be null.
    ///</param>
    ///<param name="count">
    ///	Elements of array.
    ///</param>
    ///<returns>
    ///	Elements read.
    ///</returns>
    public int Read(byte[] data, int count)
    {
      // Returns fewer than count when less data is stored; never throws for lack of data.
      int ret = Math.Min(count, this.UsedSize);
      for (int i = 0; i < ret; i++)
      {
        data[i] = this.ReadUint8();
      }
      return ret;
    }

    ///<summary>
    ///	Write data array.
    ///</summary>
    ///<param name="data">
    ///	Data array. It can't be null.
    ///</param>
    ///<param name="count">
    ///	Elements of array.
    ///</param>
    ///<returns>
    ///	Elements written.
    ///</returns>
    public int Write(byte[] data, int count)
    {
      // Stops at the free space; bytes beyond the returned count are not stored.
      int ret = Math.Min(count, this.FreeSize);
      for (int i = 0; i < ret; i++)
      {
        this.WriteUint8(data[i]);
      }
      return ret;
    }

    ///<summary>
    ///	Reset internal state.
    ///</summary>
    public void Reset()
    {
      // Discards stored data without clearing the array contents.
      this.writePosition = 0;
      this.readPosition = 0;
    }
  }
}
