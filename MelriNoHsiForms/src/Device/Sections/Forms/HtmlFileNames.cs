namespace MelriNo.Hsi.Device.Sections.Forms
{
    /// <summary>
    /// Names of the HTML configuration files written by HtmlWriter
    /// </summary>
    public static class HtmlFileNames
    {
        /// <summary>
        /// Extension of a configuration file (without dot)
        /// </summary>
        public const string Extension = "html";
    }
}
