// Stand-in for ComponentPro.Pdf.Graphics.PdfGraphics (commercial library, served by no registry):
// draws on a PDF page through PDFsharp's XGraphics; aligned and word-wrapped text is laid out here.
using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;

namespace ComponentPro.Pdf.Graphics
{
    /// <summary>
    /// A saved drawing state, handed back to <see cref="PdfGraphics.Restore(PdfGraphicsState)"/>.
    /// </summary>
    public class PdfGraphicsState
    {
        internal PdfGraphicsState(XGraphicsState state)
        {
            State = state;
        }

        internal XGraphicsState State { get; }
    }

    /// <summary>
    /// The drawing surface of a page; coordinates in points from the top left corner.
    /// </summary>
    public class PdfGraphics
    {
        private readonly XGraphics graphics;

        internal PdfGraphics(XGraphics graphics)
        {
            this.graphics = graphics;
        }

        internal XGraphics Graphics
        {
            get { return graphics; }
        }

        public void DrawRectangle(PdfBrush brush, float x, float y, float width, float height)
        {
            graphics.DrawRectangle(brush.Brush, x, y, width, height);
        }

        public void DrawRectangle(PdfPen pen, float x, float y, float width, float height)
        {
            graphics.DrawRectangle(pen.Pen, x, y, width, height);
        }

        public void DrawRectangle(PdfPen pen, PdfBrush brush, float x, float y, float width, float height)
        {
            graphics.DrawRectangle(pen.Pen, brush.Brush, x, y, width, height);
        }

        public void DrawLine(PdfPen pen, float x1, float y1, float x2, float y2)
        {
            graphics.DrawLine(pen.Pen, x1, y1, x2, y2);
        }

        public void DrawEllipse(PdfPen pen, float x, float y, float width, float height)
        {
            graphics.DrawEllipse(pen.Pen, x, y, width, height);
        }

        public void DrawEllipse(PdfBrush brush, float x, float y, float width, float height)
        {
            graphics.DrawEllipse(brush.Brush, x, y, width, height);
        }

        public void DrawPolygon(PdfBrush brush, PointF[] points)
        {
            XPoint[] xPoints = new XPoint[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                xPoints[i] = new XPoint(points[i].X, points[i].Y);
            }
            graphics.DrawPolygon(brush.Brush, xPoints, XFillMode.Winding);
        }

        public void DrawImage(PdfImage image, float x, float y, float width, float height)
        {
            graphics.DrawImage(image.Image, x, y, width, height);
        }

        public void DrawImage(PdfImage image, float x, float y)
        {
            graphics.DrawImage(image.Image, x, y);
        }

        /// <summary>
        /// Draws text aligned to a point: the format's alignments tell which side of the text lies at the point.
        /// Lines break only at the text's line breaks.
        /// </summary>
        public void DrawString(string text, PdfFont font, PdfBrush brush, float x, float y, PdfStringFormat format)
        {
            DrawLines(font.BreakLines(text, 0), font, brush, new RectangleF(x, y, 0, 0), format);
        }

        /// <summary>
        /// Draws text aligned inside a rectangle, word-wrapped to its width when the format asks for it.
        /// </summary>
        public void DrawString(string text, PdfFont font, PdfBrush brush, RectangleF layoutRectangle, PdfStringFormat format)
        {
            float width = (format != null && format.WordWrap == PdfWordWrap.Word) ? layoutRectangle.Width : 0;
            DrawLines(font.BreakLines(text, width), font, brush, layoutRectangle, format);
        }

        private void DrawLines(List<string> lines, PdfFont font, PdfBrush brush, RectangleF rectangle, PdfStringFormat format)
        {
            PdfTextAlignment alignment = (format == null) ? PdfTextAlignment.Left : format.Alignment;
            PdfVerticalAlignment lineAlignment = (format == null) ? PdfVerticalAlignment.Top : format.LineAlignment;
            float lineHeight = font.LineHeight;
            float top = rectangle.Top;
            if (lineAlignment == PdfVerticalAlignment.Middle)
            {
                top += (rectangle.Height - lines.Count * lineHeight) / 2;
            }
            else if (lineAlignment == PdfVerticalAlignment.Bottom)
            {
                top += rectangle.Height - lines.Count * lineHeight;
            }
            foreach (string line in lines)
            {
                float left = rectangle.Left;
                if (alignment == PdfTextAlignment.Center)
                {
                    left += (rectangle.Width - font.GetWidth(line)) / 2;
                }
                else if (alignment == PdfTextAlignment.Right)
                {
                    left += rectangle.Width - font.GetWidth(line);
                }
                if (line.Length > 0)
                {
                    graphics.DrawString(line, font.Font, brush.Brush, left, top, XStringFormats.TopLeft);
                }
                top += lineHeight;
            }
        }

        public PdfGraphicsState Save()
        {
            return new PdfGraphicsState(graphics.Save());
        }

        public void Restore(PdfGraphicsState state)
        {
            graphics.Restore(state.State);
        }

        /// <summary>
        /// Restores the state saved by the most recent <see cref="Save"/>.
        /// </summary>
        public void Restore()
        {
            graphics.Restore();
        }

        /// <summary>
        /// Limits drawing to the rectangle (until the state is restored).
        /// </summary>
        public void SetClip(RectangleF rectangle)
        {
            graphics.IntersectClip(new XRect(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height));
        }

        public void TranslateTransform(float dx, float dy)
        {
            graphics.TranslateTransform(dx, dy);
        }

        /// <summary>
        /// Rotates the following drawing clockwise by the angle in degrees.
        /// </summary>
        public void RotateTransform(float angle)
        {
            graphics.RotateTransform(angle);
        }
    }
}
