/*
 * Lists graph tools; Tracker, DeltaTracker and ShiftXy alias Track, DeltaTrack and Shift, so each
 * pair compares equal.
 */
namespace MelriNo.Recording.Presentation
{
	public enum GraphicToolEnum
    {
        None,
        Zoom,
		Shift,
        Track,
        DeltaTrack,
        ZoomY,
		ShiftY,
        Tracker = Track,
        DeltaTracker = DeltaTrack,
        ShiftXy = Shift,
    }
}
