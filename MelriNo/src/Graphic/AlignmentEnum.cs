using System;

namespace MelriNo.Graphic
{
    /// <summary>
    /// Text alignment. Horizontal and vertical parts combine with |. HorizontalCenter and
    /// VerticalCenter are the masks of each part: a part equal to Left/Right (Top/Bottom) aligns to
    /// that side, none or both sides mean centered.
    /// </summary>
    [Flags]
    public enum AlignmentEnum
    {
        None = 0,
        Left = 1,
        Right = 2,
        HorizontalCenter = Left | Right,
        Top = 4,
        Bottom = 8,
        VerticalCenter = Top | Bottom,

        LeftTop = Left | Top,
        TopLeft = LeftTop,
        RightTop = Right | Top,
        TopRight = RightTop,
        BottomRight = Right | Bottom,
        RightCenter = Right | VerticalCenter,
        MiddleRight = RightCenter,
        Center = HorizontalCenter,
        CenterHorizontal = HorizontalCenter,
        Middle = VerticalCenter,
    }

    /// <summary>
    /// Sides of the clip rectangle a point lies beyond; combined with | (see CanvasClass).
    /// </summary>
    [Flags]
    public enum ClippingSideEnum
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
    }
}
