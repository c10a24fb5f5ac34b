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
            // No byte of Length is left out, so the text may hold at most Length characters.
            return Validator.ValidateInputLength(data, 0, Length);
        }

        internal override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            // Reads exactly Length bytes with no terminator; GetDataSize from the base class has
            // to count the same bytes.
            this.data = reader.ReadString(StringStreamingEnum.StringFixed, Length);
        }

        internal override void WriteDataToBuffer(BufferWriterClass writer)
        {
            writer.WriteString(this.data, StringStreamingEnum.StringFixed, Length);
        }
    }
}
