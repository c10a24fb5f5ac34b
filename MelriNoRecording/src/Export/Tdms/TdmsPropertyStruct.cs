/*
 * Carries one property: name, type code and a boxed value that TdmsFileClass converts or casts by
 * that type when writing.
 */
using System;

namespace MelriNo.Recording.Export.Tdms
{
    internal struct TdmsPropertyStruct
    {
        public String Name { get; set; }
        public TdmsDataType DataType { get; set; }
        public Object Value { get; set; }

        /// <summary>
        /// The : this() call lets the constructor assign the struct's auto-properties.
        /// </summary>
        public TdmsPropertyStruct(String name, TdmsDataType dataType, Object value)
            : this()
        {
            this.Name = name;
            this.DataType = dataType;
            this.Value = value;
        }
    }
}
