using System;
using System.Globalization;

namespace MelriNo
{
    /// <summary>
    /// Reads a string piece by piece from the front: lines, delimited parts, hex digits or single
    /// characters. At the end every method returns an empty result (null for GetNextLine).
    /// </summary>
    public class StringParserClass
    {
        private string text;
        private int position;

        public StringParserClass(string text)
        {
            this.text = text ?? string.Empty;
        }

        /// <summary>
        /// The next line without its line break (CR LF, LF or CR); null at the end.
        /// </summary>
        public string GetNextLine()
        {
            if (this.position >= this.text.Length)
            {
                return null;
            }
            int end = this.text.IndexOfAny(new char[] { '\r', '\n' }, this.position);
            if (end < 0)
            {
                end = this.text.Length;
            }
            string line = this.text.Substring(this.position, end - this.position);
            this.position = end;
            if (this.position < this.text.Length && this.text[this.position] == '\r')
            {
                this.position++;
            }
            if (this.position < this.text.Length && this.text[this.position] == '\n')
            {
                this.position++;
            }
            return line;
        }

        /// <summary>
        /// The next line that holds more than white space, trimmed; null at the end.
        /// </summary>
        public string GetNextLineContent()
        {
            string line;
            do
            {
                line = this.GetNextLine();
            }
            while (line != null && line.Trim().Length == 0);
            return line == null ? null : line.Trim();
        }

        /// <summary>
        /// The next part separated by white space; empty at the end.
        /// </summary>
        public string GetNextSubstring()
        {
            while (this.position < this.text.Length && char.IsWhiteSpace(this.text[this.position]))
            {
                this.position++;
            }
            int start = this.position;
            while (this.position < this.text.Length && !char.IsWhiteSpace(this.text[this.position]))
            {
                this.position++;
            }
            return this.text.Substring(start, this.position - start);
        }

        /// <summary>
        /// The trimmed text up to the next delimiter, which is skipped; empty at the end.
        /// </summary>
        public string GetNextSubstring(char[] delimiters)
        {
            char delimiter;
            return this.GetNextSubstring(delimiters, out delimiter).Trim();
        }

        /// <summary>
        /// The text up to the next delimiter, which is skipped.
        /// </summary>
        public string GetNextSubstring(char delimiter)
        {
            char found;
            return this.GetNextSubstring(new char[] { delimiter }, out found);
        }

        /// <summary>
        /// The text up to the next delimiter, which is skipped and returned in delimiter; at the
        /// end of the text delimiter is '\0'.
        /// </summary>
        public string GetNextSubstring(char[] delimiters, out char delimiter)
        {
            int start = Math.Min(this.position, this.text.Length);
            int end = this.text.IndexOfAny(delimiters, start);
            if (end < 0)
            {
                delimiter = '\0';
                this.position = this.text.Length;
                return this.text.Substring(start);
            }
            delimiter = this.text[end];
            this.position = end + 1;
            return this.text.Substring(start, end - start);
        }

        /// <summary>
        /// The value of the next digits hex characters.
        /// </summary>
        /// <exception cref="FormatException">Fewer characters are left or they are no hex digits.</exception>
        public ulong GetNextHexPart(int digits)
        {
            if (this.position + digits > this.text.Length)
            {
                throw new FormatException("Hex digits missing");
            }
            string part = this.text.Substring(this.position, digits);
            this.position += digits;
            return ulong.Parse(part, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The next character; '\0' at the end.
        /// </summary>
        public char GetNextChar()
        {
            if (this.position >= this.text.Length)
            {
                return '\0';
            }
            return this.text[this.position++];
        }
    }
}
