/*
 * Smooths one recording channel with a moving average and writes the result into another channel.
 * Initialize stores the source channel and clamps the window size against the record count. Update
 * then walks all records once and keeps a running sum: each step adds the samples entering the
 * window and subtracts those leaving it. Each output is that sum divided by the current number of
 * points, rounded to the source channel's decimals.
 */
namespace MelriNo.HmgWin.Recording
{
    /// <summary>
    /// Filtering of a channels.
    /// </summary>
    public class ChannelFilterClass
    {
        /// <summary>
        /// Window size set by Initialize. Update uses only half of it, by integer division, as the
        /// reach on each side.
        /// </summary>
        private int filterValue;
        private MelriNo.Recording.RecordingClass recording;
        private int channelNumber;

        /// <summary>
        /// Constructor of <c>ChannelFilterClass</c>
        /// </summary>
        public ChannelFilterClass()
        {
        }

        /// <summary>
        /// Initializes the channel filter.
        /// </summary>
        public void Initialize(MelriNo.Recording.RecordingClass recording, int channelNumber, int filterValue)
        {
            this.recording = recording;
            this.channelNumber = channelNumber;

            // filterValue: Min = 5  und Max = Records - 2
            if (filterValue < 5)
            {
                this.filterValue = 5;
            }
            else
            {
                this.filterValue = filterValue;
            }
            // The upper clamp runs after the lower one, so a short recording can push the value
            // below 5. For example, RecordCount 6 turns 5 into 4.
            if (this.filterValue >= recording.MetaData.Common.RecordCount - 1)
            {
                this.filterValue = recording.MetaData.Common.RecordCount - 2;
            }
        }

        /// <summary>
        /// Must follow Initialize. Trace with filterValue 5 (reach 2): point 0 sums samples 0 and
        /// 1, and point 1 adds samples 2 and 3. From point 2 on, each step adds sample p+2 and
        /// subtracts sample p-2, so the window holds samples p-1 to p+2.
        /// </summary>
        public void Update(MelriNo.Recording.Data.ChannelDataClass filteredChannel)
        {
            int pointsCount = 0;
            double sum = 0;
            int shift;
            MelriNo.Recording.Data.ChannelDataClass channel = recording.Data.GetChannel(this.channelNumber);
            int recordCount = recording.MetaData.Common.RecordCount;
            int decimalCount = recording.MetaData.GetChannel(this.channelNumber).Decimals;

            for (int curPoint = 0; curPoint < recordCount; curPoint++)
            {
                int channelSubtractCount = 0;
                int channelAddCount = 0;

                // check the start of the data
                if (curPoint < this.filterValue / 2)
                {
                    shift = curPoint;
                    channelAddCount++;
                }
                else
                {
                    shift = this.filterValue / 2;
                    channelSubtractCount++;
                }

                // check the end of the data
                if (curPoint > recordCount - 1 - this.filterValue / 2)
                {
                    channelSubtractCount++;
                    shift = recordCount - curPoint - 1;
                }
                else
                {
                    channelAddCount++;
                    shift = System.Math.Min(this.filterValue / 2, shift);
                }

                // add points
                for (int addCount = 0; addCount < channelAddCount; addCount++)
                {
                    sum = sum + channel.Values.GetValue(curPoint + shift + addCount);
                    pointsCount++;
                }
                for (int subCount = 0; subCount < channelSubtractCount; subCount++)
                {
                    sum = sum - channel.Values.GetValue(curPoint - shift - subCount);
                    pointsCount--;
                }
                // An empty window writes the source channel's LowerValue instead of dividing by
                // zero.
                if (pointsCount == 0)
                {
                    filteredChannel.Values.SetValue(curPoint, recording.MetaData.GetChannel(this.channelNumber).MeasuringRange.LowerValue);
                }
                else
                {
                    // The average is rounded to the source channel's number of decimals.
                    filteredChannel.Values.SetValue(curPoint, System.Math.Round(sum / pointsCount, decimalCount));
                }
            }
        }
    }
}
