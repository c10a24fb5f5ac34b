/*
 * Lists time choices; SpanText is an alias equal to TimeSpan, not a third value.
 */
namespace MelriNo.Recording
{
    public enum TimeOptionEnum
    {
        PointOfTime,
        TimeSpan,
        SpanText = TimeSpan,
    }
}
