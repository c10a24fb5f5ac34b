using MelriNo.Io;
using System.Collections.Generic;

namespace MelriNo.Hsi.Device.Service
{
    /// <summary>
    /// Verwaltung der Kerndaten
    /// </summary>
    public class InternalValuesClass
    {
        /// <summary>
        /// liefert die Anzahl der lesbaren Elemente
        /// </summary>
        public int ReadValuesCount { get; private set; }

        /// <summary>
        /// Liefert die Anzahl der schreibbaren Elemente
        /// </summary>
        public int WriteValuesCount { get; private set; }

        /// <summary>
        /// liefert die Liste der schreibbaren Elemente
        /// </summary>
        public List<InternalWriteValueClass> WriteValuesList = new List<InternalWriteValueClass>();

        /// <summary>
        /// liefert die Liste der lesbaren Elemente
        /// </summary>
        public List<InternalReadValueClass> ReadValuesList = new List<InternalReadValueClass>();

        /// <summary>
        /// Lies die Anzahl der lesbaren Elemente
        /// </summary>
        /// <param name="reader">Bufferarchiv als Quelle</param>
        public void ReadReadValuesCountFromBuffer(BufferReaderClass reader)
        {
            // Both counts come from one byte each, so they range from 0 to 255.
            this.ReadValuesCount = reader.ReadByte();
        }

        /// <summary>
        /// Lies die Anzahl der schreibbaren Elemente
        /// </summary>
        /// <param name="reader">Bufferarchiv als Quelle</param>
        public void ReadWriteValuesCountFromBuffer(BufferReaderClass reader)
        {
            this.WriteValuesCount = reader.ReadByte();
        }

        /// <summary>
        /// Fügt ein lesbares Element hinzu
        /// </summary>
        /// <param name="reader">Bufferarchiv als Quelle</param>
        public void AddReadValuesListElementFromBuffer(BufferReaderClass reader)
        {
            ReadValuesList.Add(InternalReadValueClass.CreateFromBuffer(reader));
        }

        /// <summary>
        /// Fügt ein schreibbares Element hinzu
        /// </summary>
        /// <param name="reader">Bufferarchiv als Quelle</param>
        public void AddWriteValuesListElementFromBuffer(BufferReaderClass reader)
        {
            WriteValuesList.Add(InternalWriteValueClass.CreateFromBuffer(reader));
        }

        /// <summary>
        /// Liest die werte für die schreibbaren Elemente aus dem Buffer
        /// </summary>
        /// <param name="reader">Quellpuffer</param>
        public void ReadWirteValuesFromBuffer(BufferReaderClass reader)
        {
            int count;

            // Loops over WriteValuesCount, not the list length; the list must already hold at
            // least that many entries or indexing throws.
            for (int i = 0; i < this.WriteValuesCount; i++)
            {
                count = DialogElementUtilities.GetDataSize((DialogElementEnum)this.WriteValuesList[i].DataType);
                // Too few remaining bytes skips the element without reading, so that element keeps
                // its old value. A later, smaller element can still be read.
                if (reader.UnreadBytes >= count)
                {
                    this.WriteValuesList[i].ReadValueFromBuffer(reader);
                }
            }
        }

        /// <summary>
        /// Liest die werte für die lesbaren Elemente aus dem Buffer
        /// </summary>
        /// <param name="reader">Quellpuffer</param>
        public void ReadReadValuesFromBuffer(BufferReaderClass reader)
        {
            int count;

            for (int i = 0; i < this.ReadValuesCount; i++)
            {
                // GetDataSize works on DialogElementEnum, so the byte type codes must map onto
                // that enum.
                count = DialogElementUtilities.GetDataSize((DialogElementEnum)this.ReadValuesList[i].DataType);
                if (reader.UnreadBytes >= count)
                {
                    this.ReadValuesList[i].ReadValueFromBuffer(reader);
                }
            }
        }

        /// <summary>
        /// liefert den Speicherbedarf der lesbaren Elemente
        /// </summary>
        /// <returns>Speicherbedarf der lesbaren Elemente</returns>
        public int GetReadValuesListDataSize()
        {
            int size = 0;

            for (int i = 0; i < this.ReadValuesCount; i++)
            {
                // The sum assumes every element is present in the reply; it is used to size the
                // expected read data.
                size += DialogElementUtilities.GetDataSize((DialogElementEnum)this.ReadValuesList[i].DataType);
            }

            return size;
        }
    }
}
