using System;
using MelriNo.Graphic;

namespace MelriNo.Wiki.Forms {
    /// <summary>
    /// Draws a short wiki text onto a canvas: "===Heading===" lines in bold, "  *" lines as bullet
    /// items, every other line as a paragraph; lines wrap at the given width.
    /// </summary>
    public class WikiDrawerClass {
        const int Padding = 4;
        const int BulletIndent = 14;

        string text;
        int width;

        public WikiDrawerClass(string text, int width) {
            this.text = text ?? "";
            this.width = width;
        }

        /// <summary>
        /// Draws the text from the top left corner and returns the height it used.
        /// </summary>
        public int DrawWikiText(CanvasClass canvas) {
            float y = Padding;
            foreach (string rawLine in text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None)) {
                string line = rawLine;
                float x = Padding;
                canvas.SetRegularFont();
                if (line.StartsWith("=") && line.TrimEnd().EndsWith("=")) {
                    line = line.Trim().Trim('=');
                    canvas.SetBoldFont();
                } else if (line.TrimStart().StartsWith("*")) {
                    canvas.DrawText(x, y, "\u2022");
                    x += BulletIndent;
                    line = line.TrimStart().Substring(1).Trim();
                }
                if (line.Length == 0) {
                    continue;
                }
                float lineWidth = Math.Max(1, width - x - Padding);
                float height = canvas.GetTextHeight(line, lineWidth);
                canvas.DrawText(x, y, lineWidth, height, line);
                y += height + 2;
            }
            canvas.SetRegularFont();
            return (int)Math.Ceiling(y + Padding);
        }
    }
}
