/*
 * Lists time presentation choices for export; Seconds is the zero default value.
 */
namespace MelriNo.Recording.Export
{
    public enum TimeSettingsEnum
    {
        Seconds,
        Text,
		Windows,
    }
}
