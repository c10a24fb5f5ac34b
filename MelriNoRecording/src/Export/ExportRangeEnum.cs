/*
 * Chooses whether an export covers the whole recording or only the current view.
 */
namespace MelriNo.Recording.Export
{
	public enum ExportRangeEnum
    {
        CompleteRecording,
        CurrentView,
    }
}
