/*
 * Draws one channel as a line graph by condensing the records of the current view window into one
 * min/max column per horizontal pixel of the graph area. DrawLines stores the area and calls
 * Prepare. Prepare compares the view state cached from the previous call and rebuilds the columns
 * through BuildPixelColumns only when something changed or SetInvalid was called.
 * BuildPixelColumns sorts each record into a column by its normalized x value and widens
 * neighbouring columns so they touch. For a stopped recording, InterpolateBorders then fills empty
 * edge columns from the records just outside the window. Channels of an overlay recording beyond
 * its base channels are read with the overlay offset applied.
 */
using MelriNo.Graphic;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Presentation
{
    public class CompressedGraphClass
    {
        /// <summary>
        /// Summary of all records that fall into one pixel column: Min and Max are the normalized
        /// value range, First and Last are the values of the first and last record in index order,
        /// and Exists tells whether any record landed there.
        /// </summary>
        private struct PixelColumnStruct
        {
            public float Min;
            public float Max;
            public float First;
            public float Last;
            public bool Exists;
        };

        private CommonViewClass commonView;
        /// <summary>
        /// The channel whose normalized values are drawn; its CurrentRange is cached in range so a
        /// rescale triggers a rebuild.
        /// </summary>
        private ChannelViewClass channelView;
        /// <summary>
        /// recordCount and firstRecord describe the view window used to build the columns; -1 means
        /// not yet prepared.
        /// </summary>
        private int recordCount;
        private int firstRecord;
        private RangeStruct range;
        /// <summary>
        /// Graph area set by DrawLines before Prepare runs; its width sets the number of pixel
        /// columns.
        /// </summary>
        private RectangleStruct border;
        private IValueSeries xSeries;
        private RangeStruct xSeriesRange;
        /// <summary>
        /// Kept only for channels appended by an overlay recording; null for base channels and
        /// ordinary recordings.
        /// </summary>
        private OverlayRecordingClass overlayRecording;
        private int overlayOffset;
        private PixelColumnStruct[] pixelColumns;
        /// <summary>
        /// Forces the next Prepare to rebuild even if no cached value changed; cleared at the end
        /// of Prepare.
        /// </summary>
        private bool userInvalid = false;
        /// <summary>
        /// Set to false by InterpolateBorders when the first or last column holds an interpolated
        /// value rather than a real record, so DrawLines draws no marker there.
        /// </summary>
        private bool drawFirstPoint;
        private bool drawLastPoint;

        public CompressedGraphClass(CommonViewClass commonView, ChannelViewClass channelView)
        {
            this.commonView = commonView;
            this.channelView = channelView;
            // Starting at -1 makes the first Prepare see a change and build the columns.
            recordCount = -1;
            firstRecord = -1;
            pixelColumns = new PixelColumnStruct[0];

            overlayRecording = commonView.MetaData.Parent.Recording as OverlayRecordingClass;
            overlayOffset = 0;
            if (overlayRecording != null)
            {
                // Channels below BaseChannelCount belong to the base recording and are read
                // without the overlay shift.
                if (channelView.ChannelNumber < overlayRecording.BaseChannelCount)
                {
                    overlayRecording = null;
                }
            }
        }

        public void SetInvalid()
        {
            userInvalid = true;
        }

        /// <summary>
        /// Rebuilds all pixel columns from scratch for the current window and border width, reusing
        /// the array when the width is unchanged.
        /// </summary>
        private void BuildPixelColumns()
        {
            int width = (int)border.Width;
            if (pixelColumns.Length != width)
            {
                pixelColumns = new PixelColumnStruct[width];
            }

            for (int i = 0; i < width; i++)
            {
                // Every column is cleared first, so columns that receive no record stay empty and
                // are skipped when drawing.
                pixelColumns[i].Exists = false;
            }

            drawFirstPoint = true;
            drawLastPoint = true;

            // Before the first Prepare there is no window, so all columns stay empty.
            if (firstRecord==-1) return;

            // firstrecord and lastrecord track the first and last record indices, after the
            // overlay shift, that landed inside the graph; they stay -1 if none did.
            int firstrecord=-1;
            int lastrecord = -1;
            
            // Use the overlay record count (total number of records overlayed together) if defined,
            // otherwise the total number of records overall.
            int active_total_record_count = commonView.MetaData.RecordCount;
            if (overlayRecording != null)
            {
                active_total_record_count = overlayRecording.OverlayRecordCount;
            }

            // Walks the record indices of the current window; the x position always uses the
            // unshifted index, while the channel value is read at the overlay-shifted index.
            for (int uncompressed_pixel_index = firstRecord; uncompressed_pixel_index < firstRecord + recordCount; uncompressed_pixel_index ++)
            {
                int record_index = uncompressed_pixel_index;

                // Determine the compressed pixel from the aligned x series.
                int pixel=(int)(xSeries.GetNormalizedValue(record_index) * width);

                if (pixel >= 0 && pixel < width)
                {
                    if (overlayRecording != null)
                    {
                        // Shift the record index by the overlay offset and skip records
                        // that lie outside the overlayed records.
                        record_index -= overlayOffset;

                        if (record_index < 0 || record_index >= active_total_record_count)
                        {
                            continue; // skip point
                        }                      
                    }

                    if (firstrecord == -1)
                    {
                        firstrecord = record_index;
                    }

                    lastrecord = record_index;

                    // The first record in a column sets all four values; later ones only widen Min
                    // and Max and overwrite Last, so First and Last follow record order.
                    float value = (float)channelView.GetNormalizedValue(record_index);
                    if (pixelColumns[pixel].Exists)
                    {
                        if (value < pixelColumns[pixel].Min) pixelColumns[pixel].Min = value;
                        if (value > pixelColumns[pixel].Max) pixelColumns[pixel].Max = value;
                        pixelColumns[pixel].Last = value;
                    }
                    else
                    {
                        pixelColumns[pixel].Exists = true;
                        pixelColumns[pixel].Min = value;
                        pixelColumns[pixel].Max = value;
                        pixelColumns[pixel].First = value;
                        pixelColumns[pixel].Last = value;
                    }
                }
            }

            // Magic Adjustment of min/max values
            float lastMin = 0;
            float lastMax = 0;
            bool  hasLast = false;
            // Widens each column to reach the previous column's original range so neighbouring
            // columns join into one line. Example: previous 0.2 to 0.3, current 0.5 to 0.6 gives a
            // current column of 0.3 to 0.6. An empty column breaks the chain, so no bridge is
            // drawn across a gap.
            for (int i = 0; i < width; i++)
            {
                if (pixelColumns[i].Exists)
                {
                    float min = pixelColumns[i].Min;
                    float max = pixelColumns[i].Max;

                    float Min;
                    float Max;
                    if (hasLast)
                    {
                        if (lastMax < min) Min = lastMax; else Min = min;
                        if (lastMin > max) Max = lastMin; else Max = max;
                    }
                    else
                    {
                        Min = min;
                        Max = max;
                    }
                    pixelColumns[i].Min = Min;
                    pixelColumns[i].Max = Max;
                    // The unadjusted values are carried forward, so a widening does not spread
                    // further than one column.
                    lastMin = min;
                    lastMax = max;
                    hasLast = true;
                }
                else
                {
                    hasLast = false;
                }
            }

            // Edges are interpolated only when the recording has stopped.
            if (!commonView.MetaData.Parent.Recording.IsRunning)
            {
                InterpolateBorders(firstrecord, lastrecord, active_total_record_count);
            }
        }

        /// <summary>
        /// Fills an empty first or last column with the value where the straight line through the
        /// two records around that edge crosses normalized x 0 or 1. Example for the left edge:
        /// points (-0.1, 0.2) and (0.05, 0.5) give slope 2 and y = 2 × 0.1 + 0.2 = 0.4.
        /// </summary>
        private void InterpolateBorders(int firstRec, int lastRec, int recCount)
        {
            int width = (int)border.Width;

            drawFirstPoint = true;
            drawLastPoint = true;
            // Needs a record before firstRec; firstRec > 0 also excludes the -1 case where nothing
            // landed in the graph.
            if (!pixelColumns[0].Exists && firstRec > 0)
            {
                float y1 = (float)channelView.GetNormalizedValue(firstRec - 1);
                float y2 = (float)channelView.GetNormalizedValue(firstRec);
                double x1 =          xSeries.GetNormalizedValue(firstRec - 1 + overlayOffset);
                double x2 =          xSeries.GetNormalizedValue(firstRec + overlayOffset);

                double m = (y2 - y1) / (x2 - x1);

                float y = (float)(m * (0 - x1) + y1);
                pixelColumns[0].Exists = true;
                pixelColumns[0].First = y;
                pixelColumns[0].Last = y;
                pixelColumns[0].Min = y;
                pixelColumns[0].Max = y;
                drawFirstPoint = false;
            }

            // Needs a record after lastRec within recCount, and lastRec >= 0 means at least one
            // record was placed.
            if (!pixelColumns[width - 1].Exists && lastRec < recCount - 1 &&
                lastRec >= 0 )
            {
                float y1 = (float)channelView.GetNormalizedValue(lastRec);
                float y2 = (float)channelView.GetNormalizedValue(lastRec + 1);
                double x1 =          xSeries.GetNormalizedValue(lastRec + overlayOffset);
                double x2 =          xSeries.GetNormalizedValue(lastRec + 1 + overlayOffset);

                double m = (y2 - y1) / (x2 - x1);

                float y = (float)(m * (1 - x1) + y1);
                pixelColumns[width - 1].Exists = true;
                pixelColumns[width - 1].First = y;
                pixelColumns[width - 1].Last = y;
                pixelColumns[width - 1].Min = y;
                pixelColumns[width - 1].Max = y;
                drawLastPoint = false;
            }
        }

            
        /// <summary>
        /// Detects whether any input to the column build has changed since the last call and
        /// rebuilds only then; border must already be set because the width check reads it.
        /// </summary>
        private void Prepare(
            IValueSeries xSeries
            )
        {
            bool dirty = userInvalid;
            if (recordCount != commonView.CurrentRecordCount)
            {
                recordCount = commonView.CurrentRecordCount;
                dirty = true;
            }

            if (firstRecord != commonView.CurrentFirstRecord)
            {
                firstRecord = commonView.CurrentFirstRecord;
                dirty = true;
            }

            if (this.xSeries != xSeries)
            {
                this.xSeries = xSeries;
                dirty = true;
            }

            
            if (xSeriesRange != xSeries.CurrentRange)
            {
                xSeriesRange = xSeries.CurrentRange;
                dirty = true;
            }

            if (channelView.CurrentRange != range)
            {
                range = channelView.CurrentRange;
                dirty = true;
            }

            // A resized graph area needs a new column array even if the data is the same.
            if (pixelColumns.Length != (int)border.Width)
            {
                dirty = true;
            }

            // Overlay an value shift?
            if (overlayRecording != null)
            {
                if (overlayOffset != overlayRecording.OverlayOffset)
                {
                    overlayOffset = overlayRecording.OverlayOffset;
                    dirty = true;
                }
            }

            // The rebuild happens before userInvalid is cleared, so a pending SetInvalid is always
            // served once.
            if (dirty) BuildPixelColumns();

            userInvalid = false;
        }


        public bool SuppressPoints
        {
            set;
            get;
        }

        /// <summary>
        /// Draws each non-empty column as a vertical line from Min to Max and joins columns
        /// separated by gaps. Screen y is border.Bottom minus value × height, so normalized 0 is at
        /// the bottom and 1 at the top.
        /// </summary>
        public void DrawLines(
            CanvasClass canvas,
            RectangleStruct border,
            IValueSeries xSeries
            )
        {
            this.border = border;

            Prepare(xSeries);
            if (recordCount > 0)
            {
                canvas.ForeGroundColor = channelView.Color;
                int width = (int)border.Width;

                float lastLast = 0;
                int lastPix = -1;

                int firstPix = -1;
                for (int pix = 0; pix < width; pix++)
                {
                    if (pixelColumns[pix].Exists)
                    {
                        if (firstPix == -1)
                        {
                            firstPix = pix;
                        }

                        // Without time stamps the columns are drawn as solid lines; with time
                        // stamps the values are shown as points joined by dashed lines.
                        if (!commonView.MetaData.Parent.Time.HasTimeStamps)
                        {
                            // Markers appear only when there are at least 20 pixels per record,
                            // e.g. 10 records in a 200 pixel wide area, unless SuppressPoints is
                            // set.
                            if (recordCount * 20 <= width && !SuppressPoints)
                            {
                                if (pix == 0 && !drawFirstPoint)
                                {
                                }
                                else if (pix == width - 1 && !drawLastPoint)
                                {
                                }
                                else
                                {
                                    DrawPoint(canvas, border.Left + pix, border.Bottom - pixelColumns[pix].First * border.Height);
                                }
                            }
                            // The extra -1 on the Max end keeps the line one pixel long even when
                            // Min equals Max.
                            canvas.DrawClippedLine(
                                border,
                                border.Left + pix, border.Bottom - pixelColumns[pix].Min * border.Height,
                                border.Left + pix, border.Bottom - pixelColumns[pix].Max * border.Height - 1);
                        }
                        else
                        {
                            if (pix == 0 && !drawFirstPoint)
                            {
                            }
                            else if (pix == width - 1 && !drawLastPoint)
                            {
                            }
                            else
                            {
                                DrawPoint(canvas, border.Left + pix, border.Bottom - pixelColumns[pix].Min * border.Height);
                                DrawPoint(canvas, border.Left + pix, border.Bottom - pixelColumns[pix].Max * border.Height);
                                DrawPoint(canvas, border.Left + pix, border.Bottom - pixelColumns[pix].First * border.Height);
                                DrawPoint(canvas, border.Left + pix, border.Bottom - pixelColumns[pix].Last * border.Height);
                            }
                        }
                        // Neighbouring columns already touch through the min/max widening, so a
                        // connecting line from the previous column's Last to this column's First
                        // is drawn only across gaps of more than one pixel.
                        if (lastPix != -1)
                        {
                            if (pix - lastPix > 1)
                            {
                                if (!commonView.MetaData.Parent.Time.HasTimeStamps)
                                {
                                    canvas.DrawClippedLine(
                                    border,
                                    border.Left + lastPix, border.Bottom - lastLast * border.Height,
                                    border.Left + pix, border.Bottom - pixelColumns[pix].First * border.Height - 1);
                                }
                            }
                        }

                        if (commonView.MetaData.Parent.Time.HasTimeStamps)
                        {
                            canvas.DrawClippedDashedLine(
                                border,
                                border.Left + pix, border.Bottom - pixelColumns[pix].Min * border.Height,
                                border.Left + pix, border.Bottom - pixelColumns[pix].Max * border.Height - 1);
                            if (lastPix!=-1)
                            {
                                    // In time-stamp mode every column is joined to the previous
                                    // one, not only across gaps.
                                    canvas.DrawClippedDashedLine(
                                    border,
                                    border.Left + lastPix, border.Bottom - lastLast * border.Height,
                                    border.Left + pix, border.Bottom - pixelColumns[pix].First * border.Height - 1);
                            }   
                        }

                        // Remembers this column's last value and position as the start of the next
                        // connecting line.
                        lastLast = pixelColumns[pix].Last;
                        lastPix = pix;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a 3 by 3 filled square around the point; size / 2 is integer division giving 1,
        /// and the square is clipped to the graph area.
        /// </summary>
        private void DrawPoint(CanvasClass canvas, float x, float y)
        {
            int size = 3;
            RectangleStruct point = new RectangleStruct(x - (size / 2), y - (size / 2), size, size);
            canvas.DrawClippedFilledRectangle(border, point);
        }
        
        public override string ToString()
        {
            return "CompressedGraph";
        }
    }
}
