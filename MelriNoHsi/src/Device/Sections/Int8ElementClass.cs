/*
 * Numeric element stored as a signed 8-bit integer, 1 byte, in the section buffer. The value is
 * held as a double scaled by Decimals: reading converts the raw integer with Decimals and writing
 * converts back. The limits are SByte.MinValue and SByte.MaxValue, converted the same way.
 */
using System;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  public sealed class Int8ElementClass : NumberElementClass
  {
    /// <returns>return value</returns>
    protected override Double GetMinValue()
    {
      return ConvertExtensions.ToDouble(SByte.MinValue, this.Decimals);
    }


    /// <returns>return value</returns>
    protected override Double GetMaxValue()
    {
      return ConvertExtensions.ToDouble(SByte.MaxValue, this.Decimals);
    }


    /// <returns>return value</returns>
    public override Int32 GetDataSize()
    {
      return sizeof(SByte);
    }


    internal override void ReadDataFromBuffer(BufferReaderClass reader)
    {
      SByte value = reader.ReadSByte();
      this.data = value.ToDouble(this.Decimals);
    }


    internal override void WriteDataToBuffer(BufferWriterClass writer)
    {
      SByte value = this.data.ToSByte(this.Decimals, false);
      writer.WriteSByte(value);
    }
  }
}
