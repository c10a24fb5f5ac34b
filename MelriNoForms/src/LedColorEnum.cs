namespace MelriNo.Forms
{
    /// <summary>
    /// LED colours; the numbers index the colour table of LedColorExtension.
    /// </summary>
    public enum LedColorEnum
    {
        Green = 0,
        Red = 1,
        Yellow = 2,
        Blue = 3
    }
}
