using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// An UnterminatedStringElement is the same as a normal StringElement, but the string in the
    /// datastream isn't null-terminated, so it isn't shortened if dataSectionSize exceeds.
    /// </summary>
    public class UnterminatedStringElementClass : StringElementClass
    {
        /// <inheritdoc/>
        public override ResultClass ValidateData(string data)
        {
            // One byte of Length is left out, so the text may hold at most Length-1 characters.
            return Validator.ValidateInputLength(data, 0, Length - 1);
        }

        internal override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            // Reads exactly Length-1 bytes with no terminator; GetDataSize from the base class has
            // to count the same bytes.
            this.data = reader.ReadString(StringStreamingEnum.StringFixed, Length - 1);
        }

        internal override void WriteDataToBuffer(BufferWriterClass writer)
        {
            writer.WriteString(this.data, StringStreamingEnum.StringFixed, Length - 1);
        }
    }
}
