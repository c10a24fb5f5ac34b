/*
 * Names numeric value types; Float32 and Float64 share values with Single and Double.
 */
namespace MelriNo.Recording.Data
{
    public enum RecordingDataTypeEnum
    {
        Int32,
        Int64,
        Single,
        Double,
        Float32 = Single,
        Float64 = Double,
    }
}
