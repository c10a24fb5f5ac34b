/*
 * Fixed-size text element whose slot in the section data buffer is Length bytes, with Length held
 * in the shared AdditionalInfo byte.
 */
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    public class StringElementClass : ElementClass
    {
        protected string data = "";

        /// <summary>
        /// The setter casts to byte, so lengths above 255 wrap around modulo 256.
        /// </summary>
        public int Length
        {
            get { return this.AdditionalInfo; }
            set { this.AdditionalInfo = (byte)value; }
        }

        public override ResultClass ValidateData(string data)
        {
            // Input may be at most Length minus 1 characters, one fewer than the buffer slot, so
            // Length 10 allows 9.
            return Validator.ValidateInputLength(data, 0, Length - 1);
        }

        public override int GetDataSize()
        {
            return this.Length;
        }

        /// <summary>
        /// Reading and writing both pass Length as the field size, which matches GetDataSize and
        /// keeps every later element's offset in the section buffer fixed.
        /// </summary>
        internal override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            this.data = reader.ReadString(StringStreamingEnum.ByteLength, this.Length);
        }

        internal override void WriteDataToBuffer(BufferWriterClass writer)
        {
            writer.WriteString(this.data, StringStreamingEnum.ByteLength, this.Length);
        }

        protected override string GetData()
        {
            return this.data;
        }

        protected override void SetData(string value)
        {
            this.data = value;
        }

        public override string ToString()
        {
            return this.Id + ": " + this.Data;
        }
    }
}
