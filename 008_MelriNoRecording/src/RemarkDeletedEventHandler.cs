namespace MelriNo.Recording
{
    public delegate void RemarkDeletedEventHandler(int index);
}
