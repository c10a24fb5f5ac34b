/*
 * Lists min and max display choices; None is an alias equal to Current, value zero.
 */
namespace MelriNo.Recording
{
    public enum MinMaxVisibleEnum
    {
        Current,
        Min,
        Max,
        Specific,
        None = Current,
    }
}
