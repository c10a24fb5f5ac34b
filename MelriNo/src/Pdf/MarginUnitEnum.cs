namespace MelriNo.Pdf
{
    /// <summary>
    /// Unit of the page margins in PageSettingsClass (stored in the application settings by name).
    /// </summary>
    public enum MarginUnitEnum
    {
        Milimeter,
        Inch
    }
}
