namespace MelriNo.Recording
{
    public enum ChannelOptionEnum
    {
        None,
        One,
        All,
    }
}
