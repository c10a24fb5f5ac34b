// Stand-in for ComponentPro.Pdf.Graphics fonts (commercial library, served by no registry):
// a System.Drawing font becomes a PDFsharp XFont; measuring and line breaking are done here,
// as PDFsharp measures single lines only.
using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace ComponentPro.Pdf.Graphics
{
    /// <summary>
    /// Base of the fonts text is drawn and measured with (sizes in points).
    /// </summary>
    public abstract class PdfFont
    {
        private static XGraphics measureContext;

        internal XFont Font { get; set; }

        /// <summary>
        /// Gets the height of one line.
        /// </summary>
        internal float LineHeight
        {
            get { return (float)Font.GetHeight(); }
        }

        /// <summary>
        /// Measures text, broken only at its line breaks.
        /// </summary>
        public SizeF MeasureString(string text)
        {
            return Measure(text, 0);
        }

        /// <summary>
        /// Measures text, broken only at its line breaks.
        /// </summary>
        public SizeF MeasureString(string text, PdfStringFormat format)
        {
            return Measure(text, 0);
        }

        /// <summary>
        /// Measures text word-wrapped to the given width.
        /// </summary>
        public SizeF MeasureString(string text, float width)
        {
            return Measure(text, width);
        }

        private SizeF Measure(string text, float width)
        {
            List<string> lines = BreakLines(text, width);
            float maxWidth = 0;
            foreach (string line in lines)
            {
                maxWidth = System.Math.Max(maxWidth, GetWidth(line));
            }
            return new SizeF(maxWidth, lines.Count * LineHeight);
        }

        /// <summary>
        /// Gets the width of a single line.
        /// </summary>
        internal float GetWidth(string line)
        {
            if (line.Length == 0)
            {
                return 0;
            }
            if (measureContext == null)
            {
                measureContext = XGraphics.CreateMeasureContext(new XSize(10000, 10000), XGraphicsUnit.Point, XPageDirection.Downwards, null);
            }
            return (float)measureContext.MeasureString(line, Font).Width;
        }

        /// <summary>
        /// Breaks text at its line breaks and, for a width above 0, between words so that no line is wider;
        /// a word wider than the width alone is broken between characters.
        /// </summary>
        internal List<string> BreakLines(string text, float width)
        {
            List<string> lines = new List<string>();
            foreach (string paragraph in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                if (width <= 0 || GetWidth(paragraph) <= width)
                {
                    lines.Add(paragraph);
                    continue;
                }
                string line = string.Empty;
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = (line.Length == 0) ? word : line + " " + word;
                    if (GetWidth(candidate) <= width)
                    {
                        line = candidate;
                        continue;
                    }
                    if (line.Length > 0)
                    {
                        lines.Add(line);
                    }
                    line = word;
                    while (line.Length > 1 && GetWidth(line) > width)
                    {
                        int length = line.Length - 1;
                        while (length > 1 && GetWidth(line.Substring(0, length)) > width)
                        {
                            length--;
                        }
                        lines.Add(line.Substring(0, length));
                        line = line.Substring(length);
                    }
                }
                lines.Add(line);
            }
            return lines;
        }
    }

    /// <summary>
    /// A TrueType font made from a <see cref="System.Drawing.Font"/>, found among the machine's font files.
    /// </summary>
    public class PdfTrueTypeFont : PdfFont
    {
        /// <param name="font">The font's family, size and style.</param>
        /// <param name="unicode">Unused: PDFsharp chooses ANSI or Unicode encoding from the characters drawn.</param>
        public PdfTrueTypeFont(System.Drawing.Font font, bool unicode)
        {
            FontResolverClass.Install();
            XFontStyleEx style = XFontStyleEx.Regular;
            if (font.Bold)
            {
                style |= XFontStyleEx.Bold;
            }
            if (font.Italic)
            {
                style |= XFontStyleEx.Italic;
            }
            Font = new XFont(font.FontFamily.Name, font.SizeInPoints, style, new XPdfFontOptions(PdfFontEncoding.Automatic));
        }
    }
}
