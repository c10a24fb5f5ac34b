/*
 * Classifies series by kind; Unknown is zero, so a default value reads as Unknown.
 */
namespace MelriNo.Recording.Presentation
{
    public enum SeriesKindEnum
    {
        Unknown,
        Time,
        State,
        Value,
        Minimum,
        Maximum,
    }
}
