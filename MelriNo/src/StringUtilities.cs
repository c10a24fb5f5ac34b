using System;

namespace MelriNo
{
	public static class StringUtilities
	{
        /// <summary>
        /// makes an string for the display of caption and unit 
        /// </summary>
        /// <param name="caption"> Name of the value</param>
        /// <param name="unit"> Measuring unit of the value.</param>
        public static string CaptionAndUnit(string caption, string unit)
        {
            if (caption == null)
            {
                throw new ArgumentNullException("caption");
            }

            string captionAndUnit = caption;
            if (!string.IsNullOrEmpty(unit))
            {
                captionAndUnit = captionAndUnit + " [" + unit + "]";
            }

            return captionAndUnit;
        }

        /// <summary>
        /// Html encodes the specified string (c# implementation of Html.Encode).
        /// </summary>
        /// <param name="value">The string value to HTML encode.</param>
        public static string EncodeHtml(this string value)
        {
            string result = value.Replace("&", "&amp;");
            result = result.Replace("<", "&lt;");
            result = result.Replace(">", "&gt;");
            result = result.Replace("\"", "&quot;");
            result = result.Replace("'", "&apos;");
            return result;
        }

        /// <summary>
        /// decodes html code to string
        /// </summary>
        public static string DecodeHtml(this string value)
        {
            string result = value.Replace("&lt;", "<");
            result = result.Replace("&gt;", ">");
            result = result.Replace("&quot;", "\"");
            result = result.Replace("&apos;", "'");
            result = result.Replace("&nbsp;", " ");
            result = result.Replace("&amp;", "&");
            return result;
        }

    }
}
