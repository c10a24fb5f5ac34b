using MelriNo.Io;

namespace MelriNo.Firmware
{
    /// <summary>
    /// Language entry of a firmware.
    /// </summary>
    public class LanguageClass
    {
        /// <summary>
        /// constructor
        /// </summary>
        public LanguageClass(string isoCode, string name, string hint)
        {
            this.IsoCode = isoCode;
            this.Name = name;
            this.Hint = hint;
        }
        /// <summary>
        /// get iso code
        /// </summary>
        public string IsoCode { get; set; }
        
        /// <summary>
        /// get name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// get hint
        /// </summary>
        public string Hint { get; set; }

        /// <summary>
        /// write to xml
        /// </summary>
        public void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Language");
            // The ISO code is an attribute while name and hint are child elements. CreateFromXml
            // reads them in this same order and form.
            writer.WriteStringAttribute("IsoCode", this.IsoCode);
            writer.WriteStringElement("Name", this.Name);
            writer.WriteStringElement("Hint", this.Hint);
            writer.WriteEndElement(); // Language
        }

        /// <summary>
        /// create from xml
        /// </summary>
        public static LanguageClass CreateFromXml(XmlReaderClass reader)
        {
            // The reader expects the attribute first and then the elements in this order, which
            // matches WriteToXml.
            reader.ReadStartElement("Language");
            string isoCode = reader.ReadStringAttribute("IsoCode");
            string name = reader.ReadStringElement("Name");
            string hint = reader.ReadStringElement("Hint");
            reader.ReadEndElement();
            LanguageClass language = new LanguageClass(isoCode, name, hint);
            return language;
        }
    }
}
