/*
 * Renders a recording graph and its legend onto two separate PDF canvases through the painting
 * logic inherited from the base graphic class. When a tracker is passed, its mode, both
 * interpolated indices and its draw flag are copied into the instance's own tracker, so cursor
 * marks also appear in the PDF.
 */
using MelriNo.Io;
using MelriNo.Pdf;

using MelriNo.Graphic;
using MelriNo.Recording.Presentation;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Presentation.Pdf
{
	public class PdfGraphicClass : GraphicClass
	{
		public PdfGraphicClass(PdfCanvasClass pdfCanvas, PdfCanvasClass legendPdfCanvas, RecordingViewClass recordingView, TrackerClass tracker) :
			base(recordingView)
		{
			this.pdfCanvas = pdfCanvas;
			this.legendPdfCanvas = legendPdfCanvas;
			limitLegendAtBorder = true;

			if (tracker != null)
			{
				this.tracker.Mode = tracker.Mode;
				this.tracker.InterpolatedIndex1 = tracker.InterpolatedIndex1;
				this.tracker.InterpolatedIndex2 = tracker.InterpolatedIndex2;
				this.tracker.CanDraw = tracker.CanDraw;
			}
		}

		public void DrawGraphic()
		{
			Paint(pdfCanvas);
			PaintLegend(legendPdfCanvas);
		}

		private PdfCanvasClass pdfCanvas;
		private PdfCanvasClass legendPdfCanvas;
	}
}
