/*
 * Chooses whether an export file name comes from the recording or is asked for.
 */
namespace MelriNo.Recording.Export
{
	public enum FileNameEnum
	{
		FromRecording,
		AskForNewName,
	}
}
