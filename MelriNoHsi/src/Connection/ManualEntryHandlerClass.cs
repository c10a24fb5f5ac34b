/*
 * Keeps an editable, bindable list of manual command entries and saves it to or loads it from XML
 * or the application settings. Each entry converts its own input when it is built or read, and the
 * handler keeps only entries whose conversion succeeded. Add, remove and both load paths raise
 * ListChanged. Code that changes CommandListEntries directly does not raise ListChanged.
 */
using System;
using System.Linq;
using System.ComponentModel;
using MelriNo.Io;

namespace MelriNo.Hsi.Connection
{
    //-Versionsnummern -----------------------------------------------------------------------------------------
    //  Version 1:  Erste Version:
    //------------------------------------------------------------------------------------------------------------

    //------------------------------------------------------------------------------------------------------------
    //  ManualEntryHandlerClass
    //------------------------------------------------------------------------------------------------------------
    public class ManualEntryHandlerClass
    {
        //-Properties ----------------------------------------------------------------------------------------------
        public BindingList<ManualEntryDataClass> CommandListEntries;
        /// <summary>
        /// Written as the XML Version attribute, and ReadFromXml rejects any stored version that
        /// differs from it.
        /// </summary>
        private const int VNumber = 1;

        //-Construction --------------------------------------------------------------------------------------------
        public ManualEntryHandlerClass()
        {
            CommandListEntries = new BindingList<ManualEntryDataClass>();
        }

        //-Events ------------------------------------------------------------------------------------------------
        public event EventHandler ListChanged;

        protected virtual void OnListChanged()
        {
            // The delegate is copied to a local first, so a handler that unsubscribes between the
            // null check and the call cannot cause a null invocation.
            EventHandler changed = ListChanged;
            if (changed != null)
            {
                changed(this, EventArgs.Empty);
            }
        }

        //-Functions -----------------------------------------------------------------------------------------------
        public ResultClass AddListItem(char address, string number, string dataString, bool asHex, string description)
        {
            // The entry converts its input in its constructor. On failure nothing is added and no
            // event is raised.
            ManualEntryDataClass entry = new ManualEntryDataClass(address, number, dataString, asHex, description);
            if (entry.ConversionSuccessful)
            {
                CommandListEntries.Add(entry);
                OnListChanged();
            }
            // The bool is returned through a conversion to ResultClass, so callers learn whether
            // the entry was accepted.
            return entry.ConversionSuccessful;
        }

        //-Storage Functions -------------------------------------------------------------------------------------
        public void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("ManualDataList");
            writer.WriteInt32Attribute("Version", VNumber);
            // ReadFromXml uses this Count to decide how many entry elements to read back.
            writer.WriteInt32Attribute("Count", CommandListEntries.Count);
            for (int i = 0; i < CommandListEntries.Count; i++)
            {
                CommandListEntries[i].WriteToXml(writer);
            }
            writer.WriteEndElement();
        }

        public void ReadFromXml(XmlReaderClass reader)
        {
            reader.ReadStartElement("ManualDataList");
            int version = reader.ReadInt32Attribute("Version");
            // The version is checked before Clear, so a rejected file leaves the current list
            // unchanged.
            if (version != VNumber) throw new UserException(Texts.ManualEntryVersionError);
            int count = reader.ReadInt32Attribute("Count");
            // Entries that fail conversion are skipped, so the list can end up shorter than Count.
            // For example, Count 3 with one bad entry gives 2 entries.
            CommandListEntries.Clear();
            for (int i = 0; i < count; i++)
            {
                ManualEntryDataClass newEntry = new ManualEntryDataClass();
                newEntry.ReadFromXml(reader);
                if (newEntry.ConversionSuccessful)
                {
                    CommandListEntries.Add(newEntry);
                }
            }
            // Raised once after the whole load, not once per entry.
            OnListChanged();
        }

        public void WriteToApplicationSettings()
        {
            ApplicationSettings.Ini.SelectSection("ManualData");
            ApplicationSettings.Ini.WriteInt32("Count", CommandListEntries.Count);
            for (int i = 0; i < CommandListEntries.Count; i++)
            {
                // Each entry's settings are keyed by its position as text ("0", "1", ...), which
                // ReadFromApplicationSettings uses in the same order.
                CommandListEntries[i].WriteToApplicationSettings(i.ToString());
            }
        }

        public void ReadFromApplicationSettings()
        {
            // Unlike the XML path, the list is cleared first. A missing Count reads as 0 and
            // leaves the list empty.
            CommandListEntries.Clear();
            ApplicationSettings.Ini.SelectSection("ManualData");
            int count = ApplicationSettings.Ini.ReadInt32("Count", 0);
            for (int i = 0; i < count; i++)
            {
                ManualEntryDataClass newEntry = new ManualEntryDataClass();
                newEntry.ReadFromApplicationSettings(i.ToString());
                if (newEntry.ConversionSuccessful)
                {
                    CommandListEntries.Add(newEntry);
                }
            }
            OnListChanged();
        }

        //-Other Functions ------------------------------------------------------------------------------------
        public void RemoveEntry(int index)
        {
            // An index outside the list makes RemoveAt throw before ListChanged is raised.
            CommandListEntries.RemoveAt(index);
            OnListChanged();
        }

    }
}
