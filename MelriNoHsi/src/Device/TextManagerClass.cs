/*
 * Keeps a list of languages, each pairing a LanguageEntryClass with its own id-to-text table, and
 * tracks which one is current. Languages come from an XML text section, from a language string
 * such as "0=en,1=de", or from CreateForAutogeneration. AddLanguage ignores a repeated ISO code
 * and makes a language current when its code equals PreferredLanguageIsoCode. TextsClass holds the
 * texts, keeps ids 0 and 0x8000 as empty texts, treats ids with bit 0x8000 set as invisible, and
 * hands out new ids above the largest visible id it has seen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MelriNo.Io;

namespace MelriNo.Hsi.Device {
    public sealed class TextManagerClass {
        /// <summary>
        /// Reads elements until the closing TextSection marker. Each TextList registers its
        /// language, then reads its items into that language's table; because AddLanguage skips a
        /// repeated ISO code, a second TextList with the same code fills the first entry's table.
        /// </summary>
        public void ReadFromXml (CommonXmlReaderClass reader) {
            while (true) {
                string nodeName = reader.ReadElement ();
                if (nodeName == "\\TextSection")
                    break;
                if (nodeName == "TextList") {
                    string isocode = reader.ReadStringAttribute ("IsoCode", "");
                    int id = reader.ReadIntAttribute ("Id", -1);
                    if (id < 0)
                        throw new FormatException ("Missing id for language");
                    string caption = reader.ReadStringAttribute ("Caption", "");
                    if (caption == "")
                        throw new FormatException ("Missing caption for language");
                    // The cast keeps only the low 8 bits of the id, so 300 becomes 44.
                    AddLanguage (new LanguageEntryClass ((byte)id, isocode, caption));
                    GetLanguageTexts (isocode).ReadFromXml (reader);
                }
            }
            // When no language matched the preferred code, the first one is selected so
            // CurrentTexts returns real texts.
            if (currentLanguageIndex == -1 && list.Count > 0)
                currentLanguageIndex = 0;
        }

        public void CreateForAutogeneration () {
            AddLanguage (new LanguageEntryClass (1, "de", "Deutsch"));
        }

        private List<EntryClass> list = new List<EntryClass> ();
        public string[] GetLanguageNames () {
            string[] names = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
                names[i] = list[i].LanguageEntry.Name;
            return names;
        }

        public byte[] GetLanguageIds () {
            byte[] ids = new byte[list.Count];
            for (int i = 0; i < list.Count; i++)
                ids[i] = list[i].LanguageEntry.Id;
            return ids;
        }

        /// <summary>
        /// -1 means no language is selected; CurrentTexts then returns DummyText.
        /// </summary>
        private int currentLanguageIndex = -1;
        public int CurrentLanguageIndex {
            get {
                return currentLanguageIndex;
            }
            set {
                if (value == currentLanguageIndex)
                    return;
                // -1 is accepted so the selection can be cleared again.
                if (value < -1 || value >= list.Count)
                    throw new IndexOutOfRangeException ("Invalid language index");
                currentLanguageIndex = value;
            }
        }
        /// <summary>
        /// Holds only ids 0 and 0x8000, so lookups give "" for those and "missing" for all others.
        /// </summary>
        private readonly TextsClass DummyText = new TextsClass ();
        public TextsClass CurrentTexts {
            get {
                if (currentLanguageIndex < 0)
                    return DummyText;
                return list[currentLanguageIndex].Texts;
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance; it is read only while a language is being
        /// added, so changing it later does not move the current index.
        /// </summary>
        public static string PreferredLanguageIsoCode = "de";

        public TextsClass GetLanguageTexts (string isoCode) {
            foreach (EntryClass entry in list) {
                if (isoCode == entry.LanguageEntry.IsoCode)
                    return entry.Texts;
            }
            return null;
        }

        /// <summary>
        /// Example: with "de" preferred, adding "en" and then "de" makes index 1 current.
        /// </summary>
        public void AddLanguage (LanguageEntryClass languageEntry) {
            // don't add duplicates
            foreach (EntryClass entry in list) {
                if (entry.LanguageEntry.IsoCode == languageEntry.IsoCode) {
                    return;
                }
            }
            EntryClass newEntry = new EntryClass (languageEntry);
            if (PreferredLanguageIsoCode == languageEntry.IsoCode)
                currentLanguageIndex = list.Count;
            list.Add (newEntry);
        }

        sealed class EntryClass {
            public EntryClass (LanguageEntryClass languageEntry) {
                LanguageEntry = languageEntry;
                Texts = new TextsClass ();
            }
            public TextsClass Texts { get; private set; }
            public LanguageEntryClass LanguageEntry { get; private set; }
        }

        /// <summary>
        /// Entries may be separated by commas or semicolons; blank entries are skipped.
        /// </summary>
        public void ParseLanguageString (string value) {
            // syntax "0=en,1=de"
            string[] langlist = value.Split (',', ';');
            foreach (string rawEntry in langlist) {
                string langEntry = rawEntry.Trim ();
                if (langEntry.Length == 0)
                    continue;
                int j;
                byte langId;
                j = langEntry.IndexOf ('=');
                // Without '=' the entry is a predefined id: 0 English, 1 German, 2 French.
                if (j == -1) {
                    // simple language id : "0"
                    langId = langEntry.ParseByte ();
                    // use default id
                    switch (langId) {
                        case 0:
                            AddLanguage (LanguageEntryClass.English);
                            break;
                        case 1:
                            AddLanguage (LanguageEntryClass.German);
                            break;
                        case 2:
                            AddLanguage (LanguageEntryClass.French);
                            break;
                        default:
                            throw new ArgumentException (langId + " is an unknown predefined language id", "value");
                    }
                }
                else {
                    // syntax "0=en:English"
                    if (!langEntry.Substring (0, j).TryParseByte (out langId))
                        throw new ArgumentException ("contains an invalid language id", "value");
                    int start = j + 1;
                    // Example "3=it:Italiano": '=' is at 1 so start is 2, ':' is at 4, the ISO
                    // code is Substring(2, 2) = "it" and the name is "Italiano".
                    j = langEntry.IndexOf (':');
                    if (j < 1)
                        throw new ArgumentException ("contains an invalid language entry, missing :", "value");
                    string langIso = langEntry.Substring (start, j - start);
                    start = j + 1;
                    string langName = langEntry.Substring (start);
                    if (langName.Length < 1)
                        throw new ArgumentException ("contains an invalid language entry, missing :", "value");
                    AddLanguage (new LanguageEntryClass (langId, langIso, langName));
                }
            }
        }

        /// <summary>
        /// Takes the first '#' followed by one to five digits anywhere in the value, so "abc
        /// #1234x" yields 1234; without a match textId is 0 and the result is false.
        /// </summary>
        public static bool TryParseId (string value, out ushort textId) {
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match (value, @"#[0-9]{1,5}");
            if (match.Success) {
                return match.Value.Substring (1).TryParseUInt16 (out textId);
            }
            else {
                textId = 0;
                return false;
            }
        }
    }

    // wraps a dictionary of id/text entries
    public sealed class TextsClass {
        private Dictionary<ushort, string> cache;
        /// <summary>
        /// Highest visible id seen so far; AddText increments it before use, so a fresh table hands
        /// out 2 first.
        /// </summary>
        private int autoGeneratedId = 1;

        internal TextsClass () {
            cache = new Dictionary<ushort, string> ();
            cache.Add (0, "");
            cache.Add (0x8000, ""); // invisible text
        }

        /// <summary>
        /// Ids 0 and 0x8000 are never overwritten and stay empty. Invisible ids are stored but do
        /// not raise the counter: after SetText(40, ...) the next AddText returns 41, while
        /// SetText(0x8005, ...) leaves it unchanged.
        /// </summary>
        internal void SetText (ushort id, string value) {
            if (id != 0 && id != 0x8000)
                cache[id] = value;
            if (autoGeneratedId < id && (id & 0x8000) == 0)
                autoGeneratedId = id;
        }

        public string GetText (ushort id) {
            string result;
            // Unknown ids return the literal text "missing" instead of throwing.
            if (!cache.TryGetValue (id, out result))
                result = "missing";
            return result;
        }

        public void Clear () {
            cache.Clear ();
            cache.Add (0, "");
            cache.Add (0x8000, ""); // invisible text
        }

        /// <summary>
        /// Returns null when requiredIds is null or nothing is missing, otherwise a read-only list
        /// without duplicates. Ids with bit 0x8000 set are always listed, even 0x8000, which is
        /// present.
        /// </summary>
        public IList<ushort> GetMissingIds (IList<ushort> requiredIds) {
            List<ushort> result = null;
            if (requiredIds != null) {
                foreach (ushort id in requiredIds) {
                    if (!cache.ContainsKey (id) || ((id & 0x8000) != 0)) {
                        // invisible text.
                        // missing
                        if (result == null)
                            result = new List<ushort> ();
                        if (!result.Contains (id))
                            result.Add (id);
                    }
                }
            }
            if (result != null)
                return result.AsReadOnly ();
            return result;
        }

        public string GetCacheDump () {
            StringBuilder output = new StringBuilder ();
            foreach (KeyValuePair<ushort, string> kv in cache) {
                output.AppendLine (kv.Key.ToString () + ":" + kv.Value);
            }
            return output.ToString ();
        }

        /// <summary>
        /// Reads items until the closing TextList marker; each id is cast to ushort before SetText.
        /// </summary>
        public void ReadFromXml (CommonXmlReaderClass reader) {
            while (true) {
                string nodeName = reader.ReadElement ();
                if (nodeName == "\\TextList")
                    break;
                if (nodeName == "TextItem") {
                    int id = reader.ReadIntAttribute ("Id", -1);
                    if (id < 0)
                        throw new FormatException ("TextItem has no Id");
                    string text = reader.ReadStringContent ();
                    SetText ((ushort)id, text);
                }
            }
        }

        public int AddText (string text) {
            autoGeneratedId++;
            SetText ((ushort)autoGeneratedId, text);
            return autoGeneratedId;
        }
    }
}
