/*
 * Lists channel choices; OneChannel and ChannelOne are aliases equal to One.
 */
namespace MelriNo.Recording
{
    public enum ChannelOptionEnum
    {
        None,
        One,
        All,
        OneChannel = One,
        ChannelOne = One,
    }
}
