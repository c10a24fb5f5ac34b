using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// This class represents a float element that has a size of 64 Bit
    /// </summary>
    public sealed class Float64ElementClass : NumberElementClass
    {
        /// <inheritdoc/>
        protected override double GetMinValue()
        {
            // Bounds cover the whole double range, so range checks only reject values that are not
            // finite.
            return double.MinValue;
        }

        /// <inheritdoc/>
        protected override double GetMaxValue()
        {
            return double.MaxValue;
        }



        /// <inheritdoc/>
        public override int GetDataSize()
        {
            return 8;
        }

        internal override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            data = reader.ReadDouble();
        }

        internal override void WriteDataToBuffer(BufferWriterClass writer)
        {
            // 8 bytes are written, matching GetDataSize.
            writer.WriteDouble(data);
        }
    }
}
