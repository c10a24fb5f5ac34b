using System;
using System.Collections.Generic;

using MelriNo.Io;

namespace MelriNo.Hsi.Device.TestBench
{
    /// <summary>
    /// Output byte: built from the states of its named bits and written to the device as a single
    /// byte.
    /// </summary>
    public class BinaryOutputByteClass : ElementClass
    {
        #region Members
        /// <summary>
        /// Value of the byte.
        /// </summary>
        byte value;

        /// <summary>
        /// The bits of the byte.
        /// </summary>
        List<BinaryOutputBitClass> bitList;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor to create a new instance.
        /// </summary>
        private BinaryOutputByteClass()
            : base()
        {
            // Holds only enabled or declared bits; positions not listed are written as 0.
            bitList = new List<BinaryOutputBitClass>();
        }
        #endregion

        #region  Static Methods
        /// <summary>
        /// Create new instance from Xml-description (Device by Device version).
        /// </summary>
        /// <param name="reader">Xml-Reader with write access on current element.</param>
        /// <returns>New instance.</returns>
        public static BinaryOutputByteClass CreateFromXml(CommonXmlReaderClass reader)
        {
            string element = string.Empty;

            BinaryOutputByteClass byteInstance = new BinaryOutputByteClass();

            byteInstance.Caption = reader.ReadStringAttribute("Caption", string.Empty);
            byteInstance.Name = reader.ReadStringAttribute("Name", string.Empty);
            byteInstance.Hint = reader.ReadStringAttribute("Hint", string.Empty);


            byteInstance.HandleCaptionName();

            BinaryOutputBitClass bit = null;

            // Bit0 to Bit7 in order; a mismatched element name ends the scan early.
            for (int i = 0; i < 8; i++)
            {
                element = reader.ReadElement();
                if (element != "Bit" + i)
                    break;

                bit = BinaryOutputBitClass.CreateFromXml(reader, i);

                if (bit != null) byteInstance.bitList.Add(bit);
            }
            return byteInstance;
        }
        /// <summary>
        /// Create new instance from Xml-description (SPS version).
        /// </summary>
        /// <param name="reader">Xml-Reader with write access on current element.</param>
        /// <returns>New instance.</returns>
        public static BinaryOutputByteClass CreateFromXmlV2(CommonXmlReaderClass reader)
        {
            ResultClass result = new ResultClass();
            string element = string.Empty;

            BinaryOutputByteClass byteInstance = new BinaryOutputByteClass();

            byteInstance.Name = reader.ReadStringAttribute("Name", string.Empty);
            byteInstance.Caption = reader.ReadStringAttribute("Caption", string.Empty);

            if (byteInstance.Name == string.Empty || byteInstance.Caption == string.Empty)
                throw new FormatException("Name or Caption not given.");

            if (!string.IsNullOrEmpty(byteInstance.Name))
            {
                // Valid strict name?
                result = Validator.ValidateStrictName(byteInstance.Name);
                // This throw carries no validator message, unlike the other element types.
                if (!result)
                    throw new FormatException();
            }

            byteInstance.Hint = reader.ReadStringAttribute("Hint", string.Empty);

            BinaryOutputBitClass bit = null;

            List<string> nameList = new List<string>();
            List<int> numberList = new List<int>();

            while (true)
            {
                element = reader.ReadElement();
                if (element != "Bit")
                    break;

                bit = BinaryOutputBitClass.CreateFromXmlV2(reader);
                // Null here means the bit had no valid 'Number' (missing or 8 and above).
                if (bit == null)
                    throw new FormatException("Bit-Number not given or greater than 8");
                // Duplicate names or positions would make name lookup and the mask ambiguous, so
                // both are rejected.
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
        /// Write data mof bit into buffer.
        /// </summary>
        /// <param name="writer">BufferWriter.</param>
        public override void WriteDataToBuffer(BufferWriterClass writer)
        {
            // The byte is rebuilt from the bit states at each write, not taken from the stored
            // field; e.g. bits 0 and 3 set give 0x09.
            byte value = 0;
            foreach (BinaryInputBitClass bit in bitList)
            {
                if (bit.GetValue())
                    value |= (byte)(1 << bit.BitNumber);
            }
            writer.WriteByte(value);
        }
        /// <summary>
        /// Read data of element from buffer.
        /// </summary>
        /// <param name="reader">BufferReader.</param>
        public override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            // Outputs are only sent to the device, never read back.
            throw new NotSupportedException("method BinaryInputByteClass.WriteDataToBuffer not supported!");
        }
        /// <summary>
        /// Sets the single bits belonging to this byte.
        /// </summary>
        private void SetBits()
        {
            // Spreads the stored byte onto the bit objects so later writes reflect it; positions
            // without a bit object are dropped.
            foreach (BinaryOutputBitClass bit in bitList)
                bit.SetValue((value & (1 << bit.BitNumber)) > 0);
        }
        /// <summary>
        /// Returns the stringified value of the byte.
        /// </summary>
        /// <returns>The stringified value of the byte.</returns>
        protected override string GetData()
        {
            // Die Anzahl 1sen im Wert ist die Anzahl der gesetzten Bits.
            return GetValue().ToString();
        }
        /// <summary>
        /// Sets the value of the byte by a string.
        /// </summary>
        /// <param name="value">The value of the byte.</param>
        protected override void SetData(string value)
        {
            // Goes through SetValue so the bits are updated as well.
            SetValue(ParseExtensions.ParseByte(value));
        }
        /// <summary>
        /// Sets the value for all bits of the byte.
        /// </summary>
        /// <param name="value">The value of the byte.</param>
        public void SetValue(byte value)
        {
            this.value = value;
            // Keeps bits consistent with the byte, because WriteDataToBuffer uses the bits only.
            SetBits();
        }
        /// <summary>
        /// Returns a BinaryBitClass instance.
        /// </summary>
        /// <param name="name">The name of the BinaryBitClass instance.</param>
        /// <returns>BinaryBitClass instance.</returns>
        public BinaryOutputBitClass GetBit(string name)
        {
            foreach (BinaryOutputBitClass bit in bitList)
            {
                if (bit.Name == name)
                    return bit;
            }
            return null;
        }
        /// <summary>
        /// Sets the bit value of a bit.
        /// </summary>
        /// <param name="name">The name of the bit.</param>
        /// <param name="value">The value of the bit.</param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public void SetBitValue(string name, bool value)
        {
            BinaryOutputBitClass bit = GetBit(name);
            if (bit == null)
                throw new ArgumentOutOfRangeException(name);
            bit.SetValue(value);
        }
        /// <summary>
        /// Gets the bit value of a bit.
        /// </summary>
        /// <param name="name">The name of the bit.</param>
        /// <returns>The value of the bit.</returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public bool GetBitValue(string name)
        {
            BinaryOutputBitClass bit = GetBit(name);
            if (bit == null)
                throw new ArgumentOutOfRangeException(name);
            return bit.GetValue();
        }
        /// <summary>
        /// Gets the byte value.
        /// </summary>
        /// <returns>The byte value.</returns>
        public byte GetValue()
        {
            // Built from the current bit states, the same way the byte is written to the device.
            byte result = 0;
            foreach (BinaryOutputBitClass bit in bitList)
            {
                if (bit.GetValue())
                    result |= (byte)(1 << bit.BitNumber);
            }
            return result;
        }
        /// <summary>
        /// Provides a read-only List.
        /// </summary>
        /// <returns>A read-only List.</returns>
        public IList<BinaryOutputBitClass> GetBitList()
        {
            return bitList.AsReadOnly();
        }
        #endregion
    }
}
