namespace MelriNo.Forms
{
    /// <summary>
    /// How a message header shows a running progress. DirectAnimation shows the busy icon at
    /// once, DirectProgress the progress panel at once; every other value shows the icon after
    /// 300 ms and the panel after 2 s, so short jobs show nothing.
    /// </summary>
    public enum ProgressSequenceEnum
    {
        None = 0,
        Nothing = None,
        DirectAnimation,
        DirectProgress,
        Progress,
        LauncherProgress,
        NoLog,
        ContinueOnError,
        StopOnError,
        Repeated,
        Second,
        Sequential,
        ShowPropertySheetDialog,
        UploadOperational
    }
}
