/*
 * Describes a raw data index; Length 0xFFFFFFFF marks none, and ArrayDimension is always one.
 */
using System;

namespace MelriNo.Recording.Export.Tdms
{
    internal struct TdmsRawDataIndexStruct
    {
        public UInt32 Length { get; set; }
        public TdmsDataType DataType { get; set; }
        public UInt32 ArrayDimension { get { return 1; } }
        public UInt64 NumberOfValues { get; set; }
    }
}
