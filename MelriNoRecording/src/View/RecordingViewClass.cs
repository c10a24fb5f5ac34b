/*
 * Binds one recording to the display state of one view: a common part, a time axis, a state track,
 * one view per channel and remarks. User actions such as zoom, shift, scale and full scale become
 * new axis ranges. Changes made between BeginEdit and EndEdit are collected through the children's
 * PropertyChanged events, so one edit stores one history snapshot and raises Refresh once, while
 * metadata changes outside an edit refresh at once. Snapshots are the view written as XML into a
 * binary stream, and GoBack and GoForward read them back in the same element order.
 * ExtractRecording copies the visible channels and the records of the current time window into a
 * new recording by writing and reading XML through one buffer.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using MelriNo.Io;
using MelriNo.Recording.Data;

namespace MelriNo.Recording.View
{
    /// <summary>
    /// Holds all information about a recording that are used to display the
    /// recording.
    /// </summary>
    public class RecordingViewClass 
    {
        /// <summary>
        /// This event will be raised, whenever a property has been changed.
        /// </summary>
        public event EventHandler Refresh;


        /// <summary>
        /// Set by any child view change, and by metadata changes during an edit. EndEdit reads it
        /// to decide whether to store a snapshot and refresh, then clears it. A child change made
        /// outside an edit leaves it set until the next EndEdit.
        /// </summary>
        private bool hasPropertyChanged;


        /// <summary>
        /// Handler for Common, Time, State, every channel view and Remarks. It never raises Refresh
        /// itself, so child changes show up only through EndEdit or ForceRefresh.
        /// </summary>
        private void ChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            hasPropertyChanged = true;
        }


        /// <summary>
        /// Metadata changes refresh immediately unless an edit is open; during an edit they are
        /// deferred to EndEdit like child changes.
        /// </summary>
        private void MetaDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!inEditMode)
            {
                OnRefresh();
            }
            else
            {
                hasPropertyChanged = true;
            }
        }


        private void OnRefresh()
        {
            if (Refresh != null)
            {
                Refresh(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Force refresh.
        /// </summary>
        public void ForceRefresh()
        {
            // Raises Refresh without storing a snapshot and without clearing the change flag.
            OnRefresh();
        }




        /// <summary>
        /// The main recording.
        /// </summary>
        public readonly RecordingClass Recording;


        /// <summary>
        /// The metadata of the recording.
        /// </summary>
        public readonly RecordingMetaDataClass MetaData;


        /// <summary>
        /// View-Data that are in common to all other View-Elements.
        /// </summary>
        public readonly CommonViewClass Common;
        /// <summary>
        /// Time is the X series whenever the view is not an XY graphic, see XSeries.
        /// </summary>
        public readonly TimeViewClass Time;
        public readonly StateViewClass State;
        public readonly RemarksViewClass Remarks;
        /// <summary>
        /// One view per channel in metadata order. The position in this list is the channel index
        /// shared with the metadata and the data, and history snapshots depend on that order.
        /// </summary>
        private List<ChannelViewClass> channels = new List<ChannelViewClass>();
        public ChannelViewClass GetChannel(int index)
        {
            return channels[index];
        }
        /// <summary>
        /// Adds a view for the last channel of the metadata, using the current range of an existing channel.
        /// </summary>
        /// <param name="originalChannelNumber">The index of the channel whose range is used.</param>
        /// <param name="color">The color.</param>
        /// <param name="isVisible">if set to <c>true</c> the channel is visible.</param>
        public void AddChannel(int originalChannelNumber, uint color, bool isVisible)
        {
            // Only the range is copied from the existing channel; the new view still describes the
            // last metadata channel, so the metadata must already contain it.
            AddChannel(channels[originalChannelNumber].CurrentRange, color, isVisible);
        }
        /// <summary>
        /// Adds a view for the last channel of the metadata.
        /// </summary>
        /// <param name="range">The current range.</param>
        /// <param name="color">The color.</param>
        /// <param name="isVisible">if set to <c>true</c> the channel is visible.</param>
        public void AddChannel(RangeStruct range, uint color, bool isVisible)
        {
            // Snapshots hold one channel element per view and are read back in list order, so
            // history written with the old channel count would no longer line up; it is discarded
            // before the list grows.
            history.Clear();
            // The view is bound to the last metadata channel and, further down, to the last data
            // channel, so the caller must have appended the channel to both first. Both scales
            // start hidden.
            ChannelViewClass view = new ChannelViewClass(MetaData.Common.ChannelCount - 1, MetaData.GetChannel(MetaData.Common.ChannelCount - 1));
            view.CurrentRange = range;
            view.ShowLeftScale = false;
            view.ShowRightScale = false;
            view.IsVisible = isVisible;
            view.Color = color;
            view.SetData(this.Recording.Data.GetChannel(MetaData.Common.ChannelCount - 1));
            view.PropertyChanged += ChildPropertyChanged;
            channels.Add(view);
        }
        /// <summary>
        /// Deletes a channel view.
        /// </summary>
        /// <param name="channelNumber">The channel number.</param>
        public void DeleteChannel(int channelNumber)
        {
            // Removing shifts every later channel down by one index. History is cleared for the
            // same reason as in AddChannel, then Mark stores the new layout as its first entry.
            channels.RemoveAt(channelNumber);
            history.Clear();
            Mark();
        }
        /// <summary>
        /// Number of grid divisions on the value and time axes; every fitted range spans exactly
        /// this many steps.
        /// </summary>
        private const int ValueGridCount = 10;
        private const int TimeGridCount = 10;
        /// <summary>
        /// Tolerance in step comparisons, so a value that equals a step except for floating point
        /// error is not pushed to the next larger step.
        /// </summary>
        private const double FineDelta = 1e-07;


        private MelriNo.Io.HistoryClass history;


        /// <summary>
        /// Grid step mantissas for the rough and fine grids. Fit and FitMaxScale multiply them by a
        /// power of ten from GetNormalizeFactor, so the rough grid offers steps such as 0.1, 0.2,
        /// 0.4, 1, 2, 4, 10.
        /// </summary>
        private readonly double[] RoughlyTable = new double[]{1, 2, 4};
        private readonly double[] FineTable = new double[]{1, 1.5, 2, 2.5, 3, 4, 5, 6, 8};
        /// <summary>
        /// Ascending candidate steps for the time grid. FitTime takes the first entry not below its
        /// target step; a target above the last entry keeps its own value.
        /// </summary>
        private readonly double[] TimeTable = new double[]{
                                        0.0002,0.0005,0.001, 0.002, 0.003, 0.004, 0.005, 0.006, 0.008,
                                        0.01, 0.015, 0.02, 0.025, 0.03, 0.04, 0.05, 0.06, 0.08, 0.1, 0.125, 0.15,
                                        0.2, 0.25, 0.3, 0.4, 0.5, 0.6, 0.8, 1, 1.25, 1.5, 2, 2.5,
                                        3, 4, 5, 6, 7.5, 10, 15, 20, 25, 30, 40, 50, 60, 75, 90, 120, 150,
                                        180, 240, 300, 360, 450, 600, 900, 1200, 1500, 1800, 2700, 3000,
                                        3600,4500, 5400, 7200, 9000, 10800, 14400, 18000, 21600, 28800, 36000,
                                        43200, 54000, 72000, 86400, 129600, 172800, 259200, 302400, 345600,
                                         432000, 518400, 604800, 691200};


        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingViewClass"/> class.
        /// </summary>
        /// <param name="recording">The recording.</param>
        public RecordingViewClass(RecordingClass recording)
        {
            this.Recording = recording;
            this.MetaData = recording.MetaData;
            RecordingDataClass dataObject = recording.Data;
            MetaData.PropertyChanged += MetaDataPropertyChanged;
            // Common receives this view itself; Time is created after it because it takes Common.
            Common = new CommonViewClass(MetaData.Common, this);
            Common.PropertyChanged += ChildPropertyChanged;
            Time = new TimeViewClass(MetaData.Time, Common);
            Time.PropertyChanged += ChildPropertyChanged;
            State = new StateViewClass(MetaData.State);
            State.PropertyChanged += ChildPropertyChanged;
            // One view per metadata channel, each subscribed so that its changes flag the edit. No
            // data is attached here; SetData does that later.
            for (int index = 0; index < MetaData.Common.ChannelCount; index++)
            {
                ChannelViewClass view = new ChannelViewClass(index, MetaData.GetChannel(index));
                view.PropertyChanged += ChildPropertyChanged;
                channels.Add(view);
            }
            // History starts empty; its first entry comes from the first Mark, for example from
            // ReadFromXml or from the first EndEdit that saw a change.
            history = new MelriNo.Io.HistoryClass();
            Remarks = new RemarksViewClass(this);
            Remarks.PropertyChanged += ChildPropertyChanged;
        }




        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="recording">The recording.</param>
        public void SetData(RecordingClass recording, bool useCurrentRangeForDefaultTimeFormat)
        {
            Time.SetData(recording.Data.Time, useCurrentRangeForDefaultTimeFormat);
            State.SetData(recording.Data.State);

            // Channel views are matched to data channels by index, so the recording must have a
            // data channel for every view.
            for (int i = 0; i < channels.Count; i++)
            {
                channels[i].SetData(recording.Data.GetChannel(i));
            }
        }






        /// <summary>
        /// Gets the X series.
        /// </summary>
        /// <value>The X series.</value>
        public IValueSeries XSeries
        {
            get
            {
                // In XY mode the X axis is the channel selected by Common.XChannel; otherwise it
                // is the time axis.
                if (Common.XyGraphic)
                {
                    return channels[Common.XChannel];
                }
                else
                {
                    return Time;
                }
            }
        }


        /// <summary>
        /// Yields visible channels in index order and skips the X channel in XY mode.
        /// channels[index] is read for every index below the metadata channel count, so that count
        /// must agree with the number of views.
        /// </summary>
        public IEnumerable<ChannelViewClass> VisibleYSeries()
        { // Only visible value series.
            for (int index = 0; index < Common.MetaData.ChannelCount; index++)
            {
                if (channels[index].IsVisible)
                {
                    if (!(Common.XyGraphic && Common.XChannel == index))
                    {
                        yield return channels[index];
                    }
                }
            }
        }


        /// <summary>
        /// Unlike VisibleYSeries it includes hidden channels, so OptimalScale and FullScale also
        /// change the ranges of hidden channels.
        /// </summary>
        public IEnumerable<ChannelViewClass> YSeries()
        { // All value series except the X channel.
            for (int index = 0; index < Common.MetaData.ChannelCount; index++)
            {
                if (!(Common.XyGraphic && Common.XChannel == index))
                {
                    yield return channels[index];
                }
            }
        }


        /// <summary>
        /// Determines whether [any Y series visible].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [any Y series visible]; otherwise, <c>false</c>.
        /// </returns>
        public bool AnyYSeriesVisible()
        {
            // Same filter as VisibleYSeries, stopping at the first match; false when there are no
            // channels, or when the only visible channel is the X channel in XY mode.
            for (int index = 0; index < Common.MetaData.ChannelCount; index++)
            {
                if (channels[index].IsVisible)
                {
                    if (!(Common.XyGraphic && Common.XChannel == index))
                    {
                        return true;
                    }
                }
            }
            return false;
        }





        private bool inEditMode;


        /// <summary>
        /// This method is to be called at the beginning of each function that 
        /// updates the view. This way, a refresh event will be suppressed.
        /// </summary>
        public void BeginEdit()
        {
            // Edits do not nest: an inner EndEdit clears the mode, so metadata changes after it
            // refresh immediately even while an outer edit is still running.
            inEditMode = true;
        }


        /// <summary>
        /// This method is to be called at the end of each function that 
        /// updates the view. This way, a refresh event will be raised.
        /// </summary>
        public void EndEdit()
        {
            // Only a change seen since the last EndEdit stores a snapshot and raises Refresh. An
            // edit without changes leaves history and display untouched but still ends edit mode.
            if (hasPropertyChanged)
            {
                Mark();
                OnRefresh();
                hasPropertyChanged = false;
            }
            inEditMode = false;
        }




        /// <summary>
        /// Gets a snapshot of all ranges.
        /// </summary>
        /// <returns></returns>
        public MemoryStream GetSnapshot()
        {
            // Writes the history form of the view into a fresh stream. The position is not reset
            // here, because RestoreSnapshot seeks to the start itself.
            MemoryStream stream = new MemoryStream(256);
            XmlWriterClass.SaveToBinaryStream(stream, WriteHistoryToXml);
            return stream;
        }




        /// <summary>
        /// Sets the ranges of all channels.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void RestoreSnapshot(MemoryStream stream)
        {
            // A null stream is ignored. Restoring does not call Mark, so moving through history
            // never adds entries. Child changes made during the read still set the change flag, so
            // the next EndEdit will store a snapshot.
            if (stream != null)
            {
                stream.Seek(0, SeekOrigin.Begin);
                XmlReaderClass.LoadFromBinaryStream(stream, ReadFromXmlForHistory);
                OnRefresh();
            }
        }




        /// <summary>
        /// Gets a value indicating whether this instance can GoBack().
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can GoBack(); otherwise, <c>false</c>.
        /// </value>
        public bool BackIsPossible 
        {
            
            get 
            {
                return history.BackIsPossible;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance can GoForward().
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can GoForward(); otherwise, <c>false</c>.
        /// </value>
        public bool ForwardIsPossible
        {
            get
            {
                return history.ForwardIsPossible;
            }
        }
        /// <summary>
        /// Goes back to last state.
        /// </summary>
        public void GoBack()
        {
            // Checked again here, so a call at either end of the history does nothing.
            if (history.BackIsPossible)
            {
                MemoryStream stream = history.GoBack();
                RestoreSnapshot(stream);
            }
        }
        /// <summary>
        /// Goes forward to next state.
        /// </summary>
        public void GoForward()
        {
            if (history.ForwardIsPossible)
            {
                MemoryStream stream = history.GoForward();
                RestoreSnapshot(stream);
            }
        }
        /// <summary>
        /// Adds current ranges to history.
        /// </summary>
        public void Mark()
        {
            history.Add(GetSnapshot());
        }



        /// <summary>
        /// Scales Y axes to measured min and max value.
        /// </summary>
        public void OptimalScale()
        {
            // Every Y series, hidden ones included, gets the range of its data over the records
            // shown now. One edit means one history entry and one refresh.
            BeginEdit();
            foreach (ChannelViewClass view in YSeries())
            {
                view.CurrentRange = view.GetActualRange(Common.CurrentFirstRecord, Common.CurrentRecordCount, 0);
            }
            EndEdit();
        }


        /// <summary>
        /// Adapts value scaling to grid and common mode setting.
        /// </summary>
        public void Scale(RecordingViewConfigurationClass recordingViewConfiguration)
        {
            BeginEdit();
            {
                // Value scaling runs first, then time fitting, both inside the same edit. A value
                // scaling mode other than MinimalMax or Fit leaves the value ranges as they are.
                if (recordingViewConfiguration.ValueScaling == (int)ValueScalingColors.MinimalMax)
                {
                    ScaleMax(recordingViewConfiguration);
                }
                else if (recordingViewConfiguration.ValueScaling == (int)ValueScalingColors.Fit)
                {
                    Fit(recordingViewConfiguration);
                }
                else
                {
                    // None
                }
            }
            {
                if (recordingViewConfiguration.TimeScaling == (int)TimeScalingColors.Fit)
                {
                    FitTime();
                }
            }
            EndEdit();
        }




        private void FitTime()
        {
            // Without times the axis holds plain record numbers, which FitNumberTime fits in whole
            // steps.
            if (!Recording.MetaData.Time.HasTimes)
            {
                FitNumberTime();
                return;
            }
            RangeStruct cur = Time.CurrentRange;
            // The sample interval is TicksPerSample divided by 10,000,000, and record zero lies
            // that many intervals in. The target step is one tenth of the current span, but never
            // below one sample interval.
            double sampleinterval = Recording.MetaData.Time.TicksPerSample/10000000.0;
            double startTimeInRec = Recording.MetaData.Time.RecordNumberAtZero * sampleinterval;
            double targetspan = cur.Span / TimeGridCount;
            if (targetspan < sampleinterval)
            {
                targetspan = sampleinterval;
            }
            // correct lower value to the start time if less
            if (cur.LowerValue < startTimeInRec)
            {
                // The view may not start before the start time computed above; only the lower
                // bound moves.
                cur = new RangeStruct(startTimeInRec, cur.UpperValue);
            }

            // calculate new timespan
            for (int i = 0; i < TimeTable.Length; i++)
            {
                // Example: a span of 7 gives a target of 0.7, and the first entry not below 0.7
                // minus FineDelta is 0.8.
                double val = TimeTable[i];
                if (val >= targetspan - FineDelta)
                {
                    targetspan = val;
                    break;
                }
            }
            // In absolute mode the lower bound is rounded with the DateTimeAtZero offset added and
            // then removed, so grid lines fall on round values of the absolute axis rather than
            // the relative one.
            if (Time.Absolute)
            {
                double offset = Recording.MetaData.Time.DateTimeAtZero.ToUInt32();
                cur = new RangeStruct(ValueUtilities.RoundDoubleDownByStep(cur.LowerValue + offset, targetspan) - offset, cur.UpperValue);
            }
            else
            {
                cur = new RangeStruct(ValueUtilities.RoundDoubleDownByStep(cur.LowerValue, targetspan), cur.UpperValue);
            }
            // The upper bound is rebuilt as exactly TimeGridCount steps above the rounded lower
            // bound, so with step 0.8 the new span is 8 whatever the old upper value was.
            cur = new RangeStruct(cur.LowerValue, cur.LowerValue + TimeGridCount * targetspan);
            Time.CurrentRange = cur;
        }
        /// <summary>
        /// Uses steps of one record and widens the span to a multiple of ten steps. If rounding
        /// gives a span that is not above the current span plus FineDelta, another ten are added:
        /// when 23 rounds to 20, the new span becomes 30.
        /// </summary>
        private void FitNumberTime()
        {
            RangeStruct cur = Time.CurrentRange;
            double normalstep = 1;
            double oneResultGridSpan = TimeGridCount * normalstep;
            double targetspan =  ValueUtilities.RoundDoubleDownByStep(cur.Span, oneResultGridSpan);
            if (targetspan < cur.Span + FineDelta)
            {
                targetspan += oneResultGridSpan;
            }

            // The lower bound is rounded down to a whole step, but the upper bound is measured
            // from the unrounded lower value.
            Time.CurrentRange = new RangeStruct(ValueUtilities.RoundDoubleDownByStep(cur.LowerValue, normalstep), cur.LowerValue + targetspan);
        }





        /// <summary>
        /// Fits the current range of every channel, including the X channel and hidden ones, to
        /// ValueGridCount divisions without looking at the data. Fine and Roughly grids use their
        /// mantissa tables; any other grid setting gives an empty table and the branch based on
        /// decimals.
        /// </summary>
        private void Fit(RecordingViewConfigurationClass recordingViewConfiguration)
        {
            List<double> table;
            if (recordingViewConfiguration.Grid == (int)GridColors.Fine)
            {
                table = new List<double>(FineTable);
            }
            else if (recordingViewConfiguration.Grid == (int)GridColors.Roughly)
            {
                table = new List<double>(RoughlyTable);
            }
            else
            {
                table = new List<double>();
            }
            for (int index = 0; index < Recording.MetaData.Common.ChannelCount; index++)
            {
                RangeStruct range = channels[index].CurrentRange;
                int decimals = Recording.MetaData.GetChannel(index).Decimals;
                // Steps are the channel's smallest decimal step from its Decimals. The span is
                // widened to a multiple of ten such steps, plus one more block when rounding did
                // not exceed the current span.
                if (table.Count == 0)
                {
                    double minStep = ValueUtilities.GetDecimalStep(decimals);
                    double oneResultGridSpan = ValueGridCount * minStep;
                    double newScaleSpace = ValueUtilities.RoundDoubleDownByStep(range.Span, oneResultGridSpan);
                    if (newScaleSpace < range.Span + FineDelta)
                    {
                        newScaleSpace += oneResultGridSpan;
                    }
                    range = new RangeStruct(
                        ValueUtilities.RoundDoubleDownByStep(range.LowerValue, minStep),
                        range.LowerValue + newScaleSpace);
                }
                else
                {
                    // Example with the rough table: a range of 0 to 0.37 and a minimum step of
                    // 0.01 give factor 0.01 and target 0.037. The loop tries 0.01, then 0.01, 0.02
                    // and 0.04, and stops at 0.04, so the new span is 0.4.
                    double factor = GetNormalizeFactor(range, ValueUtilities.GetDecimalStep(decimals));
                    double targetSpace = range.Span / ValueGridCount;
                    int index2 = -1;
                    double newStep = factor;
                    while (newStep < targetSpace - FineDelta)
                    {
                        index2++;
                        // After the last mantissa the table wraps and the factor grows tenfold.
                        // With factor 1 the rough grid therefore runs 1, 2, 4, 10, 20, 40.
                        if (index2 >= table.Count)
                        {
                            index2 = 0;
                            factor *= 10.0;
                        }
                        newStep = table[index2] * factor;
                    }
                    // As in the other branch, the upper bound is measured from the unrounded lower
                    // value.
                    range = new RangeStruct(
                        ValueUtilities.RoundDoubleDownByStep(range.LowerValue, newStep),
                        range.LowerValue + ValueGridCount * newStep);
                }
                channels[index].CurrentRange = range;
            }
        }
        /// <summary>
        /// Scales Y ranges to the measured data. Each channel not yet handled is merged with all
        /// later channels that IsScaleTogether pairs with it. The merged range is fitted to the
        /// grid, and the same range is then copied to every partner.
        /// </summary>
        private void ScaleMax(RecordingViewConfigurationClass recordingViewConfiguration)
        {
            // One bit per channel, set once the channel has received a shared range from an
            // earlier channel of its group, so that each group is fitted once.
            uint[] doneFlags = new uint[4];
            for (int i = 0; i < MetaData.Common.ChannelCount; i++)
            {
                if (BitCoding.Get(doneFlags, i))
                {
                    continue;
                }
                // Measured range over the records shown now, using the global or the per channel
                // min/max choice.
                RangeStruct range = Recording.Data.GetChannel(i).GetActualRange(Common.CurrentFirstRecord, Common.CurrentRecordCount, GetMinMaxSelection(i));
                int decimals = MetaData.GetChannel(i).Decimals;
                // Partners widen the range to the lowest lower value and the highest upper value
                // and lower decimals to the fewest in the group. Example: partners with -1 to 3
                // and 0 to 5 give -1 to 5.
                for (int l = i + 1; l < MetaData.Common.ChannelCount; l++)
                {
                    if (IsScaleTogether(i, l, recordingViewConfiguration.CommonMode))
                    {
                        RangeStruct range2 = Recording.Data.GetChannel(l).GetActualRange(Common.CurrentFirstRecord, Common.CurrentRecordCount, GetMinMaxSelection(l));
                        double lowerValue = range.LowerValue;
                        if (lowerValue > range2.LowerValue)
                        {
                            lowerValue = range2.LowerValue;
                        }
                        double upperValue = range.UpperValue;
                        if (range.UpperValue < range2.UpperValue)
                        {
                            upperValue = range2.UpperValue;
                        }
                        range = new RangeStruct(lowerValue, upperValue);
                        int num = MetaData.GetChannel(l).Decimals;
                        if (decimals > num)
                        {
                            decimals = num;
                        }
                    }
                }
                // The fitted range is computed once, from the merged range and the fewest decimals
                // in the group.
                channels[i].CurrentRange = FitMaxScale(ValueUtilities.GetDecimalStep(decimals), range, recordingViewConfiguration.Grid);
                // Partners get an identical range and are flagged, so the outer loop skips them.
                for (int k = i + 1; k < MetaData.Common.ChannelCount; k++)
                {
                    if (IsScaleTogether(i, k, recordingViewConfiguration.CommonMode))
                    {
                        channels[k].CurrentRange = channels[i].CurrentRange;
                        doneFlags = BitCoding.Set(doneFlags, k, true);
                    }
                }
            }
        }




        private MinMaxVisibleEnum GetMinMaxSelection(int channelIndex)
        {
            // Specific means each channel has its own min/max choice; any other value applies to
            // all channels.
            if (Common.MinMaxValues == MinMaxVisibleEnum.Specific)
            {
                return channels[channelIndex].MinMaxValues;
            }
            else
            {
                return Common.MinMaxValues;
            }
        }




        /// <summary>
        /// Widens a measured range to ValueGridCount steps that cover it. With a table, the step
        /// grows through the mantissas until the grid reaches the upper value, and a non-negative
        /// range that fits under one grid is anchored at zero.
        /// </summary>
        private RangeStruct FitMaxScale(double minStep, RangeStruct range, int grid)
        {
            List<double> table;
            if (grid == (int)GridColors.Fine)
            {
                table = new List<double>(FineTable);
            }
            else if (grid == (int)GridColors.Roughly)
            {
                table = new List<double>(RoughlyTable);
            }
            else
            {
                table = new List<double>();
            }

            double newLower, newUpper;
            if (table.Count == 0)
            {
                // Without a table the lower value is rounded down to the minimum step, and the
                // upper bound grows in blocks of ten steps until it reaches the measured upper
                // value within FineDelta.
                double oneResultGridSpan = ValueGridCount * minStep;
                newLower = ValueUtilities.RoundDoubleDownByStep(range.LowerValue, minStep);
                newUpper = newLower + ValueUtilities.RoundDoubleDownByStep(range.UpperValue - range.LowerValue, oneResultGridSpan);
                while (newUpper < range.UpperValue - FineDelta)
                {
                    newUpper += oneResultGridSpan;
                }
            }
            else
            {
                // Example with the fine table, range 0 to 37 and minimum step 1: the factor is 1.
                // Steps 1, 1.5, 2, 2.5 and 3 give grids of 10 to 30, all below 37. Step 4 gives
                // 40, and because the lower value is not negative and 37 is below 40, the result
                // is 0 to 40.
                double factor = GetNormalizeFactor(range, minStep);
                int index = -1;
                do
                {
                    index++;
                    if (index >= table.Count)
                    {
                        index = 0;
                        factor *= 10.0;
                    }
                    double step = table[index] * factor;
                    double oneResultGridSpan = ValueGridCount * step;
                    // A non-negative range that fits starts at zero instead of at the rounded
                    // lower value, and the loop ends here.
                    if (range.LowerValue >= 0 && range.UpperValue < oneResultGridSpan + FineDelta)
                    {
                        newLower = 0;
                        newUpper = oneResultGridSpan;
                        break;
                    }
                    newLower = ValueUtilities.RoundDoubleDownByStep(range.LowerValue, step);
                    newUpper = newLower + oneResultGridSpan;
                }
                while (newUpper < range.UpperValue - FineDelta);
            }
            return new RangeStruct(newLower, newUpper);
        }




        /// <summary>
        /// Returns the power of ten that brings one tenth of the span, floored at minStep, into the
        /// interval from 1 up to below 10. Example: 0 to 0.37 gives 0.037, scaled twice to 3.7, so
        /// the factor is 0.01; 0 to 2500 gives 250, divided twice to 2.5, so the factor is 100.
        /// </summary>
        private double GetNormalizeFactor(RangeStruct range, double minStep)
        {
            double gridStep = (range.UpperValue - range.LowerValue) / ValueGridCount;
            if (gridStep < minStep)
            {
                gridStep = minStep;
            }
            double factor = 1;
            if (gridStep < 1)
            {
                do
                {
                    gridStep *= 10;
                    factor /= 10;
                }
                while (gridStep < 1);
            }
            else if (gridStep >= 10)
            {
                do
                {
                    gridStep /= 10;
                    factor *= 10;
                }
                while (gridStep >= 10);
            }
            else
            {
                // ik between 1 and 10 are all ok
            }
            return factor;
        }




        /// <summary>
        /// Decides whether two channels share one range in ScaleMax. None never groups. The
        /// visibility modes first require both channels to be visible. Every mode requires the same
        /// unit. The unit modes stop there, and any other mode also needs equal Decimals and
        /// MeasuringRange.
        /// </summary>
        private bool IsScaleTogether(int index0, int index1, int commonMode)
        {
            if (commonMode == (int)CommonModeColors.None)
            {
                return false;
            }
            if ((commonMode == (int)CommonModeColors.AllByRangeAndVisibility)
                || (commonMode == (int)CommonModeColors.AllByUnitAndVisibility))
            {
                if (!GetChannel(index0).IsVisible)
                {
                    return false;
                }
                if (!GetChannel(index1).IsVisible)
                {
                    return false;
                }
            }
            ChannelMetaDataClass channel0 = MetaData.GetChannel(index0);
            ChannelMetaDataClass channel1 = MetaData.GetChannel(index1);
            if (channel0.Unit != channel1.Unit)
            {
                return false;
            }
            else if ((commonMode == (int)CommonModeColors.AllByUnit)
                || (commonMode == (int)CommonModeColors.AllByUnitAndVisibility))
            {
                return true;
            }
            if (channel0.Decimals != channel1.Decimals)
            {
                return false;
            }
            else if (channel0.MeasuringRange != channel1.MeasuringRange)
            {
                return false;
            }
            return true;
        }




        /// <summary>
        /// Adapts range of value and time scale to full range.
        /// </summary>
        public void FullScale()
        {
            BeginEdit();
            // In XY mode the X channel returns to its measuring range, otherwise the time axis
            // returns to its full range. The cast matches XSeries, which returns a channel view
            // exactly when XyGraphic is set.
            if (Common.XyGraphic)
            {
                XSeries.CurrentRange = ((ChannelViewClass)XSeries).MetaData.MeasuringRange;
            }
            else
            {
                Time.CurrentRange = Time.FullRange;
            }
            // Y series, hidden ones included, get their own measuring range.
            foreach (ChannelViewClass view in YSeries())
            {
                view.CurrentRange = view.MetaData.MeasuringRange;
            }
            EndEdit();
        }




        private void ZoomRangeSeries(IValueSeries series, double position1, double position2)
        {
            // Both positions are converted through the old range before it is replaced, and Min
            // and Max order them, so dragging in either direction gives the same zoom.
            double lower = series.CurrentRange.CustomizeValue(Math.Min(position1, position2));
            double upper = series.CurrentRange.CustomizeValue(Math.Max(position1, position2));
            series.CurrentRange = new RangeStruct(lower, upper);
        }
        /// <summary>
        /// Zooms Y axes between two positions.
        /// </summary>
        /// <param name="yPosition1">The Y position1.</param>
        /// <param name="yPosition2">The Y position2.</param>
        public void ZoomYRange(double yPosition1, double yPosition2)
        {
            BeginEdit();
            // Only visible Y series zoom; hidden ones keep their range.
            foreach (IValueSeries series in VisibleYSeries())
            {
                ZoomRangeSeries(series, yPosition1, yPosition2);
            }
            EndEdit();
        }
        /// <summary>
        /// Zooms X and Y axes between two positions.
        /// </summary>
        /// <param name="xPosition1">The X position1.</param>
        /// <param name="xPosition2">The X position2.</param>
        /// <param name="yPosition1">The Y position1.</param>
        /// <param name="yPosition2">The Y position2.</param>
        public void ZoomRange(double xPosition1, double xPosition2, double yPosition1, double yPosition2)
        {
            BeginEdit();
            foreach (IValueSeries series in VisibleYSeries())
            {
                ZoomRangeSeries(series, yPosition1, yPosition2);
            }
            // X is zoomed after the Y series inside the same edit, so the whole zoom becomes one
            // history entry.
            ZoomRangeSeries(XSeries, xPosition1, xPosition2);
            EndEdit();
        }
        /// <summary>
        /// Zooms X axis between two positions
        /// </summary>
        /// <param name="position1">The position1.</param>
        /// <param name="position2">The position2.</param>
        public void ZoomX(double position1, double position2)
        {
            BeginEdit();
            ZoomRangeSeries(XSeries, position1, position2);
            EndEdit();
        }




        private void ShiftSeries(IValueSeries series, double source, double destination)
        {
            // The converted difference is subtracted from both bounds, so the span stays the same
            // and only the window moves.
            double diff = series.CurrentRange.CustomizeDelta(destination - source);
            double lower = series.CurrentRange.LowerValue - diff;
            double upper = series.CurrentRange.UpperValue - diff;
            series.CurrentRange = new RangeStruct(lower, upper);
        }
        /// <summary>
        /// Shifts X axes by the difference of two positions.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        public void ShiftX(double source, double destination)
        {
            // Shifts run outside BeginEdit and EndEdit, so this class raises no Refresh for them.
            // The change flag stays set, and the next EndEdit stores the shifted state in history.
            ShiftSeries(XSeries, source, destination);
        }
        /// <summary>
        /// Shifts all visible Y axes by the difference of two positions.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        public void ShiftY(double source, double destination)
        {
            // Hidden Y series are not moved, and in XY mode neither is the X channel.
            foreach (IValueSeries series in VisibleYSeries())
            {
                ShiftSeries(series, source, destination);
            }
        }


        /// <summary>
        /// Shift all axis by specified factor.
        /// With factor greather 0, the axis go to right and up, with factor less 0 left and down
        /// </summary>
        /// <param name="factor">factor value, should be lower/higher than 0</param>
        public void Shift(int factor)
        {
            // Only the X series is moved here, by whole sample intervals.
            ShiftSeries(XSeries, factor);
        }
        private void ShiftSeries(IValueSeries series, int factor)
        {
            // The shift is a multiple of TicksPerSample divided by 10,000, which is one sample
            // interval in seconds.
            double diff = MetaData.Time.TicksPerSample / 10000.0 * factor;
            // Example: TicksPerSample 10000 and factor 2 give a difference of 2, so a range of 10
            // to 20 becomes 8 to 18.
            double lower = series.CurrentRange.LowerValue - diff;
            double upper = series.CurrentRange.UpperValue - diff;
            series.CurrentRange = new RangeStruct(lower, upper);
        }




        public override string ToString()
        {
            return "RecordingView";
        }




        /// <summary>
        /// Writes to XML file.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteToXml(XmlWriterClass writer)
        {
            // The order Common, Time, State, channels, Remarks matches ReadFromXml, which reads
            // the children back in this order.
            writer.WriteStartElement("View", false);
            Common.WriteToXml(writer);
            Time.WriteToXml(writer);
            State.WriteToXml(writer);
            foreach (ChannelViewClass channel in channels)
            {
                channel.WriteToXml(writer);
            }
            Remarks.WriteToXml(writer);
            writer.WriteEndElement(false);
        }
        /// <summary>
        /// Writes to XML file.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteExtractedViewToXml(XmlWriterClass writer)
        {
            // Writes only visible channels, matching the channel count and channel list that
            // WriteExtractedMetaDataToXml writes for the extracted recording.
            writer.WriteStartElement("View", false);
            Common.WriteToXml(writer);
            Time.WriteToXml(writer);
            State.WriteToXml(writer);
            foreach (ChannelViewClass channel in channels)
            {
                if (channel.IsVisible)
                {
                    channel.WriteToXml(writer);
                }
            }
            Remarks.WriteToXml(writer);
            writer.WriteEndElement(false);
        }
        /// <summary>
        /// Writes to XML file.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteHistoryToXml(XmlWriterClass writer)
        {
            // Snapshot form used by GetSnapshot and read back by ReadFromXmlForHistory; channels
            // are written with the extra false argument.
            writer.WriteStartElement("View", false);
            Common.WriteToXml(writer);
            Time.WriteToXml(writer);
            State.WriteToXml(writer);
            foreach (ChannelViewClass channel in channels)
            {
                channel.WriteToXml(writer, false);
            }
            Remarks.WriteToXml(writer);
            writer.WriteEndElement(false);
        }
        /// <summary>
        /// Reads from XML file.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadFromXml(XmlReaderClass reader, bool withComments)
        {
            // Remarks are read only when withComments is set. In either case the loaded view is
            // stored with Mark as a history entry.
            reader.ReadStartElement("View", false);
            Common.ReadFromXml(reader);
            Time.ReadFromXml(reader);
            State.ReadFromXml(reader);
            foreach (ChannelViewClass channel in channels)
            {
                channel.ReadFromXml(reader);
            }
            if (withComments)
            {
                Remarks.ReadFromXml(reader);
            }
            reader.ReadEndElement(false);
            Mark();
        }
        /// <summary>
        /// Reads from XML file.
        /// </summary>
        /// <param name="reader">The reader.</param>
        private void ReadFromXmlForHistory(XmlReaderClass reader)
        {
            // Counterpart of WriteHistoryToXml. One channel element is read per current channel
            // view, so the snapshot must have been written with the same number of channels.
            reader.ReadStartElement("View", false);
            Common.ReadFromXml(reader);
            Time.ReadFromXml(reader);
            State.ReadFromXml(reader);
            foreach (ChannelViewClass channel in channels)
            {
                channel.ReadFromXml(reader, false, true);
            }
            Remarks.ReadFromXml(reader);
            reader.ReadEndElement(false);
        }
        /// <summary>
        /// Reads from XML file.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadFromXmlForFavorites(XmlReaderClass reader)
        {
            // Used by SetMemoryStream. Channels are read with flags that differ from the history
            // form, and no history entry is added.
            reader.ReadStartElement("View", false);
            Common.ReadFromXml(reader);
            Time.ReadFromXml(reader);
            State.ReadFromXml(reader);
            foreach (ChannelViewClass channel in channels)
            {
                channel.ReadFromXml(reader, true, true);
            }
            Remarks.ReadFromXml(reader);
            reader.ReadEndElement(false);
        }




        /// <summary>
        /// Selects this instance.
        /// </summary>
        public void Select()
        {
            // Makes this view the one the recording's view manager reports as selected.
            this.Recording.ViewManager.SelectedView = this;
        }




        /// <summary>
        /// Gets the stream.
        /// </summary>
        /// <returns></returns>
        public MemoryStream GetMemoryStream()
        {
            // Full view including all channels, in the same form that WriteToXml uses.
            MemoryStream stream = new MemoryStream();
            ResultClass result = XmlWriterClass.SaveToBinaryStream(stream, WriteToXml);
            return stream;
        }




        /// <summary>
        /// Sets the memory stream.
        /// </summary>
        /// <param name="data">The data to set.</param>
        /// <returns></returns>
        public ResultClass SetMemoryStream(MemoryStream data)
        {
            // The position is reset after loading so the caller can read or store the same stream
            // again. Loading does not call Mark.
            ResultClass result = XmlReaderClass.LoadFromBinaryStream(data, ReadFromXmlForFavorites);
            data.Position = 0;
            return result;
        }




        /// <summary>
        /// Shared by all views, so numbers run across every extraction. After 999999 it wraps to 1,
        /// and d6 pads it to six digits, so 42 is written as 000042.
        /// </summary>
        private static ulong extractedFileNameCounter = 0;
        private PathClass GetNewCreatedFileName()
        {
            extractedFileNameCounter++;
            if (extractedFileNameCounter >= 1000000)
            {
                extractedFileNameCounter = 1;
            }
            return (PathClass)string.Format("{0}-{1:d6}.herf4", Texts.NewCreatedFileName, extractedFileNameCounter);
        }

        /// <summary>
        /// Extracts the recording.
        /// </summary>
        /// <returns></returns>
        public RecordingClass ExtractRecording()
        {
            // Builds a new recording from the current window. Metadata, a single view, empty
            // favorites, remarks and data are each written by this recording and read by the new
            // one through one reused buffer, rewound before every write and every read.
            RecordingClass recording = new RecordingClass();
            recording.FilePath = GetNewCreatedFileName();
            MemoryStream buffer = new MemoryStream();
            // Metadata comes first. It holds only visible channels, each with its current
            // displayed range as measuring range, and the record count of the window.
            ResultClass result = XmlWriterClass.SaveToBinaryStream(buffer, WriteExtractedMetaDataToXml);
            buffer.Seek(0, SeekOrigin.Begin);
            result = XmlReaderClass.LoadFromBinaryStream(buffer, recording.MetaData.ReadFromXml);
            buffer.Seek(0, SeekOrigin.Begin);
            // The view manager gets exactly one view in layout One, holding the visible channels
            // only.
            result = XmlWriterClass.SaveToBinaryStream(buffer, WriteExtracedViewManagerToXml);
            buffer.Seek(0, SeekOrigin.Begin);
            result = XmlReaderClass.LoadFromBinaryStream(buffer, recording.ViewManager.ReadFromXml);
            buffer.Seek(0, SeekOrigin.Begin);
            result = XmlWriterClass.SaveToBinaryStream(buffer, WriteExtractedFavoritesToXml);
            buffer.Seek(0, SeekOrigin.Begin);
            result = XmlReaderClass.LoadFromBinaryStream(buffer, recording.Favorites.ReadFromXml);
            buffer.Seek(0, SeekOrigin.Begin);
            // All remarks are copied first and filtered below.
            result = XmlWriterClass.SaveToBinaryStream(buffer, Recording.Remarks.WriteToXml);
            buffer.Seek(0, SeekOrigin.Begin);
            result = XmlReaderClass.LoadFromBinaryStream(buffer, recording.Remarks.ReadFromXml);
            // Window bounds from the lower time fitted ToLower and the record count; with indices
            // 100 and 199 the count is 100 and recordNumber2 is 199.
            int recordNumber1 = Time.GetIndex(Time.CurrentRange.LowerValue, TimeViewClass.FitModeEnum.ToLower);
            int recordNumber2 = recordNumber1 + GetExtractedRecordCount() - 1;
            // Walks backwards, so deleting a remark does not shift indices still to visit. A
            // remark survives only if its first record, and for span remarks also its second, lies
            // inside the window; survivors are renumbered from the window start. Example: in a
            // window of 100 to 199, a remark at 150 becomes 50, and a span remark from 180 to 250
            // is deleted.
            for (int i=recording.Remarks.Count-1;i>=0;i--)
            {
                RemarkClass remark = recording.Remarks[i];
                if (remark.RecordNumber1 < recordNumber1 || remark.RecordNumber1 > recordNumber2)
                {
                    recording.Remarks.Delete(remark);
                }
                else
                {
                    if (remark.IsSpanRemark())
                    {
                        if (remark.RecordNumber2 < recordNumber1 || remark.RecordNumber2 > recordNumber2)
                        {
                            recording.Remarks.Delete(remark);
                            continue;
                        }
                    }
                    remark.RecordNumber1 = remark.RecordNumber1 - recordNumber1;
                    if (remark.IsSpanRemark())
                    {
                        remark.RecordNumber2= remark.RecordNumber2 - recordNumber1;
                    }
                }
            }

            // Per channel visibility tells the data which channels to extract, matching the
            // visible-only metadata.
            bool[] isChannelVisible = new bool[channels.Count];
            for (int i=0; i<channels.Count; i++){
                isChannelVisible[i] = channels[i].IsVisible;
            }
            this.Recording.Data.SetExtractRange(recordNumber1,GetExtractedRecordCount(),isChannelVisible);
            buffer.Seek(0, SeekOrigin.Begin);
            result = XmlWriterClass.SaveToBinaryStream(buffer, this.Recording.Data.ExtractToXml);
            buffer.Seek(0, SeekOrigin.Begin);
            result = XmlReaderClass.LoadFromBinaryStream(buffer, recording.Data.ReadFromXml);
            // The views are bound to the new data, and the single view is fully scaled, so its
            // ranges start from the measuring ranges written above.
            recording.ViewManager.SetData();
            recording.ViewManager[0].FullScale();
            return recording;
        }




        private void WriteExtractedFavoritesToXml(XmlWriterClass writer)
        {
            // The extracted recording always starts with no favorites.
            writer.WriteStartElement("Favorites", true);
            writer.WriteInt32Attribute("Count", 0);
            writer.WriteEndElement(true);
        }




        private void WriteExtracedViewManagerToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Views", true);
            writer.WriteInt32Attribute("Count", 1);
            writer.WriteEnum32Element<SheetLayoutEnum>("Layout", SheetLayoutEnum.One);
            WriteExtractedViewToXml(writer);
            writer.WriteEndElement(true);
        }




        private void WriteExtractedMetaDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("MetaData", true);
            WriteExtractedCommonMetaDataToXml(writer);
            WriteExtractedTimeMetaDataToXml(writer);
            WriteExtractedStateMetaDataToXml(writer);
            for (int index = 0; index < channels.Count; index++)
            {
                WriteExtractedChannelMetaData(index,writer);
            }
            writer.WriteEndElement(true);
        }
        /// <summary>
        /// Hidden channels write nothing, so they disappear from the extracted metadata. Gap is
        /// written as 0.
        /// </summary>
        private void WriteExtractedChannelMetaData(int index, XmlWriterClass writer)
        {
            if (channels[index].IsVisible)
            {
                writer.WriteStartElement("Channel");
                writer.WriteStringElement("ChannelId", MetaData.GetChannel(index).ChannelId, 7);
                writer.WriteStringElement("Caption", MetaData.GetChannel(index).Name, 31);
                writer.WriteRangeElement("MeasuringRange", channels[index].CurrentRange);
                writer.WriteInt32Element("Decimals", MetaData.GetChannel(index).Decimals);
                writer.WriteStringElement("Unit", MetaData.GetChannel(index).Unit, 13);
                writer.WriteEnum32Element<RecordingDataTypeEnum>("DataType", MetaData.GetChannel(index).DataType);
                writer.WriteInt32Element("Gap",0);
                writer.WriteEndElement();
            }
        }
        private void WriteExtractedStateMetaDataToXml(XmlWriterClass writer)
        {
            // State metadata is copied unchanged.
            writer.WriteStartElement("State");
            writer.WriteBoolean32Element("Exists", MetaData.State.Exists);
            writer.WriteUInt32Element("Key", MetaData.State.Key);
            writer.WriteEndElement();
        }
        private void WriteExtractedTimeMetaDataToXml(XmlWriterClass writer)
        {
            // Notation, TicksPerSample and DataType are copied; the zero record and the zero date
            // are shifted to the window start.
            writer.WriteStartElement("Time");
            writer.WriteEnum32Element<TimeNotationEnum>("Notation", MetaData.Time.Notation);
            writer.WriteInt32Element("TicksPerSample", MetaData.Time.TicksPerSample);
            writer.WriteInt32Element("RecordNumberAtZero", GetExtractedRecordNumberAtZero()); 
            writer.WriteDateTimeElement("DateTimeAtZero", GetExtractedDateTimeAtZero());
            writer.WriteEnum32Element<RecordingDataTypeEnum>("DataType", MetaData.Time.DataType);
            writer.WriteEndElement();
        }
        private DateTime GetExtractedDateTimeAtZero()
        {
            // A zero DateTimeAtZero stays zero. Otherwise the time value of the first record in
            // the window is added as seconds, moving the zero date to that record.
            if (MetaData.Time.DateTimeAtZero != new DateTime(0))
            {
                int index = Time.GetIndex(Time.CurrentRange.LowerValue, TimeViewClass.FitModeEnum.ToLower);
                double time = Recording.Data.Time.GetValue(index);
                DateTime result = MetaData.Time.DateTimeAtZero.AddSeconds(time);
                return result;
            }
            else
            {
                return new DateTime(0);
            }
        }
        private Int32 GetExtractedRecordNumberAtZero()
        {
            // Moves the zero record by the window start and clamps at 0. Example: zero at 500 and
            // a window starting at 200 give 300, while a window starting at 600 gives 0.
            if (MetaData.Time.RecordNumberAtZero != 0)
            {
                int index = Time.GetIndex(Time.CurrentRange.LowerValue, TimeViewClass.FitModeEnum.ToLower);
                if (MetaData.Time.RecordNumberAtZero >= index)
                {
                    return (MetaData.Time.RecordNumberAtZero - index);
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }
        private Int32 GetExtractedChannelCount()
        {
            // Counts visible channels; it must agree with the Channel elements that
            // WriteExtractedChannelMetaData writes.
            int channelCount = 0;
            for (int i = 0; i < channels.Count; i++)
            {
                if (channels[i].IsVisible)
                {
                    channelCount++;
                }
            }

            return channelCount;
        }
        private Int32 GetExtractedRecordCount()
        {
            // Inclusive count between the upper index fitted ToUpper and the lower index fitted
            // ToLower; indices 100 and 199 give 100 records.
            int newUpperIndex = Time.GetIndex(Time.CurrentRange.UpperValue, TimeViewClass.FitModeEnum.ToUpper);
            int newLowerIndex = Time.GetIndex(Time.CurrentRange.LowerValue, TimeViewClass.FitModeEnum.ToLower);
            return newUpperIndex - newLowerIndex + 1;
        }
        private String GetExtractedInfo()
        {
            // Info is written as an empty string.
            string result = "";
            return result;
        }
        /// <summary>
        /// Writes meta-data of TypeCommon to XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        private void WriteExtractedCommonMetaDataToXml(XmlWriterClass writer)
        {
            // ChannelCount and RecordCount describe the visible channels and the extracted window,
            // while StartTime is copied unchanged from the source.
            writer.WriteStartElement("Common");
            writer.WriteInt32Element("ChannelCount", GetExtractedChannelCount());
            writer.WriteInt32Element("RecordCount", GetExtractedRecordCount());
            writer.WriteBoolean32Element("MinMaxValues", MetaData.Common.HasMinMaxValues);
            writer.WriteDateTimeElement("StartTime", MetaData.Common.StartTime);
            writer.WriteStringElement("Info", GetExtractedInfo());
            writer.WriteStringElement("Comment", "");                     // Third party use.
            writer.WriteEndElement();
        }
    }
}
