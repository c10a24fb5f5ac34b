/*
 * Shared helpers for drawing graphs. They estimate axis label widths from a series' current range
 * and choose how many labels fit along an axis. They also clamp values to the normalized range
 * from 0 to 1 and draw the background grid of a graph area.
 */
using MelriNo.Graphic;    
using MelriNo.Recording.View;

namespace MelriNo.Recording.Presentation
{
    public static class DrawUtilities
    {   

        /// <summary>
        /// Measures the formatted lower and upper bounds of the current range with the canvas font
        /// and returns the wider one, as the range ends are taken as the widest labels.
        /// </summary>
        public static float CalculateLabelWidth(CanvasClass canvas, IValueSeries series)
        {
            RangeStruct currentRange = series.CurrentRange;

            float width1 = canvas.GetTextWidth(series.ValueToString(currentRange.LowerValue));
            float width2 = canvas.GetTextWidth(series.ValueToString(currentRange.UpperValue)); 

            float width = width1 > width2 ? width1 : width2;
            return width;

        }

        /// <summary>
        /// Estimates label width without a canvas, as character count × charWidth × 0.6.
        /// </summary>
        private static float CalculateLabelWidth(float charWidth, IValueSeries series)
        {
            RangeStruct currentRange = series.CurrentRange;

            float width1 = series.ValueToString(currentRange.LowerValue).Length * charWidth * 0.6f;
            float width2 = series.ValueToString(currentRange.UpperValue).Length * charWidth * 0.6f; 

            float width = width1 > width2 ? width1 : width2;
            return width;
        }

        /// <summary>
        /// Maps the available length to a fixed label count of 11, 6, 3, 2, 1 or 0. Example:
        /// totalWidth 500 with labelWidth 36 gives a spacing of 40; 500 is not above 600 but is
        /// above 300, so 6 labels.
        /// </summary>
        public static int CalculateLabelCount(float totalWidth, float labelWidth)
        {
            // the distance between two labels in pixel. 
            labelWidth += 4.0f;
            // +4 is the distance of labels to avoid interferences; 

            int Count;
            if (totalWidth > 15 * labelWidth) Count = 11;
            else if (totalWidth > 7.5f * labelWidth) Count = 6;
            else if (totalWidth > 3 * labelWidth) Count = 3;
            else if (totalWidth > 2 * labelWidth) Count = 2;
            else if (totalWidth > 1 * labelWidth) Count = 1;
            else Count = 0;
            return Count;           
        }

 

        /// <summary>
        /// Clamps a normalized value into the range 0 to 1 inclusive.
        /// </summary>
        public static double Limit(double value)
        {
            if (value < 0.0)
            {
                value = 0.0;
            }
            if (value > 1.0)
            {
                value = 1.0;
            }
            return value;
        }

        /// <summary>
        /// Returns the number of grid cells along one side: 10 above 100 pixels, 2 above 50 pixels,
        /// otherwise 1.
        /// </summary>
        private static int CalculateGridFields(float length)
        {
            int count;
            if (length > 100)
            {
                count = 10;
            }
            else if (length > 50)
            {
                count = 2;
            }
            else
            {
                count = 1;
            }
            return count;
        }

        /// <summary>
        /// Draws a frame around the area plus inner grid lines at equal fractions, e.g. 10 cells on
        /// a 400 pixel width give lines every 40 pixels.
        /// </summary>
        public static void DrawGrid(
            CanvasClass canvas,
            RectangleStruct border)
        {
            int xCount = CalculateGridFields(border.Width);
            int yCount = CalculateGridFields(border.Height);

            canvas.ForeGroundColor = 0xCCCCCCU;

            // The copy of border is shrunk by one pixel so the right and bottom frame lines fall
            // inside the area.
            border.Width -= 1;
            border.Height -= 1;
            canvas.DrawRectangle(border);           

            for (int i = 1; i < xCount; i++)
            {
                float x = border.Left + (border.Width * i / xCount);
                canvas.DrawLine(x, border.Top, x, border.Bottom);
            }

            for (int i = 1; i < yCount; i++)
            {
                float y = border.Top + (border.Height * i / yCount);
                canvas.DrawLine(border.Left, y, border.Right, y);
            }
        }

    }
}
