/*
 * Describes a numbered function element: a function number, the types and decimal places of its
 * parameter and return value, and a caption, name and hint. Two factories build it from XML: a
 * lenient one that fixes the types to a Void parameter and a String return, and a strict one that
 * requires both types and matches them against ValueTypeEnum. The element's Data is its function
 * number, it takes no part in buffer reads or writes, and ValidateParameter checks an input string
 * against the parameter type.
 */
using System;
using System.Text;

using MelriNo.Io;

namespace MelriNo.Hsi.Device.TestBench
{
    /// <summary>
    /// Number is the value exposed through Data, GetValue and SetValue; ParamType, ReturnType and
    /// the decimals have public setters, so they can change after the factories run.
    /// </summary>
    public class FunctionClass : ElementClass
    {
        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        private FunctionClass()
            : base()
        { }
        /// <summary>
        /// Lenient format: every attribute is optional, Number defaults to 0, and the types are
        /// fixed rather than read.
        /// </summary>
        public static FunctionClass CreateFromXml(CommonXmlReaderClass reader)
        {
            FunctionClass newFunction = new FunctionClass();

            // The int attribute is cast to byte, which in the default unchecked context keeps only
            // the low eight bits, so 300 becomes 44.
            newFunction.Number = (byte)reader.ReadIntAttribute("Number", 0);
            newFunction.Caption = reader.ReadStringAttribute("Caption", string.Empty);
            newFunction.Name = reader.ReadStringAttribute("Name", string.Empty);
            newFunction.Hint = reader.ReadStringAttribute("Hint", string.Empty);

            newFunction.ParamType = ValueTypeEnum.Void;
            newFunction.ReturnType = ValueTypeEnum.String;

            // Called after Caption and Name are set so each can fill the other when empty.
            newFunction.HandleCaptionName();

            return newFunction;
        }
        /// <summary>
        /// Create new instance from Xml-description (SPS version).
        /// </summary>
        /// <param name="reader">Xml-Reader with write access on current element.</param>
        /// <returns>New instance.</returns>
        public static FunctionClass CreateFromXmlV2(CommonXmlReaderClass reader)
        {
            ResultClass result = new ResultClass();
            FunctionClass element = new FunctionClass();
            // Strict format: a missing Number gives 8; the value is not checked further.
            element.Number = (byte)reader.ReadIntAttribute("Number", 8);

            // 'Name'- and 'Caption'-Attribute
            element.Name = reader.ReadStringAttribute("Name", string.Empty);
            element.Caption = reader.ReadStringAttribute("Caption", string.Empty);

            // Both Name and Caption must be present here; unlike the lenient format, neither is
            // filled from the other.
            if (element.Name == string.Empty || element.Caption == string.Empty)
                throw new FormatException("Name or Caption not given.");

            if (!string.IsNullOrEmpty(element.Name))
            {
                // Valid strict name?
                result = Validator.ValidateStrictName(element.Name);
                if (!result)
                    throw new FormatException(result.ErrorMessage);
            }

            // 'Hint'-Attribute
            element.Hint = reader.ReadStringAttribute("Hint", string.Empty);

            // Both type attributes are lower-cased before matching, so a match needs Text() of a
            // ValueTypeEnum value to give the same lowercase spelling.
            string paramType = string.Empty;
            string returnType = string.Empty;
            // ParameterType
            paramType = reader.ReadStringAttribute("ParameterType", string.Empty).ToLower();
            returnType = reader.ReadStringAttribute("ReturnType", string.Empty).ToLower();

            // Empty type attributes are rejected before any matching.
            if(string.IsNullOrEmpty(paramType))
                throw new FormatException(string.Format("No ParameterType at funcion number \"{0}\"",
                    element.Number));
            if(string.IsNullOrEmpty(returnType))
                throw new FormatException(string.Format("No ReturnType at funcion number \"{0}\"",
                    element.Number));

            // Type of parameter to translate.
            bool paramTypeFound = false;
            bool returnTypeFound = false;
            // One pass over ValueTypeEnum fills both types; a single enum value may match both,
            // and the loop stops as soon as both are found.
            foreach (ValueTypeEnum paramTypeArray in Enum.GetValues(typeof(ValueTypeEnum)))
            {
                if (paramType == paramTypeArray.Text())
                {
                    paramTypeFound = true;
                    element.ParamType = paramTypeArray;
                }
                if (returnType == paramTypeArray.Text())
                {
                    // Void is accepted as a parameter type but not as a return type.
                    if(paramTypeArray == ValueTypeEnum.Void)
                        throw new FormatException(string.Format("ReturnType \"void\" is not allowed",
                            paramType));
                    element.ReturnType = paramTypeArray;
                    returnTypeFound = true;
                }

                if (paramTypeFound && returnTypeFound)
                    break;
            }

            // Checked after the loop, so an unknown type name is reported together with the
            // function number.
            if (paramTypeFound == false)
                throw new FormatException(string.Format("Unknown ParamType\"{0}\"at function number {1}", 
                    paramType, element.Number));
            if(returnTypeFound == false)
                throw new FormatException(string.Format("Unknown ReturnType\"{0}\" at funcion number {1}",
                    returnType, element.Number));

            // ParameterDecimals
            if (element.ParamType.IsNumber())
                element.ParamDecimals = reader.ReadIntAttribute("ParameterDecimals", 0);

            // ReturnDecimals
            if (element.ReturnType.IsNumber())
                element.ReturnDecimals = reader.ReadIntAttribute("ReturnDecimals", 0);

            // ParamDecimals and ReturnDecimals stay 0 unless their type is numeric and the
            // attribute is given.
            return element;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the function input value type
        /// Parameter given back to CallbackFunction.
        /// </summary>
        public ValueTypeEnum ParamType
        {
            get;
            set;
        }
        /// <summary>
        /// Return value type of CallbackFunction.
        /// </summary>
        public ValueTypeEnum ReturnType
        {
            get;
            set;
        }
        /// <summary>
        /// Value decimals of Input-Parameter.
        /// </summary>
        public int ParamDecimals
        {
            get;
            set;
        }

        /// <summary>
        /// Return decimal number
        /// </summary>
        public int ReturnDecimals
        {
            get;
            set;
        }
        /// <summary>
        /// Get the Function-Number which must be entered to call the function.
        /// </summary>
        public byte Number
        {
            get;
            // Private setter: Number changes only through the factories, SetData and SetValue.
            private set;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Both buffer methods throw, so a function element must not be included where element data
        /// is read from or written to a buffer.
        /// </summary>
        public override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            throw new System.NotSupportedException("methode FunctionClass.ReadDataFromBuffer isn't supported.");
        }
        public override void WriteDataToBuffer(BufferWriterClass writer)
        {
            throw new System.NotSupportedException("methode FunctionClass.WriteDataToBuffer isn't supported.");
        }
        /// <summary>
        /// The Data of a function is its number, not a parameter or result; SetData parses a string
        /// back into that byte.
        /// </summary>
        protected override string GetData()
        {
            return Number.ToString();
        }
        /// <summary>
        /// Example: Name "Add", an Int32 parameter with 2 decimals and a Double return give "Add,
        /// Param: Int32 2 Decimals, Return: Double", a line break, then Hint.
        /// </summary>
        public override string GetHintText()
        {
            StringBuilder strb = new StringBuilder();

            strb.Append(Name);

            strb.Append(", Param: ");
            // Appends the enum member name, not the Text() spelling used in the XML.
            strb.Append(ParamType);
            // Decimals are shown only when positive.
            if (ParamDecimals > 0)
                strb.AppendFormat(" {0} Decimals", ParamDecimals);

            strb.Append(", Return: ");
            strb.Append(ReturnType);
            if (ReturnDecimals > 0)
                strb.AppendFormat(" {0} Decimals", ReturnDecimals);

            strb.AppendLine();
            strb.Append(Hint);

            return strb.ToString();
        }
        protected override void SetData(string value)
        {
            Number = ParseExtensions.ParseByte(value);
        }
        #endregion

        public byte GetValue()
        {
            return Number;
        }
        public void SetValue(byte value)
        {
            Number = value;
        }
        public override string ToString()
        {
            return Caption + " (" + Number.Format() + ")";
        }
        /// <summary>
        /// Returns true for parameter types without a case here, such as Void and String; integer
        /// types are checked against the full range of their .NET type, and the floating types
        /// against the Single or Double limits.
        /// </summary>
        public ResultClass ValidateParameter(string parameter)
        {
            ResultClass result = true;

            switch (ParamType)
            {
                case ValueTypeEnum.SByte:
                    result = Validator.ValidateIntegerInput(parameter, sbyte.MinValue, sbyte.MaxValue);
                    break;
                case ValueTypeEnum.Int16:
                    result = Validator.ValidateIntegerInput(parameter, Int16.MinValue, Int16.MaxValue);
                    break;
                case ValueTypeEnum.Int32:
                    result = Validator.ValidateIntegerInput(parameter, Int32.MinValue, Int32.MaxValue);
                    break;
                case ValueTypeEnum.Int64:
                    result = Validator.ValidateIntegerInput(parameter, Int64.MinValue, Int64.MaxValue);
                    break;

                case ValueTypeEnum.Byte:
                    result = Validator.ValidateIntegerInput(parameter, byte.MinValue, byte.MaxValue);
                    break;
                case ValueTypeEnum.UInt16:
                    result = Validator.ValidateIntegerInput(parameter, UInt16.MinValue, UInt16.MaxValue);
                    break;
                case ValueTypeEnum.UInt32:
                    result = Validator.ValidateIntegerInput(parameter, UInt32.MinValue, UInt32.MaxValue);
                    break;
                case ValueTypeEnum.UInt64:
                    result = Validator.ValidateIntegerInput(parameter, UInt64.MinValue, UInt64.MaxValue);
                    break;

                case ValueTypeEnum.Single:
                    result = Validator.ValidateFloatInput(parameter, Single.MinValue, Single.MaxValue);
                    break;
                case ValueTypeEnum.Double:
                    result = Validator.ValidateFloatInput(parameter, Double.MinValue, Double.MaxValue);
                    break;

                // Bool input is only test-parsed: the parsed value is discarded, and a failed
                // parse is replaced by a result carrying Texts.ParseBoolError.
                case ValueTypeEnum.Bool:
                    bool parseResult = false;
                    result = parameter.TryParseBoolean(out parseResult);
                    if (!result)
                        result = new ResultClass(Texts.ParseBoolError);
                    break;
            }

            return result;
        }
    }
}
