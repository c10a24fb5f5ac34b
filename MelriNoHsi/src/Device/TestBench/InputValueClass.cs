/*
 * Builds one numeric input value from an XML description and then fills it from a device data
 * buffer. The protected constructor means instances come from CreateFromXml (older attribute
 * format) or CreateFromXmlV2 (stricter format), each of which runs the matching reader. The reader
 * sets Type, DataSize, IsSigned, Decimals, the range and the Name, Caption and Hint texts.
 * ReadDataFromBuffer then uses Type to choose how many bytes to read and how to convert them into
 * the stored double. GetData, SetData, SetValue and GetValue read or replace that double, and
 * writing to a buffer always throws NotSupportedException.
 */
using System;
using System.Linq;
using System.Text;

using MelriNo.Io;
namespace MelriNo.Hsi.Device.TestBench
{
    /// <summary>
    /// class for data interface between test system und test device
    /// </summary>
    public class InputValueClass : ElementClass
    {
        /// <summary>
        /// size of the value's data type in bytes
        /// </summary>
        public int DataSize { get; protected set; }
        /// <summary>
        /// number of available digits
        /// </summary>
        public int Decimals { get; protected set; }
        /// <summary>
        /// Chosen while reading the XML, and it decides which read call ReadDataFromBuffer makes.
        /// </summary>
        public ValueTypeEnum Type { get; protected set; }
        public bool IsSigned { get; protected set; }
        /// <summary>
        /// range of value
        /// </summary>
        protected RangeStruct range;
        /// <summary>
        /// Bounds read from XML. In the older format a missing bound falls back to the type's Min
        /// or Max, while the V2 format requires both bounds.
        /// </summary>
        public RangeStruct Range
        {
            get
            {
                return range;
            }
        }
        /// <summary>
        /// value of Value
        /// </summary>
        protected double value;
        /// <summary>
        /// Protected, so outside code must create instances through the static factory methods.
        /// </summary>
        protected InputValueClass()
        {
              return;
        }
        public static InputValueClass CreateFromXml(CommonXmlReaderClass reader)
        {
            InputValueClass newInputValue = new InputValueClass();
            newInputValue.ReadFromXml(reader);
            return newInputValue;
        }
        public static InputValueClass CreateFromXmlV2(CommonXmlReaderClass reader)
        {
            InputValueClass newInputValue = new InputValueClass();
            newInputValue.ReadFromXmlV2(reader);
            return newInputValue;
        }
        /// <summary>
        /// Reads the older format, where either Type or the Size/IsSigned pair may describe the
        /// data type.
        /// </summary>
        protected void ReadFromXml(CommonXmlReaderClass reader)
        {
            ValueTypeEnum valueType;
            // Lowercased before being compared with "unknown" and with valueType.Text(). The
            // default "unknown" means the Type attribute is absent.
            String dataTyp = reader.ReadStringAttribute("Type", "unknown").ToLower();

            // With no Type attribute, the type is inferred from Size and IsSigned. For example,
            // Size=2 with IsSigned=true gives Int16. A missing Size defaults to 0, and any size
            // other than 1, 2, 4 or 8 throws.
            if (dataTyp == "unknown")
            {
                DataSize = reader.ReadIntAttribute("Size", 0);
                IsSigned = reader.ReadBooleanAttribute("IsSigned", false);
                if (DataSize == 1)
                {
                    if (IsSigned)
                    {
                        Type = ValueTypeEnum.SByte;
                    }
                    else
                    {
                        Type = ValueTypeEnum.Byte;
                    }

                }
                else if (DataSize == 2)
                {
                    if (IsSigned)
                    {
                        Type = ValueTypeEnum.Int16;
                    }
                    else
                    {
                        Type = ValueTypeEnum.UInt16;
                    }

                }
                else if (DataSize == 4)
                {
                    if (IsSigned)
                    {
                        Type = ValueTypeEnum.Int32;
                    }
                    else
                    {
                        Type = ValueTypeEnum.UInt32;
                    }

                }
                else if (DataSize == 8)
                {
                    if (IsSigned)
                    {
                        Type = ValueTypeEnum.Int64;
                    }
                    else
                    {
                        Type = ValueTypeEnum.UInt64;
                    }

                }
                else
                {
                    throw new FormatException("irregular element typ");
                }
            }
            else
            {
                bool found = false;
                // Tries only the enum values 0 through 9, cast from the loop index.
                for (int i = 0; i < 10; i++)
                {
                    valueType = (ValueTypeEnum)i;
                    if (dataTyp == valueType.Text())
                    {
                        found = true;
                        // Size and IsSigned default to the named type's own values, so they may be
                        // left out. If they are given, they must agree with the type: Type="int16"
                        // with Size=4 throws.
                        DataSize = reader.ReadIntAttribute("Size", valueType.Size());
                        IsSigned = reader.ReadBooleanAttribute("IsSigned", valueType.IsSigned());

                        if ((DataSize != valueType.Size()) || (IsSigned != valueType.IsSigned()))
                        {
                            throw new FormatException("irregular element type");
                        }

                        Type = valueType;
                        break;
                    }
                }
                if (found == false)
                {
                    throw new FormatException("irregular element type");
                }
            }
            // Unlike V2, this path reads Decimals without checking its range.
            Decimals = reader.ReadIntAttribute("Decimals", 0);

            double lowerValue = reader.ReadDoubleAttribute("LowerValue", Type.Min());
            double upperValue = reader.ReadDoubleAttribute("UpperValue", Type.Max());
            this.range = new RangeStruct(lowerValue, upperValue);

            Caption = reader.ReadStringAttribute("Caption", String.Empty);
            Name = reader.ReadStringAttribute("Name", String.Empty);
            Hint = reader.ReadStringAttribute("Hint", String.Empty);
            HandleCaptionName();
            return;
        }

        /// <summary>
        /// Stricter reader: Type, Name, Caption and both bounds are required, Name must pass
        /// ValidateStrictName, and Decimals is checked against the limits 0 and 10.
        /// </summary>
        protected void ReadFromXmlV2(CommonXmlReaderClass reader)
        {
            ResultClass check = new ResultClass();

            String typeStr = reader.ReadStringAttribute("Type", String.Empty).ToLower();
            if (typeStr == String.Empty)
            {
                throw new FormatException("Type not defined.");
            }

            bool typeGiven = false;
            // Walks every enum value. A matching type text is accepted only when IsNumber() is
            // true, so a known non-number type still ends in "Unknown Type".
            foreach (ValueTypeEnum valueType in Enum.GetValues(typeof(ValueTypeEnum)))
            {
                if (typeStr == valueType.Text())
                {
                    if (valueType.IsNumber())
                    {
                        DataSize = valueType.Size();
                        IsSigned = valueType.IsSigned();
                        typeGiven = true;
                        Type = valueType;
                    }
                }
            }
            if (!typeGiven)
            {
                throw new FormatException(String.Format("Unknown Type.\"{0}\"", typeStr));
            }

            Decimals = reader.ReadIntAttribute("Decimals", 0);
            // Decimals is turned back into a string so it can go through the integer validator
            // with limits 0 and 10.
            check = Validator.ValidateIntegerInput(Decimals.ToString(), 0, 10);
            if (!check)
            {
                throw new FormatException(check.ErrorMessage);
            }

            // NaN marks a missing bound. The NaN check runs after Name has been read, so the error
            // message can name the element.
            double lowerValue = reader.ReadDoubleAttribute("LowerValue", double.NaN);
            double upperValue = reader.ReadDoubleAttribute("UpperValue", double.NaN);
            this.range = new RangeStruct(lowerValue, upperValue);

            Caption = reader.ReadStringAttribute("Caption", String.Empty);
            Name = reader.ReadStringAttribute("Name", String.Empty);
            Hint = reader.ReadStringAttribute("Hint", String.Empty);

            if ((Name == String.Empty) || (Caption == String.Empty))
            {
                throw new FormatException("Name or caption not given.");
            }

            check = Validator.ValidateStrictName(Name);
            if (!check)
            {
                throw new FormatException(check.ErrorMessage);
            }

            if (double.IsNaN(lowerValue))
            {
                throw new FormatException(String.Format("Missing LowerValue attribute at \"{0}\"", Name));
            }

            if (double.IsNaN(upperValue))
            {
                throw new FormatException(String.Format("Missing UpperValue attribute at \"{0}\"", Name));
            }
        }
        public override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            switch (Type)
            {
                case ValueTypeEnum.SByte:
                    value = reader.ReadSByte().ToDouble(Decimals);
                    break;
                case ValueTypeEnum.UInt16:
                    value = reader.ReadUInt16().ToDouble(Decimals);
                    break;
                case ValueTypeEnum.UInt32:
                    value = reader.ReadUInt32().ToDouble(Decimals);
                    break;
                case ValueTypeEnum.UInt64:
                    value = reader.ReadUInt64().ToDouble(Decimals);
                    break;
                case ValueTypeEnum.Byte:
                    value = reader.ReadByte().ToDouble(Decimals);
                    break;
                case ValueTypeEnum.Int16:
                    value = reader.ReadInt16().ToDouble(Decimals);
                    break;
                case ValueTypeEnum.Int32:
                    value = reader.ReadInt32().ToDouble(Decimals);
                    break;
                case ValueTypeEnum.Int64:
                    value = reader.ReadInt64().ToDouble(Decimals);
                    break;
                case ValueTypeEnum.Single:
                    value = reader.ReadSingle();
                    break;
                case ValueTypeEnum.Double:
                    value = reader.ReadDouble();
                    break;
                default:
                    value = 0.0;
                    break;
            }
            return;
        }
        /// <summary>
        /// The value can only be read from a buffer, never written to one.
        /// </summary>
        public override void WriteDataToBuffer(BufferWriterClass writer)
        {
            throw new NotSupportedException("method not supported!");
        }
        /// <summary>
        /// gives the value as string
        /// </summary>
        /// <returns>value as string</returns>
        protected override String GetData()
        {
            // Formats the stored double using the Decimals count.
            return (value.Format(this.Decimals));
        }
        /// <summary>
        /// get a message with information about the element
        /// </summary>
        /// <returns>a message</returns>
        public override String GetHintText()
        {
            // Builds "Name, TypeText" with a line break after it, followed by the Hint text.
            StringBuilder str = new StringBuilder();
            str.Append(Name);
            str.Append(", ");
            str.AppendLine(Type.Text());
            str.Append(Hint);
            return (str.ToString());
        }
        protected override void SetData(String value)
        {
            // Parses the text with ParseDouble. The result is not checked against Range.
            this.value = value.ParseDouble();
            return;
        }
        /// <summary>
        /// Stores the value directly, with no check against Range or Decimals.
        /// </summary>
        public void SetValue(double value)
        {
            this.value = value;
            return;
        }
        public double GetValue()
        {
            return (this.value);
        }
    }
}
