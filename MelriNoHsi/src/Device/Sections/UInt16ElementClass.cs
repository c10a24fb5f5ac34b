using System;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  /// <summary>
  /// An unsigned 16-bit value scaled by Decimals, e.g. 1 decimal gives 0 to 6553.5; it takes two bytes in the
  /// buffer and may be shown in hex.
  /// </summary>
  public sealed class UInt16ElementClass : NumberElementClass
  {
    /// <returns>return value</returns>
    protected override Double GetMinValue()
    {
      return ConvertExtensions.ToDouble(UInt16.MinValue, this.Decimals);
    }


    /// <returns>return value</returns>
    protected override Double GetMaxValue()
    {
      return ConvertExtensions.ToDouble(UInt16.MaxValue, this.Decimals);
    }


    /// <returns>return value</returns>
    public override Int32 GetDataSize()
    {
      return sizeof(UInt16);
    }


    internal override void ReadDataFromBuffer(BufferReaderClass reader)
    {
      UInt16 value = reader.ReadUInt16();
      this.data = value.ToDouble(this.Decimals);
    }


    internal override void WriteDataToBuffer(BufferWriterClass writer)
    {
      UInt16 value = this.data.ToUInt16(this.Decimals, false);
      writer.WriteUInt16(value);
    }
  }
}
