/*
 * Base class for numeric section elements. Each one stores its value as a double and checks input
 * against the minimum and maximum that its subclass supplies. ValidateData chooses hex or float
 * validation from AsHex and whether the text has a 0x prefix. SetData parses text into the stored
 * double, and GetData turns that double back into text.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    public abstract class NumberElementClass : ElementClass
    {
        protected double data;

        protected abstract double GetMinValue();
        protected abstract double GetMaxValue();

        /// <summary>
        /// Decimals lives in the shared AdditionalInfo byte, and the setter casts to byte, so
        /// values above 255 wrap: 300 is stored as 44.
        /// </summary>
        protected int Decimals
        {
            get { return this.AdditionalInfo; }
            set { this.AdditionalInfo = (byte)value; }
        }

        #region from ElementClass

        public override ResultClass ValidateData(string data)
        {
            // In hex mode, text without a 0x prefix still goes through float validation, so plain
            // decimal input is accepted if it is within range.
            if (AsHex)
            {
                if (IsHexString(data))
                {
                    // The bounds are cast to ulong for the hex check, so any fractional part of
                    // the minimum or maximum is dropped.
                    ResultClass result = Validator.ValidateHexInput(data, (ulong)this.GetMinValue(), (ulong)this.GetMaxValue());
                    return result;
                }
                else
                {
                    ResultClass result = Validator.ValidateFloatInput(data, this.GetMinValue(), this.GetMaxValue());
                    return result;
                }
            }
            else
            {
                ResultClass result = Validator.ValidateFloatInput(data, this.GetMinValue(), this.GetMaxValue());
                return result;
            }
        }

        /// <summary>
        /// Returns true only for trimmed text longer than two characters that starts with 0x or 0X,
        /// so "0x" by itself gives false.
        /// </summary>
        private bool IsHexString(string s)
        {
            bool result = false;
            s = s.Trim();
            if (s.Length > 2)
            {
                if (s[0] == '0' && (s[1] == 'x' || s[1] == 'X'))
                {
                    result = true;
                }
            }
            return result;
        }

        protected override string GetData()
        {
            return this.data.ToString();
        }

        protected override void SetData(string value)
        {
            if (AsHex)
            {
                // In hex mode the text is parsed as a 32-bit unsigned value and then widened to
                // the double field.
                UInt32 uval = ParseExtensions.ParseUInt32(value, false);
                this.data = uval;
            }
            else
            {
                this.data = ParseExtensions.ParseDouble(value);
            }
        }

        public override string ToString()
        {
            return this.Id + ": " + this.Data;
        }

        #endregion
    }
}
