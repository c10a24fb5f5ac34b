/*
 * Places units in an export: none, after the channel name, or in their own row.
 */
namespace MelriNo.Recording.Export
{
    public enum UnitSettingsEnum
    {
        NoUnit,
        BehindName,
        InOwnRow,
    }
}
