using System;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  /// <summary>
  /// An unsigned 32-bit value scaled by Decimals, e.g. 1 decimal gives 0 to 429496729.5; it takes four bytes in the
  /// buffer and may be shown in hex.
  /// </summary>
  public sealed class UInt32ElementClass : NumberElementClass
  {
    /// <returns>return value</returns>
    protected override Double GetMinValue()
    {
      return ConvertExtensions.ToDouble(UInt32.MinValue, this.Decimals);
    }


    /// <returns>return value</returns>
    protected override Double GetMaxValue()
    {
      return ConvertExtensions.ToDouble(UInt32.MaxValue, this.Decimals);
    }


    /// <returns>return value</returns>
    public override Int32 GetDataSize()
    {
      return sizeof(UInt32);
    }


    internal override void ReadDataFromBuffer(BufferReaderClass reader)
    {
      UInt32 value = reader.ReadUInt32();
      this.data = value.ToDouble(this.Decimals);
    }


    internal override void WriteDataToBuffer(BufferWriterClass writer)
    {
      UInt32 value = this.data.ToUInt32(this.Decimals, false);
      writer.WriteUInt32(value);
    }
  }
}
