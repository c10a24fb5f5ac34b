/*
 * Draws the horizontal axis under the graph: evenly spaced value labels of the recording view's X
 * series, the series caption with unit, and, depending on the tracker mode, a filled caption for
 * one cursor or a bar with a delta caption between two cursors. Configure and SetDisplayArea must
 * both run before Draw, which uses the stored view and area. Label and cursor positions are
 * normalized values 0 to 1 mapped across the area width.
 */
using System;

using MelriNo.Graphic;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Presentation
{
	public class XAxisClass
	{
		public void Configure(RecordingViewClass recordingView)
		{
			this.recordingView = recordingView;
		}

		public void SetDisplayArea(RectangleStruct displayArea)
		{
			this.displayArea = displayArea;
		}

		private static void DrawXScale(CanvasClass canvas, RectangleStruct border, IValueSeries series)
		{
			canvas.ForeGroundColor = series.Color;

			// The border is a value copy, so shrinking it does not change the stored display area.
			border.Width--;
			border.Height--;

			float maxLabelWidth = DrawUtilities.CalculateLabelWidth(canvas, series);
			int labelCount = DrawUtilities.CalculateLabelCount(border.Width, maxLabelWidth);

			if (labelCount > 0)
			{
				canvas.TextAlignment = AlignmentEnum.Top | AlignmentEnum.Left;
				string text = series.NormalizedValueToString(0);
				canvas.DrawText(border.Left, border.Top, text);

				canvas.TextAlignment = AlignmentEnum.Top | AlignmentEnum.CenterHorizontal;
				// The end labels are drawn separately, aligned left and right so they stay inside;
				// with labelCount 5 the inner ones sit at 0.25, 0.5 and 0.75, and with labelCount
				// 1 only the left label appears.
				for (int i = 1; i < (labelCount - 1); i++)
				{
					float XRatio = (float)i / (float)(labelCount - 1);
					float X = border.Left + (XRatio * border.Width);
					text = series.NormalizedValueToString(XRatio);
					canvas.DrawText(X, border.Top, text);
				}
				if (labelCount > 1)
				{
					canvas.TextAlignment = AlignmentEnum.Top | AlignmentEnum.Right;
					text = series.NormalizedValueToString(1);
					canvas.DrawText(border.Right, border.Top, text);
				}
			}

			canvas.TextAlignment = AlignmentEnum.Top | AlignmentEnum.CenterHorizontal;
			// Top alignment at the center point puts the caption in the lower half, below the
			// label row.
			canvas.DrawText(border.CenterPoint, series.CaptionAndUnit);
		}

		private static void DrawXScaleToolCaption(CanvasClass canvas, RectangleStruct border, float x, string caption)
		{
			// Ten extra units give five units of padding on each side, matching the text offset
			// below; a caption wider than the area is not drawn.
			float width = canvas.GetTextWidth(caption) + 10;
			if (width < border.Width)
			{
				// Centered on x and one label row high, then pushed back inside the area at either
				// edge.
				RectangleStruct captionRect = new RectangleStruct(x - (width / 2), border.Top, width, border.Height / 2F);
				if (captionRect.Left < border.Left)
					captionRect.Left = border.Left;
				if (captionRect.Right > border.Right)
					captionRect.Right = border.Right;

				// The fill runs while the foreground is still the series color set by the caller;
				// it switches to white only for the text.
				canvas.Fill(captionRect);
				canvas.TextAlignment = AlignmentEnum.Top | AlignmentEnum.Left;
				canvas.ForeGroundColor = 0xffffffff;
				canvas.DrawText(captionRect.Left + 5, captionRect.Top, caption);
			}
		}

		private static void DrawXScaleToolValue(CanvasClass canvas, RectangleStruct border, IValueSeries series, float index)
		{
			// draw value caption
			canvas.ForeGroundColor = series.Color;
			// The interpolated record index is turned into a normalized x value, which both
			// positions and labels the caption.
			double XRatio = series.GetNormalizedInterpolatedValue(index);
			string caption = series.NormalizedValueToString(XRatio);
			float x = border.Left + ((float)XRatio * border.Width);

			DrawXScaleToolCaption(canvas, border, x, caption);
		}

		private static void DrawXScaleToolDelta(CanvasClass canvas, RectangleStruct border, IValueSeries series, float index1, float index2)
		{
			// draw delta caption
			canvas.ForeGroundColor = series.Color;
			
			double x1Ratio = series.GetNormalizedInterpolatedValue(index1);
			double x2Ratio = series.GetNormalizedInterpolatedValue(index2);
			float x1 = border.Left + ((float)x1Ratio * border.Width);
			float x2 = border.Left + ((float)x2Ratio * border.Width);

			// draw deltaline
			canvas.Fill(new RectangleStruct(new PointStruct(x1, border.Top), new PointStruct(x2, border.Top + 2)));

			// draw value caption
			string caption = series.NormalizedDeltaToString(DrawUtilities.Limit(Math.Abs(x1 - x2) / border.Width));

			// The delta is the pixel distance as a share of the width: cursors at 0.2 and 0.6 of a
			// 500 wide area lie 200 apart, giving 0.4, and the caption is centered between them.
			DrawXScaleToolCaption(canvas, border, (x1 + x2) / 2, caption);
		}

		public static float CalculateHeight(CanvasClass canvas)
		{
			// One text row for the labels and one for the caption.
			return 2 * canvas.GetTextHeight();
		}

		public void Draw(CanvasClass canvas, TrackerClass tracker)
		{
			DrawXScale(canvas, displayArea, recordingView.XSeries);

			if ((tracker.Mode == TrackerModeEnum.Single) && tracker.CanDraw)
				DrawXScaleToolValue(canvas, displayArea, recordingView.XSeries, tracker.InterpolatedIndex1);

			if ((tracker.Mode == TrackerModeEnum.Delta) && tracker.CanDraw)
				DrawXScaleToolDelta(canvas, displayArea, recordingView.XSeries, tracker.InterpolatedIndex1, tracker.InterpolatedIndex2);
		}

		protected RectangleStruct displayArea;
		protected RecordingViewClass recordingView;
	}
}
