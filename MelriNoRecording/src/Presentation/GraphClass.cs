/*
 * Pairs a compressed and an uncompressed graph for one channel and passes drawing to whichever the
 * caller picks, so each keeps its own cached state between paints.
 */
using MelriNo.Graphic;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Presentation
{
    public class GraphClass
    {
        private CompressedGraphClass compressedGraph;
        private UncompressedGraphClass uncompressedGraph;

        public GraphClass(
            CommonViewClass commonView,
            ChannelViewClass channelView
            )
        {
            compressedGraph = new CompressedGraphClass(commonView, channelView);
            uncompressedGraph = new UncompressedGraphClass(commonView, channelView);
        }

        /// <summary>
        /// Both graphs are invalidated because the caller may switch between them from one paint to
        /// the next.
        /// </summary>
        public void SetInvalid()
        {
            compressedGraph.SetInvalid();
            uncompressedGraph.SetInvalid();
        }

        /// <summary>
        /// Only the compressed graph draws point markers, so the setting is stored and read there.
        /// </summary>
        public bool SuppressPoints
        {
            set { compressedGraph.SuppressPoints = value; }
            get { return compressedGraph.SuppressPoints; }
        }

        public void DrawUncompressedLines(
            CanvasClass canvas,
            RectangleStruct border,
            double[] xPositions
            )
        {
            uncompressedGraph.DrawLines(canvas, border,xPositions);
        }

        public void DrawCompressedLines(
            CanvasClass canvas,
            RectangleStruct border,
            IValueSeries xSeries
            )
        {
            compressedGraph.DrawLines(canvas, border, xSeries);
        }
        
        public override string ToString()
        {
            return "GraphClass";
        }
    }
}
