/*
 * Lists sheet layouts; NoTabsAndRows is an alias equal to One, the zero value.
 */
namespace MelriNo.Recording.View
{
    public enum SheetLayoutEnum
    {
        One,
        TwoVertical,
        TwoHorizontal,
        Three,
        Four,
        Five,
        Six,
        NoTabsAndRows = One,
    }
}
