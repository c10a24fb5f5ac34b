/*
 * Draws the right-hand value scales, one column per visible series that has ShowRightScale set,
 * stacked from 2 units past displayArea.Left. Each column holds evenly spaced normalized labels
 * with the series caption drawn vertically to their right. When the tracker is in Single or Delta
 * mode and can draw, a caption box also shows the interpolated value or the difference between two
 * positions. The canvas is shared, so color and alignment are set before each drawing call.
 */
#region Used namespaces

using MelriNo.Graphic;
using MelriNo.Recording.View;

#endregion

namespace MelriNo.Recording.Presentation {
  public class RightYAxisClass : YAxisClass {
    /// <summary>
    /// Labels are right-aligned at labelX, which sits one text height plus 2 left of the shrunk
    /// right edge. That strip holds the vertical caption, drawn at labelX + 1. Example: labelCount
    /// 3 gives 0.0 at the bottom, 0.5 in the middle and 1.0 at the top.
    /// </summary>
    static private void DrawRightYScale(CanvasClass canvas, RectangleStruct border, IValueSeries series) {

      canvas.ForeGroundColor = series.Color;

      border.Width -= 4;
      border.Height--;
      float lineHeight = canvas.GetTextHeight();
      int labelCount = DrawUtilities.CalculateLabelCount(border.Height, lineHeight);
      float labelX = border.Right - lineHeight - 2;
      if (labelCount > 0) {
        canvas.TextAlignment = AlignmentEnum.BottomRight;
        string text = series.NormalizedValueToString(0.0);
        canvas.DrawText(labelX, border.Bottom, text);
        canvas.TextAlignment = AlignmentEnum.MiddleRight;
        for (int i = 1; i < labelCount - 1; i++) {
          float relValue = (float)i / ((float)(labelCount - 1));
          float yOffset = border.Bottom - (relValue * border.Height);
          text = series.NormalizedValueToString(relValue);
          canvas.DrawText(labelX, yOffset, text);
        }
        if (labelCount > 1) {
          canvas.TextAlignment = AlignmentEnum.TopRight;
          text = series.NormalizedValueToString(1.0);
          canvas.DrawText(labelX, border.Top, text);
        }
      }

      canvas.TextAlignment = AlignmentEnum.RightCenter;
      canvas.DrawVerticalText((labelX + 1), border.LeftCenterPoint.Y, series.CaptionAndUnit);

    }


    /// <summary>
    /// The box runs from one unit inside the left edge to textHeight + 6 short of the right edge,
    /// so it does not cover the vertical caption. It is textHeight + 4 high, centered on y and
    /// pulled back inside the column. It is skipped when the column is not taller than the box.
    /// </summary>
    private static void DrawRightYScaleToolCaption(CanvasClass canvas, RectangleStruct border, float y, string caption) {
      float height = canvas.GetTextHeight() + 4;
      float right = border.Right - canvas.GetTextHeight() - 6;
      border.Left += 1;
      if (height < border.Height) {
        RectangleStruct messageRect = new RectangleStruct(border.Left, y - height / 2, right - border.Left, height);
        if (messageRect.Top < border.Top) {
          messageRect.Top = border.Top;
        }
        if (messageRect.Bottom > border.Bottom) {
          messageRect.Bottom = border.Bottom;
        }
        canvas.Fill(messageRect);
        canvas.TextAlignment = AlignmentEnum.TopRight;
        canvas.ForeGroundColor = uint.MaxValue;
        canvas.DrawText(messageRect.Right, messageRect.Top + 2, caption);
      }
    }

    /// <summary>
    /// A negative index means there is no tracker position. y uses the same mapping as the labels,
    /// Bottom - value * Height, so a value of 0.25 in a column of height 80 with bottom 100 lands
    /// at 80.
    /// </summary>
    private static void DrawRightYScaleToolInterpolatedValue(CanvasClass canvas, RectangleStruct border, IValueSeries series, float index) {
      if (index >= 0) {
        canvas.ForeGroundColor = series.Color;

        double relativeValue = series.GetNormalizedInterpolatedValue(index);
        string text = series.NormalizedValueToString(relativeValue);
        float y = border.Bottom - (float)relativeValue * border.Height;
        DrawRightYScaleToolCaption(canvas, border, y, text);
      }
    }

    /// <summary>
    /// Both indices must be non-negative. A 2-unit bar from border.Right - 5 to border.Right - 3
    /// spans the two levels. The caption, showing the absolute difference after
    /// DrawUtilities.Limit, is centered between them.
    /// </summary>
    private static void DrawRightYScaleToolInterpolatedDelta(CanvasClass canvas, RectangleStruct border, IValueSeries series, float index1, float index2) {
      if (index1 >= 0 && index2 >= 0) {
        canvas.ForeGroundColor = series.Color;

        double value1 = series.GetNormalizedInterpolatedValue(index1);
        double value2 = series.GetNormalizedInterpolatedValue(index2);
        string text = series.NormalizedDeltaToString(DrawUtilities.Limit(System.Math.Abs(value1 - value2)));
        float y1 = border.Bottom - (float)value1 * border.Height;
        float y2 = border.Bottom - (float)value2 * border.Height;
        RectangleStruct marker = new RectangleStruct(new PointStruct(border.Right - 5, y1), new PointStruct(border.Right - 3, y2));
        canvas.Fill(marker);
        DrawRightYScaleToolCaption(canvas, border, (y1 + y2) / 2, text);
      }
    }



    /// <summary>
    /// Unlike the left axis, this makes no record-count check; the tool helpers only test for
    /// negative indices. Columns without a right scale add no width.
    /// </summary>
    public override void Draw(CanvasClass canvas, TrackerClass tracker) {
      float x = 2;
      foreach (ChannelViewClass channel in recordingView.VisibleYSeries()) {
        if (channel.ShowRightScale) {
          float width = CalculateWidth(canvas, channel);
          RectangleStruct border = new RectangleStruct(displayArea.Left + x, displayArea.Top, width, displayArea.Height);
          DrawRightYScale(canvas, border, channel);

          if (tracker.Mode == TrackerModeEnum.Single && tracker.CanDraw) {
            DrawRightYScaleToolInterpolatedValue(canvas, border, channel, tracker.InterpolatedIndex1);
          }
          if (tracker.Mode == TrackerModeEnum.Delta && tracker.CanDraw) {
            DrawRightYScaleToolInterpolatedDelta(canvas, border, channel, tracker.InterpolatedIndex1, tracker.InterpolatedIndex2);
          }


          x += width;
        }
      }

    }
  }
}
