/*
 * Lists how time is noted; NoTime is an alias equal to None.
 */
namespace MelriNo.Recording.Data
{
    public enum TimeNotationEnum
    {
		None,
        Isochronous,
        TimeStamps,
        NoTime = None,
    }
}
