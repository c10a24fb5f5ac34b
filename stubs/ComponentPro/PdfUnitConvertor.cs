// Stand-in for ComponentPro.Pdf.Graphics unit conversion (commercial library, served by no registry):
// converts millimetres and inches to pixels of a given resolution through PDFsharp's XUnit.
using PdfSharp.Drawing;

namespace ComponentPro.Pdf.Graphics
{
    /// <summary>
    /// Units of length.
    /// </summary>
    public enum PdfGraphicsUnit
    {
        Millimeter,
        Inch
    }

    /// <summary>
    /// Converts lengths to pixels of the given resolution (72 dpi gives PDF points).
    /// </summary>
    public class PdfUnitConvertor
    {
        private readonly float dpi;

        public PdfUnitConvertor(float dpi)
        {
            this.dpi = dpi;
        }

        /// <summary>
        /// Converts a length in the given unit to pixels.
        /// </summary>
        public float ConvertToPixels(float value, PdfGraphicsUnit unit)
        {
            XUnit length;
            if (unit == PdfGraphicsUnit.Millimeter)
            {
                length = XUnit.FromMillimeter(value);
            }
            else
            {
                length = XUnit.FromInch(value);
            }
            return (float)(length.Point * dpi / 72.0);
        }
    }
}
