// Stand-in for the ComponentPro.Pdf document and page types (commercial library, served by no registry):
// a document of pages, each with its PdfGraphics, saved to a file by PDFsharp.
using System;
using System.Collections.Generic;
using System.Drawing;
using ComponentPro.Pdf.Graphics;
using PdfSharp.Drawing;

namespace ComponentPro.Pdf
{
    /// <summary>
    /// Page orientations.
    /// </summary>
    public enum PdfPageOrientation
    {
        Portrait,
        Landscape
    }

    /// <summary>
    /// Standard page sizes in points (portrait).
    /// </summary>
    public static class PdfPageSize
    {
        public static readonly SizeF A3 = new SizeF(842f, 1191f);
        public static readonly SizeF A4 = new SizeF(595f, 842f);
        public static readonly SizeF A5 = new SizeF(420f, 595f);
        public static readonly SizeF Letter = new SizeF(612f, 792f);
        public static readonly SizeF Legal = new SizeF(612f, 1008f);
    }

    /// <summary>
    /// Size and orientation of the pages added from now on.
    /// </summary>
    public class PdfPageSettings
    {
        public SizeF Size { get; set; } = PdfPageSize.A4;

        public PdfPageOrientation Orientation { get; set; }
    }

    /// <summary>
    /// The document's title and creator.
    /// </summary>
    public class PdfDocumentInformation
    {
        private readonly PdfSharp.Pdf.PdfDocumentInformation info;

        internal PdfDocumentInformation(PdfSharp.Pdf.PdfDocumentInformation info)
        {
            this.info = info;
        }

        public string Title
        {
            get { return info.Title; }
            set { info.Title = value; }
        }

        public string Creator
        {
            get { return info.Creator; }
            set { info.Creator = value; }
        }
    }

    /// <summary>
    /// A page; its size is in points, its graphics draw from the top left corner.
    /// </summary>
    public class PdfPage
    {
        private readonly PdfSharp.Pdf.PdfPage page;
        private PdfGraphics graphics;

        internal PdfPage(PdfSharp.Pdf.PdfPage page)
        {
            this.page = page;
        }

        public SizeF Size
        {
            get { return new SizeF((float)page.Width.Point, (float)page.Height.Point); }
        }

        public PdfGraphics Graphics
        {
            get
            {
                if (graphics == null)
                {
                    graphics = new PdfGraphics(XGraphics.FromPdfPage(page));
                }
                return graphics;
            }
        }

        /// <summary>
        /// Writes what was drawn into the page's content.
        /// </summary>
        internal void Flush()
        {
            if (graphics != null)
            {
                graphics.Graphics.Dispose();
                graphics = null;
            }
        }
    }

    /// <summary>
    /// The pages of a document.
    /// </summary>
    public class PdfPageCollection
    {
        private readonly PdfDocument document;
        private readonly List<PdfPage> pages = new List<PdfPage>();

        internal PdfPageCollection(PdfDocument document)
        {
            this.document = document;
        }

        /// <summary>
        /// Adds a page of the document's current page size and orientation.
        /// </summary>
        public PdfPage Add()
        {
            PdfPage page = new PdfPage(document.AddPage());
            pages.Add(page);
            return page;
        }

        internal void Flush()
        {
            foreach (PdfPage page in pages)
            {
                page.Flush();
            }
        }
    }

    /// <summary>
    /// A PDF document.
    /// </summary>
    public class PdfDocument : IDisposable
    {
        private readonly PdfSharp.Pdf.PdfDocument document = new PdfSharp.Pdf.PdfDocument();

        public PdfDocument()
        {
            PageSettings = new PdfPageSettings();
            Pages = new PdfPageCollection(this);
            DocumentInformation = new PdfDocumentInformation(document.Info);
        }

        public PdfPageSettings PageSettings { get; }

        public PdfPageCollection Pages { get; }

        public PdfDocumentInformation DocumentInformation { get; }

        internal PdfSharp.Pdf.PdfPage AddPage()
        {
            PdfSharp.Pdf.PdfPage page = document.AddPage();
            SizeF size = PageSettings.Size;
            bool landscape = PageSettings.Orientation == PdfPageOrientation.Landscape;
            page.Width = XUnit.FromPoint(landscape ? Math.Max(size.Width, size.Height) : Math.Min(size.Width, size.Height));
            page.Height = XUnit.FromPoint(landscape ? Math.Min(size.Width, size.Height) : Math.Max(size.Width, size.Height));
            return page;
        }

        public void Save(string path)
        {
            Pages.Flush();
            document.Save(path);
        }

        public void Dispose()
        {
            document.Dispose();
        }
    }
}
