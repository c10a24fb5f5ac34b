/*
 * Draws a legend that lists every channel of the recording view on two text lines: its caption,
 * then its current range with unit. Configure and SetDisplayArea must be called before Draw, which
 * renders into the stored area and returns the size actually used. CalculateWidth and
 * CalcChannelHeight measure the same texts without drawing, so callers can lay out the legend
 * beforehand.
 */
#region Used namespaces

using System;
using MelriNo.Graphic;
using MelriNo.Recording.View;
using System.Drawing;

#endregion

namespace MelriNo.Recording.Presentation {
  public class LegendClass {
    protected RectangleStruct displayArea;
    protected View.RecordingViewClass recordingView;

    public void Configure(RecordingViewClass recordingView) {
      this.recordingView = recordingView;
    }

    public void SetDisplayArea(RectangleStruct displayArea) {
      this.displayArea = displayArea;
    }

    /// <summary>
    /// Hidden channels are still listed, but in a fixed color instead of the channel color. The
    /// returned Size holds the rightmost text edge and the y reached, both truncated to int. y
    /// starts at 8, and each channel adds its two line heights plus 3.
    /// </summary>
    private static Size DrawLegend(CanvasClass canvas, RectangleStruct border, RecordingViewClass recordingView, bool limitAtBorder) {
      float y = 8;
      float x = 0;
      canvas.ForeGroundColor = 0xFFFFFFu;
      canvas.Fill(border);
      for (int i = 0; i < recordingView.Common.MetaData.ChannelCount; i++) {
        if (limitAtBorder) {
          // With limitAtBorder set, drawing stops before a channel whose two lines would pass the
          // bottom, and the extent drawn so far is returned.
          if (2 * canvas.GetTextHeight() + 2 + y > border.Bottom) {
            return new Size((int)x, (int)y);
          }
        }
        ChannelViewClass channel = recordingView.GetChannel(i);
        if (channel.IsVisible) {
          canvas.ForeGroundColor = channel.Color;
        }
        else {
          canvas.ForeGroundColor = 0xCCCCCCu;
        }
        canvas.TextAlignment = AlignmentEnum.TopLeft;
        canvas.DrawText(border.Left + 2, y, channel.Caption);
        x = Math.Max(x, canvas.GetTextWidth(channel.Caption) + border.Left + 2);
        y += canvas.GetTextHeight(channel.Caption) + 1;
        string caption = string.Format(
          "{0}..{1} {2}",
          channel.CurrentRange.LowerValue.Format(channel.MetaData.Decimals),
          channel.CurrentRange.UpperValue.Format(channel.MetaData.Decimals),
          channel.Unit);
        canvas.DrawText(border.Left + 2, y, caption);
        x = Math.Max(x, canvas.GetTextWidth(caption) + border.Left + 2);
        y += canvas.GetTextHeight(caption) + 2;
      }

      return new Size((int)x, (int)y);
    }

    public Size Draw(CanvasClass canvas, bool limitAtBorder) {
      return DrawLegend(canvas, displayArea, recordingView, limitAtBorder);
    }

    /// <summary>
    /// Determines the minimum width of the channel caption legend
    /// </summary>
    public static float CalculateWidth(CanvasClass canvas, RecordingViewClass recordingView) {
      float width = 0;
      for (int i = 0; i < recordingView.Common.MetaData.ChannelCount; i++) {
        ChannelViewClass channel = recordingView.GetChannel(i);
        // Adds 8 to each text width and keeps the widest of all captions and range lines. An empty
        // channel list gives 0.
        width = Math.Max(width, canvas.GetTextWidth(channel.Caption) + 8);
        string caption = string.Format(
          "{0}..{1} {2}",
          channel.CurrentRange.LowerValue.Format(channel.MetaData.Decimals),
          channel.CurrentRange.UpperValue.Format(channel.MetaData.Decimals),
          channel.Unit);
        width = Math.Max(width, canvas.GetTextWidth(caption) + 8);
      }

      return width;
    }

    /// <summary>
    /// Calculates the height of the channel caption legend (including space and range)
    /// </summary>
    public static float CalcChannelHeight(CanvasClass canvas, RecordingViewClass recordingView) {
      // Sets the canvas alignment as a side effect. The height is two lines of a sample text plus
      // 1, the same gap DrawLegend leaves between a caption and its range line.
      canvas.TextAlignment = AlignmentEnum.TopLeft;
      return 2 * canvas.GetTextHeight("Kanal") + 1;
    }

  }
}
