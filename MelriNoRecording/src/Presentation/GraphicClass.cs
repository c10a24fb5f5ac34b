/*
 * Serves as the base of a graph view. It lays out the graph, axis and legend areas on a canvas and
 * paints them in a fixed order. It also turns mouse input into zoom, shift, tracker and remark
 * actions on the recording view. Paint runs SetMetrics first, because every later step and the
 * mouse hit tests use the borders it computes. Per-channel GraphClass objects are created lazily
 * and kept, so their cached pixel columns survive between paints. Subclasses override Refresh and
 * SetCursor and call Paint, PaintLegend and the mouse methods. SetRecordingView connects the
 * view's Refresh event to the virtual Refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using MelriNo.Graphic;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Presentation
{
    public class GraphicClass
    {
        protected RecordingViewClass recordingView;
        /// <summary>
        /// One graph per channel view, created on first draw in DrawGraphs and reused afterwards.
        /// </summary>
        private Dictionary<ChannelViewClass, GraphClass> graphs = new Dictionary<ChannelViewClass, GraphClass>();
        
        protected TrackerClass tracker = new TrackerClass();
        protected RemarksClass remarks = new RemarksClass();
        protected XAxisClass xAxis = new XAxisClass();
        protected LeftYAxisClass leftYAxis = new LeftYAxisClass();
        protected RightYAxisClass rightYAxis = new RightYAxisClass();
        protected LegendClass legend = new LegendClass();

        /// <summary>
        /// recordCount, firstRecord, xRange and xSeries cache the state last used by SetXPositions;
        /// the -1 starts force a first computation.
        /// </summary>
        private int recordCount = -1;
        private int firstRecord = -1;
        private RangeStruct xRange;
        private IValueSeries xSeries;
        
        private RectangleStruct graphBorder;
     protected  RectangleStruct GraphBorder
     {
         get { return graphBorder; }
     }


     public RemarksClass Remarks
     {
         get { return remarks; }
     }


     public TrackerClass Tracker
     {
         get { return tracker; }
     }

        private RectangleStruct leftYScaleBorder;
      protected RectangleStruct LeftYScaleBorder
      {
          get { return leftYScaleBorder; }
      }

       private RectangleStruct rightYScaleBorder;
      protected RectangleStruct RightYScaleBorder
      {
          get { return rightYScaleBorder; }
      }

       private RectangleStruct xScaleBorder;        
      protected RectangleStruct XScaleBorder
      {
          get { return xScaleBorder; }
      }

       private RectangleStruct legendBorder;
      protected RectangleStruct LegendBorder
      {
          get { return legendBorder; }
      }

     

        /// <summary>
        /// Passed to legend.Draw on every PaintLegend call.
        /// </summary>
        protected bool limitLegendAtBorder = false;
        /// <summary>
        /// One row rectangle per channel of the recording, built in SetLegendMetrics;
        /// GetLegendChannelIndex expects PaintLegend to have run first.
        /// </summary>
        private RectangleStruct[] legendChannelsBorder;

        protected GraphicToolEnum graphicToolMode = GraphicToolEnum.None;

        /// <summary>
        /// Normalized x values of the current window, used only by uncompressed drawing.
        /// </summary>
        private double[] xPositions;

        private bool userInvalid = false;
        private bool isDrag = false;
        /// <summary>
        /// downPoint is where the drag began; movePoint is the latest mouse position and is used to
        /// draw the zoom overlays.
        /// </summary>
        private PointStruct downPoint;
        
      protected  PointStruct movePoint;
        /// <summary>
        /// Previous position during a shift drag, so each move shifts only by the distance since
        /// the last move.
        /// </summary>
        private PointStruct lastShiftPoint;

        
        /// <summary>
        /// Event adapter for the recording view's Refresh event that calls the virtual Refresh.
        /// </summary>
        private void Refresh(object sender, EventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// Does nothing here; a subclass repaints in its override.
        /// </summary>
        public virtual void Refresh()
        {
        }

        protected GraphicClass(RecordingViewClass recordingView)
        {
            SetRecordingView(recordingView);
        }

        protected virtual void SetCursor()
        {
        }

        /// <summary>
        /// Also sets the tracker mode to match the tool: single for Track, delta for DeltaTrack and
        /// none otherwise. It then updates the cursor and repaints.
        /// </summary>
        public void SetGraphicTool(GraphicToolEnum graphicTool)
        {
            this.graphicToolMode = graphicTool;


            if (graphicTool == GraphicToolEnum.Track)
            {
                tracker.Mode = TrackerModeEnum.Single;
            }
            else if (graphicTool == GraphicToolEnum.DeltaTrack)
            {
                tracker.Mode = TrackerModeEnum.Delta;
            }
            else
            {
                tracker.Mode=TrackerModeEnum.None;
            }

            SetCursor();

            Refresh();
        }

        /// <summary>
        /// Lays out the graph area between the two y-axis strips and above the x-axis strip. Each
        /// axis starts at 15 pixels and grows by the scale width of every visible channel that
        /// shows on that side. For example, one left scale of 40 pixels gives a left width of 55.
        /// Borders are rebuilt only when the x-axis height or one of the axis widths differs from
        /// the stored ones.
        /// </summary>
        public void SetMetrics(CanvasClass canvas)
        {
            float leftAxisWidth = 15;
            float rightAxisWidth = 15;

            RectangleStruct metricsBorder = new RectangleStruct(0, 0, canvas.Width, canvas.Height);
            metricsBorder.Inflate(-4);

            foreach (ChannelViewClass channel in recordingView.VisibleYSeries())
            {
                if (channel.ShowLeftScale)
                {
                    leftAxisWidth += YAxisClass.CalculateWidth(canvas, channel);
                }
                if (channel.ShowRightScale)
                {
                    rightAxisWidth += YAxisClass.CalculateWidth(canvas, channel);
                }
            }


            
            float xhe = XAxisClass.CalculateHeight(canvas);

            bool isDirty = (xhe != xScaleBorder.Height) ||
                (leftAxisWidth != leftYScaleBorder.Width) || (rightAxisWidth != rightYScaleBorder.Width);

            if (isDirty)
            {
                this.graphBorder = new RectangleStruct(
                    metricsBorder.Left + leftAxisWidth + 1,
                    metricsBorder.Top + 1,
                    metricsBorder.Width - leftAxisWidth - rightAxisWidth - 2,
                    metricsBorder.Height - xhe - 2);
                // The tracker and remarks receive the same area as the graph so their coordinates
                // match the plotted lines.
                tracker.SetDisplayArea(this.graphBorder);
                remarks.SetDisplayArea(graphBorder);

                this.xScaleBorder = new RectangleStruct(
                        graphBorder.Left + 1,
                        graphBorder.Bottom + 1,
                        graphBorder.Width - 2,
                        xhe - 2);
                xAxis.SetDisplayArea(xScaleBorder);

                this.leftYScaleBorder = new RectangleStruct(
                    metricsBorder.Left + 1,
                    metricsBorder.Top + 1,
                    leftAxisWidth - 2,
                    graphBorder.Height - 2);
                leftYAxis.SetDisplayArea(leftYScaleBorder);

                this.rightYScaleBorder = new RectangleStruct(
                    graphBorder.Right + 1,
                    metricsBorder.Top + 1,
                    rightAxisWidth - 2,
                    graphBorder.Height - 2);
                rightYAxis.SetDisplayArea(rightYScaleBorder);
            }
        }

        /// <summary>
        /// Lays out the legend across the padded canvas and stacks one row per channel of the
        /// recording, starting 4 pixels below the top with 2 pixels between rows. For example, a
        /// row height of 14 puts rows at top + 4, top + 20 and top + 36.
        /// </summary>
        private void SetLegendMetrics(CanvasClass canvas)
        {
            RectangleStruct metricsBorder = new RectangleStruct(0, 0, canvas.Width, canvas.Height);
            metricsBorder.Inflate(-4);

            float width = LegendClass.CalculateWidth(canvas, recordingView);

            this.legendBorder = new RectangleStruct(
                metricsBorder.Left + 1,
                metricsBorder.Top + 1,
                 metricsBorder.Width - 2,
                  metricsBorder.Height - 2);
            bool isDirty = ((metricsBorder.Height != this.legendBorder.Height) ||
                (width != this.legendBorder.Width));
            if (isDirty)
            {
                legend.SetDisplayArea(legendBorder);

                // Rows cover all channels, not only the visible ones, so a row index equals the
                // channel number passed to GetChannel.
                this.legendChannelsBorder = new RectangleStruct[recordingView.Common.MetaData.ChannelCount];

                float top = legendBorder.Top + 4;

                float chanelHeight = LegendClass.CalcChannelHeight(canvas, recordingView);

                for (int i = 0; i < recordingView.Common.MetaData.ChannelCount; i++)
                {
                    this.legendChannelsBorder[i] = new RectangleStruct(legendBorder.Left, top, legendBorder.Width, chanelHeight);
                    top += chanelHeight + 2;
                }
            }
        }

        protected void DrawGrid(CanvasClass canvas,RectangleStruct border)
        {
            DrawUtilities.DrawGrid(canvas, border);
        }      

        public void SetInvalid()
        {
            userInvalid = true;
        }

        public bool SuppressLinePoints
        {
            set;
            get;
        }

        /// <summary>
        /// Recomputes xPositions only when the window, the x series or its range changed, or
        /// SetInvalid was called; userInvalid is cleared by DrawGraphs, not here.
        /// </summary>
        private void SetXPositions()
        {
            bool isDirty = userInvalid;

            if (recordCount != recordingView.Common.CurrentRecordCount)
            {
                recordCount = recordingView.Common.CurrentRecordCount;
                isDirty = true;
            }

            if (firstRecord != recordingView.Common.CurrentFirstRecord)
            {
                firstRecord = recordingView.Common.CurrentFirstRecord;
                isDirty = true;
            }

            if (xSeries != recordingView.XSeries)
            {
                xSeries = recordingView.XSeries;
                isDirty = true;
            }

            if (xSeries.CurrentRange != xRange)
            {
                xRange = xSeries.CurrentRange;
                isDirty = true;
            }

            
            if (isDirty)
            {
                xPositions = xSeries.GetNormalizedValues(firstRecord, recordCount);
            }
        }

        /// <summary>
        /// Compressed drawing is chosen whenever the view is not an XY graphic; the channel and
        /// width are not consulted.
        /// </summary>
        private bool IsCompressionPossible(ChannelViewClass channelView, float width)
        {
            return !recordingView.Common.XyGraphic;
        }

        /// <summary>
        /// Draws every visible channel, passing a pending SetInvalid to each graph before
        /// userInvalid is cleared after the loop.
        /// </summary>
        protected void DrawGraphs(CanvasClass canvas, RectangleStruct border)
        {
            foreach (ChannelViewClass yseries in recordingView.VisibleYSeries())
            {
                GraphClass graph;
                if (!graphs.TryGetValue(yseries, out graph))
                {
                    graph = new GraphClass(recordingView.Common, yseries);
                    graphs.Add(yseries, graph);
                }

                if (userInvalid) graph.SetInvalid();

                if (IsCompressionPossible(yseries, border.Width))
                {
                    graph.SuppressPoints = this.SuppressLinePoints;
                    graph.DrawCompressedLines(canvas, border, recordingView.XSeries);
                }
                else
                {
                    // Called once per channel, but it recomputes only after a change, so later
                    // channels reuse the same positions.
                    SetXPositions();
                    graph.DrawUncompressedLines(canvas, border, this.xPositions);
                }
            }
            userInvalid = false;
        }

        /// <summary>
        /// Shows the rubber-band rectangle from the press point to the current point while dragging
        /// with the Zoom tool.
        /// </summary>
        protected void DrawZoomRectangle(
            CanvasClass canvas,
            RectangleStruct border
            )
        {
                canvas.ForeGroundColor = 0x000000U;
                if (isDrag)
                {
                    if (graphicToolMode == GraphicToolEnum.Zoom)
                    {
                        RectangleStruct rectangle = new RectangleStruct(this.downPoint, this.movePoint);
                        canvas.DrawRectangle(rectangle);
                    }
                }
        }


        /// <summary>
        /// While dragging with ZoomY, draws a vertical line at the current x from the press height
        /// to the current height, with 9 pixel ticks at both ends.
        /// </summary>
        protected void DrawZoomYLine(
                    CanvasClass canvas,
                    RectangleStruct border
                    )
        {
          

            canvas.ForeGroundColor = 0x000000U;
            if (isDrag)
            {
                if (graphicToolMode == GraphicToolEnum.ZoomY)
                {
                    PointStruct from = new PointStruct(movePoint.X, downPoint.Y);

                    canvas.DrawLine(from, movePoint);

                    canvas.DrawLine(from.X - 4, from.Y, from.X + 4, from.Y);
                    canvas.DrawLine(movePoint.X - 4, movePoint.Y, movePoint.X + 4, movePoint.Y);
                }
            }
        }

     
       
   

        /// <summary>
        /// Paints in a fixed order so later layers lie on top: grid, channel lines, zoom overlays,
        /// tracker and remarks, then the axes, which receive the tracker. Any exception is caught
        /// and its stack trace written to the console, which skips the remaining steps of that
        /// paint.
        /// </summary>
        protected void Paint(
            CanvasClass canvas
            )
        {
            try
            {
                SetMetrics(canvas);

                DrawGrid(canvas, GraphBorder);
                DrawGraphs(canvas, GraphBorder);                

                DrawZoomRectangle(canvas, GraphBorder);
                DrawZoomYLine(canvas, GraphBorder);

                // Tracker and Remarks only available for not xy-diagrams.
                if (!recordingView.Common.XyGraphic)
                {
                    tracker.Draw(canvas);
                    remarks.Draw(canvas);                
                }

                leftYAxis.Draw(canvas, tracker);
                rightYAxis.Draw(canvas, tracker);
                xAxis.Draw(canvas, tracker);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the size reported by the legend, or an empty Size if painting failed.
        /// </summary>
        protected Size PaintLegend(
            CanvasClass canvas
            )
        {
            Size size = new Size();
            try
            {
                SetLegendMetrics(canvas);

                size = this.legend.Draw(canvas, limitLegendAtBorder);

            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
            }
            return size;
        }

        /// <summary>
        /// Also requires a recording view, so mouse actions do nothing without one.
        /// </summary>
        public bool IsMouseOverGraphs(PointStruct point)
        {
            bool isOver = GraphBorder.Contains(point);
            isOver = isOver && (recordingView != null);
            return isOver;
        }

        public bool IsMouseOverLeftYAxis(PointStruct point)
        {
            bool isOver = false;
            if (leftYScaleBorder.Contains(point))
            {
                isOver = true;
            }
            return isOver;
        }

        public bool IsMouseOverRightYAxis(PointStruct point)
        {
            bool isOver = false;
            if (rightYScaleBorder.Contains(point))
            {
                isOver = true;
            }
            return isOver;
        }

        public bool IsMouseOverXAxis(PointStruct point)
        {
            bool isOver = false;
            if (xScaleBorder.Contains(point))
            {
                isOver = true;
            }
            return isOver;
        }

        /// <summary>
        /// Returns the index of the first legend row containing the point, or null outside the
        /// legend or in the 2 pixel gaps between rows.
        /// </summary>
        public int? GetLegendChannelIndex(PointStruct point)
        {
            int? channelIndex = null;
            if (legendBorder.Contains(point))
            {
                for (int i = 0; i < recordingView.Common.MetaData.ChannelCount; i++)
                {
                    if (legendChannelsBorder[i].Contains(point))
                    {
                        channelIndex = i;
                        break;
                    }
                }
            }
            return channelIndex;
        }

        /// <summary>
        /// Converts a screen x to the graph's normalized x, e.g. Left 60, Width 400 and x 160 give
        /// 0.25; points left or right of the graph give values below 0 or above 1.
        /// </summary>
        public float NormalizeX(float x)
        {
            float N = (x - this.graphBorder.Left) / this.graphBorder.Width;
            return N;
        }

        /// <summary>
        /// Converts a screen y to normalized y, measured up from the bottom; e.g. Bottom 500,
        /// Height 400 and y 400 give 0.25.
        /// </summary>
        public float NormalizeY(float y)
        {
            float N = (this.graphBorder.Bottom - y) / this.graphBorder.Height;
            return N;

        }

        /// <summary>
        /// A press inside the graph starts a drag and selects the view. The shift tools open an
        /// edit on the view, which MouseUp closes with EndEdit. Tracker tools press the tracker
        /// except in XY mode. Any other tool except Zoom and ZoomY places remarks, and only while
        /// the recording is stopped.
        /// </summary>
        protected void MouseDown(
            PointStruct p
            )
        {
            if (recordingView == null) return;
            if (IsMouseOverGraphs(p))
            {
                recordingView.Select();
                isDrag = true;
                downPoint = p;
                movePoint = p;
                switch (graphicToolMode)
                {
                    case GraphicToolEnum.Shift:
                        {
                            recordingView.BeginEdit();
                            lastShiftPoint = p;
                            break;
                        }
                    case GraphicToolEnum.ShiftY:
                        {
                            recordingView.BeginEdit();
                            lastShiftPoint = p;
                            break;
                        }
                    case GraphicToolEnum.Track:                                                
                    case GraphicToolEnum.DeltaTrack:
                        if (!recordingView.Common.XyGraphic)
                        {
                            tracker.MouseDown(p);
                            this.Refresh();
                        }
                        break;
                    default:
                        {
                            if (!recordingView.Common.XyGraphic)
                            {
                                if (!recordingView.Recording.IsRunning && graphicToolMode != GraphicToolEnum.Zoom
                                    && graphicToolMode != GraphicToolEnum.ZoomY)
                                {
                                    remarks.MouseDown(p);
                                }
                            }
                            break;
                        }
                }            
            }
        }

        /// <summary>
        /// A double click on a legend row toggles that channel's visibility and repaints.
        /// </summary>
        protected void MouseDoubleClick(
            PointStruct p
            )
        {
            if (recordingView == null) return;

            int? channelIndex = GetLegendChannelIndex(p);
            if (channelIndex != null)
            {
                ChannelViewClass channel = recordingView.GetChannel((int)channelIndex);
                channel.IsVisible = !channel.IsVisible;
                this.Refresh();
            }
        }

        /// <summary>
        /// movePoint is updated even outside the graph. Remarks, tracker and shift actions react
        /// only inside it. Shift moves the view on both axes by the normalized distance from
        /// lastShiftPoint, while ShiftY moves it only vertically. Each drag move inside the graph
        /// repaints.
        /// </summary>
        protected void MouseMove(
           PointStruct p
           )
        {
            if (recordingView == null) return;
            this.movePoint = p;
            if (IsMouseOverGraphs(p))
            {


                if (!recordingView.Common.XyGraphic)
                {
                    remarks.MouseMove(p);
                    tracker.MouseMove(p);
                }


                if (isDrag)
                {
                    switch (graphicToolMode)
                    {
                        case GraphicToolEnum.Shift:
                            {
                                this.recordingView.ShiftX(NormalizeX(this.lastShiftPoint.X), NormalizeX(p.X));
                                this.recordingView.ShiftY(NormalizeY(this.lastShiftPoint.Y), NormalizeY(p.Y));
                                lastShiftPoint = p;
                                break;
                            }
                        case GraphicToolEnum.ShiftY:
                            {
                                this.recordingView.ShiftY(NormalizeY(this.lastShiftPoint.Y), NormalizeY(p.Y));
                                lastShiftPoint = p;
                                break;
                            }
                        default: break;
                    }
                    this.Refresh();
                }
            }
            SetCursor();
        }

        /// <summary>
        /// Ends a drag and applies the tool. Zoom passes both corners in normalized form, ZoomY
        /// passes only the two heights, shift tools close the edit opened in MouseDown, and
        /// remaining tools release the tracker or remarks except in XY mode.
        /// </summary>
        protected void MouseUp(PointStruct p)
        {
            if (recordingView == null) return;
            if (isDrag)
            {
                isDrag = false;

                switch (graphicToolMode)
                {
                    case GraphicToolEnum.Zoom:
                        {
                            recordingView.ZoomRange(
                                NormalizeX(this.downPoint.X), NormalizeX(p.X),
                                NormalizeY(this.downPoint.Y), NormalizeY(p.Y));
                            break;
                        }
                    case GraphicToolEnum.ZoomY:
                        {
                            recordingView.ZoomYRange(NormalizeY(this.downPoint.Y), NormalizeY(p.Y));
                            break;
                        }
                    case GraphicToolEnum.Track:                    
                    case GraphicToolEnum.DeltaTrack:
                        if (!recordingView.Common.XyGraphic)
                        {
                            tracker.MouseUp(p);
                        }
                        break;

                    case GraphicToolEnum.Shift:
                        {
                            recordingView.EndEdit();
                            break;
                        }
                    case GraphicToolEnum.ShiftY:
                        {
                            recordingView.EndEdit();
                            break;
                        }
                    default:
                        {
                            if (!recordingView.Common.XyGraphic)
                            {
                                remarks.MouseUp(p);
                            }
                            break;
                        }
                }
                this.Refresh();
            }
        }

        /// <summary>
        /// Subscribes Refresh to the new view's event and configures every part with it, including
        /// when it is null.
        /// </summary>
        public void SetRecordingView(RecordingViewClass recordingView)
        {
            if (this.recordingView != null)
            {
                this.recordingView.Refresh -= new EventHandler(this.Refresh);
            }
            this.recordingView = recordingView;
            if (recordingView != null)
            {
                recordingView.Refresh += new EventHandler(this.Refresh);
            }
            tracker.Configure(recordingView);
            xAxis.Configure(recordingView);
            leftYAxis.Configure(recordingView);
            rightYAxis.Configure(recordingView);
            legend.Configure(recordingView);
            remarks.Configure(recordingView);
        }
        
        public override string ToString()
        {
            return "GraphicView";
        }
    }
}
