/*
 * Keeps a number in the inherited data value but reads and writes it as a 4-byte single, with
 * bounds taken from the single range. When the number is shown, AdditionalInfo picks between fixed
 * decimals and the float's default text.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// This class represents a float element that has a size of only 32 Bit
    /// </summary>
    public sealed class Float32ElementClass : NumberElementClass
    {

        /// <inheritdoc/>
        protected override double GetMinValue()
        {
            return Single.MinValue;
        }

        /// <inheritdoc/>
        protected override double GetMaxValue()
        {
            return Single.MaxValue;
        }

        /// <inheritdoc/>
        public override int GetDataSize()
        {
            return 4;
        }

        /// <inheritdoc/>
        protected override string GetData()
        {
            
            string retVal;
            // A positive AdditionalInfo is the decimal count, so 2 gives two decimal places. At 0
            // the value is first narrowed to float, so no extra digits from the wider type appear.
            if (AdditionalInfo > 0)
            {
                retVal = data.Format((int)AdditionalInfo);
            }
            else
            {
                retVal = ((float)data).Format();
            }
            return retVal;
        }

        /// <inheritdoc/>
        protected override void SetData(string value)
        {
            data = value.ParseDouble();
        }

        internal override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            data = reader.ReadSingle();
        }

        internal override void WriteDataToBuffer(BufferWriterClass writer)
        {
            // The cast to float keeps the written size at the 4 bytes that GetDataSize reports.
            writer.WriteSingle((float)data);
        }
    }
}
