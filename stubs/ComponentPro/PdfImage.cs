// Stand-in for ComponentPro.Pdf.Graphics images (commercial library, served by no registry):
// a System.Drawing image is written to a PNG stream and read by PDFsharp as an XImage.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;

namespace ComponentPro.Pdf.Graphics
{
    /// <summary>
    /// Base of the images that can be drawn.
    /// </summary>
    public abstract class PdfImage
    {
        internal abstract XImage Image { get; }
    }

    /// <summary>
    /// An image made from a <see cref="System.Drawing.Image"/>.
    /// </summary>
    public class PdfBitmap : PdfImage
    {
        private readonly MemoryStream stream = new MemoryStream();
        private readonly XImage image;

        public PdfBitmap(System.Drawing.Image image)
        {
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            this.image = XImage.FromStream(stream);
        }

        internal override XImage Image
        {
            get { return image; }
        }
    }
}
