// Stand-in for ComponentPro.Pdf.Graphics text formats (commercial library, served by no registry):
// the alignment and word-wrap settings MelriNo sets; PdfFont and PdfGraphics lay text out by them.
namespace ComponentPro.Pdf.Graphics
{
    /// <summary>
    /// Horizontal alignment of text.
    /// </summary>
    public enum PdfTextAlignment
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Vertical alignment of text.
    /// </summary>
    public enum PdfVerticalAlignment
    {
        Top,
        Middle,
        Bottom
    }

    /// <summary>
    /// How text is broken into lines inside a rectangle.
    /// </summary>
    public enum PdfWordWrap
    {
        None,
        Word
    }

    /// <summary>
    /// Alignment and wrapping of drawn text.
    /// </summary>
    public class PdfStringFormat
    {
        public PdfTextAlignment Alignment { get; set; }

        public PdfVerticalAlignment LineAlignment { get; set; }

        public PdfWordWrap WordWrap { get; set; }
    }
}
