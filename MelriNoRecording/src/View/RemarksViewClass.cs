/*
 * Keeps, for each remark of the recording, whether a chart shows it as text or as a marker, packed
 * into one 32-bit mask that is saved to XML as a single number. When a remark is deleted, the
 * later bits shift down so each remaining remark keeps its mode.
 */
using System;
using System.ComponentModel;

using MelriNo.Io;

namespace MelriNo.Recording.View {
  public class RemarksViewClass: INotifyPropertyChanged {
    #region member
    private RecordingViewClass recordingView;
    /// <summary>
    /// Bit n set means remark n is shown as text; a cleared bit means marker.
    /// </summary>
    private uint display;
    #endregion

    public RemarksViewClass(RecordingViewClass view) {
      this.recordingView = view;
      view.Recording.Remarks.RemarkDeleted += new RemarkDeletedEventHandler(RemarkDeleted);
    }

    /// <summary>
    /// The arithmetic treats Count as the number left after deletion: with 4 remaining and index 1
    /// deleted, the 3 bits from position 2 move down to position 1.
    /// </summary>
    public void RemarkDeleted(Int32 index) {
      if(index < recordingView.Recording.Remarks.Count) {
        Int32 bitCount = recordingView.Recording.Remarks.Count - index;
        UInt32 shiftValue = BitCoding.Get(display, index + 1, bitCount);
        display = BitCoding.Set(display, index, bitCount, shiftValue);
      }
      // Clears the bit just past the last remaining remark so that a later remark at that index
      // starts as a marker; no PropertyChanged is raised here.
      display = BitCoding.Set(display, recordingView.Recording.Remarks.Count, false);
    }

    #region INotifyPropertyChanged Member
    public event PropertyChangedEventHandler PropertyChanged;

    private void NotifyPropertyChanged(String info) {
      if(PropertyChanged != null) {
        PropertyChanged(this, new PropertyChangedEventArgs(info));
      }
    }
    #endregion

    #region other
    public RemarkDisplayEnum GetDisplay(Int32 index) {
      if(BitCoding.Get(display, index)) {
        return RemarkDisplayEnum.Text;
      } else {
        return RemarkDisplayEnum.Marker;
      }
    }
    public void SetDisplay(Int32 index, RemarkDisplayEnum value) {
      if(value != GetDisplay(index)) {
        Boolean bitValue = false;
        if(value == RemarkDisplayEnum.Text) {
          bitValue = true;
        }
        display = BitCoding.Set(display, index, bitValue);
        NotifyPropertyChanged("Display");
      }
    }
    #endregion

    #region serialization
    /// <summary>
    /// Daten in XMl-Datei schreiben
    /// </summary>
    /// <param name="writer">XML-Schreibobjekt</param>
    public void WriteToXml(XmlWriterClass writer) {
      writer.WriteStartElement("Remarks");
      writer.WriteUInt32Element("Display", display);
      writer.WriteEndElement();
    }
    /// <summary>
    /// Daten aus XML-Datei lesen
    /// </summary>
    /// <param name="reader">XML-Lesenobjekt</param>
    public void ReadFromXml(XmlReaderClass reader) {
      reader.ReadStartElement("Remarks");
      display = reader.ReadUInt32Element("Display");
      reader.ReadEndElement();
    }
    #endregion
  }
}
