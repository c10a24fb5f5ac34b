namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// A timer element is obsolete (see ElementClass.ElementTypes); like a label it carries no
    /// data.
    /// </summary>
    public sealed class TimerElementClass : NoDataElementClass
    {
    }
}
