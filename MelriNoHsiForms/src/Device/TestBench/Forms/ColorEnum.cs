namespace MelriNo.Hsi.Device.TestBench.Forms
{
    /// <summary>
    /// Colors of the canvas as RGB values
    /// </summary>
    public enum ColorEnum : uint
    {
        /// <summary>
        /// Black
        /// </summary>
        Black = 0x000000,
    }
}
