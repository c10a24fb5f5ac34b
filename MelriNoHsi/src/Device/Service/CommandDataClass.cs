using System.Collections.Generic;

namespace MelriNo.Hsi.Device.Service
{
    /// <summary>
    /// Daten für ein Kommando
    /// </summary>
    public class CommandDataClass : ITextSupport
    {
        /// <summary>
        /// Liefert und setzt das Kommando
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// Liefert das Anwortkommando
        /// </summary>
        public string ResultText { get; internal set; }

        /// <summary>
        /// Flag, ob ein Antwortkommando vorhanden ist
        /// </summary>
        public bool HasTextId { get; internal set; }

        /// <summary>
        /// Liefert die Antwortkommando-ID
        /// </summary>
        public ushort TextId { get; internal set; }

        /// <summary>
        /// Löscht alle Kommandodaten
        /// </summary>
        public void Clear()
        {
            // Resets to empty strings, not null, so callers can format Command and ResultText
            // without a null check.
            Command = "";
            ResultText = "";
            HasTextId = false;
            TextId = 0;
        }

        /// <summary>
        /// Liefert eine Liste der verwendeten Kommando-IDs
        /// </summary>
        /// <returns>Liste mit den verwendeten IDs</returns>
        public IList<ushort> GetTextIds()
        {
            // Returns null, not an empty list, when there is no text id; callers must check for
            // null.
            if (HasTextId)
            {
                List<ushort> ids = new List<ushort>(1);
                ids.Add(this.TextId);
                return ids.AsReadOnly();
            }
            return null;
        }

        /// <summary>
        /// Zeigt Kommandodaten neu an;
        /// </summary>
        public void NotifyText(TextsClass texts)
        {
            // Looks up TextId even when HasTextId is false, in which case id 0 is used.
            ResultText = texts.GetText(TextId);
        }
    }
}
