using MelriNo.Io;
using System.Text;

namespace MelriNo.Hsi.Device.TestBench
{
    /// <summary>
    /// Auswahlelement
    /// </summary>
    public class SelectionClass : ElementClass
    {
        private int value;
        private string listItemHints;

        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        protected SelectionClass()
        {
        }

        /// <summary>
        /// Erstellt ein Elementfeldelement aus der XML-Datei
        /// </summary>
        /// <param name="reader">XML-Reader</param>
        /// <returns>Das gelesene Element</returns>
        public static SelectionClass CreateFromXml(CommonXmlReaderClass reader)
        {
            SelectionClass result = new SelectionClass();
            result.Caption = reader.ReadStringAttribute("Caption");
            result.Name = reader.ReadStringAttribute("Name");
            result.Hint = reader.ReadStringAttribute("Hint");
            // Caption and Name must both be read before HandleCaptionName runs.
            result.HandleCaptionName();
            result.DefaultValue = reader.ReadIntAttribute("Default");
            result.ItemCount = reader.ReadIntAttribute("ItemCount");
            result.ItemCaptions = reader.ReadStringAttribute("ItemCaptions");
            result.ItemNames = reader.ReadStringAttribute("ItemNames");

            // When one list is missing, the other stands in for it, so names and captions always
            // have the same item count. If both are empty, both stay empty.
            if (result.ItemNames == string.Empty)
            {
                result.ItemNames = result.ItemCaptions;
            }
            else
            {
                if (result.ItemCaptions == string.Empty)
                {
                    result.ItemCaptions = result.ItemNames;
                }
            }

            return result;
        }

        /// <summary>
        /// Erstellt ein Elementfeldelement aus der XML-Datei
        /// </summary>
        /// <param name="reader">XML-Reader</param>
        /// <returns>Das gelesene Element</returns>
        public static SelectionClass CreateFromXmlV2(CommonXmlReaderClass reader)
        {
            ResultClass result = new ResultClass();
            SelectionClass listElement = new SelectionClass();
            listElement.Name = reader.ReadStringAttribute("Name");
            listElement.Caption = reader.ReadStringAttribute("Caption");
            // V2 needs both Name and Caption; the older format accepts either one alone.
            if ((listElement.Name == string.Empty) || (listElement.Caption == string.Empty))
            {
                throw new System.FormatException("Name or Caption not given.");
            }
            // Name is always non-empty by this point, so the strict name check always runs.
            if (listElement.Name != string.Empty)
            {
                result = Validator.ValidateStrictName(listElement.Name);
                if (!(bool)result)
                {
                    throw new System.FormatException(
                        string.Format("Invalid Charaters in Name: {0}", listElement.Name));
                }
            }
            listElement.Hint = reader.ReadStringAttribute("Hint");
            string defaultValueString = reader.ReadStringAttribute("InitValue");
            // InitValue holds the name of the default item, not its index; it is resolved against
            // the ListItem names below.
            if (defaultValueString == string.Empty)
            {
                throw new System.FormatException("Init-Value is not given.");
            }

            string itemCaptions = string.Empty;
            string itemNames = string.Empty;
            int itemCount = 0;
            bool hasDefaultValue = false;
            System.Text.StringBuilder hints = new StringBuilder();
            // Reads child elements until the first one that is not a ListItem.
            while (reader.ReadElement() == "ListItem")
            {
               
                string caption = reader.ReadStringAttribute("Caption");
                string name = reader.ReadStringAttribute("Name");
                string hint = reader.ReadStringAttribute("Hint");
                if ((name == string.Empty) || (caption == string.Empty))
                {
                    throw new System.FormatException(
                        string.Format("Name or Caption at Listitem for Selection {0} not given.",
                        listElement.Name));
                }

                // The index is written to the buffer as one byte, so at most 255 items are
                // accepted (indices 0 to 254).
                if (itemCount >= 255)
                {
                    throw new System.FormatException(string.Format("To many Listitems in Selection {0}",
                        listElement.Name));
                }
                // On duplicate names the last matching item becomes the default.
                if (defaultValueString == name)
                {
                    listElement.DefaultValue = itemCount;
                    hasDefaultValue = true;
                }
                // Builds ';'-separated lists, for example captions "Off", "On" become "Off;On". A
                // caption containing ';' would split into an extra entry.
                if (string.IsNullOrEmpty(itemCaptions))
                {
                    itemCaptions = caption;
                }
                else
                {
                    itemCaptions += ";" + caption;
                }
                if (string.IsNullOrEmpty(itemNames))
                {
                    itemNames = name;
                }
                else
                {
                    itemNames += ";" + name;
                }
                if (!string.IsNullOrEmpty(hint))
                {
                    // Each hint is stored as the caption line followed by the hint indented by
                    // four spaces.
                    hints.AppendLine(caption);
                    hints.Append("    ");
                    hints.AppendLine(hint);
                }
                itemCount++;
            }

            listElement.listItemHints = hints.ToString();
            // The missing-default check comes before the empty-list check, so an empty list
            // reports a missing default.
            if (!hasDefaultValue)
            {
                throw new System.FormatException(
                    string.Format("DefaultItem not in List at Selection {0}.", listElement.Name));
            }
            if (itemCount == 0)
            {
                throw new System.FormatException(
                    string.Format("No ListeElements in Selection {0}", listElement.Name));
            }
            listElement.ItemCaptions = itemCaptions;
            listElement.ItemCount = itemCount;
            listElement.ItemNames = itemNames;
            return listElement;
        }

        /// <summary>
        /// Default-Wert des Elements
        /// </summary>
        public int DefaultValue { get; private set; }

        /// <summary>
        /// Anzahl der Auswahlitems
        /// </summary>
        public int ItemCount { get; private set; }

        /// <summary>
        /// Anzeigetexte der Auswahlitems
        /// </summary>
        public string ItemCaptions { get; private set; }

        /// <summary>
        /// Internamn der Auswahlitems
        /// </summary>
        public string ItemNames { get; private set; }

        /// <summary>
        /// Anzeigetexte zum Anzeigen der Hint-Texte
        /// </summary>
        /// <returns>Anzeigefähiger Text</returns>
        public override string GetHintText()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine(Name);
            text.AppendLine(Hint);
            text.AppendLine();
            text.AppendLine(listItemHints);
            return text.ToString();
        }

        /// <summary>
        /// Lies die Daten des Elements aus dem Buffer
        /// </summary>
        /// <param name="reader">Buffer-Reader</param>
        public override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            // The item index travels as one byte and is kept as its text form in Data.
            Data = reader.ReadByte().Format();
        }

        /// <summary>
        /// Schreibt den Wert des Elements in den Buffer
        /// </summary>
        /// <param name="writer">Buffer-Writer</param>
        public override void WriteDataToBuffer(BufferWriterClass writer)
        {
            // Data is parsed back to a byte, so the index must be in 0..255.
            writer.WriteByte(Data.ParseByte());
        }

        /// <summary>
        /// Liefert den Dateninhalt als Gleitkommastring
        /// </summary>
        /// <returns>Dateninhalt als Gleitkommastring</returns>
        protected override string GetData()
        {
            return value.ToString();
        }

        /// <summary>
        /// Setzt den Dateninhalt über einen Gleitkommastring
        /// </summary>
        /// <param name="value">Dateninhalt als Gleitkommastring</param>
        protected override void SetData(string value)
        {
            this.value = value.ParseInt32();
        }

        /// <summary>
        /// Liefert den Wert des Elements
        /// </summary>
        /// <returns>Wert des Elements</returns>
        public int GetValue()
        {
            return value;
        }

        /// <summary>
        /// Setzt den Wert des Elements
        /// </summary>
        /// <param name="value">zu setzender Wert</param>
        public void SetValue(int value)
        {
            this.value = value;
        }

        /// <summary>
        /// Ermittelt den Index eines Internamens
        /// </summary>
        /// <param name="name">Internamen zu dem der Index zu ermitteln ist</param>
        /// <returns>Index des Elements. -1 = Internamen nicht gefunden</returns>
        private int GetIndex(string name)
        {
            // Looks up by internal name; matching is exact and case-sensitive, and the first match
            // wins.
            int count = CsvParserClass.CountCsvValues(';', ItemNames);
            for (int i = 0; i < count; i++)
            {
                if (name == CsvParserClass.GetCsvPart(';', ItemNames, i))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Liefert den Intneramen an eine bestimmten Stelle
        /// </summary>
        /// <param name="index">Index des Internamens</param>
        /// <returns>Interner Name</returns>
        private string GetName(int index)
        {
            // This reads from ItemCaptions, so it returns a display text; count is not used.
            int count = CsvParserClass.CountCsvValues(';', ItemCaptions);
            return CsvParserClass.GetCsvPart(';', ItemCaptions, index);
        }

        /// <summary>
        /// Setzt das Itme nach seinem Internamen
        /// </summary>
        /// <param name="name">Name des Items</param>
        public void SetValue(string name)
        {
            int it = GetIndex(name);

            if (it == -1)
            {
                // An unknown name throws with the name as the parameter name; the value is left
                // unchanged.
                throw new System.ArgumentOutOfRangeException(name);
            }

            // The index is stored without a check against ItemCount.
            SetValue(it);
        }
    }
}
