/*
 * Converts bytes to Base64 text and back, optionally replacing the two characters the standard
 * alphabet uses for values 62 and 63 ('+' and '/') with a pair chosen by Base64Enum. Setting
 * Modification fills char62 and char63. Encode swaps the standard characters out after
 * System.Convert has encoded the data, and Decode swaps them back in before System.Convert decodes
 * it. Both methods reuse one StringBuilder field, so concurrent calls on one instance would
 * overwrite each other's buffer.
 */
using System;
using System.Text;

namespace MelriNo
{
    public class Base64Class
    {
        /// <summary>
        /// This constructor leaves Modification at None without calling SetChars, so char62 and
        /// char63 stay unset. That is harmless only because Encode and Decode skip replacement when
        /// Modification is None.
        /// </summary>
        public Base64Class()
        { 
        }
        public Base64Class(Base64Enum modification)
        {
            Modification = modification;
        }

        private Base64Enum modification = Base64Enum.None;
        public Base64Enum Modification
        {
            get { return modification; }
            set { 
                modification = value;
                SetChars();
            }
        }
        private char char62;
        private char char63;

        private void SetChars()
        {
            switch (modification)
            {
                case Base64Enum.DotMinus: char62 = '.'; char63 = '-'; break;
                case Base64Enum.DotUnderscore: char62 = '.'; char63 = '_'; break;
                case Base64Enum.ExclamationMarkMinus: char62 = '!'; char63 = '-'; break;
                case Base64Enum.MinusUnderscore: char62 = '-'; char63 = '_'; break;
                case Base64Enum.PlusMinus: char62 = '+'; char63 = '-'; break;
                case Base64Enum.UnderscoreColon: char62 = '_'; char63 = ':'; break;
                case Base64Enum.UnderscoreMinus: char62 = '_'; char63 = '-'; break;
                // None and any value not listed map to the standard pair, so replacing '+' with
                // '+' and '/' with '/' leaves the text unchanged.
                default: char62 = '+'; char63 = '/'; break;
            }
        }

        System.Text.StringBuilder builder = new StringBuilder();
        public string Encode(byte[] data, int offset, int count)
        {
            builder.Length = 0;
            builder.Append(System.Convert.ToBase64String(data, offset, count));
            if (modification != Base64Enum.None)
            {
                builder.Replace('+', char62);
                builder.Replace('/', char63);
            }
            return builder.ToString();
        }

        public byte[] Decode(string base64)
        {
            builder.Length = 0;
            builder.Append(base64);
            if (modification != Base64Enum.None)
            {
                // Each pair holds two distinct characters that differ from '/' or match the
                // standard pair, so the two replacements cannot undo each other.
                builder.Replace(char62, '+');
                builder.Replace(char63, '/');
            }
            return System.Convert.FromBase64String(builder.ToString());
        }
    }
}
