namespace MelriNo.Recording
{
    /// <summary>
    /// Handlers receive the storage index a remark had before removal; later remarks have
    /// already moved down by one.
    /// </summary>
    public delegate void RemarkDeletedEventHandler(int index);
}
