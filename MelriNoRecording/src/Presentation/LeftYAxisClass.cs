/*
 * Draws the left-hand value scales of a chart, one column per visible series that has
 * ShowLeftScale set, placed side by side from the left of displayArea. Draw walks
 * recordingView.VisibleYSeries(), sizes each column with CalculateWidth, and has DrawLeftYScale
 * put the evenly spaced normalized labels and the vertical caption into it. When the tracker is in
 * Single or Delta mode and can draw, the interpolated value, or the difference between two
 * positions, is also marked on that column in a filled caption box. Color and alignment live on
 * the shared canvas, so each drawing step sets its own before drawing.
 */
#region Used namespaces

using MelriNo.Graphic;
using MelriNo.Recording.View;

#endregion

namespace MelriNo.Recording.Presentation {
  public class LeftYAxisClass : YAxisClass {
    /// <summary>
    /// Labels run from normalized 0.0 at the bottom to 1.0 at the top. With labelCount 5, the inner
    /// labels are 0.25, 0.5 and 0.75, each placed at Bottom minus that share of Height. When
    /// labelCount is 1 only the 0.0 label is drawn, and when it is 0 no label is drawn.
    /// </summary>
    private static void DrawLeftYScale(CanvasClass canvas, RectangleStruct border, IValueSeries series) {

      canvas.ForeGroundColor = series.Color;

      // Keeps the labels 4 units clear of the right edge and one unit inside the bottom, so the
      // top and bottom labels stay within the column.
      border.Width -= 4;
      border.Height--;
      float lineHeight = canvas.GetTextHeight();
      int labelCount = DrawUtilities.CalculateLabelCount(border.Height, lineHeight);
      if (labelCount > 0) {
        canvas.TextAlignment = AlignmentEnum.BottomRight;
        string text = series.NormalizedValueToString(0.0);
        canvas.DrawText(border.Right, border.Bottom, text);
        canvas.TextAlignment = AlignmentEnum.MiddleRight;
        for (int i = 1; i < labelCount - 1; i++) {
          float relValue = (float)i / ((float)(labelCount - 1));
          float yOffset = border.Bottom - (relValue * border.Height);
          text = series.NormalizedValueToString(relValue);
          canvas.DrawText(border.Right, yOffset, text);
        }
        if (labelCount > 1) {
          canvas.TextAlignment = AlignmentEnum.TopRight;
          text = series.NormalizedValueToString(1.0);
          canvas.DrawText(border.Right, border.Top, text);
        }
      }

      // The vertical caption is drawn at the left center whatever labelCount is, even when no
      // label fits.
      canvas.TextAlignment = AlignmentEnum.RightCenter;
      canvas.DrawVerticalText(border.LeftCenterPoint, series.CaptionAndUnit);

    }


    /// <summary>
    /// A negative index means there is no tracker position, and nothing is drawn. The normalized
    /// value maps to y the same way as the scale labels, so the caption lines up with the matching
    /// label level.
    /// </summary>
    private static void DrawLeftYScaleToolInterpolatedValue(CanvasClass canvas, RectangleStruct border, IValueSeries series, float index) {
      if (index >= 0) {
        canvas.ForeGroundColor = series.Color;

        double relativeValue = series.GetNormalizedInterpolatedValue(index);
        string text = series.NormalizedValueToString(relativeValue);
        float y = border.Bottom - (float)relativeValue * border.Height;
        DrawLeftYScaleToolCaption(canvas, border, y, text);
      }

    }

    /// <summary>
    /// Marks the span between two tracker positions with a thin filled bar near the right edge and
    /// shows the absolute normalized difference in a caption box at the midpoint. Example: with
    /// Bottom 200, Height 100 and values 0.8 and 0.3, y1 is 120 and y2 is 170; the caption is
    /// centered at 145 and shows 0.5 after DrawUtilities.Limit.
    /// </summary>
    private static void DrawLeftYScaleToolInterpolatedDelta(CanvasClass canvas, RectangleStruct border, IValueSeries series, float index1, float index2) {
      if (index1 >= 0 && index2 >= 0) {
        canvas.ForeGroundColor = series.Color;

        double value1 = series.GetNormalizedInterpolatedValue(index1);
        double value2 = series.GetNormalizedInterpolatedValue(index2);
        string text = series.NormalizedDeltaToString(DrawUtilities.Limit(System.Math.Abs(value1 - value2)));
        float y1 = border.Bottom - (float)value1 * border.Height;
        float y2 = border.Bottom - (float)value2 * border.Height;
        RectangleStruct marker = new RectangleStruct(new PointStruct(border.Right - 5, y1), new PointStruct(border.Right - 3, y2));
        canvas.Fill(marker);
        DrawLeftYScaleToolCaption(canvas, border, (y1 + y2) / 2, text);
      }
    }

    /// <summary>
    /// The box is textHeight + 4 high, centered on y and pulled back inside the column at the top
    /// and bottom. It is skipped when the column is not taller than the box. Its right edge ends at
    /// border.Right - 4, and it starts one box height in from the left, which leaves room for the
    /// vertical caption.
    /// </summary>
    private static void DrawLeftYScaleToolCaption(CanvasClass canvas, RectangleStruct border, float y, string caption) {
      float height = canvas.GetTextHeight() + 4;
      float right = border.Right - canvas.GetTextHeight() - 2;
      border.Width -= 4;
      if (height < border.Height) {
        RectangleStruct messageRect = new RectangleStruct(border.Left + height - 2, y - height / 2, border.Width - height + 2, height);
        if (messageRect.Top < border.Top) {
          messageRect.Top = border.Top;
        }
        if (messageRect.Bottom > border.Bottom) {
          messageRect.Bottom = border.Bottom;
        }
        canvas.Fill(messageRect);
        canvas.TextAlignment = AlignmentEnum.TopRight;
        // The caption text is drawn in a fixed color on top of the series-colored box.
        canvas.ForeGroundColor = uint.MaxValue;
        canvas.DrawText(messageRect.Right, messageRect.Top + 2, caption);
      }
    }


    /// <summary>
    /// x adds up the widths of the columns drawn so far, so channels without a left scale take no
    /// space.
    /// </summary>
    public override void Draw(CanvasClass canvas, TrackerClass tracker) {
      float x = 0;
      foreach (ChannelViewClass channel in recordingView.VisibleYSeries()) {
        if (channel.ShowLeftScale) {
          float width = CalculateWidth(canvas, channel);
          RectangleStruct border = new RectangleStruct(displayArea.Left + x, displayArea.Top, width, displayArea.Height);
          DrawLeftYScale(canvas, border, channel);

          if (tracker.Mode == TrackerModeEnum.Single && tracker.CanDraw) {
            // An index past the last record ends the whole Draw, so the scales of the remaining
            // channels are not drawn either.
            if (tracker.InterpolatedIndex1 > recordingView.Recording.MetaData.Common.RecordCount - 1) {
              return;
            }
            DrawLeftYScaleToolInterpolatedValue(canvas, border, channel, tracker.InterpolatedIndex1);
          }
          if (tracker.Mode == TrackerModeEnum.Delta && tracker.CanDraw) {
            if (tracker.InterpolatedIndex1 > recordingView.Recording.MetaData.Common.RecordCount - 1 || tracker.InterpolatedIndex2 > recordingView.Recording.MetaData.Common.RecordCount - 1) {
              return;
            }
            DrawLeftYScaleToolInterpolatedDelta(canvas, border, channel, tracker.InterpolatedIndex1, tracker.InterpolatedIndex2);
          }


          x += width;
        }
      }

    }

  }

}
