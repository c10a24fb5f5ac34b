/*
 * Type codes written as UInt32 in property and raw data index entries; TdmsFileClass writes
 * property values only for Int32, Double, String and DateTime.
 */
namespace MelriNo.Recording.Export.Tdms
{
    public enum TdmsDataType
    {
        Void = 0,
        Int8 = 1,
        Int16 = 2,
        Int32 = 3,
        Int64 = 4,
        UInt8 = 5,
        UInt16 = 6,
        UInt32 = 7,
        UInt64 = 8,
        Float = 9,
        Double = 10,
        String = 32,
        Boolean = 33,
        DateTime = 68,
    }
}
