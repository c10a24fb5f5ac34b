namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// A timer element is obsolete (see ElementClass.ElementTypes); like a label it carries no
    /// data.
    /// </summary>
    public sealed class TimerElementClass : NoDataElementClass
    {
        /// <summary>
        /// Refresh interval of the section which holds the timer, in milliseconds.
        /// </summary>
        public int Milliseconds { get; set; } = 1000;
    }
}
