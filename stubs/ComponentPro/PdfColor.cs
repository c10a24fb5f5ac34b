// Stand-in for ComponentPro.Pdf.Graphics colours, brushes and pens (commercial library, served by no registry):
// the members MelriNo calls, handed on to PDFsharp's XColor, XSolidBrush and XPen.
using System.Drawing;
using PdfSharp.Drawing;

namespace ComponentPro.Pdf.Graphics
{
    /// <summary>
    /// A colour for PDF drawing; converts to and from <see cref="Color"/>.
    /// </summary>
    public struct PdfColor
    {
        private readonly Color color;

        public PdfColor(Color color)
        {
            this.color = color;
        }

        public static implicit operator PdfColor(Color color)
        {
            return new PdfColor(color);
        }

        public static implicit operator Color(PdfColor color)
        {
            return color.color;
        }

        internal XColor ToXColor()
        {
            return XColor.FromArgb(color.A, color.R, color.G, color.B);
        }
    }

    /// <summary>
    /// Base of the brushes that fill areas and text.
    /// </summary>
    public abstract class PdfBrush
    {
        internal abstract XBrush Brush { get; }
    }

    /// <summary>
    /// A brush filling with one colour.
    /// </summary>
    public class PdfSolidBrush : PdfBrush
    {
        private readonly XSolidBrush brush;

        public PdfSolidBrush(PdfColor color)
        {
            brush = new XSolidBrush(color.ToXColor());
        }

        internal override XBrush Brush
        {
            get { return brush; }
        }
    }

    /// <summary>
    /// Dash styles of a pen.
    /// </summary>
    public enum PdfDashStyle
    {
        Solid,
        Dash
    }

    /// <summary>
    /// A pen drawing lines and outlines in one colour and width.
    /// </summary>
    public class PdfPen
    {
        private readonly XPen pen;

        public PdfPen(PdfColor color, float width)
        {
            pen = new XPen(color.ToXColor(), width);
        }

        /// <summary>
        /// Gets or sets whether lines are solid or dashed.
        /// </summary>
        public PdfDashStyle DashStyle
        {
            get { return (pen.DashStyle == XDashStyle.Dash) ? PdfDashStyle.Dash : PdfDashStyle.Solid; }
            set { pen.DashStyle = (value == PdfDashStyle.Dash) ? XDashStyle.Dash : XDashStyle.Solid; }
        }

        internal XPen Pen
        {
            get { return pen; }
        }
    }
}
