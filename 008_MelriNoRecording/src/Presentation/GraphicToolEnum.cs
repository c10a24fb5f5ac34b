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
    }
}
