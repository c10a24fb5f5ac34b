/*
 * Numeric element stored as a signed 32-bit integer, 4 bytes, in the section buffer. The value is
 * held as a double scaled by Decimals: reading converts the raw integer with Decimals and writing
 * converts back. The limits are Int32.MinValue and Int32.MaxValue, converted the same way.
 */
using System;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  public sealed class Int32ElementClass : NumberElementClass
  {
    /// <returns>return value</returns>
    protected override Double GetMinValue()
    {
      return ConvertExtensions.ToDouble(Int32.MinValue, this.Decimals);
    }


    /// <returns>return value</returns>
    protected override Double GetMaxValue()
    {
      return ConvertExtensions.ToDouble(Int32.MaxValue, this.Decimals);
    }


    /// <returns>return value</returns>
    public override Int32 GetDataSize()
    {
      return sizeof(Int32);
    }


    internal override void ReadDataFromBuffer(BufferReaderClass reader)
    {
      Int32 value = reader.ReadInt32();
      this.data = value.ToDouble(this.Decimals);
    }


    internal override void WriteDataToBuffer(BufferWriterClass writer)
    {
      Int32 value = this.data.ToInt32(this.Decimals, false);
      writer.WriteInt32(value);
    }
  }
}
