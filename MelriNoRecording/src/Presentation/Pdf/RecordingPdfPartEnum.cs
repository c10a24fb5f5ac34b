using System;

namespace MelriNo.Recording.Presentation.Pdf
{
    /// <summary>
    /// Members are powers of two so parts combine: Graph | Table gives 24, and None is zero.
    /// </summary>
    [Flags]
    public enum RecordingPdfPartEnum
    {
        None,
        Summary = 1,
        Info = 2,
        Comment = 4,
        Graph = 8,
        Table = 16,
		Favorites = 32,
		Remarks = 64,
    }
}
