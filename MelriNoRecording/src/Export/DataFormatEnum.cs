/*
 * Lists export data formats, numbered zero through four in the declared order.
 */
namespace MelriNo.Recording.Export
{
    public enum DataFormatEnum
    {
        TabStop,
        CSV,
        FormattedText,
        TDMS,
        Custom,
    }
}
