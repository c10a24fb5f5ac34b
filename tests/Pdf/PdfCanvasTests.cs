using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using ComponentPro.Pdf;
using MelriNo.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;

namespace MelriNo.Tests.Pdf
{
    public class PdfCanvasTests
    {
        [Fact]
        public void TextAndLinesDrawnOnThePdfCanvasAreWrittenToThePdf()
        {
            string path = Path.Combine(Path.GetTempPath(), "PdfCanvasTests.pdf");
            using (PdfDocument document = new PdfDocument())
            {
                PdfPage page = document.Pages.Add();
                PdfCanvasClass canvas = new PdfCanvasClass(page.Graphics, new Font("Arial", 10f), Size.Round(page.Size), 40, 40);
                canvas.DrawText(0, 0, "Channel 1");
                canvas.DrawText(0, 20, 80, 60, "Header text wrapped in the box");
                canvas.DrawLine(0, 90, 200, 90);
                document.Save(path);
            }

            CSequence content = ContentReader.ReadContent(PdfReader.Open(path, PdfDocumentOpenMode.ReadOnly).Pages[0]);
            List<COperator> operators = content.OfType<COperator>().ToList();
            List<string> strings = operators.SelectMany(o => o.Operands.OfType<CString>()).Select(s => s.Value).ToList();
            Assert.Contains("Channel 1", strings);
            Assert.True(strings.Count(s => "Header text wrapped in the box".Contains(s)) > 1, string.Join("|", strings));
            Assert.Contains(operators, o => o.Name == "l");
        }
    }
}
