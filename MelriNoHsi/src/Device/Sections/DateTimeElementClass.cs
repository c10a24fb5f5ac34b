using System;
using System.Linq;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// A DateTimeElement is a special IntElement, that displays a date and time inside the HSI.
    /// The conversion from date+time to integer and back is done here,
    /// so it happens outside the Device.
    /// DateTimeElementClass.data is of the type UInt32 internally.
    /// </summary>
    public class DateTimeElementClass : ElementClass
    {
        /// <summary>
        /// Holds the data of the element
        /// </summary>
        protected uint data;

        /// <inheritdoc/>
        public override ResultClass ValidateData(string data)
        {
            return Validator.ValidateDateTimeInput(data);
        }

        /// <inheritdoc/>
        public override int GetDataSize()
        {
            // Four bytes hold the seconds value used by ToDateTime and ToUInt32.
            return 4;  //uint has size of 4
        }

        internal override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            this.data = reader.ReadUInt32();
        }

        internal override void WriteDataToBuffer(BufferWriterClass writer)
        {
            writer.WriteUInt32(this.data);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Id + ": " + Data;
        }

        /// <inheritdoc/>
        protected override string GetData()
        {
            var unixTime = this.data.ToDateTime();

            return unixTime.Format();//Convert to local time as output
        }

        /// <inheritdoc/>
        protected override void SetData(string value)
        {
            _ = value ?? throw new ArgumentNullException(nameof(value));

            // Text is turned into a 32-bit Unix time; dates outside the uint range depend on
            // ToUInt32.
            var unixTime = value.ParseDateTime().ToUInt32();

            this.data = unixTime;
        }
    }
}
