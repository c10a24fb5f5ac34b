namespace MelriNo.Hsi.Device.Firmware
{
    /// <summary>
    /// Kind of the message a firmware file shows before its update; the numbers are the entries
    /// of the settings dialog's list (no message, information, warning).
    /// </summary>
    public enum MessageKindEnum
    {
        None = 0,
        Info = 1,
        Warning = 2,
    }
}
