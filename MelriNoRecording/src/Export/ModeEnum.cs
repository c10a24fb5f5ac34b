/*
 * Selects what an export works on: the current recording, all open recordings, or a folder.
 */
namespace MelriNo.Recording.Export
{
	public enum ModeEnum
	{
		CurrentRecording,
		OpenRecordings,
		Folder,
	}
}
