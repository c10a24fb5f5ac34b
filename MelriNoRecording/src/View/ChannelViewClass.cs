/*
 * Presents one recorded channel to a chart: it keeps the channel's display settings, maps samples
 * into the normalized scale of the current value range and back, and formats them with the
 * channel's decimal count. Sample reads use the ChannelDataClass given to SetData, picking the
 * plain, minimum or maximum series, so SetData must be called before any value is read. Settings
 * are saved to XML either in full or reduced to the value range and min/max mode.
 */
using System;
using System.ComponentModel;

using MelriNo.Io;
using MelriNo.Recording.Data;

namespace MelriNo.Recording.View {
  public class ChannelViewClass: IValueSeries, ITextSeries, INotifyPropertyChanged {
    /// <summary>
    /// Each setter calls this only after the stored value has actually changed.
    /// </summary>
    private void NotifyPropertyChanged(String info) {
      if(PropertyChanged != null) {
        PropertyChanged(this, new PropertyChangedEventArgs(info));
      }
    }

    #region Initialization
    public readonly ChannelMetaDataClass MetaData;
    public readonly Int32 ChannelNumber;
    /// <summary>
    /// Fixed-point format built once in the constructor from MetaData.Decimals and shared by value
    /// and delta formatting.
    /// </summary>
    private String formatString;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Starts visible, with the metadata's measuring range, the default colour for the channel
    /// number, and only the left scale shown; min/max display starts at the enum's default value.
    /// </summary>
    public ChannelViewClass(Int32 channelNumber, ChannelMetaDataClass metaData) {
      this.MetaData = metaData;
      this.ChannelNumber = channelNumber;
      isVisible = true;
      currentRange = MetaData.MeasuringRange;
      // With Decimals of 2 the format is F2, so 3.14159 is shown as 3.14.
      formatString = "F" + MetaData.Decimals.ToString();
      color = RecordingUtilities.GetDefaultChannelColor(channelNumber);
      showLeftScale = true;
      showRightScale = false;
    }
    #endregion

    #region TimeFilterData
    private ChannelDataClass data;

    public void SetData(ChannelDataClass data) {
      this.data = data;
    }
    #endregion

    #region Datenelemente
    private Boolean isVisible;
    public Boolean IsVisible {
      get {
        return isVisible;
      }
      set {
        if(value != isVisible) {
          isVisible = value;
          NotifyPropertyChanged("IsVisible");
        }
      }
    }

    private uint color;
    public uint Color {
      get {
        return color;
      }
      set {
        if(value != color) {
          color = value;
          NotifyPropertyChanged("Color");
        }
      }
    }

    private RangeStruct currentRange;
    public RangeStruct CurrentRange {
      get {
        return currentRange;
      }
      set {
        if(value != currentRange) {
          // A span below 0.000001, zero included, is widened upward from LowerValue, so a range
          // from 5 to 5 becomes 5 to 5.000001. The comparison with the old range runs before this,
          // so the stored range can differ from the assigned one.
          if(value.Span < 0.000001f) {
            value = new RangeStruct(value.LowerValue, value.LowerValue + 0.000001f);
          }
          currentRange = value;
          currentRange.LimitToMinSpan(0.000001);
          NotifyPropertyChanged("CurrentRange");
        }
      }
    }

    private MinMaxVisibleEnum minMaxValues;
    public MinMaxVisibleEnum MinMaxValues {
      get {
        return minMaxValues;
      }
      set {
        if(value != minMaxValues) {
          // Any mode other than None is refused with InvalidOperationException when the recording
          // has no min/max data; None can always be set.
          if((value != MinMaxVisibleEnum.None) && (!MetaData.Parent.Common.HasMinMaxValues)) {
            throw new InvalidOperationException("MinMaxValues not exists");
          }
          minMaxValues = value;
          NotifyPropertyChanged("MinMaxValues");
        }
      }
    }

    private Boolean showLeftScale;
    public Boolean ShowLeftScale {
      get {
        return showLeftScale;
      }
      set {
        if(value != showLeftScale) {
          showLeftScale = value;
          NotifyPropertyChanged("ShowLeftScale");
        }
      }
    }
    private Boolean showRightScale;
    public Boolean ShowRightScale {
      get {
        return showRightScale;
      }
      set {
        if(value != showRightScale) {
          showRightScale = value;
          NotifyPropertyChanged("ShowRightScale");
        }
      }
    }
    #endregion

    /// <summary>
    /// A minMaxSelection of 1 takes the range of the minimum series, 2 that of the maximum series,
    /// and any other value that of the plain values.
    /// </summary>
    public RangeStruct GetActualRange(Int32 index, Int32 count, Int32 minMaxSelection) {
      if(minMaxSelection == 1) {
        return data.MinValues.GetActualRange(index, count);
      } else if(minMaxSelection == 2) {
        return data.MaxValues.GetActualRange(index, count);
      } else {
        return data.Values.GetActualRange(index, count);
      }
    }

    public Double NormalizeValue(Double value) {
      return currentRange.NormalizeValue(value);
    }
    public Double NormalizeDelta(Double delta) {
      return currentRange.NormalizeDelta(delta);
    }

    /// <summary>
    /// Takes a normalized value back into measured units of the current range; the
    /// NormalizedToString methods rely on this before formatting.
    /// </summary>
    public Double CustomizeValue(Double normalizedValue) {
      return currentRange.CustomizeValue(normalizedValue);
    }
    public Double CustomizeDelta(Double normalizedDelta) {
      return currentRange.CustomizeDelta(normalizedDelta);
    }

    public String ValueToString(double value) {
      return value.ToString(formatString);
    }
    public String DeltaToString(double delta) {
      return delta.ToString(formatString);
    }
    public String NormalizedValueToString(Double normalizedValue) {
      String result = ValueToString(CustomizeValue(normalizedValue));
      return result;
    }
    public String NormalizedDeltaToString(Double normalizedDelta) {
      String result = DeltaToString(CustomizeDelta(normalizedDelta));
      return result;
    }

    public double GetValue(int index) {
      return data.Values.GetValue(index);
    }
    /// <summary>
    /// Interpolates linearly between the two samples around a fractional index: index 3.25 with
    /// samples 10 and 14 gives 10 + (14 - 10) * 0.25 = 11.
    /// </summary>
    public double GetInterpolatedValue(float index) {
      Double result = 0.0;
      // The cast truncates toward zero, so for non-negative indexes the fraction d lies between 0
      // and 1.
      Int32 intIndex = (Int32)index;
      Single d = index - intIndex;
      result = data.Values.GetValue(intIndex);
      // On the last record there is no following sample, so that sample is returned without
      // blending.
      if(intIndex < MetaData.Parent.Common.RecordCount - 1) {
        result += ((data.Values.GetValue(intIndex + 1) - result) * d);
      }
      return result;
    }
    public double GetMinValue(int index) {
      return data.MinValues.GetValue(index);
    }
    public double GetMaxValue(int index) {
      return data.MaxValues.GetValue(index);
    }
    public String GetText(Int32 index) {
      return ValueToString(GetValue(index));
    }
    public String GetMinText(Int32 index) {
      return ValueToString(GetMinValue(index));
    }
    public String GetMaxText(Int32 index) {
      return ValueToString(GetMaxValue(index));
    }

    public Double GetNormalizedValue(Int32 index) {
      return currentRange.NormalizeValue(GetValue(index));
    }
    public Double GetNormalizedInterpolatedValue(Single index) {
      return currentRange.NormalizeValue(GetInterpolatedValue(index));
    }
    public Double GetNormalizedMinValue(Int32 index) {
      return currentRange.NormalizeValue(GetMinValue(index));
    }
    public Double GetNormalizedMaxValue(Int32 index) {
      return currentRange.NormalizeValue(GetMaxValue(index));
    }
    public Double[] GetNormalizedValues(Int32 index, Int32 count) {
      Double[] result = data.Values.GetNormalizedValues(index, count, currentRange);
      return result;
    }
    public Double[] GetNormalizedMinValues(Int32 index, Int32 count) {
      Double[] result = data.MinValues.GetNormalizedValues(index, count, currentRange);
      return result;
    }
    public Double[] GetNormalizedMaxValues(Int32 index, Int32 count) {
      Double[] result = data.MaxValues.GetNormalizedValues(index, count, currentRange);
      return result;
    }

    public override String ToString() {
      return "ChannelView";
    }

    #region serialization
    /// <summary>
    /// Element order is fixed and must match ReadFromXml; with complete false only CurrentRange,
    /// MinMaxValues and Gap are written.
    /// </summary>
    public void WriteToXml(XmlWriterClass writer, bool complete) {
      writer.WriteStartElement("Channel");
      writer.WriteRangeElement("CurrentRange", currentRange);
      if(complete) {
        writer.WriteBoolean32Element("Visible", isVisible);
        writer.WriteColorElement("Color", color);
      }
      writer.WriteEnum32Element<MinMaxVisibleEnum>("MinMaxValues", minMaxValues);
      if(complete) {
        writer.WriteBoolean32Element("LeftScale", showLeftScale);
        writer.WriteBoolean32Element("RightScale", showRightScale);
      }
      // Gap is always written as 0, and its value is discarded when read.
      writer.WriteInt32Element("Gap", 0);
      writer.WriteEndElement();
    }
    public void WriteToXml(XmlWriterClass writer) {
      WriteToXml(writer, true);
    }
    /// <summary>
    /// Reads in the same fixed order, so complete must equal the flag used when writing. Fields are
    /// assigned directly: no PropertyChanged is raised, and neither the minimum span nor the
    /// min/max availability check is applied.
    /// </summary>
    public void ReadFromXml(XmlReaderClass reader, bool complete, bool ignoreColor) {
      reader.ReadStartElement("Channel");
      currentRange = reader.ReadRangeElement("CurrentRange");
      if(complete) {
        isVisible = reader.ReadBoolean32Element("Visible");
        if(ignoreColor) {
          // The colour element is still read to move past it, but its value is dropped so the
          // current colour stays.
          reader.ReadColorElement("Color");
        } else {
          color = reader.ReadColorElement("Color");
        }
      }
      minMaxValues = reader.ReadEnum32Element<MinMaxVisibleEnum>("MinMaxValues");
      if(complete) {
        showLeftScale = reader.ReadBoolean32Element("LeftScale");
        showRightScale = reader.ReadBoolean32Element("RightScale");
      }
      reader.ReadInt32Element("Gap");
      reader.ReadEndElement();
    }
    public void ReadFromXml(XmlReaderClass reader) {
      ReadFromXml(reader, true, false);
    }
    #endregion

    #region ITextSeries Member
    public String Caption {
      get {
        return MetaData.Caption;
      }
    }
    public String Unit {
      get {
        return MetaData.Unit;
      }
    }
    public String CaptionAndUnit {
      get {
        return StringUtilities.CaptionAndUnit(MetaData.Caption, MetaData.Unit);
      }
    }
    #endregion
  }
}
