/*
 * Chooses whether a remark is shown as a marker or as text.
 */
namespace MelriNo.Recording.View
{
    public enum RemarkDisplayEnum
    {
        Marker,
        Text,
    }
}
