/*
 * Presents a recording view as a table with one row per record and a column list built from the
 * time, the optional state, and each channel's value, minimum and maximum series. The constructor
 * and SetRecordingView store the view and build the column list: UpdateFull counts all records of
 * the recording, while UpdateCurrent counts only the view's current section. The parallel arrays
 * columnKinds and channelNumbers then map each column index to its series kind and channel, and
 * every cell, caption, unit and width lookup dispatches on them. When a cell is read, its row is
 * offset by the view's CurrentFirstRecord.
 */
#region Used namespaces

using System;
using MelriNo.Recording.Data;
using MelriNo.Recording.View;
using MelriNo.Graphic;

#endregion

namespace MelriNo.Recording.Presentation {
  public class TableClass : ITable {
    /// <value>
    /// Gets the metaData property.
    /// </value>
    private RecordingMetaDataClass metaData;
    public RecordingMetaDataClass MetaData {
      get {
        return metaData;
      }
    }

    /// <value>
    /// Gets the recordingView property.
    /// </value>
    private RecordingViewClass recordingView;
    public RecordingViewClass RecordingView {
      get {
        return recordingView;
      }
    }


    #region Private Fields

    /// <summary>
    /// Parallel arrays indexed by column. The first holds the kind of series shown; the second
    /// holds the channel number for channel columns, and 0 for time and state. Only the first
    /// ColumnCount entries are valid.
    /// </summary>
    private SeriesKindEnum[] columnKinds;
    private int[] channelNumbers;

    #endregion

    /// <summary>
    /// The column list reflects channel visibility at construction time. A later change in
    /// visibility only shows up after SetRecordingView or an Update call.
    /// </summary>
    public TableClass(
      View.RecordingViewClass recordingView,
      bool isOnline) {
      this.recordingView = recordingView;
      metaData = RecordingView.MetaData;

      if (isOnline) {
        this.UpdateFull();
      }
      else {
        this.UpdateCurrent();
      }
    }

    /// <summary>
    /// Set the RecordingView to a new value
    /// and update the contents if necessary.
    /// </summary>
    public void SetRecordingView(
      View.RecordingViewClass recordingView,
      bool isOnline) {
      this.recordingView = recordingView;
      metaData = RecordingView.MetaData;

      if (isOnline) {
        this.UpdateFull();
      }
      else {
        this.UpdateCurrent();
      }
    }

    #region ITable Mitglieder

    public SortModeEnum SortMode {
      get;
      set;
    }

    public int RowCount {
      get;
      private set;
    }

    public int ColumnCount {
      get;
      private set;
    }

    public int LinesPerRow {
      get { return 1; }
    }

    /// <summary>
    /// Update the dataset
    /// </summary>
    public void UpdateCurrent() {

      // With no current data section, the method returns before it touches RowCount, ColumnCount
      // or the column arrays. They keep their earlier contents, or stay null on first use.
      if (RecordingView.Common.CurrentFirstRecord < 0) {
        // Fehler in Template-Datei. es ist kein Datenbereich definiert
        return;
      }

      // The arrays are sized for the worst case: time, state, and three columns per channel.
      // Example: 2 visible channels with state and min/max values give Time, State, V0, Min0,
      // Max0, V1, Min1, Max1, which is 8 = 3 * 2 + 2.
      int maxColumnCount = 3 * MetaData.Common.ChannelCount + 2;      // 3 mal wegen Min/Max
      columnKinds = new SeriesKindEnum[maxColumnCount];
      channelNumbers = new int[maxColumnCount];

      RowCount = RecordingView.Common.CurrentRecordCount;

      columnKinds[0] = SeriesKindEnum.Time;
      channelNumbers[0] = 0;
      ColumnCount = 1;
      if (RecordingView.MetaData.State.Exists) {
        columnKinds[ColumnCount] = SeriesKindEnum.State;
        channelNumbers[ColumnCount] = 0;
        ColumnCount++;
      }

      for (int channelNumber = 0; channelNumber < MetaData.Common.ChannelCount; channelNumber++) {
        ChannelViewClass channel = RecordingView.GetChannel(channelNumber);
        if (channel.IsVisible) {
          columnKinds[ColumnCount] = SeriesKindEnum.Value;
          channelNumbers[ColumnCount] = channelNumber;
          ColumnCount++;
        }
        // When the recording has min/max values, minimum and maximum columns are added for every
        // channel, whether or not the channel itself is visible.
        if (MetaData.Common.HasMinMaxValues) {
          columnKinds[ColumnCount] = SeriesKindEnum.Minimum;
          channelNumbers[ColumnCount] = channelNumber;
          ColumnCount++;
          columnKinds[ColumnCount] = SeriesKindEnum.Maximum;
          channelNumbers[ColumnCount] = channelNumber;
          ColumnCount++;
        }
      }

    }  // Update

    /// <summary>
    /// Builds the same columns as UpdateCurrent, but counts rows over all records of the recording
    /// and does not check the current section.
    /// </summary>
    public void UpdateFull() {

      int maxColumnCount = 3 * MetaData.Common.ChannelCount + 2;      // 3 mal wegen Min/Max
      columnKinds = new SeriesKindEnum[maxColumnCount];
      channelNumbers = new int[maxColumnCount];

      RowCount = MetaData.Common.RecordCount;

      columnKinds[0] = SeriesKindEnum.Time;
      channelNumbers[0] = 0;
      ColumnCount = 1;
      if (RecordingView.MetaData.State.Exists) {
        columnKinds[ColumnCount] = SeriesKindEnum.State;
        channelNumbers[ColumnCount] = 0;
        ColumnCount++;
      }

      for (int channelNumber = 0; channelNumber < MetaData.Common.ChannelCount; channelNumber++) {
        ChannelViewClass channel = RecordingView.GetChannel(channelNumber);
        if (channel.IsVisible) {
          columnKinds[ColumnCount] = SeriesKindEnum.Value;
          channelNumbers[ColumnCount] = channelNumber;
          ColumnCount++;
        }
        if (MetaData.Common.HasMinMaxValues) {
          columnKinds[ColumnCount] = SeriesKindEnum.Minimum;
          channelNumbers[ColumnCount] = channelNumber;
          ColumnCount++;
          columnKinds[ColumnCount] = SeriesKindEnum.Maximum;
          channelNumbers[ColumnCount] = channelNumber;
          ColumnCount++;
        }
      }

    }  // Update

    /// <summary>
    /// Row numbers are relative to the view's CurrentFirstRecord, so row 0 with CurrentFirstRecord
    /// 100 reads record 100. A column index outside the arrays throws at the array access.
    /// </summary>
    public string GetCellAsText(int rowNumber, int columnNumber) {
      int recordNumber = rowNumber + RecordingView.Common.CurrentFirstRecord;
      int channelNumber = channelNumbers[columnNumber];
      string result = "";

      switch (columnKinds[columnNumber]) {
        case SeriesKindEnum.Time:
          result = RecordingView.Time.GetTableText(recordNumber, RecordingView.Time.Automatic);
          break;
        case SeriesKindEnum.State:
          result = RecordingView.State.GetText(recordNumber);
          break;
        case SeriesKindEnum.Value:
          result = RecordingView.GetChannel(channelNumber).GetText(recordNumber);
          break;
        case SeriesKindEnum.Minimum:
          result = RecordingView.GetChannel(channelNumber).GetMinText(recordNumber);
          break;
        case SeriesKindEnum.Maximum:
          result = RecordingView.GetChannel(channelNumber).GetMaxText(recordNumber);
          break;
      }

      return result;
    }

    /// <summary>
    /// State columns have no numeric value and return 0, as does any kind that matches no case.
    /// </summary>
    public double GetCellAsValue(int rowNumber, int columnNumber) {
      int recordNumber = rowNumber + RecordingView.Common.CurrentFirstRecord;
      int channelNumber = channelNumbers[columnNumber];
      double result = 0;

      switch (columnKinds[columnNumber]) {
        case SeriesKindEnum.Time:
          result = RecordingView.Time.GetValue(recordNumber);
          break;
        case SeriesKindEnum.State:
          break;
        case SeriesKindEnum.Value:
          result = RecordingView.GetChannel(channelNumber).GetValue(recordNumber);
          break;
        case SeriesKindEnum.Minimum:
          result = RecordingView.GetChannel(channelNumber).GetMinValue(recordNumber);
          break;
        case SeriesKindEnum.Maximum:
          result = RecordingView.GetChannel(channelNumber).GetMaxValue(recordNumber);
          break;
      }

      return result;
    }

    /// <summary>
    /// Minimum and maximum columns reuse the channel caption, followed by "-" and the text from
    /// Texts.Min or Texts.Max.
    /// </summary>
    public string GetCaption(int column) {
      int channelNumber = channelNumbers[column];
      string result = "";

      switch (columnKinds[column]) {
        case SeriesKindEnum.Time:
          result = RecordingView.Time.Caption;
          break;
        case SeriesKindEnum.State:
          result = RecordingView.State.Caption;
          break;
        case SeriesKindEnum.Value:
          result = RecordingView.GetChannel(channelNumber).Caption;
          break;
        case SeriesKindEnum.Minimum:
          result = RecordingView.GetChannel(channelNumber).Caption + "-" + Texts.Min;
          break;
        case SeriesKindEnum.Maximum:
          result = RecordingView.GetChannel(channelNumber).Caption + "-" + Texts.Max;
          break;
      }

      return result;
    }

    /// <summary>
    /// State has no unit, so its caption stands alone. Minimum and maximum columns append the
    /// channel unit after a space.
    /// </summary>
    public string GetCaptionAndUnit(int columnNumber) {
      int channelNumber = channelNumbers[columnNumber];
      string result = "";

      switch (columnKinds[columnNumber]) {
        case SeriesKindEnum.Time:
          result = RecordingView.Time.CaptionAndUnit;
          break;
        case SeriesKindEnum.State:
          result = RecordingView.State.Caption;
          break;
        case SeriesKindEnum.Value:
          result = RecordingView.GetChannel(channelNumber).CaptionAndUnit;
          break;
        case SeriesKindEnum.Minimum:
          result = RecordingView.GetChannel(channelNumber).Caption + "-" + Texts.Min + " " + RecordingView.GetChannel(channelNumber).Unit;
          break;
        case SeriesKindEnum.Maximum:
          result = RecordingView.GetChannel(channelNumber).Caption + "-" + Texts.Max + " " + RecordingView.GetChannel(channelNumber).Unit;
          break;

      }

      return result;
    }

    /// <summary>
    /// Time and state columns have no unit; every channel column uses its channel's unit.
    /// </summary>
    public string GetUnit(int columnNumber) {
      int channelNumber = channelNumbers[columnNumber];
      string result = "";

      switch (columnKinds[columnNumber]) {
        case SeriesKindEnum.Time:
          result = "";
          break;
        case SeriesKindEnum.State:
          result = "";
          break;
        case SeriesKindEnum.Value:
          result = RecordingView.GetChannel(channelNumber).Unit;
          break;
        case SeriesKindEnum.Minimum:
          result = RecordingView.GetChannel(channelNumber).Unit;
          break;
        case SeriesKindEnum.Maximum:
          result = RecordingView.GetChannel(channelNumber).Unit;
          break;
      }

      return result;
    }

    public override string ToString() {
      return "TableView";
    }


    #endregion

    #region ITable Members


    public string GetCell(int row, int column) {
      return GetCellAsText(row, column);
    }

    /// <summary>
    /// Throws for any column at or past ColumnCount. Every other index is aligned bottom right.
    /// </summary>
    public MelriNo.Graphic.AlignmentEnum GetColumnAlignment(int column) {
      if (!(column < ColumnCount))
        throw new IndexOutOfRangeException("column out of range");
      if (column > 0)
        return AlignmentEnum.BottomRight;
      else
        return AlignmentEnum.BottomRight;
    }

    /// <summary>
    /// Returns the widest of the time caption and the table texts for record 0 and record RowCount
    /// - 1, truncated to int. Only those two rows are measured.
    /// </summary>
    private int GetTimeColumnWidth(MelriNo.Graphic.CanvasClass canvas) {
      float width = canvas.GetTextWidth(RecordingView.Time.CaptionAndUnit);
      if (RowCount > 0) {
        width = Math.Max(width, canvas.GetTextWidth(RecordingView.Time.GetTableText(0, RecordingView.Time.Automatic)));
        if (RowCount > 1) {
          width = Math.Max(width, canvas.GetTextWidth(RecordingView.Time.GetTableText(RowCount - 1, RecordingView.Time.Automatic)));
        }
      }
      return (int)width;
    }

    /// <summary>
    /// For the status key of Hmg4kTriggerDefinitions, measures the state text for each index below
    /// its Count. For any other key, measures the code 0xFFFF formatted with the state key. The
    /// caption width is the lower bound in both cases.
    /// </summary>
    private int GetStateColumnWidth(MelriNo.Graphic.CanvasClass canvas) {
      float width = canvas.GetTextWidth(RecordingView.State.Caption);
      if (RecordingView.State.MetaData.Key == Hmg4kTriggerDefinitions.StatusKey) {
        for (int bit = 0; bit < Hmg4kTriggerDefinitions.Count; bit++) {
          width = Math.Max(width, canvas.GetTextWidth(RecordingView.State.GetText(bit)));
        }
      }
      else {
        int code = 0xFFFF;
        width = Math.Max(width, canvas.GetTextWidth(code.FormatStateCode(metaData.State.Key)));
      }
      return (int)width;
    }

    /// <summary>
    /// Measures the header this column shows (the min, max or plain caption with unit) and the
    /// formatted lower and upper measuring range bounds, then returns the widest.
    /// </summary>
    private int GetValueColumnWidth(int channel, bool min, bool max, MelriNo.Graphic.CanvasClass canvas) {
      float width = 0;
      ChannelMetaDataClass channelMetaData = RecordingView.MetaData.GetChannel(channel);
      if (min) {
        width = canvas.GetTextWidth(RecordingView.GetChannel(channel).Caption + "-" + Texts.Min + " " + RecordingView.GetChannel(channel).Unit);
      }
      else if (max) {
        width = canvas.GetTextWidth(RecordingView.GetChannel(channel).Caption + "-" + Texts.Max + " " + RecordingView.GetChannel(channel).Unit);
      }
      else {
        width = canvas.GetTextWidth(RecordingView.GetChannel(channel).CaptionAndUnit);
      }
      width = Math.Max(width, canvas.GetTextWidth(channelMetaData.MeasuringRange.LowerValue.Format(RecordingView.GetChannel(channel).MetaData.Decimals)));
      width = Math.Max(width, canvas.GetTextWidth(channelMetaData.MeasuringRange.UpperValue.Format(RecordingView.GetChannel(channel).MetaData.Decimals)));
      return (int)width;
    }

    /// <summary>
    /// Column 0 is always time, and column 1 is state when the recording's state exists. Within the
    /// built column list, the width follows columnKinds. Outside it, or before any update, the
    /// channel is derived by assuming time, optional state, then value, minimum and maximum per
    /// channel. Example with state: column 5 becomes 3, which gives channel 1 and, since 3 % 3 is
    /// 0, its value column.
    /// </summary>
    public int GetColumnWidth(int column, MelriNo.Graphic.CanvasClass canvas) {
      if (column == 0) {
        return GetTimeColumnWidth(canvas);
      }
      else if (column == 1 && RecordingView.Recording.MetaData.State.Exists) {
        return GetStateColumnWidth(canvas);
      }
      else if (columnKinds != null && column < ColumnCount) {
        return GetValueColumnWidth(channelNumbers[column], (columnKinds[column] == SeriesKindEnum.Minimum), (columnKinds[column] == SeriesKindEnum.Maximum), canvas);
      }
      else {
        column--;
        if (RecordingView.Recording.MetaData.State.Exists) {
          column--;
        }
        return GetValueColumnWidth(column / 3, (column % 3 == 1), (column % 3 == 2), canvas);
      }
    }

    /// <summary>
    /// Always returns false: no cell is highlighted.
    /// </summary>
    public bool IsCellHighlighted(int row, int column) {
      return false;
    }

    /// <summary>
    /// Throws NotSupportedException on every call; LinesPerRow is fixed at 1.
    /// </summary>
    public string[] GetMultiLineCell(int row, int column) {
      throw new NotSupportedException();
    }

    #endregion


  }
}
