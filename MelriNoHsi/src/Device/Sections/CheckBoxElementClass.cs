using System;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// A CheckBoxElement holds a boolean value that can be modified by user. The textual representation of the
    /// value is defined in the text section. Elsewhere there is a similar CheckListElement. The checkboxElement
    /// is displayed as a single row on normal displays, on small displays it'll be displayed as CheckListElement.
    /// If the dataStream is written to a byte 0x00 represents nein and 0xFF represents ja.
    /// If the data is in the expert section the value of 0x00 is neither false nor true (undefined).
    /// </summary>
    public sealed class CheckBoxElementClass : ElementClass
    {
        /// <summary>
        /// Stored as one byte in the data stream; GetDataSize returns 1 to match.
        /// </summary>
        private bool data;

        /// <inheritdoc/>
        public override ResultClass ValidateData(string data)
        {
            _ = data ?? throw new ArgumentNullException(nameof(data));
            // Only reports whether the text parses as a boolean; the value itself is not kept
            // here.
            return (ResultClass)ParseExtensions.TryParseBoolean(data, out _);
        }

        /// <inheritdoc/>
        public override int GetDataSize()
        {
            return 1;
        }

        internal override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            data = reader.ReadBoolean();
        }

        internal override void WriteDataToBuffer(BufferWriterClass writer)
        {
            writer.WriteBoolean(data);
        }

        /// <inheritdoc/>
        protected override string GetData()
        {
            return data.Format();
        }

        /// <inheritdoc/>
        protected override void SetData(string value)
        {
            _ = value ?? throw new ArgumentNullException(nameof(value));
            // Null is rejected before parsing so the caller gets an ArgumentNullException rather
            // than a parse failure.
            data = value.ParseBoolean();
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Id + ": " + Data;
        }

        /// <inheritdoc/>
        public override string GetPrintData()
        {
            // Printed through the yes/no texts, so print output differs from Data, which uses the
            // plain boolean format.
            return data.Format(Texts.NoYes);
        }
    }
}
