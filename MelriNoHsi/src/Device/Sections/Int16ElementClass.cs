/*
 * Numeric element stored as a signed 16-bit integer, 2 bytes, in the section buffer. The value is
 * held as a double scaled by Decimals: reading converts the raw integer with Decimals and writing
 * converts back. The limits are Int16.MinValue and Int16.MaxValue, converted the same way.
 */
using System;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  public sealed class Int16ElementClass : NumberElementClass
  {
    /// <returns>return value</returns>
    protected override Double GetMinValue()
    {
      return ConvertExtensions.ToDouble(Int16.MinValue, this.Decimals);
    }


    /// <returns>return value</returns>
    protected override Double GetMaxValue()
    {
      return ConvertExtensions.ToDouble(Int16.MaxValue, this.Decimals);
    }


    /// <returns>return value</returns>
    public override Int32 GetDataSize()
    {
      return sizeof(Int16);
    }


    internal override void ReadDataFromBuffer(BufferReaderClass reader)
    {
      Int16 value = reader.ReadInt16();
      this.data = value.ToDouble(this.Decimals);
    }


    internal override void WriteDataToBuffer(BufferWriterClass writer)
    {
      Int16 value = this.data.ToInt16(this.Decimals, false);
      writer.WriteInt16(value);
    }
  }
}
