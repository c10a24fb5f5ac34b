using System;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  /// <summary>
  /// An unsigned byte scaled by Decimals, e.g. 1 decimal gives 0 to 25.5; it takes one byte in the
  /// buffer and may be shown in hex.
  /// </summary>
  public sealed class UInt8ElementClass : NumberElementClass
  {
    /// <returns>return value</returns>
    protected override Double GetMinValue()
    {
      return ConvertExtensions.ToDouble(Byte.MinValue, this.Decimals);
    }


    /// <returns>return value</returns>
    protected override Double GetMaxValue()
    {
      return ConvertExtensions.ToDouble(Byte.MaxValue, this.Decimals);
    }


    /// <returns>return value</returns>
    public override Int32 GetDataSize()
    {
      return sizeof(Byte);
    }


    internal override void ReadDataFromBuffer(BufferReaderClass reader)
    {
      Byte value = reader.ReadByte();
      this.data = value.ToDouble(this.Decimals);
    }


    internal override void WriteDataToBuffer(BufferWriterClass writer)
    {
      Byte value = this.data.ToByte(this.Decimals, false);
      writer.WriteByte(value);
    }
  }
}
