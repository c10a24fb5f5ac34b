/*
 * Holds one int state word per record, or a zero-length array when the recording has no state.
 * Every XML method does nothing for length zero, so absent state leaves no State element in the
 * file. Reading expects the same length the array was built with.
 */
using System;
using MelriNo.Io;
namespace MelriNo.Recording.Data {
  public class StateDataClass {
    protected int[] data;

    public StateDataClass(int count) {
      this.data = new int[count];

    }

    public int Count {
      get { return this.data.Length; }
    }

    #region デバイス状態保存用

    public virtual void WriteToXml(XmlWriterClass writer) {

      if (this.data.Length > 0) {

        writer.WriteStartElement("State");
        writer.WriteInt32ArrayElement("States", this.data);
        writer.WriteEndElement();
      }
    }
    public virtual void ExtractToXml(XmlWriterClass writer, int startIndex, int recordCount) {
      if (this.data.Length > 0) {

        writer.WriteStartElement("State");

        int[] extractedData = new int[recordCount];
        // Array.Copy throws if startIndex plus recordCount runs past the end of the array.
        Array.Copy(this.data, startIndex, extractedData, 0, recordCount);
        writer.WriteInt32ArrayElement("States", extractedData);
        writer.WriteEndElement();
      }
    }
    public void ReadFromXml(XmlReaderClass reader) {
      if (this.data.Length > 0) {
        reader.ReadStartElement("State");

        // Reads into the existing array, so its length comes from the constructor count.
        reader.ReadInt32ArrayElement("States", this.data);
        reader.ReadEndElement();
      }
    }

    public int GetStateValue(int index) {
      return data[index];
    }

    public bool GetBreakedState(int index) {
      // Tests bit 15 through mask 0x8000. For example, 0x8001 gives true and 0x7FFF gives false.
      return (data[index] & 0x8000) != 0;
    }

    #endregion

  }


}
