/*
 * Defines an abstract drawing surface whose subclasses supply the primitives: text, fill, line,
 * rectangle, ellipse and polygon drawing, plus color, alignment and font state. The base class
 * adds struct-based overloads that unpack their coordinates and forward to the abstract float
 * primitives. It also builds composite widgets out of those primitives: seven-segment readouts
 * from Fill calls, and value bars from DrawRectangle and Fill calls, so they take the current
 * foreground color. The clipped drawing methods first call SetClipping, which stores the border in
 * the four clip fields. They then trim the line or rectangle against those fields and only then
 * call the unclipped primitive. Every clipped call overwrites the clip fields, so the fields only
 * mean something during the call in progress.
 */
using System;

namespace MelriNo.Graphic
{
    // Base class for all grapical drawing methods
    public abstract class CanvasClass
    {
        /// <summary>
        /// Clip bounds in canvas coordinates, written only by SetClipping. Left and top are
        /// inclusive and right and bottom are exclusive, which matches the &lt; and &gt;= tests in
        /// GetClipSide and the clipRight - 1 and clipBottom - 1 edges in HandleClipPoint.
        /// </summary>
        float clipLeft;
        float clipTop;
        float clipRight;
        float clipBottom;

        float originX, originY;

        public abstract void SetDefaultFontSize();
        public abstract void SetFontSize(float size);
        public abstract void SetBoldFont();
        public abstract void SetRegularFont();

        /// <summary>
        /// The color and alignment accessors are protected, so outside callers go through the
        /// public properties below, which forward here.
        /// </summary>
        protected abstract void SetBackgroundColor(uint value);
        protected abstract uint GetBackgroundColor();

        protected abstract void SetForegroundColor(uint value);
        protected abstract uint GetForegroundColor();

        protected abstract void SetTextAlignment(AlignmentEnum value);
        protected abstract AlignmentEnum GetTextAlignment();

        // Canvas width
        public float Width { get; protected set; }
        // Canvas height
        public float Height { get; protected set; }
        // Background color
        public uint BackGroundColor
        {
            get
            {
                return GetBackgroundColor();
            }
            set
            {
                // The current value is read first, so the subclass setter runs only on a real
                // change and assigning the same color makes no setter call. ForeGroundColor and
                // TextAlignment follow the same rule.
                if (value != GetBackgroundColor())
                {
                    SetBackgroundColor(value);
                }
            }
        }
        // Foreground color (like fill color for rectangle,)
        public uint ForeGroundColor
        {
            get
            {
                return GetForegroundColor();
            }
            set
            {
                if (value != GetForegroundColor())
                {
                    SetForegroundColor(value);
                }
            }
        }
        // Text funciotns alignment
        public AlignmentEnum TextAlignment
        {
            get
            {
                return GetTextAlignment();
            }
            set
            {
                if (value != GetTextAlignment())
                {
                    SetTextAlignment(value);
                }
            }
        }

        // Get the width of text beforehand
        public abstract float GetTextWidth(string text);
        // Get the height of text when using the actual font
        public abstract float GetTextHeight();
        // Get the height of text without wordwrap
        public abstract float GetTextHeight(string text);
        // Get the height of text beforehand (usefull for multiline text drawing)
        public abstract float GetTextHeight(string text, float width);

        // Clear an rectangle using the background color;
        public abstract void Clear(float left, float top, float width, float height);
        // Fill an rectangle using the foreground color;
        public abstract void Fill(float left, float top, float width, float height);

        // Clear an rectangle using the background color;
        public void Clear(RectangleStruct rectangle)
        {
            Clear(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
        }
        // Fill an rectangle using the foreground color;
        public void Fill(RectangleStruct rectangle)
        {
            Fill(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
        }

        // Draw a text
        public abstract void DrawText(float x, float y, string text);
        // Draw a text with boundaries (multiline with wordwrap)
        public abstract void DrawText(float left, float top, float width, float height, string text);
        // Draw a text at at position
        public void DrawText(PointStruct position, string text)
        {
            DrawText(position.X, position.Y, text);
        }
        // Draw a text with boundaries (multiline with wordwrap)
        public void DrawText(RectangleStruct rect, string text)
        {
            DrawText(rect.Left, rect.Top, rect.Width, rect.Height, text);
        }
        // Draw a text vertical (rotated counterclockwise by 90°)
        public abstract void DrawVerticalText(float x, float y, string text);
        // Draw a text vertical (rotated counterclockwise by 90°)
        public void DrawVerticalText(PointStruct position, string text)
        {
            DrawVerticalText(position.X, position.Y, text);
        }

        // Draw a line
        public abstract void DrawLine(float x1, float y1, float x2, float y2);
        // Draw a line
        public void DrawLine(LineStruct line)
        {
            DrawLine(line.P1.X, line.P1.Y, line.P2.X, line.P2.Y);
        }
        // Draw a line
        public void DrawLine(PointStruct point1, PointStruct point2)
        {
            DrawLine(point1.X, point1.Y, point2.X, point2.Y);
        }

        // Draw a dashed line
        public abstract void DrawDashedLine(float x1, float y1, float x2, float y2);
        // Draw a dadhsed line
        public void DrawDashedLine(LineStruct line)
        {
            DrawDashedLine(line.P1.X, line.P1.Y, line.P2.X, line.P2.Y);
        }
        // Draw a dashed line
        public void DrawDashedLine(PointStruct point1, PointStruct point2)
        {
            DrawDashedLine(point1.X, point1.Y, point2.X, point2.Y);
        }

        // Draw a rectangle
        public abstract void DrawRectangle(float left, float top, float width, float height);
        // Draw a rectangle
        public void DrawRectangle(RectangleStruct rectangle)
        {
            DrawRectangle(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
        }
        // Draw a rectangle
        public void DrawRectangle(PointStruct position, PointStruct size)
        {
            // In this overload size.X and size.Y are the width and height, not a second corner
            // point.
            DrawRectangle(position.X, position.Y, size.X, size.Y);
        }

        // Draw a filled rectangle using the foreground color
        public abstract void DrawFilledRectangle(float left, float top, float width, float height);
        // Draw a filled rectangle using the foreground color
        public void DrawFilledRectangle(RectangleStruct rectangle)
        {
            DrawFilledRectangle(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
        }
        // Draw a filled rectangle using the foreground color
        public void DrawFilledRectangle(PointStruct position, PointStruct size)
        {
            DrawFilledRectangle(position.X, position.Y, size.X, size.Y);
        }

        // Draw an ellipse
        public abstract void DrawEllipse(float left, float top, float width, float height);
        // Draw an ellipse
        public void DrawEllipse(RectangleStruct rectangle)
        {
            DrawEllipse(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
        }
        // Draw an ellipse
        public void DrawEllipse(PointStruct position, PointStruct size)
        {
            DrawEllipse(position.X, position.Y, size.X, size.Y);
        }
        // Fill an ellipse
        public abstract void FillEllipse(float left, float top, float width, float height);
        // Fill an ellipse
        public void FillEllipse(RectangleStruct rectangle)
        {
            FillEllipse(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
        }
        // Fill an ellipse
        public void FillEllipse(PointStruct position, PointStruct size)
        {
            FillEllipse(position.X, position.Y, size.X, size.Y);
        }
        // Fill a polygon
        public abstract void FillPolygon(PointStruct[] pointStruct);

        // Draw a 7-segment display
        public void Draw7Segment(RectangleStruct rectangle, int digitCount, string text)
        {
            // Dataset of all digits (letters of the ASCII alphabet)
            int[] digitSet =
            {
                0,          // 32: blank
                48,         // !
                34,         // "
                0, 0, 0, 0, // # $ % &
                32,         // '
                57,         // (
                15,         // )
                0,          // *
                70,         // +
                128,        // ,
                64,         // -
                128,        // .
                0,          // /
                // Numbers
                63,         // 48: 0
                6,          // 1
                91,         // 2
                79,         // 3
                102,        // 4
                109,        // 5
                125,        // 6
                7,          // 7
                127,        // 8
                111,        // 9
                // Various characters
                128,        // 58: :
                128,        // ;
                0,          // <
                72,         // =
                0,          // >
                0,          // ?
                0,          // @
                // uppercase letters
                119,        // 65: A
                124,        // B
                88,         // C
                94,         // D
                121,        // E
                113,        // F
                125,        // G
                118,        // H
                16,         // I
                2,          // J
                0,          // K
                56,         // L
                55,         // M
                84,         // N
                92,         // O
                115,        // P
                76,         // Q
                80,         // R
                109,        // S
                49,         // T
                28,         // U
                62,         // V
                62,         // W
                118,        // X
                110,        // Y
                91,         // Z
                57,         // [
                0,          // \
                15,         // ]
                35,         // ^
                // Various characters
                8,          // _
                2,          // `
                // lowercase letters
                119,        // 97: a
                124,        // b
                88,         // c
                94,         // d
                121,        // e
                113,        // f
                125,        // g
                118,        // h
                16,         // i
                2,          // j
                0,          // k
                56,         // l
                55,         // m
                84,         // n
                92,         // o
                115,        // p
                76,         // q
                80,         // r
                109,        // s
                49,         // t
                28,         // u
                62,         // v
                62,         // w
                118,        // x
                110,        // y
                91          // z
            };
            // last records whether the previous iteration's character (the one to the right in the
            // text) was a dot-only pattern. linking counts dot-only characters seen so far, and
            // each one shifts every following cell one cell width to the right, so a dot does not
            // take a cell of its own.
            bool last = false;
            int linking = 0;

            // Segment width:
            int sw = (int)((rectangle.Width - (rectangle.Width % digitCount)) / digitCount);
            // Segment thickness:
            int st = Math.Max((int)Math.Min(sw / 5, rectangle.Height / 13), 1);
            // Segment gap
            int sp = Math.Max(st / 2, 1);

            for (int digit = 0; digit < digitCount; digit++)
            {
                // Cells are filled from the right, so digit 0 takes the last character of text,
                // and cells beyond the start of the text get blanks, which right-aligns short
                // text.
                int currDigit = (text.Length - 1) - digit;
                char digitChar;
                if (currDigit < 0)
                {
                    digitChar = ' ';
                }
                else
                {
                    digitChar = text[currDigit];
                }
                // Characters outside ' '..'z' become blank, so the index digitChar - ' ' stays
                // within the table. For example, '0' (48) gives index 16.
                if (digitChar < ' ' || digitChar > 'z')
                {
                    digitChar = ' ';
                }
                // The byte cast keeps the low 8 bits, which are the eight flags tested below.
                byte digitPattern = (byte)digitSet[digitChar - ' '];

                // Geometry for this cell: top and bottom are the y positions of the upper and
                // lower bars, and left and right are the x positions of the two vertical bar
                // columns, both shifted right by linking cells. With left 0, width 100, sw 33, st
                // 3, sp 1 and digit 0: left = 100 - 33 + 1 = 68 and right = 100 - 7 - 0 = 93.
                int top = (int)(rectangle.Top + st);
                int bottom = (int)(rectangle.Top + rectangle.Height - st * 2 - 1f);
                int left = (int)(rectangle.Left + rectangle.Width - sw * (digit + 1 - linking) + sp);
                int right = (int)(rectangle.Left + rectangle.Width - (st * 2 + sp) - sw * (digit - linking));
                // horWidth runs from left to right + st, so horizontal bars cover both vertical
                // columns. The vertical heights add st so upper and lower bars overlap the middle
                // bar. For example, with height 40: top 3, bottom 33, horCenter 18, vertHeight =
                // vertLowHeight = 18.
                int horCenter = top + ((bottom - top) / 2);
                int horWidth = right - (left - st);
                int vertHeight = (horCenter - top) + st;
                int vertLowHeight = (bottom - horCenter) + st;


                // A pattern of exactly 128 is treated as a dot-only character. It gets no cell of
                // its own, and its dot is drawn by the character to its left through last, or here
                // when no such character is left to draw it.
                if (digitPattern == 128)
                {
                    // The previous character was also a dot, so this dot is drawn at once in the
                    // current cell's dot position. In the final cell a second dot is also drawn
                    // one cell width to the left.
                    if (last)
                    {
                        // The dot needs no additional space, so use its defined size
                        Fill(right + (st + sp), bottom, st, st);
                        if (digit == digitCount - 1)
                        {
                            Fill(right + (st + sp) - sw, bottom, st, st);
                        }
                    }
                    else
                    {
                        // Shifts every following cell right by one, so the character to the left
                        // of the dot lands in the cell the dot would have used.
                        linking++;
                        // The dot needs no additional space, so use its defined size
                        if (digit == digitCount - 1)
                        {
                            // The final iteration has no character to its left to carry the dot,
                            // so the dot is drawn here directly.
                            Fill(right + (st + sp), bottom, st, st);
                        }
                    }
                    last = true;
                }
                else
                {
                    if (last)
                    {
                        // syncronize last digit
                        digitPattern |= 128;
                    }
                    last = false;
                    // Bits from 0 (<<1) to 7 (<<128) are defining all physical segments
                    if ((digitPattern & 1) == 1)
                    {
                        // Flag 1 is the top bar, 2 upper right, 4 lower right, 8 bottom bar, 16
                        // lower left, 32 upper left, 64 middle bar and 128 the dot. Horizontal
                        // bars are st high and vertical bars st wide.
                        Fill(left, top, horWidth, st);
                    }
                    if ((digitPattern & 2) == 2)
                    {
                        Fill(right, top, st, vertHeight);
                    }
                    if ((digitPattern & 4) == 4)
                    {
                        Fill(right, horCenter, st, vertLowHeight);
                    }
                    if ((digitPattern & 8) == 8)
                    {
                        Fill(left, bottom, horWidth, st);
                    }
                    if ((digitPattern & 16) == 16)
                    {
                        Fill(left, horCenter, st, vertLowHeight);
                    }
                    if ((digitPattern & 32) == 32)
                    {
                        Fill(left, top, st, vertHeight);
                    }
                    if ((digitPattern & 64) == 64)
                    {
                        Fill(left, horCenter, horWidth, st);
                    }
                    if ((digitPattern & 128) == 128)
                    {
                        // The dot is an st by st square on the bottom bar line, st + sp to the
                        // right of the right column, which falls in the space that right's st * 2
                        // + sp inset leaves. With the numbers above, x = 93 + 4 = 97, ending at
                        // the cell edge 100.
                        Fill((float)(right + (st + sp)), (float)bottom, st, st);
                    }
                }
            }
        }

        // Draw a 7-segment display with additional minimum and maximum displays
        public void Draw7Segment(RectangleStruct rectangle, int digitCount, string text, string minText, string maxText)
        {
            // Default layout: the main readout takes the left two thirds, and the right third is
            // split into max on top and min below, each half the height less 1.
            float thirdWidth = rectangle.Width / 3f;
            float thirdHeight = rectangle.Height / 3f;
            RectangleStruct mainRectangle = new RectangleStruct(rectangle.Left, rectangle.Top, rectangle.Width - thirdWidth, rectangle.Height);
            RectangleStruct maxRectangle = new RectangleStruct(rectangle.Left + 2f * thirdWidth, rectangle.Top, thirdWidth, (rectangle.Height / 2f) - 1);
            RectangleStruct minRectangle = new RectangleStruct(rectangle.Left + 2f * thirdWidth, rectangle.Top + rectangle.Height / 2f, thirdWidth, (rectangle.Height / 2f) - 1);

            // If the main area is taller than three cell widths, the stacked layout is used
            // instead. The main readout gets the full width and the top two thirds, and min and
            // max split the bottom third left and right. For example, 90 by 120 with 3 digits:
            // main is 60 wide, 120 > 60, so the layout is stacked.
            if (mainRectangle.Height > 3f * mainRectangle.Width / (float)digitCount)
            {
                mainRectangle.Height = rectangle.Height - thirdHeight;
                mainRectangle.Width = rectangle.Width;
                minRectangle.Left = rectangle.Left;
                minRectangle.Top = rectangle.Bottom - thirdHeight;
                minRectangle.Width = rectangle.Width / 2f;
                minRectangle.Height = thirdHeight;
                maxRectangle.Left = rectangle.Left + rectangle.Width / 2f;
                maxRectangle.Top = rectangle.Bottom - thirdHeight;
                maxRectangle.Width = rectangle.Width / 2f;
                maxRectangle.Height = thirdHeight;
            }

            // All three readouts use the same digitCount, so the smaller min and max areas get
            // proportionally narrower cells and thinner bars.
            Draw7Segment(mainRectangle, digitCount, text);
            Draw7Segment(maxRectangle, digitCount, maxText);
            Draw7Segment(minRectangle, digitCount, minText);
        }

        // Draw a bar like display for values
        public void DrawValueBar(RectangleStruct rectangle, double value)
        {
            // Draw the outline
            DrawRectangle(rectangle);
            // value is a fraction clamped to 0..1. For example, 1.5 draws a full bar and -0.2 a
            // zero-width one.
            if (value > 1)
            {
                value = 1;
            }
            else if (value < 0)
            {
                value = 0;
            }

            // size is the inset between outline and bar: the smaller of 10% of the height and 5%
            // of the width, but at least 2. For 200 by 20 this gives min(2, 10) = 2, and the bar
            // height is 20 - 4 + 1 = 17.
            int size = (int)Math.Max(Math.Min(rectangle.Height * 0.1, rectangle.Width * 0.05), 2);
            int height = Math.Max((int)(rectangle.Height - (2 * size)) + 1, 1);
            // Draw the value bar
            float width = (float)((rectangle.Width - (2 * size)) / 100f * (value * 100));
            Fill(rectangle.Left + size, rectangle.Top + size, width, height);
        }

        // Draw a bar like display for values (with minimum and maximum markers)
        public void DrawValueBar(RectangleStruct rectangle, double value, double minValue, double maxValue)
        {
            // Draw the outline
            DrawRectangle(rectangle);

            // The single-value overload draws the outline and the filled bar, so the markers below
            // are painted over the bar.
            DrawValueBar(rectangle, value);

            if (value > 1)
            {
                value = 1;
            }
            else if (value < 0)
            {
                value = 0;
            }

            // Same inset and bar height formulas as the single-value overload, so the markers span
            // exactly the bar's height.
            int size = (int)Math.Max(Math.Min(rectangle.Height * 0.1, rectangle.Width * 0.05), 2);
            int height = (int)Math.Max(rectangle.Height - (2 * size) + 1f, 1f);

            // Get the size of the marker line (1/5 of the height of the element and/or 1/25 of the width)
            int markersize = (int)Math.Min(rectangle.Width / 25, rectangle.Height / 5);
            // Minimum of 1 pixel thickness for the marker line. 
            float markerThickness = Math.Max((int)(markersize / 2.5), 1);

            // Marker positions map minValue and maxValue onto the inner width less 2 without
            // clamping, so fractions outside 0..1 place a marker outside the bar. With left 0,
            // width 200 and size 2: (200 - 6) / 100 * 50 + 2 = 99 for 0.5.
            float mx = (float)(rectangle.Left + size + ((rectangle.Width - (2 * size + 2)) / 100f * (minValue * 100)));
            float ma = (float)(rectangle.Left + size + ((rectangle.Width - (2 * size + 2)) / 100f * (maxValue * 100)));
            float mw = ma - mx;
            float my = (rectangle.Top + size);

            uint origColor = GetForegroundColor();
            // XOR with 0xffffff flips the low 24 bits of the current color and keeps the high 8
            // bits. The min marker is drawn in that color.
            uint minmaxColor = origColor ^ 0xffffff;

            // Draw the minimum line
            SetForegroundColor(minmaxColor);
            // Each marker is a 3-wide fill starting one unit left of its position, so it is
            // centered on it. The protected setters are called directly, without the change check
            // of ForeGroundColor.
            Fill(mx - 1, my, 3, height);

            // Draw the maximum line
            SetForegroundColor(origColor);
            // The original foreground color is restored before the max marker, so the max marker
            // uses it and the color is unchanged once the method returns.
            Fill(ma - 1, my, 3, height);
        }

        // Clip the line to the clipping area; returns false if no part of it is visible
        private bool PrepareXyLine(ref float fromX, ref float fromY, ref float toX, ref float toY)
        {
            // Clips the segment using outcodes for both ends. Both inside means draw as is, and
            // one outside means that end is moved onto the clip edge. Both outside with a shared
            // side means reject, and otherwise each end is clipped in turn.
            bool retValue = false;

            ClippingSideEnum fromClipSide = GetClipSide(fromX, fromY);
            ClippingSideEnum toClipSide = GetClipSide(toX, toY);

            if (toClipSide == ClippingSideEnum.None)
            {
                // to inside clipping range
                if (fromClipSide == ClippingSideEnum.None)
                {
                    // from inside clipping range
                    retValue = true;
                }
                else
                {
                    // from outside clipping range
                    retValue = HandleClipPoint(fromClipSide, ref fromX, ref fromY, toX, toY);
                }
            }
            else
            {
                // to outside clipping range
                if (fromClipSide == ClippingSideEnum.None)
                {
                    // from inside clipping range
                    retValue = HandleClipPoint(toClipSide, ref toX, ref toY, fromX, fromY);
                }
                else
                {
                    // from outside clipping range
                    if ((toClipSide & fromClipSide) == 0)
                    {
                        // The to end is saved before clipping because from must be clipped toward
                        // the original to point, not the moved one. If the to end finds no edge
                        // crossing, the line misses the clip area and is rejected.
                        float tempX = toX;
                        float tempY = toY;
                        if (HandleClipPoint(toClipSide, ref toX, ref toY, fromX, fromY))
                        {
                            retValue = HandleClipPoint(fromClipSide, ref fromX, ref fromY, tempX, tempY);
                        }
                    }
                }
            }
            // False means nothing is to be drawn. The ref coordinates may already have been
            // changed by then, but callers only use them on true.
            return retValue;
        }

        /// <summary>
        /// Moves the outside point along the line toward (secondX, secondY) onto the first edge of
        /// the flagged sides whose crossing lies within the other axis's range. The sides are tried
        /// in the order bottom, top, left, right. Bottom and right use the last inside row and
        /// column because those limits are exclusive. For example, with clip 0..100, (50, 150)
        /// toward (50, 50) becomes (50.5, 99).
        /// </summary>
        private bool HandleClipPoint(ClippingSideEnum clipSide, ref float clipX, ref float clipY, float secondX, float secondY)
        {
            bool clipped = false;

            float newX = 0;
            float newY = 0;

            if ((clipSide & ClippingSideEnum.Bottom) != 0)
            {
                newY = clipBottom - 1;
                newX = Scale(newY, secondY, clipY, secondX, clipX);
                clipped = newX >= clipLeft && newX < clipRight;
            }

            if (!clipped)
            {
                if ((clipSide & ClippingSideEnum.Top) != 0)
                {
                    newY = clipTop;
                    newX = Scale(newY, secondY, clipY, secondX, clipX);
                    clipped = newX >= clipLeft && newX < clipRight;
                }
            }

            if (!clipped)
            {
                if ((clipSide & ClippingSideEnum.Left) != 0)
                {
                    newX = clipLeft;
                    newY = Scale(newX, secondX, clipX, secondY, clipY);
                    clipped = newY >= clipTop && newY < clipBottom;
                }
            }

            if (!clipped)
            {
                if ((clipSide & ClippingSideEnum.Right) != 0)
                {
                    newX = clipRight - 1;
                    newY = Scale(newX, secondX, clipX, secondY, clipY);
                    clipped = newY >= clipTop && newY < clipBottom;
                }
            }

            // The point is overwritten even when no edge matched (with the last values tried, or
            // zeros), but the false result makes the caller skip drawing.
            clipX = newX;
            clipY = newY;
            return clipped;
        }

        // value1 (lower1 .. upper1) -> value2 (lower2 .. upper2)
        private static float Scale(float value1, float lower1, float upper1, float lower2, float upper2)
        {
            // Linear mapping of value1's position in lower1..upper1 into lower2..upper2. The h1 /
            // 2 term always adds 0.5 to the result. With lower1 == upper1 the float division
            // yields infinity or NaN rather than an exception.
            float h1 = upper1 - lower1;
            float h2 = upper2 - lower2;
            float retValue = lower2 + ((value1 - lower1) * h2 + h1 / 2) / h1;

            return retValue;
        }

        private ClippingSideEnum GetClipSide(float x, float y)
        {
            // Builds an outcode in which left and right exclude each other, as do top and bottom,
            // so a point gets at most one horizontal and one vertical flag and None means inside.
            // For example, with clip 0..100, (-5, 120) gives Left | Bottom.
            ClippingSideEnum retValue = ClippingSideEnum.None;
            if (x < clipLeft)
            {
                retValue |= ClippingSideEnum.Left;
            }
            else if (x >= clipRight)
            {
                retValue |= ClippingSideEnum.Right;
            }
            if (y < clipTop)
            {
                retValue |= ClippingSideEnum.Top;
            }
            else if (y >= clipBottom)
            {
                retValue |= ClippingSideEnum.Bottom;
            }
            return retValue;
        }

        /// <summary>
        /// Clamps the border into the canvas, forces width and height to at least 1, and then
        /// stores the four clip fields. On a 320 by 240 canvas, (300, -10, 50, 0.5) yields left
        /// 300, top 0, right min(350, 320) = 320 and bottom 1.
        /// </summary>
        private void SetClipping(float left, float top, float width, float height)
        {
            // do some bounds checking
            if (left >= Width)
            {
                left = Width;
            }
            else if (left < 0)
            {
                left = 0;
            }
            if (top >= Height)
            {
                top = Height - 1;
            }
            else if (top < 0)
            {
                top = 0;
            }
            if (width < 1)
            {
                width = 1;
            }
            if (height < 1)
            {
                height = 1;
            }

            float right = left + width;
            float bottom = top + height;

            // do some bounds checking
            if (right > Width)
            {
                right = Width;
            }
            if (bottom > Height)
            {
                bottom = Height;
            }

            // apply the checked values
            clipLeft = left;
            clipRight = right;
            clipTop = top;
            clipBottom = bottom;
        }

        // Draw a clipped line
        public void DrawClippedLine(RectangleStruct border, float x1, float y1, float x2, float y2)
        {
            // The clip fields are set from the border on every call, so an earlier clipped call
            // leaves no state behind that matters here.
            SetClipping(border.Left, border.Top, border.Width, border.Height);
            // The end points are passed by ref, so the clipped coordinates replace the originals
            // before drawing, and a line wholly outside the border draws nothing.
            if (PrepareXyLine(ref x1, ref y1, ref x2, ref y2))
            {
                DrawLine(x1, y1, x2, y2);
            }
        }
        // Draw a clipped line
        public void DrawClippedLine(RectangleStruct border, PointStruct point1, PointStruct point2)
        {
            DrawClippedLine(border, point1.X, point1.Y, point2.X, point2.Y);
        }
        // Draw a clipped line
        public void DrawClippedLine(RectangleStruct border, LineStruct line)
        {
            DrawClippedLine(border, line.P1.X, line.P1.Y, line.P2.X, line.P2.Y);
        }

        // Draw a clipped dashed line
        public void DrawClippedDashedLine(RectangleStruct border, float x1, float y1, float x2, float y2)
        {
            // Same flow as DrawClippedLine, with the dashed primitive drawing the clipped segment.
            SetClipping(border.Left, border.Top, border.Width, border.Height);
            if (PrepareXyLine(ref x1, ref y1, ref x2, ref y2))
            {
                DrawDashedLine(x1, y1, x2, y2);
            }
        }
        // Draw a clipped dashed line
        public void DrawClippedDashedLine(RectangleStruct border, PointStruct point1, PointStruct point2)
        {
            DrawClippedDashedLine(border, point1.X, point1.Y, point2.X, point2.Y);
        }
        // Draw a clipped dashed line
        public void DrawClippedDashedLine(RectangleStruct border, LineStruct line)
        {
            DrawClippedDashedLine(border, line.P1.X, line.P1.Y, line.P2.X, line.P2.Y);
        }

        // Draw clipped text
        public abstract void DrawClippedText(RectangleStruct border, float left, float top, float width, float height, string text);
        // Draw clipped text
        public void DrawClippedText(RectangleStruct border, RectangleStruct rectangle, string text)
        {
            DrawClippedText(border, rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height, text);
        }
        // Draw clipped text
        public void DrawClippedText(RectangleStruct border, PointStruct position, PointStruct size, string text)
        {
            DrawClippedText(border, position.X, position.Y, size.X, size.Y, text);
        }

        // Draw a clipped rectangle
        public void DrawClippedRectangle(RectangleStruct border, float left, float top, float width, float height)
        {
            bool clipped = false;
            SetClipping(border.Left, border.Top, border.Width, border.Height);
            // The trimmed rectangle is drawn as a full outline, so any cut side is drawn along the
            // border edge.
            if (HandleRectangleClipping(ref left, ref top, ref width, ref height, ref clipped))
            {
                DrawRectangle(left, top, width, height);
            }
        }
        // Draw a clipped rectangle
        public void DrawClippedRectangle(RectangleStruct border, RectangleStruct rectangle)
        {
            DrawClippedRectangle(border, rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
        }
        // Draw a clipped rectangle
        public void DrawClippedRectangle(RectangleStruct border, PointStruct position, PointStruct size)
        {
            DrawClippedRectangle(border, position.X, position.Y, size.X, size.Y);
        }

        // Draw a clipped rectangle
        public void DrawClippedFilledRectangle(RectangleStruct border, float left, float top, float width, float height)
        {
            bool clipped = false;
            SetClipping(border.Left, border.Top, border.Width, border.Height);
            // Same flow as DrawClippedRectangle, with the filled primitive drawing the trimmed
            // area.
            if (HandleRectangleClipping(ref left, ref top, ref width, ref height, ref clipped))
            {
                DrawFilledRectangle(left, top, width, height);
            }
        }
        // Draw a clipped rectangle
        public void DrawClippedFilledRectangle(RectangleStruct border, RectangleStruct rectangle)
        {
            DrawClippedFilledRectangle(border, rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
        }
        // Draw a clipped rectangle
        public void DrawClippedFilledRectangle(RectangleStruct border, PointStruct position, PointStruct size)
        {
            DrawClippedFilledRectangle(border, position.X, position.Y, size.X, size.Y);
        }

        private bool HandleRectangleClipping(ref float left, ref float top, ref float width, ref float height, ref bool clipped)
        {
            // Rejects a rectangle lying wholly outside the clip area, then trims each side that
            // sticks out. With clip 0..100 on both axes, (-20, 90, 50, 30) becomes (0, 90, 30, 10)
            // and the method returns true.
            float right = left + width;
            float bottom = top + height;

            clipped = false;

            // Strict and non-strict comparisons are mixed so that a rectangle that only touches an
            // edge, such as right == clipLeft, counts as outside.
            if (left >= clipRight) return false;
            if (top >= clipBottom) return false;
            if (right <= clipLeft) return false;
            if (bottom <= clipTop) return false;

            if (left < clipLeft)
            {
                width = width - (clipLeft - left);
                left = clipLeft;
                clipped = true;
            }
            if ((left + width) > clipRight)
            {
                width = clipRight - left;
                clipped = true;
            }
            if (top < clipTop)
            {
                height = height - (clipTop - top);
                top = clipTop;
                clipped = true;
            }
            if ((top + height) > clipBottom)
            {
                height = clipBottom - top;
                clipped = true;
            }
            // A width or height of zero or less after trimming, including one passed in that way,
            // yields false and nothing is drawn.
            if (height <= 0) return false;
            if (width <= 0) return false;
            return true;
        }
    }
}
