using System;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.TestBench
{
    /// <summary>
    /// Class for simple binary input-hardware-objects like a single bit or a digital input.
    /// </summary>
    public class BinaryInputBitClass : ElementClass
    {
        #region Members
        /// <summary>
        /// Intern stored data-value.
        /// </summary>
        bool value;
        #endregion

        #region Constructors
        /// <summary>
        /// Protected default constructor.
        /// </summary>
        protected BinaryInputBitClass() : base()
        { }
        #endregion

        #region Methods
        /// <summary>
        /// Create new instance from Xml-description (Device by Device version).
        /// </summary>
        /// <param name="reader">Xml-Reader with write access on current element.</param>
        /// <param name="bitNumber">Bit-Number.</param>
        /// <returns>New instance.</returns>
        public static BinaryInputBitClass CreateFromXml(CommonXmlReaderClass reader, int bitNumber)
        {
            // Constructing the instance bumps the shared element counter and assigns an id even
            // when the bit turns out to be disabled and null is returned.
            BinaryInputBitClass element = new BinaryInputBitClass();

            // 'Enabled'-Atrribute
            bool enabled = reader.ReadBooleanAttribute("Enabled", false);

            // A missing or false 'Enabled' attribute yields null, so callers must skip null
            // results instead of storing them.
            if(enabled)
            {
                element.Hint = reader.ReadStringAttribute("Hint", string.Empty);
                element.Name = reader.ReadStringAttribute("Name", string.Empty);
                element.Caption = reader.ReadStringAttribute("Caption", string.Empty);

                // Fills an empty name or caption from the other, or from "Element" plus the id
                // when both are empty, so Name and Caption are never empty afterwards.
                element.HandleCaptionName();

                // The position comes from the caller's loop index, not from the XML, so the old
                // format fixes it by element order.
                element.BitNumber = bitNumber;
            }
            else element = null;

            return element;
        }
        /// <summary>
        /// Create new instance from Xml-description (SPS version).
        /// </summary>
        /// <param name="reader">Xml-Reader with write access on current element.</param>
        /// <returns>New instance.</returns>
        public static BinaryInputBitClass CreateFromXmlV2(CommonXmlReaderClass reader)
        {
            ResultClass result = new ResultClass();
            BinaryInputBitClass element = new BinaryInputBitClass();
            // The attribute default of 8 is deliberately out of range, so a missing 'Number' fails
            // the check below.
            int bitNumber = 8;

            // 'Number'-Attribut
            bitNumber = reader.ReadIntAttribute("Number", 8);
            // Only positions 0 to 7 fit a byte.
            if (bitNumber >= 0 && bitNumber < 8)
            {
                // 'Name'- and 'Caption'-Attribute
                element.Name = reader.ReadStringAttribute("Name", string.Empty);
                element.Caption = reader.ReadStringAttribute("Caption", string.Empty);

                // The strict format requires both attributes, unlike the old format, which fills
                // one from the other.
                if (element.Name == string.Empty || element.Caption == string.Empty)
                    throw new FormatException("Name or Caption not given.");

                if (element.Name != string.Empty)
                {
                    // Valid strict name?
                    result = Validator.ValidateStrictName(element.Name);
                    // ResultClass converts to bool; false carries the validator's reason in
                    // ErrorMessage.
                    if (!result)
                        throw new FormatException(result.ErrorMessage);
                }

                // 'Hint'-Attribute
                element.Hint = reader.ReadStringAttribute("Hint", string.Empty);

                element.BitNumber = bitNumber;
            }
            else
                throw new FormatException("Bit-Number not given or greater than 8");

            return element;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Bit-Number - determine the bit-position.
        /// </summary>
        public int BitNumber
        {
            get;
            protected set;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Read data of element from buffer.
        /// </summary>
        /// <param name="reader">BufferReader.</param>
        public override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            // A single bit is never exchanged on its own; the owning byte reads it and sets its
            // value.
            throw new NotSupportedException("method BinaryBitClass.ReadDataFromBuffer not supported!");
        }
        /// <summary>
        /// Write data of element into buffer.
        /// </summary>
        /// <param name="writer">BufferWriter.</param>
        public override void WriteDataToBuffer(BufferWriterClass writer)
        {
            throw new NotSupportedException("method BinaryBitClass.WriteDataToBuffer not supported!");
        }
        /// <summary>
        /// Returns the stringified value of bit (can be 'true' or 'false').
        /// </summary>
        /// <returns>Value of the bit.</returns>
        protected override string GetData()
        {
            return value.ToString();
        }
        /// <summary>
        /// Sets the bit value by a string (only strings with 'true' or 'false' are valid).
        /// </summary>
        /// <param name="value"></param>
        protected override void SetData(string value)
        {
            // Stores whatever ParseBoolean returns for the text; any rejection of invalid text is
            // left to that parser.
            this.value = ParseExtensions.ParseBoolean(value);
        }
        /// <summary>
        /// Sets value of bit.
        /// </summary>
        /// <param name="value">Value - true or false.</param>
        public void SetValue(bool value)
        {
            this.value = value;
        }
        /// <summary>
        /// Returns the value of the bit.
        /// </summary>
        /// <returns>Value of the bit.</returns>
        public bool GetValue()
        {
            return value;
        }
        #endregion
    }
}
