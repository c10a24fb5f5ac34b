namespace MelriNo.Pdf
{
    /// <summary>
    /// Paper sizes of a PDF page (PageSettingsClass.Size, stored in the application settings by name).
    /// </summary>
    public enum SizeEnum
    {
        A4,
        A3,
        A5,
        Letter,
        Legal
    }
}
