namespace MelriNo.Wiki
{
    /// <summary>
    /// Builds lines of wiki markup: a "===" heading line and "  *" bullet items, each ending in
    /// CRLF.
    /// </summary>
    public static class WikiUtilities
    {
        public static string ConvertToH1(string text)
        {
            return "===" + text + "===" + "\r\n";
        }

        public static string GetBulletListItem(string text)
        {
            return "  *" + text + "\r\n";
        }
    }
}
