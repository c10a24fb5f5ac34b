/*
 * Describes one writable device value and moves it between the double the program edits and the
 * raw field sent to the device. CreateFromBuffer reads the description (caption, type code,
 * decimals) in the same order as the base class, and the inherited ReadValueFromBuffer fills the
 * value. The settable Value takes a new number after ValidateValue has checked the text, and
 * WriteValueToBuffer sends it back in the width the type code selects. Both switches here use the
 * same type codes as the base read, so a value read and written again keeps its field size.
 */
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Service
{
    /// <summary>
    /// Schnittstelle für ein Datenfeld in der Tabelle
    /// </summary>
    public class InternalWriteValueClass : InternalReadValueClass
    {
        /// <summary>
        /// Erzeugt das Schnittstellenobjekt nach Einlesen aus einem Buffer
        /// </summary>
        /// <param name="reader">Buffer-Archiv</param>
        /// <returns>Das neu erstellte Objekt</returns>
        new public static InternalWriteValueClass CreateFromBuffer(BufferReaderClass reader)
        {
            // Hides the base factory so callers get the writable subtype; the field order must
            // stay the same as in the base CreateFromBuffer, because both read the same
            // description layout.
            InternalWriteValueClass result = new InternalWriteValueClass();
            result.Caption = reader.ReadString(StringStreamingEnum.String, 14);
            result.DataType = reader.ReadByte();
            result.Decimals = reader.ReadSByte();
            return result;
        }

        /// <summary>
        /// Liefert den Wert als Gleitkommawert
        /// </summary>
        new public double Value
        {
            // Getter and setter work on the protected field of the base class, so the base Value
            // property shows whatever is set here; through a base-class reference only the
            // read-only property is visible.
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// liest den Wert in den Buffer
        /// </summary>
        /// <param name="writer">Quellbuffer</param>
        public void WriteValueToBuffer(BufferWriterClass writer)
        {
            // A type code without a case writes no bytes at all for this value.
            switch (DataType)
            {
                case 5:
                    writer.WriteSByte(Value.ToSByte(Decimals, true));
                    break;
                case 6:
                    writer.WriteInt16(Value.ToInt16(Decimals, true));
                    break;
                case 7:
                    writer.WriteInt32(Value.ToInt32(Decimals, true));
                    break;
                case 8:
                    writer.WriteByte(Value.ToByte(Decimals, true));
                    break;
                case 9:
                    writer.WriteUInt16(Value.ToUInt16(Decimals, true));
                    break;
                case 10:
                    writer.WriteUInt32(Value.ToUInt32(Decimals, true));
                    break;
                case 19:
                    // Float codes are written without using Decimals, just as the base read
                    // ignores Decimals for them.
                    writer.WriteSingle(System.Convert.ToSingle(Value));
                    break;
                case 21:
                    writer.WriteDouble(Value);
                    break;
            }
        }

        /// <summary>
        /// Überprüft ob ein Wert innerhalb der gültigen Grenzen liegt
        /// </summary>
        /// <param name="newValue">Zu prüfender Wert</param>
        /// <returns>true wenn o.K, false wenn nicht</returns>
        public ResultClass ValidateValue(string newValue)
        {
            ResultClass result;
            switch (DataType)
            {
                case 5:
                    result = Validator.ValidateFloatInput(
                        newValue, ((sbyte)-128).ToDouble(Decimals), ((sbyte)127).ToDouble(Decimals));
                    break;
                case 6:
                    result = Validator.ValidateFloatInput(
                        newValue, ((short)-32768).ToDouble(Decimals), ((short)32767).ToDouble(Decimals));
                    break;
                case 7:
                    result = Validator.ValidateFloatInput(
                       newValue, int.MinValue.ToDouble(Decimals), int.MaxValue.ToDouble(Decimals));
                    break;
                case 8:
                    result = Validator.ValidateFloatInput(
                        newValue, ((byte)0).ToDouble(Decimals), ((byte)255).ToDouble(Decimals));
                    break;
                case 9:
                    result = Validator.ValidateFloatInput(
                        newValue, ((ushort)0).ToDouble(Decimals), ((ushort)65535).ToDouble(Decimals));
                    break;
                case 10:
                    result = Validator.ValidateFloatInput(
                        newValue, ((uint)0).ToDouble(Decimals), uint.MaxValue.ToDouble(Decimals));
                    break;
                case 19:
                    result = Validator.ValidateFloatInput(
                        newValue, float.MinValue, float.MaxValue);
                    break;
                case 21:
                    result = Validator.ValidateFloatInput(
                        newValue, double.MinValue, double.MaxValue);
                    break;
                default:
                    // An unknown type code rejects every input; the bool converts implicitly to
                    // ResultClass.
                    result = false;
                    break;
            }
            return result;
        }
    }
}
