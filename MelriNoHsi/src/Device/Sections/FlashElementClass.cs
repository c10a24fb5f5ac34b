using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// A FlashElement is an element that is mentoned in the configfile and in Textslist,
    /// but is no longer than in use. There was the idea to allow user to enter some text that was
    /// than stored into the flash, but not used.
    /// </summary>
    public sealed class FlashElementClass : ElementClass
    {
        /// <summary>
        /// Allign to the correct value
        /// </summary>
        private int Size
        {
            get
            {
                return AdditionalInfo;
            }
            set
            {
                AdditionalInfo = (byte)value;
            }
        }

        /// <inheritdoc/>
        public override ResultClass ValidateData(string data)
        {
            return true;
        }

        /// <inheritdoc/>
        public override int GetDataSize()
        {
            // The stream width comes from AdditionalInfo, so reading and writing stay the same
            // length.
            return Size;
        }

        internal override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            // The content is read and thrown away only to keep the reader aligned.
            reader.ReadString(StringStreamingEnum.LengthPassedFixed, Size);
        }

        internal override void WriteDataToBuffer(BufferWriterClass writer)
        {
            //Writes empty (null) aligned to Size bytes (0x00)
            writer.WriteString(string.Empty, StringStreamingEnum.LengthPassedFixed, Size);
        }

        /// <inheritdoc/>
        protected override string GetData()
        {
            return "";
        }

        /// <inheritdoc/>
        protected override void SetData(string value)
        {
            //Data can't be saved
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Id + ": obsolete";
        }
    }
}
