using MelriNo.Io;

namespace  MelriNo.Hsi.Device.TestBench
{
    /// <summary>
    /// Ausgabewert
    /// </summary>
    public class OutputValueClass : InputValueClass
    {

        /// <summary>
        /// The private constructor forces creation through CreateFromXml or CreateFromXmlV2, so
        /// DefaultValue is always set from the XML.
        /// </summary>
        private OutputValueClass()
        {
        }

        /// <summary>
        /// Erstellt ein diskretes Eingabeelement aus der XML-Datei
        /// </summary>
        /// <param name="reader">xml-Reader</param>
        /// <returns>Das gelesene Element</returns>
        public static OutputValueClass CreateFromXml(CommonXmlReaderClass reader)
        {
            OutputValueClass result = new OutputValueClass();
            result.ReadFromXml(reader);
            // The base read runs first; "Default" is read afterwards and falls back to 0 when the
            // attribute is absent.
            result.DefaultValue = reader.ReadDoubleAttribute("Default", 0);
            return result;
        }

        /// <summary>
        /// Erstellt ein diskretes Eingabeelement aus der XML-Datei
        /// </summary>
        /// <param name="reader">xml-Reader</param>
        /// <returns>Das gelesene Element</returns>
        public static OutputValueClass CreateFromXmlV2(CommonXmlReaderClass reader)
        {
            OutputValueClass result = new OutputValueClass();
            result.ReadFromXmlV2(reader);
            // The V2 format names the start value "InitValue" instead of "Default", again with 0
            // as fallback.
            result.DefaultValue = reader.ReadDoubleAttribute("InitValue", 0);
            return result;
        }

        /// <summary>
        /// Default-Wert des Elements
        /// </summary>
        public double DefaultValue { get; private set; }


        /// <summary>
        /// Schreibt den Wert des Elements in den Buffer
        /// </summary>
        /// <param name="writer">Buffer-Writer</param>
        public override void WriteDataToBuffer(BufferWriterClass writer)
        {
            // Integer types are scaled by Decimals before writing; a type not listed here writes
            // nothing, so the buffer layout would shift.
            switch(Type)
            {
                case ValueTypeEnum.SByte:
                    writer.WriteSByte(value.ToSByte(Decimals, true));
                    break;
                case ValueTypeEnum.UInt16:
                    writer.WriteUInt16(value.ToUInt16(Decimals, true));
                    break;
                case ValueTypeEnum.UInt32:
                    writer.WriteUInt32(value.ToUInt32(Decimals, true));
                    break;
                case ValueTypeEnum.UInt64:
                    writer.WriteUInt64(value.ToUInt64(Decimals, true));
                    break;
                case ValueTypeEnum.Byte:
                    writer.WriteByte(value.ToByte(Decimals, true));
                    break;
                case ValueTypeEnum.Int16:
                    writer.WriteInt16(value.ToInt16(Decimals, true));
                    break;
                case ValueTypeEnum.Int32:
                    writer.WriteInt32(value.ToInt32(Decimals, true));
                    break;
                case ValueTypeEnum.Int64:
                    writer.WriteInt64(value.ToInt64(Decimals, true));
                    break;
                case ValueTypeEnum.Single:
                    // Single is cast without scaling, so Decimals has no effect on float output.
                    writer.WriteSingle((float)value);
                    break;
                case ValueTypeEnum.Double:
                    writer.WriteDouble(value);
                    break;

             }
        }

        /// <summary>
        /// Prüft, ob der übergebene Wert in den zulässigen Bereich liest
        /// </summary>
        /// <param name="value">zu prüfender Wert</param>
        /// <returns>true Wert gültig</returns>
        public ResultClass ValidateData(string value)
        {
           // The result is also stored in HasValidData, so the element keeps the outcome of the
           // last check.
           HasValidData= Validator.ValidateFloatInput(
                value, 
                range.LowerValue, 
                range.UpperValue);

           return HasValidData;
        }
       
    }
}
