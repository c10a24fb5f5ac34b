/*
 * Lists tracker modes: none, single, or delta; None is the zero default value.
 */
namespace MelriNo.Recording.Presentation
{
	public enum TrackerModeEnum
	{
		None,
		Single,
		Delta,
	}
}
