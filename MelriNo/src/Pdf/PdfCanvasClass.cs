/*
 * Draws a canvas's text, lines, shapes and images onto PDF page graphics, so shared drawing code
 * can render to a PDF page. The constructor sets up the font, colours and text alignment, and each
 * drawing call then uses them. Colours arrive as 24-bit RGB values and are turned into cached
 * brushes and a pen. Every coordinate is shifted by a fixed x/y offset, which places the canvas at
 * a chosen spot on the page; widths and heights are passed through unchanged.
 */
using System.Drawing;
using ComponentPro.Pdf;
using ComponentPro.Pdf.Graphics;
using MelriNo.Graphic;

namespace MelriNo.Pdf
{
    public sealed class PdfCanvasClass : CanvasClass
    {
        #region members

        private PdfGraphics graphics;
        private Font font;
        /// <summary>
        /// Rebuilt from font whenever the font, size or style changes; text measuring and drawing
        /// go through this object.
        /// </summary>
        PdfFont pdfFont;
        private PdfColor backgroundColor;
        private PdfColor foregroundColor;
        private PdfBrush backgroundBrush;
        private PdfBrush foregroundBrush;
        private PdfPen foregroundPen;
        private AlignmentEnum textAlignment;
        /// <summary>
        /// Shared by measuring and drawing; rebuilt by SetTextAlignment, and the DrawText overloads
        /// set its word wrap in place, which carries over to later measuring and drawing.
        /// </summary>
        PdfStringFormat stringFormat;
        /// <summary>
        /// Taken from the constructor's font and not updated by SetFont, so SetDefaultFontSize
        /// always goes back to the first font's size.
        /// </summary>
        private float defaultFontSize;
        /// <summary>
        /// Added to every x coordinate; e.g. with xOffset 20, Clear(0, …) paints from page x = 20.
        /// </summary>
        private readonly float xOffset;
        private readonly float yOffset;

        #endregion

        #region constructors

        private static uint ColorToUint(Color value)
        {
            // Drops the alpha byte: opaque red 0xFFFF0000 becomes 0x00FF0000.
            return (uint)value.ToArgb() & 0xffffff;
        }

        private static Color UintToColor(uint value)
        {
            // Forces full opacity by setting the alpha byte: 0x00FF00 becomes 0xFF00FF00. A round
            // trip through these two helpers therefore loses any transparency.
            return Color.FromArgb((int)(value | 0xff000000));
        }

        public PdfCanvasClass(PdfGraphics graphics, Font font, Size size, float xOffset, float yOffset)
        {
            this.graphics = graphics;
            this.font = font;
            this.xOffset = xOffset;
            this.yOffset = yOffset;
            pdfFont = new PdfTrueTypeFont(font, true);
            Width = size.Width;
            Height = size.Height;
            defaultFontSize = font.Size;
            // Colours and alignment are set here so brushes, pen and stringFormat exist before any
            // measuring or drawing call uses them.
            SetBackgroundColor(0xffffff);
            SetForegroundColor(0x000000);
            SetTextAlignment(AlignmentEnum.LeftTop);
        }

        #endregion

        #region methods

        public void SetFont(Font font)
        {
            this.font = font;
            pdfFont = new PdfTrueTypeFont(font, true);
        }

        public override void SetDefaultFontSize()
        {
            SetFontSize(defaultFontSize);
        }

        public override void SetFontSize(float size)
        {
            // Rebuilds the font only when the size really changes, so repeated calls with the same
            // size create no new font objects.
            if (font.Size != size)
            {
                font = new Font(font.FontFamily, size, font.Style);
                pdfFont = new PdfTrueTypeFont(font, true);
            }
        }

        public override void SetBoldFont()
        {
            // Replaces the whole style with Bold, so other style flags such as italic are dropped;
            // SetRegularFont does the same with Regular.
            font = new Font(font.FontFamily, font.Size, FontStyle.Bold);
            pdfFont = new PdfTrueTypeFont(font, true);
        }

        public override void SetRegularFont()
        {
            font = new Font(font.FontFamily, font.Size, FontStyle.Regular);
            pdfFont = new PdfTrueTypeFont(font, true);
        }

        protected override void SetBackgroundColor(uint value)
        {
            backgroundColor = UintToColor(value);
            backgroundBrush = new PdfSolidBrush(backgroundColor);
        }

        protected override uint GetBackgroundColor()
        {
            return ColorToUint(backgroundColor);
        }

        protected override void SetForegroundColor(uint value)
        {
            foregroundColor = new PdfColor(UintToColor(value));
            foregroundBrush = new PdfSolidBrush(foregroundColor);
            foregroundPen = new PdfPen(foregroundColor, 1f);
        }

        protected override uint GetForegroundColor()
        {
            return ColorToUint(foregroundColor);
        }

        public override float GetTextWidth(string text)
        {
            // Measures with the current stringFormat and adds 5 units of padding; the height
            // methods below add 1.
            return pdfFont.MeasureString(text, stringFormat).Width + 5;
        }


        public override float GetTextHeight()
        {
            // Uses the height of the single letter "A" as a one-line height for the current font.
            return pdfFont.MeasureString("A").Height + 1;
        }

        public override float GetTextHeight(string text)
        {
            return pdfFont.MeasureString(text).Height + 1;
        }

        public override float GetTextHeight(string text, float width)
        {
            // Measures with the width limit, so wrapped text gives the height of all its lines.
            return pdfFont.MeasureString(text, width).Height + 1;
        }

        public override void Clear(float left, float top, float width, float height)
        {
            // Paints the area with the background brush, giving an erased look; Fill uses the
            // foreground brush instead.
            graphics.DrawRectangle(backgroundBrush, left + xOffset, top + yOffset, width, height);
        }

        public override void Fill(float left, float top, float width, float height)
        {
            graphics.DrawRectangle(foregroundBrush, left + xOffset, top + yOffset, width, height);
        }

        protected override void SetTextAlignment(AlignmentEnum value)
        {
            textAlignment = value;
            stringFormat = new PdfStringFormat();
            // Masking with HorizontalCenter keeps only the bits value shares with it; a result
            // equal to Left or Right picks that side, and any other result gives Center.
            AlignmentEnum horizontal = value & AlignmentEnum.HorizontalCenter;
            if (horizontal == AlignmentEnum.Left)
            {
                stringFormat.Alignment = PdfTextAlignment.Left;
            }
            else if (horizontal == AlignmentEnum.Right)
            {
                stringFormat.Alignment = PdfTextAlignment.Right;
            }
            else
            {
                stringFormat.Alignment = PdfTextAlignment.Center;
            }
            // The vertical part is handled the same way: Top or Bottom picks that edge, anything
            // else gives Middle.
            AlignmentEnum vertical = value & AlignmentEnum.VerticalCenter;
            if (vertical == AlignmentEnum.Top)
            {
                stringFormat.LineAlignment = PdfVerticalAlignment.Top;
            }
            else if (vertical == AlignmentEnum.Bottom)
            {
                stringFormat.LineAlignment = PdfVerticalAlignment.Bottom;
            }
            else
            {
                stringFormat.LineAlignment = PdfVerticalAlignment.Middle;
            }
        }

        protected override AlignmentEnum GetTextAlignment()
        {
            return textAlignment;
        }

        public override void DrawText(float x, float y, string text)
        {
            stringFormat.WordWrap = PdfWordWrap.Word;
            graphics.DrawString(text, pdfFont, foregroundBrush, x + xOffset, y + yOffset, stringFormat);
        }

        public override void DrawText(float left, float top, float width, float height, string text)
        {
            stringFormat.WordWrap = PdfWordWrap.Word;
            // Only the origin is offset; the rectangle's size sets where word wrapping and
            // alignment apply.
            RectangleF rect = new RectangleF(left + xOffset, top + yOffset, width, height);
            graphics.DrawString(text,
                                pdfFont,
                                foregroundBrush,
                                rect,
                                stringFormat);
        }

        public override void DrawClippedText(RectangleStruct border, float left, float top, float width, float height, string text)
        {
            // The clip border is offset like the text, so both share one coordinate space.
            RectangleF clip = new RectangleF(border.Left + xOffset, border.Top + yOffset, border.Width, border.Height);
            PdfGraphicsState state = graphics.Save();
            graphics.SetClip(clip);
            DrawText(left, top, width, height, text);
            // Restoring the saved state removes the clip, so later drawing is not cut off by it.
            graphics.Restore(state);
        }

        public override void DrawVerticalText(float x, float y, string text)
        {
            // The measured height is used to shift the origin down before rotating, so the rotated
            // text starts from that lower point.
            SizeF size = pdfFont.MeasureString(text);
            graphics.Save();
            graphics.TranslateTransform(x + xOffset,
                                        y + yOffset + size.Height);
            // A 270-degree turn makes the string run vertically; Restore afterwards undoes the
            // translation and rotation for later calls.
            graphics.RotateTransform(270);
            graphics.DrawString(text, pdfFont, foregroundBrush, 0, 0, stringFormat);
            graphics.Restore();
        }

        public override void DrawLine(float x1, float y1, float x2, float y2)
        {
            graphics.DrawLine(foregroundPen, x1 + xOffset, y1 + yOffset, x2 + xOffset, y2 + yOffset);
        }

        public override void DrawDashedLine(float x1, float y1, float x2, float y2)
        {
            // The pen's dash style is saved and put back after drawing, so later lines drawn with
            // the shared pen stay solid.
            PdfDashStyle style = foregroundPen.DashStyle;
            foregroundPen.DashStyle = PdfDashStyle.Dash;
            graphics.DrawLine(foregroundPen, x1 + xOffset, y1 + yOffset, x2 + xOffset, y2 + yOffset);
            foregroundPen.DashStyle = style;
        }

        public override void DrawRectangle(float left, float top, float width, float height)
        {
            graphics.DrawRectangle(foregroundPen, left + xOffset, top + yOffset, width, height);
        }

        public override void DrawFilledRectangle(float left, float top, float width, float height)
        {
            // Passing both pen and brush fills the rectangle and also strokes its outline, unlike
            // Fill, which only fills.
            graphics.DrawRectangle(foregroundPen, foregroundBrush, left + xOffset, top + yOffset, width, height);
        }

        public override void DrawEllipse(float left, float top, float width, float height)
        {
            graphics.DrawEllipse(foregroundPen, left + xOffset, top + yOffset, width, height);
        }

        public override void FillEllipse(float left, float top, float width, float height)
        {
            graphics.DrawEllipse(foregroundBrush, left + xOffset, top + yOffset, width, height);
        }

        /// <summary>
        /// Copies each point with the offset applied; an empty array gives an empty point list.
        /// </summary>
        public override void FillPolygon(PointStruct[] pointStruct)
        {
            int i = 0;
            PointF[] points = new PointF[pointStruct.Length];
            foreach (PointStruct item in pointStruct)
            {
                points[i] = new PointF(pointStruct[i].X + xOffset, pointStruct[i].Y + yOffset);
                i++;
            }
            graphics.DrawPolygon(foregroundBrush, points);
        }

        public void DrawBitmap(Image image, float x, float y, float width, float height)
        {
            // Wraps the image for PDF output on each call, then hands it to the PdfImage overload,
            // which applies the offset.
            PdfImage pdfImage = new PdfBitmap(image);
            DrawBitmap(pdfImage, x, y, width, height);
        }

        public void DrawBitmap(Image image, float x, float y)
        {
            PdfImage pdfImage = new PdfBitmap(image);
            DrawBitmap(pdfImage, x, y);
        }

        public void DrawBitmap(PdfImage image, float x, float y, float width, float height)
        {
            graphics.DrawImage(image, x + xOffset, y + yOffset, width, height);
        }

        public void DrawBitmap(PdfImage image, float x, float y)
        {
            // With no size given, the image is drawn at the size the library chooses for it.
            graphics.DrawImage(image, x + xOffset, y + yOffset);
        }

        #endregion
    }
}
