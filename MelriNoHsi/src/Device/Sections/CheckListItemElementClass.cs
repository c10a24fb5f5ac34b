using System;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// A CheckBoxItemElement is a single CheckBoxElement that is part of a CheckListElement.
    /// </summary>
    public sealed class CheckListItemElementClass : ElementClass
    {
        private bool data;

        /// <inheritdoc/>
        public override ResultClass ValidateData(string data)
        {
            _ = data ?? throw new ArgumentNullException(nameof(data));
            return (ResultClass)ParseExtensions.TryParseBoolean(data, out _);
        }

        /// <inheritdoc/>
        protected override string GetData()
        {
            return data.Format();
        }

        /// <summary>
        /// Item state comes from the parent CheckListElement's byte, which sets Data on each item
        /// after it reads.
        /// </summary>
        internal override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            //Empty, no dataBytes, all data of CheckListElement is stored there
        }

        internal override void WriteDataToBuffer(BufferWriterClass writer)
        {
            //Empty, no dataBytes, all data of CheckListElement is stored there
        }

        /// <inheritdoc/>
        public override int GetDataSize()
        {
            return 0; //CheckListItem has no data
        }

        /// <inheritdoc/>
        protected override void SetData(string value)
        {
            _ = value ?? throw new ArgumentNullException(nameof(value));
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
            // Printed through the yes/no texts, like CheckBoxElement.
            return data.Format(Texts.NoYes);
        }
    }
}
