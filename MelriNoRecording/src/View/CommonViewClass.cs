/*
 * Holds chart settings shared by all channels: the visible record window, the XY-graphic switch
 * with its X channel, and the min/max display mode. The window starts as the whole recording, and
 * UpdateCurrentRecords recomputes it from the time view's current range. The other settings are
 * saved to XML, but the window is not.
 */
using System;
using System.ComponentModel;

using MelriNo.Io;
using MelriNo.Recording.Data;

namespace MelriNo.Recording.View {
  public class CommonViewClass: INotifyPropertyChanged {
    public readonly CommonMetaDataClass MetaData;

    #region Initialization
    public CommonViewClass(CommonMetaDataClass metaData, RecordingViewClass view) {
      this.MetaData = metaData;
      this.view = view;
      currentRecordCount = metaData.RecordCount;
      currentFirstRecord = 0;
    }

    /// <summary>
    /// Maps the lower time bound to an index with ToLower and the upper bound with ToUpper. The
    /// count is inclusive, so first 10 and last 19 give 10 records. The fields are set directly, so
    /// no PropertyChanged is raised.
    /// </summary>
    public void UpdateCurrentRecords() {
      Int32 firstIndex = view.Time.GetIndex(view.Time.CurrentRange.LowerValue, TimeViewClass.FitModeEnum.ToLower);
      Int32 lastIndex = view.Time.GetIndex(view.Time.CurrentRange.UpperValue, TimeViewClass.FitModeEnum.ToUpper);
      currentFirstRecord = firstIndex;
      currentRecordCount = lastIndex - firstIndex + 1;
    }
    #endregion

    #region PrivateMembers
    private RecordingViewClass view;
    /// <summary>
    /// Count and first index of the records inside the visible window; the constructor starts them
    /// at the full record count and 0.
    /// </summary>
    private int currentRecordCount;
    private int currentFirstRecord;
    private bool xyGraphic;
    private int xChannel;
    private MinMaxVisibleEnum minMaxValues;
    #endregion

    #region Datenelemente

    public event PropertyChangedEventHandler PropertyChanged;
    private void NotifyPropertyChanged(String info) {
      if(PropertyChanged != null) {
        PropertyChanged(this, new PropertyChangedEventArgs(info));
      }
    }

    public Int32 CurrentRecordCount {
      get {
        return this.currentRecordCount;
      }
      set {
        if(value != currentRecordCount) {
          currentRecordCount = value;
          NotifyPropertyChanged("CurrentRecordCount");
        }
      }
    }
    public Int32 CurrentFirstRecord {
      get {
        return this.currentFirstRecord;
      }
      set {
        if(value != currentFirstRecord) {
          currentFirstRecord = value;
          NotifyPropertyChanged("CurrentFirstRecord");
        }
      }
    }
    public bool XyGraphic {
      get {
        return this.xyGraphic;
      }
      set {
        if(value != xyGraphic) {
          xyGraphic = value;
          NotifyPropertyChanged("XyGraphic");
        }
      }
    }
    public Int32 XChannel {
      get {
        return this.xChannel;
      }
      set {
        if(value != xChannel) {
          xChannel = value;
          NotifyPropertyChanged("XChannel");
        }
      }
    }
    public MinMaxVisibleEnum MinMaxValues {
      get {
        return this.minMaxValues;
      }
      set {
        if(value != minMaxValues) {
          minMaxValues = value;
          // Listeners receive the property name MinMaxValues here.
          NotifyPropertyChanged("MinMaxValues");
        }
      }
    }
    #endregion

    public override String ToString() {
      return "CommonView";
    }

    #region serialization
    /// <summary>
    /// Daten in XML-Datei schreiben
    /// </summary>
    /// <param name="writer">XML-Schreibobjekt</param>
    public void WriteToXml(XmlWriterClass writer) {
      writer.WriteStartElement("Common");
      writer.WriteBoolean32Element("XyGraphic", xyGraphic);
      // XChannel is narrowed to Int16 before it is written as an Int32 element.
      writer.WriteInt32Element("XChannel", (Int16)xChannel);
      writer.WriteEnum32Element<MinMaxVisibleEnum>("MinMaxValues", minMaxValues);
      writer.WriteEndElement();
    }
    /// <summary>
    /// Daten aus XML-Datei lesen
    /// </summary>
    /// <param name="reader">XML-Lesenobjekt</param>
    public void ReadFromXml(XmlReaderClass reader) {
      // Reads in the order written, and the fields are assigned directly without raising
      // PropertyChanged.
      reader.ReadStartElement("Common");
      xyGraphic = reader.ReadBoolean32Element("XyGraphic");
      xChannel = reader.ReadInt32Element("XChannel");
      // A negative stored channel number is read back as channel 0.
      if(xChannel < 0) {
        xChannel = 0;
      }
      minMaxValues = reader.ReadEnum32Element<MinMaxVisibleEnum>("MinMaxValues");
      reader.ReadEndElement();
    }
    #endregion
  }
}
