/*
 * Lists remark track point choices: none, or record number one or two.
 */
namespace MelriNo.Recording.Presentation
{
	public enum RemarkTrackPointEnum
	{
		None,
		RecordNumber1,
		RecordNumber2,
	}
}
