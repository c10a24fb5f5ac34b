/*
 * Base for elements that carry no value. Validation always succeeds, the data size is zero,
 * reading and writing the buffer do nothing, and the data text is empty, so such elements add no
 * bytes to a section's data.
 */
using System;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  public abstract class NoDataElementClass : ElementClass
  {
    /// <param name="data">input value</param>
    /// <returns>return value</returns>
    public override ResultClass ValidateData(String data)
    {
      return true;
    }


    /// <returns>return value</returns>
    public override Int32 GetDataSize()
    {
      return 0;
    }


    internal override void ReadDataFromBuffer(BufferReaderClass reader)
    {
    }


    internal override void WriteDataToBuffer(BufferWriterClass writer)
    {
    }


    /// <returns>return value</returns>
    protected override string GetData()
    {
      return "";
    }


    /// <param name="value">input value</param>
    protected override void SetData(string value)
    {
    }


    /// <returns>return value</returns>
    public override String ToString()
    {
      // Shown as the id followed by a no-data marker.
      return Id + ": no data";
    }

  }
}
