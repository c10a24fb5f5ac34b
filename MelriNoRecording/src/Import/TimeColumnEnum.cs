/*
 * Lists time column choices for import; None is the zero default value.
 */
namespace MelriNo.Recording.Import
{
    public enum TimeColumnEnum
    {
        None,
        TimeStamps,
        FileTimeInSeconds,
        UserIsochronous,
    }
}
