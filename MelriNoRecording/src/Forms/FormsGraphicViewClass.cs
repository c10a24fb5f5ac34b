/*
 * The screen graph view: a GraphicClass drawn on a graph picture box and a legend picture box
 * through FormsCanvasClass. It paints on the boxes' Paint events, feeds the graph box's left
 * mouse button to the tools of the base class (zoom, shift, tracker, remarks) and toggles a
 * channel on a double click in the legend. Right clicks stay with the owner, which asks
 * IsMouseOver*, GetLegendChannelIndex and Remarks for its context menus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MelriNo.Graphic;
using MelriNo.Graphic.Forms;
using MelriNo.Recording.Presentation;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// Shows a recording view as graph and legend on two picture boxes.
    /// </summary>
    public class FormsGraphicViewClass : GraphicClass
    {
        private PictureBox graphicPictureBox;
        private PictureBox legendPictureBox;

        /// <summary>
        /// Binds the view to the two picture boxes; the boxes repaint through this object from now
        /// on.
        /// </summary>
        /// <param name="graphicPictureBox">picture box of the graph</param>
        /// <param name="legendPictureBox">picture box of the legend</param>
        /// <param name="recordingView">the shown view, may be null</param>
        public FormsGraphicViewClass(PictureBox graphicPictureBox, PictureBox legendPictureBox, RecordingViewClass recordingView)
            : base(recordingView)
        {
            this.graphicPictureBox = graphicPictureBox;
            this.legendPictureBox = legendPictureBox;

            graphicPictureBox.Paint += GraphicPictureBoxPaint;
            graphicPictureBox.Resize += PictureBoxResize;
            graphicPictureBox.MouseDown += GraphicPictureBoxMouseDown;
            graphicPictureBox.MouseMove += GraphicPictureBoxMouseMove;
            graphicPictureBox.MouseUp += GraphicPictureBoxMouseUp;

            legendPictureBox.Paint += LegendPictureBoxPaint;
            legendPictureBox.MouseDoubleClick += LegendPictureBoxMouseDoubleClick;
        }

        /// <summary>
        /// Repaints graph and legend.
        /// </summary>
        public override void Refresh()
        {
            if (graphicPictureBox != null)
            {
                graphicPictureBox.Invalidate();
                legendPictureBox.Invalidate();
            }
        }

        /// <summary>
        /// Cross for zoom, hand for shift, vertical split for the trackers, arrow otherwise.
        /// </summary>
        protected override void SetCursor()
        {
            if (graphicPictureBox == null)
            {
                return;
            }
            Cursor cursor;
            switch (graphicToolMode)
            {
                case GraphicToolEnum.Zoom:
                case GraphicToolEnum.ZoomY:
                    cursor = Cursors.Cross;
                    break;
                case GraphicToolEnum.Shift:
                case GraphicToolEnum.ShiftY:
                    cursor = Cursors.Hand;
                    break;
                case GraphicToolEnum.Track:
                case GraphicToolEnum.DeltaTrack:
                    cursor = Cursors.VSplit;
                    break;
                default:
                    cursor = Cursors.Default;
                    break;
            }
            if (graphicPictureBox.Cursor != cursor)
            {
                graphicPictureBox.Cursor = cursor;
            }
        }

        /// <summary>
        /// The graph and the legend side by side in one bitmap, as they are shown.
        /// </summary>
        public Image GetImage()
        {
            Size graphSize = graphicPictureBox.ClientSize;
            Size legendSize = legendPictureBox.ClientSize;
            Bitmap bitmap = new Bitmap(Math.Max(1, graphSize.Width + legendSize.Width), Math.Max(1, Math.Max(graphSize.Height, legendSize.Height)));
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                if (recordingView != null)
                {
                    Paint(new FormsCanvasClass(graphics, graphicPictureBox.Font, graphSize));
                    graphics.TranslateTransform(graphSize.Width, 0);
                    PaintLegend(new FormsCanvasClass(graphics, legendPictureBox.Font, legendSize));
                }
            }
            return bitmap;
        }

        private void GraphicPictureBoxPaint(object sender, PaintEventArgs e)
        {
            if (recordingView != null)
            {
                Paint(new FormsCanvasClass(e.Graphics, graphicPictureBox.Font, graphicPictureBox.ClientSize));
            }
        }

        /// <summary>
        /// Paints the legend and then fits the legend box to what was drawn, at least to its
        /// parent's area, so a scrolling parent can scroll a long legend.
        /// </summary>
        private void LegendPictureBoxPaint(object sender, PaintEventArgs e)
        {
            if (recordingView == null)
            {
                return;
            }
            Size size = PaintLegend(new FormsCanvasClass(e.Graphics, legendPictureBox.Font, legendPictureBox.ClientSize));
            if (legendPictureBox.Dock == DockStyle.None && legendPictureBox.Parent != null)
            {
                Size area = legendPictureBox.Parent.ClientSize;
                Size fit = new Size(Math.Max(size.Width + 8, area.Width), Math.Max(size.Height + 8, area.Height));
                if (fit != legendPictureBox.Size)
                {
                    legendPictureBox.Size = fit;
                }
            }
        }

        private void PictureBoxResize(object sender, EventArgs e)
        {
            Refresh();
        }

        private void GraphicPictureBoxMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                MouseDown(new PointStruct(e.X, e.Y));
            }
        }

        private void GraphicPictureBoxMouseMove(object sender, MouseEventArgs e)
        {
            MouseMove(new PointStruct(e.X, e.Y));
        }

        private void GraphicPictureBoxMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                MouseUp(new PointStruct(e.X, e.Y));
            }
        }

        private void LegendPictureBoxMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                MouseDoubleClick(new PointStruct(e.X, e.Y));
            }
        }
    }
}
