/*
 * Keeps the metadata of a recording in three cooperating classes: an owner object holds one common
 * block, a time block, a state block and an ordered list of per-channel blocks, and each child
 * keeps a reference back to the owner. Loading goes through the owner's ReadFromXml, which creates
 * every child, subscribes to its change events and then reads the elements in the same fixed order
 * in which WriteToXml emits them, so the two methods must be changed together. The common block's
 * channel counter and the owner's channel list are kept in step by the owner's add and delete
 * methods, and the counter decides how many channel elements are read back. The common block also
 * builds a wiki-formatted summary from its own values, the time block and each channel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using MelriNo.Io;
using MelriNo.Wiki;

namespace MelriNo.Recording.Data
{
    // ------------------------------------------------------------------
    /// <summary>
    /// Kanal-MetaDaten.
    /// </summary>
    public sealed class ChannelMetaDataClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Referenz auf das Eltern-Objekt
        /// </summary>
        public readonly RecordingMetaDataClass Parent;

        /// <summary>
        /// Event für die Objektsprache
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given property name; the owner subscribes through
        /// ChildPropertyChanged, so a change here marks the whole metadata as modified.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            // With no subscriber the event field is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Datentyp
        /// </summary>
        private RecordingDataTypeEnum dataType;

        /// <summary>
        /// Maximale Anzahl der Schriftzeichen im Namen.
        /// </summary>
        public const int MaxNameLength = 31;

        /// <summary>
        /// Name des Kanals
        /// </summary>
        private string name;

        /// <summary>
        /// Anzahl der Nachkommastellen
        /// </summary>
        private int decimals;

        /// <summary>
        /// Maximale Anzahl der Schriftzeichen im physikalischen Einheitsname.
        /// </summary>
        public const int MaxUnitLength = 13;

        /// <summary>
        /// Physikalische Einheit des Kanalwerte
        /// </summary>
        private string unit;

        /// <summary>
        /// Maximale Anzahl der Schriftzeichen in der Kanal-ID.
        /// </summary>
        public const int MaxChannelIdLength = 7;

        /// <summary>
        /// Channel-ID.
        /// </summary>
        private string channelId;

        /// <summary>
        /// Messbereich
        /// </summary>
        private RangeStruct measuringRange;

        /// <summary>
        /// Konstruktor für die Referenz
        /// </summary>
        /// <param name="parent">Die Elternklassenreferenz</param>
        public ChannelMetaDataClass(RecordingMetaDataClass parent)
        {
            // This constructor leaves every other field at its default, and ReadFromXml fills them
            // from the file afterwards.
            Parent = parent;
        }

        /// <summary>
        /// Konstruktor mit Initialisierung
        /// </summary>
        /// <param name="parent">Referenz auf die Einstellungsklasse.</param>
        /// <param name="channelId">Die Channel-ID</param>
        /// <param name="name">Name des Kanals.</param>
        /// <param name="measuringRange">Messbereich.</param>
        /// <param name="decimals">Die Anzahl der Nachkommastellen.</param>
        /// <param name="unit">Einheit des Kanalwertes.</param>
        /// <param name="dataType">Datentyp, in dem die Kanalwerte gespeichert werden.</param>
        public ChannelMetaDataClass(RecordingMetaDataClass parent, string channelId, string name,
            RangeStruct measuringRange, int decimals, string unit, RecordingDataTypeEnum dataType)
            : this(parent)
        {
            // All values are stored as given, with no length or range check; the Max constants are
            // only passed to the XML writer and reader.
            this.channelId = channelId;
            this.name = name;
            this.measuringRange = measuringRange;
            this.decimals = decimals;
            this.unit = unit;
            this.dataType = dataType;
        }

        /// <summary>
        /// Datentyp
        /// </summary>
        public RecordingDataTypeEnum DataType
        {
            get
            {
                return dataType;
            }
        }

        /// <summary>
        /// Name des Kanals
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Assigning an equal string raises no event, so repeated assignments do not mark
                // the owner as changed.
                if (value != name)
                {
                    name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Beschriftung des Kanals für alle interne Verwendung
        /// </summary>
        public string Caption
        {
            get
            {
                // An empty name makes the caption the bare channel ID. Otherwise the ID, when
                // present, is used as a prefix: ID "T1" with name "Temp" gives "T1: Temp", and an
                // empty ID gives just "Temp".
                if (name == "")
                {
                    return channelId;
                }
                else
                {
                    string result = "";
                    if (!String.IsNullOrEmpty(ChannelId))
                    {
                        result = ChannelId + ": ";
                    }
                    return result += name;
                }
            }   
        }


        /// <summary>
        /// Anzahl der Nachkommastellen
        /// </summary>
        public int Decimals
        {
            get
            {
                return decimals;
            }
        }

        /// <summary>
        /// Physikalische Einheit des Kanalwerte
        /// </summary>
        public string Unit
        {
            get
            {
                return unit;
            }
        }

        /// <summary>
        /// Channel-ID.
        /// </summary>
        public string ChannelId
        {
            get
            {
                return channelId;
            }
            // Unlike Name, setting the ID raises no PropertyChanged, so the owner's EndEdit does
            // not learn of it.
            set
            {
                channelId = value;
            }
        }

        /// <summary>
        /// Messbereich.
        /// </summary>
        public RangeStruct MeasuringRange
        {
            get
            {
                return measuringRange;
            }
        }

        /// <summary>
        /// Returns the plain name without the ID prefix that Caption adds.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Schreibt die Daten in XML rein.
        /// </summary>
        /// <param name="writer">XML-Schreiber</param>
        public void WriteToXml(XmlWriterClass writer)
        {
            // The element order written here is the order ReadFromXml expects; the three string
            // limits are handed to the writer together with the values.
            writer.WriteStartElement("Channel");

            writer.WriteStringElement("ChannelId", channelId, MaxChannelIdLength);
            writer.WriteStringElement("Caption", name, MaxNameLength);
            writer.WriteRangeElement("MeasuringRange", measuringRange);
            writer.WriteInt32Element("Decimals", decimals);
            writer.WriteStringElement("Unit", unit, MaxUnitLength);
            // After DataType a Gap element is always written with the value 0, and ReadFromXml
            // reads and discards it. Both sides must keep it in place so the element sequence
            // still lines up.
            writer.WriteEnum32Element<RecordingDataTypeEnum>("DataType", dataType);

            // GAP
            writer.WriteInt32Element("Gap", 0);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Liest die Daten aus der XML-Datei.
        /// </summary>
        /// <param name="reader">XML-Leser</param>
        public void ReadFromXml(XmlReaderClass reader)
        {
            // Reads the elements in exactly the order WriteToXml produced them and overwrites all
            // fields directly, so no PropertyChanged is raised while loading.
            reader.ReadStartElement("Channel");

            channelId = reader.ReadStringElement("ChannelId", MaxChannelIdLength);
            name = reader.ReadStringElement("Caption", MaxNameLength);
            measuringRange = reader.ReadRangeElement("MeasuringRange");
            decimals = reader.ReadInt32Element("Decimals");
            unit = reader.ReadStringElement("Unit", MaxUnitLength);
            // The Gap value that follows is read only to move past it; its content is not used.
            dataType = reader.ReadEnum32Element<RecordingDataTypeEnum>("DataType");

            // GAP
            reader.ReadInt32Element("Gap");
            reader.ReadEndElement();
        }
    }

    // ------------------------------------------------------------------
    /// <summary>
    /// Info-MetaDaten.
    /// </summary>
    public class CommonMetaDataClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Referenz auf das Eltern-Objekt
        /// </summary>
        public readonly RecordingMetaDataClass Parent;

        /// <summary>
        /// Event für die Objektsprache
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only the Comment setter calls this, so the Set methods and XML loading change state
        /// without raising events.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Maximale Anzahl der Schriftzeichen in der Beschreibung.
        /// </summary>
        public const int MaxInfoLength = 32767;

        /// <summary>
        /// Info für den Benutzer.
        /// </summary>
        private string info;

        /// <summary>
        /// Maximale Anzahl der Schriftzeichen in der Kommentar.
        /// </summary>
        public const int MaxCommentLength = 32767;

        /// <summary>
        /// Kommentar.
        /// </summary>
        private string comment;

        /// <summary>
        /// Anzahl der Records
        /// </summary>
        private int recordCount;

        /// <summary>
        /// Anzahl der Kanäle
        /// </summary>
        private int channelCount;

        /// <summary>
        /// Zeigt an ob das Recording Min/Max-Werte enthält
        /// </summary>
        private bool hasMinMaxValues;

        /// <summary>
        /// Startzeit
        /// </summary>
        private DateTime startTime;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="parent">Referenz auf die Einstellungsklasse.</param>
        public CommonMetaDataClass(RecordingMetaDataClass parent)
        {
            // Only the owner is stored; counts, times and texts stay at their defaults until
            // ReadFromXml or the Set methods fill them.
            Parent = parent;
        }

        /// <summary>
        /// Beschriftung für alle interne Verwendung
        /// </summary>
        public string Caption
        {
            get
            {
                // The caption comes from the owning recording's file path without its extension,
                // so it needs Parent and its Recording to be set.
                return Parent.Recording.FilePath.FileNameWithoutExtension;
            }
        }

        /// <summary>
        /// Beschreibung für den Benutzer.
        /// </summary>
        public string Info
        {
            get
            {
                return info;
            }
        }

        /// <summary>
        /// Setzt die Beschreibung für den Benutzer
        /// </summary>
        /// <param name="info">Die Beschreibung für den Benutzer</param>
        public void SetInfo(string info)
        {
            // Replaces the whole text, with no length check and without raising PropertyChanged.
            this.info = info;
        }

        /// <summary>
        /// Die Beschreibung für den benutzer wird mit einem Textfragment dem Wiki-Format erweitert.
        /// </summary>
        /// <param name="header">Der Titel</param>
        /// <param name="text">Der Inhalt im Wiki-Format</param>
        public void AppandInfoString(string header, string text)
        {
            // Info must already be set, since EndsWith is called on it. A CRLF is added first when
            // the text does not already end with one, so the heading starts on its own line. For
            // example, "Notes" becomes "Notes\r\n", followed by the heading and one bullet item.
            if (!info.EndsWith("\r\n"))
            {
                info += "\r\n";
            }
            info += WikiUtilities.ConvertToH1(header);
            info += WikiUtilities.GetBulletListItem(text);
        }

        /// <summary>
        /// Die Beschreibung für den benutzer wird mit einer Liste von Textfragment dem Wiki-Format erweitert.
        /// </summary>
        /// <param name="header">Der Titel</param>
        /// <param name="textList">Die Inhalte im Wiki-Format</param>
        public void AppandInfoString(string header, IList<string> textList)
        {
            // Uses the same line-break rule as the single-text overload, then appends one bullet
            // item per list entry in list order; an empty list leaves just the heading.
            if (!info.EndsWith("\r\n"))
            {
                info += "\r\n";
            }
            info += WikiUtilities.ConvertToH1(header);
            foreach (string infoText in textList)
            {
                info += WikiUtilities.GetBulletListItem(infoText);
            }
        }

        /// <summary>
        /// Erstellung der MetaDaten nach FW
        /// </summary>
        public string CreateInfos()
        {
            // The local string hides the info field, so the summary is returned but the stored
            // info text is not changed.
            string info = "";
            info += GetCommonMetaData();

            // Channels are fetched through Parent.GetChannel for indices 0 to ChannelCount - 1,
            // which relies on the counter matching the size of the owner's channel list.
            info += WikiUtilities.ConvertToH1(Texts.RiMeasuredChannels);
            for (int channelNumber = 0; channelNumber < ChannelCount; channelNumber++)
            {
                info += GetChannelChannelMetaData(channelNumber);
            }
            return info;
        }

        /// <summary>
        /// Informationen über einen Kanal.
        /// </summary>
        /// <param name="channelNumber">Der Kanalnummer die informiert werden soll. 0 = die erste</param>
        private string GetChannelChannelMetaData(int channelNumber)
        {
            // channelNumber must be a valid index into the owner's list; the List indexer throws
            // ArgumentOutOfRangeException otherwise.
            ChannelMetaDataClass channelMetaDataClass = Parent.GetChannel(channelNumber);
            // RiChannelMask receives, in this order, the caption, the lower and upper range limits
            // (each formatted with the channel's decimals) and the unit.
            string text = String.Format(Texts.RiChannelMask, channelMetaDataClass.Caption,
                FormatExtensions.Format(channelMetaDataClass.MeasuringRange.LowerValue, channelMetaDataClass.Decimals),
                FormatExtensions.Format(channelMetaDataClass.MeasuringRange.UpperValue, channelMetaDataClass.Decimals),
                channelMetaDataClass.Unit);

            return WikiUtilities.GetBulletListItem(text);
        }

        /// <summary>
        /// Informationen über das Zeitsystem.
        /// </summary>
        private string GetTimeMetaData()
        {
            string info = "";
            // Exactly one bullet item is produced: one for time stamps, one for isochronous
            // sampling with its interval, or a fixed text when neither notation applies.
            if (Parent.Time.Notation == TimeNotationEnum.TimeStamps)
            {
                info += WikiUtilities.GetBulletListItem(Texts.RiTimeStamp);
            }
            else if (Parent.Time.Notation == TimeNotationEnum.Isochronous)
            {
                int index;
                string timeSpanName = "";
                // Searches table indices 0 to 35 for an entry whose tick count equals the sampling
                // interval exactly. The first match picks the resource named "RiTimeSpan" plus the
                // index, so index 5 looks up "RiTimeSpan5".
                for (index = 0; index < 36; index++)
                {
                    if (SampleRateListClass.GetTicks(index) == Parent.Time.TicksPerSample)
                    {
                        // The resource set is fetched for the current culture; it is created if
                        // needed and falls back to parent cultures.
                        ResourceSet resourceSet = Texts.ResourceManager.GetResourceSet(CultureInfo.CurrentCulture, true, true);
                        string resourceName = "RiTimeSpan" + index.ToString();
                        timeSpanName = resourceSet.GetString(resourceName);
                        break;
                    }
                }
                // The loop ends with index 36 only when no entry matched, so this branch shows the
                // interval in seconds instead. Integer division drops any fraction, so 25,000,000
                // ticks becomes "2 s".
                if (index >= 36)
                {
                    timeSpanName = (Parent.Time.TicksPerSample / TimeSpan.TicksPerSecond).ToString();
                    timeSpanName += " s";
                }
                info += WikiUtilities.GetBulletListItem(String.Format(Texts.RiIsochronousMask, timeSpanName));
            }
            else
            {
                info += WikiUtilities.GetBulletListItem(Texts.RiNoTimeAvailable);
            }
            return info;
        }

        /// <summary>
        /// Informationen über den Zeitpunkt des Recordings.
        /// </summary>
        private string GetCommonMetaData()
        {
            string info = "";

            info += WikiUtilities.ConvertToH1(Texts.RiGeneral);
            String text;
            // A default DateTime has zero ticks, so an unset start time produces no start line; a
            // set one is appended in its default string form.
            if (StartTime.Ticks > 0)
            {
                text = Texts.RiStartedAt + " " + StartTime;
                info += WikiUtilities.GetBulletListItem(text);
            }

            // The count text is built here but appended after the time lines, so the section
            // reads: heading, start time, time system, then counts. Mask1 is used for more than
            // one channel, Mask2 for zero or one.
            if (Parent.Common.ChannelCount > 1)
            {
                text = String.Format(Texts.RiChannelCountMask1, ChannelCount, RecordCount);
            }
            else
            {
                text = String.Format(Texts.RiChannelCountMask2, ChannelCount, RecordCount);
            }

            info += GetTimeMetaData();

            info += WikiUtilities.GetBulletListItem(text);
            return info;
        }

        /// <summary>
        /// Kommentar.
        /// </summary>
        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                // Only a real change raises the event, which sets the owner's change flag for
                // EndEdit.
                if (value != comment)
                {
                    comment = value;
                    NotifyPropertyChanged("Comment");
                }
            }
        }

        /// <summary>
        /// Anzahl der Zeilen.
        /// </summary>
        public int RecordCount
        {
            get
            {
                return recordCount;
            }
        }

        /// <summary>
        /// Setzt die Anzahl der Zeilen.
        /// </summary>
        /// <param name="recordCount">Anzahl der Zeilen.</param>
        public void SetRecordCount(int recordCount)
        {
            // Stored without checks or notification; the value is only kept, shown in the summary
            // and written to XML.
            this.recordCount = recordCount;
        }

        /// <summary>
        /// Anzahl der Spalten.
        /// </summary>
        public int ChannelCount
        {
            get
            {
                return channelCount;
            }
        }

        /// <summary>
        /// Zeigt an ob das Recording Min/Max-Werte enthält
        /// </summary>
        public bool HasMinMaxValues
        {
            get
            {
                return hasMinMaxValues;
            }
        }
             
        /// <summary>
        /// Startzeit.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return startTime;
            }
        }

        /// <summary>
        /// Setzt die Startzeit.
        /// </summary>
        /// <param name="startTime">Startzeit</param>
        public void SetStartTime(DateTime startTime)
        {
            // Like the other Set methods, this raises no PropertyChanged.
            this.startTime = startTime;
        }

        public override string ToString()
        {
            return "CommonMetaData";
        }

        /// <summary>
        /// Schreibt die Daten in XML rein.
        /// </summary>
        /// <param name="writer">XML-Schreiber</param>
        public void WriteToXml(XmlWriterClass writer)
        {
            // Info and Comment are written without a length limit, unlike the channel strings; the
            // element order must match ReadFromXml.
            writer.WriteStartElement("Common");

            writer.WriteInt32Element("ChannelCount", channelCount);
            writer.WriteInt32Element("RecordCount", recordCount);
            writer.WriteBoolean32Element("MinMaxValues", hasMinMaxValues);
            writer.WriteDateTimeElement("StartTime", startTime);
            writer.WriteStringElement("Info", info);
            writer.WriteStringElement("Comment", comment);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Liest die Daten aus der XML-Datei.
        /// </summary>
        /// <param name="reader">XML-Leser</param>
        public void ReadFromXml(XmlReaderClass reader)
        {
            // Fields are replaced directly, so loading raises no event and leaves the owner's
            // change flag unset. The channel count read here tells the owner how many Channel
            // elements follow.
            reader.ReadStartElement("Common");

            channelCount = reader.ReadInt32Element("ChannelCount");
            recordCount = reader.ReadInt32Element("RecordCount");
            hasMinMaxValues = reader.ReadBoolean32Element("MinMaxValues");
            startTime = reader.ReadDateTimeElement("StartTime");
            info = reader.ReadStringElement("Info");
            comment = reader.ReadStringElement("Comment");

            reader.ReadEndElement();
        }

        /// <summary>
        /// Only moves the counter; the owner calls it together with adding to its channel list, so
        /// the two stay equal.
        /// </summary>
        public void AddChannel()
        {
            ++channelCount;
        }

        /// <summary>
        /// Only lowers the counter; the owner calls it right after removing from its list, so the
        /// two stay equal.
        /// </summary>
        public void DeleteChannel()
        {
            --channelCount;
        }
    }

    // ------------------------------------------------------------------
    /// <summary>
    /// Metadaten für Aufnahmen.
    /// </summary>
    public class RecordingMetaDataClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Ist auf True wenn eine Property sich änderte
        /// </summary>
        private bool hasPropertyChanged;

        /// <summary>
        /// Referenz auf das Eltern-Objekt
        /// </summary>
        public readonly RecordingClass Recording;

        /// <summary>
        /// Event für die Objektsprache
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised only from EndEdit, with this class's ToString text as the property name.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Event wenn Childs sich ändern
        /// </summary>
        private void ChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Child changes are only recorded in the flag; subscribers are told later, once, by
            // EndEdit.
            hasPropertyChanged = true;
        }

        /// <summary>
        /// Beginnt die Eigenschaftsauflistung.
        /// </summary>
        public void BeginEdit()
        {
        }

        /// <summary>
        /// Beendet die Eigenschaftsauflistung
        /// </summary>
        public void EndEdit()
        {
            // Several child changes between calls lead to a single event named
            // "RecordingMetaData". The flag is then reset, so a second EndEdit with no new changes
            // raises nothing.
            if (hasPropertyChanged)
            {
                NotifyPropertyChanged(ToString());
                hasPropertyChanged = false;
            }
        }

        /// <summary>
        /// Liste der Channel-eigenschaften
        /// </summary>
        private List<ChannelMetaDataClass> channels = new List<ChannelMetaDataClass>();

        /// <summary>
        /// Konstruktor
        /// </summary>
        public RecordingMetaDataClass(RecordingClass recording)
        {
            // Common, Time and State stay null until ReadFromXml creates them, so AddChannel and
            // WriteToXml depend on a prior load.
            this.Recording = recording;
        }

        /// <summary>
        /// Der Kanal
        /// </summary>
        /// <param name="index">Index des Kanals</param>
        public ChannelMetaDataClass GetChannel(int index)
        {
            // Has no range check beyond the List indexer, which throws ArgumentOutOfRangeException
            // for an index outside 0 to count - 1.
            return channels[index];
        }

        /// <summary>
        /// Info-Aufnahme Eigenschaften
        /// </summary>
        public CommonMetaDataClass Common { get; private set; }

        /// <summary>
        /// Zeiteigenschaften
        /// </summary>
        public TimeMetaDataClass Time { get; private set; }

        /// <summary>
        /// Zustandseigenschaften
        /// </summary>
        public StateMetaDataClass State { get; private set; }

        public override string ToString()
        {
            return "RecordingMetaData";
        }

        /// <summary>
        /// Prüft ob ein Kanal mit den entsprechenden ChannelId vorhanden ist.
        /// </summary>
        /// <param name="channelId">Channel-ID des Kanals der geprüft werden soll</param>
        /// <returns>True, wenn der entsprechen Kanal vorhanden ist. False, wenn keiner mit entsprechenden Channel-ID vorhanden ist.</returns>
        public bool ChannelExists(string channelId)
        {
            // Linear search with ordinal string equality; a null ID matches a channel whose ID is
            // null.
            foreach (ChannelMetaDataClass channelMetaData in channels)
            {
                if (channelMetaData.ChannelId == channelId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Liefert den Index des Kanals dem entsprechen Channel-ID.
        /// </summary>
        /// <param name="channelId">Der Channel-ID, zu welchen der Index des Kanals zurück geliefert werden soll.</param>
        public short GetChannelIndex(string channelId)
        {
            // Returns the first matching position, so with duplicate IDs the later channels are
            // never found; -1 means no match.
            for (short index = 0; index < channels.Count; index++)
            {
                if (channels[index].ChannelId == channelId)
                {
                    return index;
                }
            }
            return (short)-1;
        }

        /// <summary>
        /// Schreibt die Daten in XML rein.
        /// </summary>
        /// <param name="writer">XML-Schreiber</param>
        public void WriteToXml(XmlWriterClass writer)
        {
            // Writes the common, time and state blocks, then every channel in list order. The
            // stored channel count must equal the list size for ReadFromXml to read all channels
            // back.
            writer.WriteStartElement("MetaData", true);

            Common.WriteToXml(writer);
            Time.WriteToXml(writer);
            State.WriteToXml(writer);
            foreach (ChannelMetaDataClass channelMetaData in channels)
            {
                channelMetaData.WriteToXml(writer);
            }

            writer.WriteEndElement(true);
        }

        /// <summary>
        /// Liest die Daten aus der XML-Datei.
        /// </summary>
        /// <param name="reader">XML-Leser</param>
        public void ReadFromXml(XmlReaderClass reader)
        {
            reader.ReadStartElement("MetaData", true);
                        
            // Each call builds fresh child objects that replace any earlier ones. Only Common and
            // the channels get the change handler, so Time and State never set the change flag.
            Common = new CommonMetaDataClass(this);
            Common.PropertyChanged += new PropertyChangedEventHandler(ChildPropertyChanged);
            Common.ReadFromXml(reader);            
            Time = new TimeMetaDataClass(this);
            Time.ReadFromXml(reader);
            State = new StateMetaDataClass(this);
            State.ReadFromXml(reader);

            // The list is cleared and refilled with exactly Common.ChannelCount channel elements,
            // so the count read from the Common element decides how far the reader advances.
            channels.Clear();
            for (int channelIndex = 0; channelIndex < Common.ChannelCount; channelIndex++)
            {
                ChannelMetaDataClass channelMeta = new ChannelMetaDataClass(this);
                channelMeta.PropertyChanged += new PropertyChangedEventHandler(ChildPropertyChanged);
                channelMeta.ReadFromXml(reader);
                channels.Add(channelMeta);
            }
            reader.ReadEndElement(true);
        }

        /// <summary>
        /// Hinzufügt ein Channel am Ende.
        /// </summary>
        public void AddChannel(string id, string name, RangeStruct range, string unit, int decimals, RecordingDataTypeEnum dataType)
        {
            // The counter is raised before the channel is built; id, name, range and the other
            // values are passed through unchecked.
            Common.AddChannel();

            ChannelMetaDataClass newChannel = new ChannelMetaDataClass(this, id, name, range, decimals, unit, dataType);
            newChannel.PropertyChanged += new PropertyChangedEventHandler(ChildPropertyChanged);

            channels.Add(newChannel);
        }

        /// <summary>
        /// Hinzufügt ein Channel am Ende.
        /// </summary>
        public void AddChannel(int originalChannelNumber, string name)
        {
            Common.AddChannel();

            // The new channel copies range, decimals, unit and data type from the channel at
            // originalChannelNumber and takes its ID with an apostrophe appended. Copying channel
            // "T1" therefore adds a channel with ID "T1'" at the end of the list.
            ChannelMetaDataClass newChannel = new ChannelMetaDataClass(this, channels[originalChannelNumber].ChannelId + '\'',
                name, channels[originalChannelNumber].MeasuringRange, channels[originalChannelNumber].Decimals,
                channels[originalChannelNumber].Unit, channels[originalChannelNumber].DataType);

            newChannel.PropertyChanged += new PropertyChangedEventHandler(ChildPropertyChanged);

            channels.Add(newChannel);
        }

        /// <summary>
        /// Löscht einen Channel aus der Kanalliste.
        /// </summary>
        /// <param name="channelNumber">Kanalnummer. 0 = Der erste.</param>
        public void DeleteChannel(int channelNumber)
        {
            // RemoveAt runs first, so an invalid index throws before the counter is lowered and
            // both stay equal. Channels after the removed one move down by one index.
            channels.RemoveAt(channelNumber);
            Common.DeleteChannel();
        }
    
    }

    // ------------------------------------------------------------------
}
