using MelriNo.Io;

namespace MelriNo.Hsi.Device.Service
{
    /// <summary>
    /// Schnittstelle für ein Datenfeld in der Tabelle
    /// </summary>
    public class InternalReadValueClass
    {
        /// <summary>
        /// wert des Elements;
        /// </summary>
        protected double value;

        /// <summary>
        /// Erzeugt das Schnittstellenobjekt nach Einlesen aus einem Buffer
        /// </summary>
        /// <param name="reader">Buffer-Archiv</param>
        /// <returns>Das neu erstellte Objekt</returns>
        public static InternalReadValueClass CreateFromBuffer(BufferReaderClass reader)
        {
            InternalReadValueClass result = new InternalReadValueClass();
            // Record layout: a 14-byte caption, then a type byte, then signed decimals. This order
            // must match the device.
            result.Caption = reader.ReadString(StringStreamingEnum.String, 14);
            result.DataType = reader.ReadByte();
            // Decimals is signed, so negative values scale the other way.
            result.Decimals = reader.ReadSByte();
            return result;
        }

        /// <summary>
        /// Liefert die Bescchriftung
        /// </summary>
        public string Caption { get; protected set; }

        /// <summary>
        /// Liefert den Datentyp
        /// </summary>
        public byte DataType { get; protected set; }

        /// <summary>
        /// Liefert die Nachkommastellen
        /// </summary>
        public int Decimals { get; protected set; }

        /// <summary>
        /// Liefert den Wert als Floatingpoint
        /// </summary>
        public double Value { get { return value; } }

        /// <summary>
        /// liest den Wert aus dem Buffer
        /// </summary>
        /// <param name="reader">Quellbuffer</param>
        public void ReadValueFromBuffer(BufferReaderClass reader)
        {
            // Type codes: 5/6/7 are signed 8/16/32-bit, 8/9/10 unsigned, 19 float, 21 double.
            // Integers are divided by 10^Decimals, for example 1234 with 2 decimals becomes 12.34.
            // An unknown code reads nothing and leaves value unchanged.
            switch (DataType)
            {
                case 5:
                    value = reader.ReadSByte().ToDouble(Decimals);
                    break;
                case 6:
                    value = reader.ReadInt16().ToDouble(Decimals);
                    break;
                case 7:
                    value = reader.ReadInt32().ToDouble(Decimals);
                    break;
                case 8:
                    value = reader.ReadByte().ToDouble(Decimals);
                    break;
                case 9:
                    value = reader.ReadUInt16().ToDouble(Decimals);
                    break;
                case 10:
                    value = reader.ReadUInt32().ToDouble(Decimals);
                    break;
                case 19:
                    value = reader.ReadSingle();
                    break;
                case 21:
                    value = reader.ReadDouble();
                    break;
            }
        }
    }
}
