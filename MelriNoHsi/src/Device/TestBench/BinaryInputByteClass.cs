using System;
using System.Collections.Generic;

using MelriNo.Io;

namespace MelriNo.Hsi.Device.TestBench
{
    /// <summary>
    /// Input byte with up to eight named bits; reading a byte from the device also updates every
    /// defined bit.
    /// </summary>
    public class BinaryInputByteClass : ElementClass
    {
        #region Members
        byte value;

        /// <summary>
        /// List of 8 Bits-instances.
        /// </summary>
        List<BinaryInputBitClass> bitList;
        #endregion

        #region Constructors
        protected BinaryInputByteClass()
            : base()
        {
            // Bits that are disabled or absent are simply not listed, so the list may hold fewer
            // than eight entries.
            bitList = new List<BinaryInputBitClass>();
        }
        #endregion

        #region  Static Methods
        /// <summary>
        /// Create new instance from Xml-description (Device by Device version).
        /// </summary>
        /// <param name="reader">Xml-Reader with write access on current element.</param>
        /// <returns>New instance.</returns>
        public static BinaryInputByteClass CreateFromXml(CommonXmlReaderClass reader)
        {
            string element = string.Empty;

            BinaryInputByteClass byteInstance = new BinaryInputByteClass();

            byteInstance.Caption = reader.ReadStringAttribute("Caption", string.Empty);
            byteInstance.Name = reader.ReadStringAttribute("Name", string.Empty);
            byteInstance.Hint = reader.ReadStringAttribute("Hint", string.Empty);

            byteInstance.HandleCaptionName();

            BinaryInputBitClass bit = null;

            // Old format expects elements named Bit0 to Bit7 in order; the first out-of-sequence
            // name stops reading, and no more than eight are read.
            for (int i = 0; i < 8; i++)
            {
                element = reader.ReadElement();
                if(element != "Bit" + i)
                    break;

                // Passing the index keeps bit position equal to element order, e.g. the third
                // element "Bit2" gets position 2.
                bit = BinaryInputBitClass.CreateFromXml(reader, i);

                if(bit != null) byteInstance.bitList.Add(bit);
            }
            return byteInstance;
        }
        /// <summary>
        /// Create new instance from Xml-description (SPS version).
        /// </summary>
        /// <param name="reader">Xml-Reader with write access on current element.</param>
        /// <returns>New instance.</returns>
        public static BinaryInputByteClass CreateFromXmlV2(CommonXmlReaderClass reader)
        {
            ResultClass result = new ResultClass();

            string element = string.Empty;

            BinaryInputByteClass byteInstance = new BinaryInputByteClass();

            byteInstance.Name = reader.ReadStringAttribute("Name", string.Empty);
            byteInstance.Caption = reader.ReadStringAttribute("Caption", string.Empty);

            // Unlike the old format, no caption/name fallback here; both must be present.
            if (byteInstance.Name == string.Empty || byteInstance.Caption == string.Empty)
                throw new FormatException("Name or Caption not given.");

            if (byteInstance.Name != string.Empty)
            {
                // Valid strict name?
                result = Validator.ValidateStrictName(byteInstance.Name);
                if (!result)
                    throw new FormatException(result.ErrorMessage);
            }

            byteInstance.Hint = reader.ReadStringAttribute("Hint", string.Empty);

            BinaryInputBitClass bit = null;

            List<string> nameList = new List<string>();
            List<int> numberList = new List<int>();

            // Reads consecutive "Bit" elements until another element name appears; the count is
            // limited only by the duplicate-number check.
            while(true)
            {
                element = reader.ReadElement();
                if (element != "Bit")
                    break;

                bit = BinaryInputBitClass.CreateFromXmlV2(reader);
                // Names and positions must be unique within the byte so GetBit by name and the bit
                // masks stay unambiguous.
                if (nameList.Contains(bit.Name))
                    throw new FormatException("Double Bit-Name");
                if (numberList.Contains(bit.BitNumber))
                    throw new FormatException("Double Bit-Number");
                nameList.Add(bit.Name);
                numberList.Add(bit.BitNumber);

                if (bit != null) byteInstance.bitList.Add(bit);
            }
            return byteInstance;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Read data of element from buffer.
        /// </summary>
        /// <param name="reader">BufferReader.</param>
        public override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            value = reader.ReadByte();
            // Bits are refreshed right after the byte is read so their values match the device
            // byte.
            SetBits();
        }
        /// <summary>
        /// Sets the single bits belonging to this byte.
        /// </summary>
        private void SetBits()
        {
           foreach (BinaryInputBitClass bit in bitList)
                bit.SetValue((value & (1 << bit.BitNumber)) > 0);
        }
        /// <summary>
        /// Write data of element into buffer.
        /// </summary>
        /// <param name="writer">BufferWriter.</param>
        public override void WriteDataToBuffer(BufferWriterClass writer)
        {
            // Inputs only come from the device, so writing is not offered.
            throw new NotSupportedException("method BinaryInputByteClass.WriteDataToBuffer not supported!");
        }
        protected override string GetData()
        {
            // Die Anzahl 1sen im Wert ist die Anzahl der gesetzten Bits.
            return value.ToString();
        }
        protected override void SetData(string value)
        {
            this.value = ParseExtensions.ParseByte(value);
            // SetData keeps the bits in sync, as does SetValue below.
            SetBits();
        }
        /// <summary>
        /// Sets the value for all bits of the byte.
        /// </summary>
        /// <param name="value">The value of the byte.</param>
        public void SetValue(byte value)
        {
            // Calls SetBits so the bit objects match the new byte value.
            this.value = value;
            SetBits();
        }
        /// <summary>
        /// Returns the value of the byte.
        /// </summary>
        /// <returns>The value of the byte.</returns>
        public byte GetValue()
        {
            return this.value;
        }
        /// <summary>
        /// Provides a read-only IList for all bits of the byte.
        /// </summary>
        /// <returns>A read-only IList for all bits of the byte.</returns>
        public IList<BinaryInputBitClass> GetBitList()
        {
            return bitList.AsReadOnly();
        }
        /// <summary>
        /// Gets a BinaryBitClass by bit name.
        /// </summary>
        /// <param name="name">The name of the bit.</param>
        /// <returns>BinaryBitClass</returns>
        public BinaryInputBitClass GetBit(string name)
        {
            foreach (BinaryInputBitClass bit in bitList)
            {
                if (bit.Name == name)
                    return bit;
            }
            return null;
        }
        #endregion
     
    }
}
