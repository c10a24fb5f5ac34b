/*
 * Abstract base for vertical axes: subclasses implement Draw using the view and area stored by
 * Configure and SetDisplayArea. CalculateWidth reserves one text height, the widest label of the
 * series and four more units.
 */
using MelriNo.Graphic;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Presentation
{
	public abstract class YAxisClass
	{
		public abstract void Draw(CanvasClass canvas, TrackerClass tracker);

		public void Configure(RecordingViewClass recordingView)
		{
			this.recordingView = recordingView;
		}

		public void SetDisplayArea(RectangleStruct displayArea)
		{
			this.displayArea = displayArea;
		}

		public static float CalculateWidth(CanvasClass canvas, IValueSeries series)
		{
			return canvas.GetTextHeight() + DrawUtilities.CalculateLabelWidth(canvas, series) + 4;
		}

		protected RectangleStruct displayArea;
		protected RecordingViewClass recordingView;
	}
}
