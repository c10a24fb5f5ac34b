using System.Drawing;
using System.Drawing.Drawing2D;

namespace MelriNo.Graphic.Forms
{
    /// <summary>
    /// CanvasClass that draws with GDI+ on a Windows Forms Graphics, for example in a Paint
    /// event. Colours are 0xRRGGBB; the alpha byte of a value is ignored.
    /// </summary>
    public sealed class FormsCanvasClass : CanvasClass
    {
        #region members

        private Graphics graphics;
        private Font font;
        private Color backgroundColor;
        private Color foregroundColor;
        private SolidBrush backgroundBrush;
        private SolidBrush foregroundBrush;
        private Pen foregroundPen;
        private AlignmentEnum textAlignment;
        private StringFormat stringFormat;
        private float defaultFontSize;

        #endregion

        #region constructors

        private static uint ColorToUint(Color value)
        {
            return (uint)value.ToArgb() & 0xffffff;
        }

        private static Color UintToColor(uint value)
        {
            return Color.FromArgb((int)(value | 0xff000000));
        }

        public FormsCanvasClass(Graphics graphics, Font font, Size size)
        {
            this.graphics = graphics;
            this.font = font;
            Width = size.Width;
            Height = size.Height;
            defaultFontSize = font.Size;
            SetBackgroundColor(0xffffff);
            SetForegroundColor(0x000000);
            SetTextAlignment(AlignmentEnum.LeftTop);
        }

        #endregion

        #region methods

        public override void SetDefaultFontSize()
        {
            SetFontSize(defaultFontSize);
        }

        public override void SetFontSize(float size)
        {
            if (font.Size != size)
            {
                font = new Font(font.FontFamily, size, font.Style);
            }
        }

        public override void SetBoldFont()
        {
            font = new Font(font.FontFamily, font.Size, FontStyle.Bold);
        }

        public override void SetRegularFont()
        {
            font = new Font(font.FontFamily, font.Size, FontStyle.Regular);
        }

        protected override void SetBackgroundColor(uint value)
        {
            backgroundColor = UintToColor(value);
            backgroundBrush = new SolidBrush(backgroundColor);
        }

        protected override uint GetBackgroundColor()
        {
            return ColorToUint(backgroundColor);
        }

        protected override void SetForegroundColor(uint value)
        {
            foregroundColor = UintToColor(value);
            foregroundBrush = new SolidBrush(foregroundColor);
            foregroundPen = new Pen(foregroundColor, 1f);
        }

        protected override uint GetForegroundColor()
        {
            return ColorToUint(foregroundColor);
        }

        public override float GetTextWidth(string text)
        {
            return graphics.MeasureString(text, font, PointF.Empty, stringFormat).Width + 5;
        }

        public override float GetTextHeight()
        {
            return graphics.MeasureString("A", font).Height + 1;
        }

        public override float GetTextHeight(string text)
        {
            return graphics.MeasureString(text, font).Height + 1;
        }

        public override float GetTextHeight(string text, float width)
        {
            return graphics.MeasureString(text, font, (int)width).Height + 1;
        }

        public override void Clear(float left, float top, float width, float height)
        {
            graphics.FillRectangle(backgroundBrush, left, top, width, height);
        }

        public override void Fill(float left, float top, float width, float height)
        {
            graphics.FillRectangle(foregroundBrush, left, top, width, height);
        }

        protected override void SetTextAlignment(AlignmentEnum value)
        {
            textAlignment = value;
            stringFormat = new StringFormat();
            AlignmentEnum horizontal = value & AlignmentEnum.HorizontalCenter;
            if (horizontal == AlignmentEnum.Left)
            {
                stringFormat.Alignment = StringAlignment.Near;
            }
            else if (horizontal == AlignmentEnum.Right)
            {
                stringFormat.Alignment = StringAlignment.Far;
            }
            else
            {
                stringFormat.Alignment = StringAlignment.Center;
            }
            AlignmentEnum vertical = value & AlignmentEnum.VerticalCenter;
            if (vertical == AlignmentEnum.Top)
            {
                stringFormat.LineAlignment = StringAlignment.Near;
            }
            else if (vertical == AlignmentEnum.Bottom)
            {
                stringFormat.LineAlignment = StringAlignment.Far;
            }
            else
            {
                stringFormat.LineAlignment = StringAlignment.Center;
            }
        }

        protected override AlignmentEnum GetTextAlignment()
        {
            return textAlignment;
        }

        public override void DrawText(float x, float y, string text)
        {
            graphics.DrawString(text, font, foregroundBrush, x, y, stringFormat);
        }

        public override void DrawText(float left, float top, float width, float height, string text)
        {
            graphics.DrawString(text, font, foregroundBrush, new RectangleF(left, top, width, height), stringFormat);
        }

        public override void DrawClippedText(RectangleStruct border, float left, float top, float width, float height, string text)
        {
            GraphicsState state = graphics.Save();
            graphics.SetClip(new RectangleF(border.Left, border.Top, border.Width, border.Height));
            DrawText(left, top, width, height, text);
            graphics.Restore(state);
        }

        public override void DrawVerticalText(float x, float y, string text)
        {
            SizeF size = graphics.MeasureString(text, font);
            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(x, y + size.Height);
            graphics.RotateTransform(270);
            graphics.DrawString(text, font, foregroundBrush, 0, 0, stringFormat);
            graphics.Restore(state);
        }

        public override void DrawLine(float x1, float y1, float x2, float y2)
        {
            graphics.DrawLine(foregroundPen, x1, y1, x2, y2);
        }

        public override void DrawDashedLine(float x1, float y1, float x2, float y2)
        {
            DashStyle style = foregroundPen.DashStyle;
            foregroundPen.DashStyle = DashStyle.Dash;
            graphics.DrawLine(foregroundPen, x1, y1, x2, y2);
            foregroundPen.DashStyle = style;
        }

        public override void DrawRectangle(float left, float top, float width, float height)
        {
            graphics.DrawRectangle(foregroundPen, left, top, width, height);
        }

        public override void DrawFilledRectangle(float left, float top, float width, float height)
        {
            graphics.FillRectangle(foregroundBrush, left, top, width, height);
            graphics.DrawRectangle(foregroundPen, left, top, width, height);
        }

        public override void DrawEllipse(float left, float top, float width, float height)
        {
            graphics.DrawEllipse(foregroundPen, left, top, width, height);
        }

        public override void FillEllipse(float left, float top, float width, float height)
        {
            graphics.FillEllipse(foregroundBrush, left, top, width, height);
        }

        public override void FillPolygon(PointStruct[] pointStruct)
        {
            PointF[] points = new PointF[pointStruct.Length];
            for (int i = 0; i < pointStruct.Length; i++)
            {
                points[i] = new PointF(pointStruct[i].X, pointStruct[i].Y);
            }
            graphics.FillPolygon(foregroundBrush, points);
        }

        #endregion
    }
}
