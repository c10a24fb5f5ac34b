/*
 * Builds output-bit descriptions from XML in two formats and adds a stored default state to the
 * input-bit type it extends. The value storage, BitNumber and GetValue/SetValue come from the base
 * class. BinaryOutputByteClass creates these objects through the factories below and packs their
 * current values into one byte. DefaultValue is assigned only by the factories and is kept apart
 * from the value that GetValue returns.
 */
using System;

using MelriNo.Io;

namespace MelriNo.Hsi.Device.TestBench
{
    public class BinaryOutputBitClass : BinaryInputBitClass
    {
        #region Constructors

        /// <summary>
        /// Protected default constructor.
        /// </summary>
        protected BinaryOutputBitClass() : base()
        { }
        #endregion

        #region Methods
        /// <summary>
        /// Create new instance from Xml-description (Device by Device version).
        /// </summary>
        /// <param name="reader">Xml-Reader with write access on current element.</param>
        /// <param name="bitNumber">Bit-Number.</param>
        /// <returns>New instance.</returns>
        public new static BinaryOutputBitClass CreateFromXml(CommonXmlReaderClass reader, int bitNumber)
        {
            // The 'new static' factories hide the base ones, so BinaryOutputBitClass.CreateFromXml
            // yields this subtype; the base versions would build plain input bits without
            // DefaultValue.
            BinaryOutputBitClass element = new BinaryOutputBitClass();

            // 'Enabled'-Atrribute
            bool enabled = reader.ReadBooleanAttribute("Enabled", false);

            // A false or absent 'Enabled' attribute gives null, and the byte factory then leaves
            // this bit position out of its list.
            if (enabled)
            {
                element.Hint = reader.ReadStringAttribute("Hint", string.Empty);
                element.Name = reader.ReadStringAttribute("Name", string.Empty);
                element.Caption = reader.ReadStringAttribute("Caption", string.Empty);

                // Runs after Name and Caption are read, so an empty one is filled from the other,
                // or both from the element id.
                element.HandleCaptionName();

                element.BitNumber = bitNumber;

                // The 'Default' attribute sets only DefaultValue; the value returned by GetValue
                // is not changed here.
                element.DefaultValue = reader.ReadBooleanAttribute("Default", false);
            }
            else element = null;

            return element;
        }
        /// <summary>
        /// Create new instance from Xml-description (SPS version).
        /// </summary>
        /// <param name="reader">Xml-Reader with write access on current element.</param>
        /// <returns>New instance.</returns>
        public new static BinaryOutputBitClass CreateFromXmlV2(CommonXmlReaderClass reader)
        {
            ResultClass result = new ResultClass();
            BinaryOutputBitClass element = new BinaryOutputBitClass();
            int bitNumber = 8;

            // 'Number'-Attribut
            bitNumber = reader.ReadIntAttribute("Number", 8);
            // An out-of-range number gives null rather than an exception;
            // BinaryOutputByteClass.CreateFromXmlV2 turns that null into a FormatException.
            if (bitNumber < 8)
            {
                // 'Name'- and 'Caption'-Attribute
                element.Name = reader.ReadStringAttribute("Name", string.Empty);
                element.Caption = reader.ReadStringAttribute("Caption", string.Empty);

                if (element.Name == string.Empty || element.Caption == string.Empty)
                    throw new FormatException("Name or Caption not given.");

                if (element.Name != string.Empty)
                {
                    // Valid strict name?
                    result = Validator.ValidateStrictName(element.Name);
                    if (!result)
                        throw new FormatException(result.ErrorMessage);
                }

                // 'Hint'-Attribute
                element.Hint = reader.ReadStringAttribute("Hint", string.Empty);

                element.BitNumber = bitNumber;
                // Detects a missing 'InitValue' by reading it first with default false and then
                // with default true: InitValue="false" returns false both times, while an absent
                // attribute returns each default in turn and reaches the throw.
                element.DefaultValue = reader.ReadBooleanAttribute("InitValue", false);
                if(element.DefaultValue == false)
                {
                  element.DefaultValue = reader.ReadBooleanAttribute("InitValue", true);
                  if (element.DefaultValue == true)
                      throw new FormatException("Init-Value not given.");
                }
            }
            else element = null;

            return element;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets defaulvalue of bit.
        /// </summary>
        public bool DefaultValue
        {
            get;
            // Private setter: only the two factories above assign the default.
            private set;
        }
        #endregion
    }
}
