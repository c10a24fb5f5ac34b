namespace MelriNo.Update
{
    /// <summary>
    /// Step of the software update that SoftwareUpdateManagerClass has reached.
    /// </summary>
    public enum UpdateStepEnum
    {
        None,
        Initialized,
        NoUpdateAvailable,
        UpdateAvailable,
        UpdateComplete,
        Failed,
    }
}
