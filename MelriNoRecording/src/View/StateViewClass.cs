/*
 * Shows one recorded state channel: the metadata given to the constructor decides whether the
 * channel exists and which key it has, and SetData supplies the values that GetText and
 * GetNaturalText read by time index. Visibility starts as the channel's existence and changes
 * through IsVisible, which raises PropertyChanged, or through ReadFromXml, which does not. Text
 * lookup first asks for readable status text and falls back to a formatted state code. SetData
 * must run before any text lookup, since both read the data field.
 */
namespace MelriNo.Recording.View {
    using System;
    using System.ComponentModel;
    using System.Xml;
    using MelriNo.Io;
    using MelriNo.Recording.Data;

    /// <summary>
    /// StateViewClass kapselt die Anzeige eines Zustandes.
    /// </summary>
    public sealed class StateViewClass : ITextSeries, INotifyPropertyChanged {

    #region Deklarationen

        /// <summary>
        /// Read-only after construction; its Key selects the text conversion and its Exists flag
        /// limits visibility.
        /// </summary>
        public readonly StateMetaDataClass MetaData;

        /// <summary>
        /// Interne Speicherung der Mess- bzw. Rohdaten
        /// </summary>
        private StateDataClass data;

        /// <summary>
        /// Sichtbarkeit mit zugehorigem Event.
        /// </summary>
        private bool isVisible;
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnNotifyPropertyChanged(string info) {
            // The handler is copied to a local so that a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler h = this.PropertyChanged;
            if (h != null) {
                h(this, new PropertyChangedEventArgs(info) );
            }
        }

    #endregion Deklarationen

        /// <summary>
        /// Initialisiert eine neue Instanz von StateViewClass.
        /// </summary>
        public StateViewClass(StateMetaDataClass metaData) {
            MetaData = metaData;
            // A channel whose metadata says it does not exist starts hidden, which matches the
            // setter's rule.
            this.isVisible = MetaData.Exists;
        }

        /// <summary>
        /// Messwerte für diese Ansicht setzen.
        /// </summary>
        public void SetData(StateDataClass data) {
            this.data = data;
        }

    #region Eigenschaften

        /// <summary>
        /// Ruft ab oder legt fest, ob die Messreihe dargestellt werden soll.
        /// </summary>
        public bool IsVisible {
            get {
                return isVisible;
            }
            set {
                if (value != this.isVisible) {
                    // Only showing is checked, so hiding a missing channel is always allowed;
                    // setting the current value does nothing and raises no event.
                    if (value && !MetaData.Exists) {
                        throw new InvalidOperationException("State not exists");
                    }
                    this.isVisible = value;
                    OnNotifyPropertyChanged("IsVisible");
                }
            }
        }

    #endregion Eigenschaften

        /// <summary>
        /// Damit wird ein Zustand in klartext angegeben, falls er zur Verfügung steht.
        /// </summary>
        public bool NaturalTextAvailable {
            get {
                return(MetaData.Key == Hmg4kTriggerDefinitions.StatusKey);
            }
        }

        /// <summary>
        /// Gibt den Klartext für einen Zustand eines ausgwählten Zeitpunktes.  Nur wenn NaturalTextAvailable true zurück gibt, macht der Aufruf dieser Funktion Sinn.
        /// </summary>
        public string GetNaturalText(int index) {
            string result = "";
            if ( NaturalTextAvailable ) {
                int val = data.GetStateValue(index);
                // A value outside 0 to Count minus one, for example a stored -1, yields an empty
                // string, so GetText falls back to the formatted code.
                if ( MetaData.Key == Hmg4kTriggerDefinitions.StatusKey && val >= 0 && val < Hmg4kTriggerDefinitions.Count ) {
                    return Hmg4kTriggerDefinitions.ConvertStateToText( val );
                }
            }
            return result;
        }


        /// <summary>
        /// Gibt den Text für einen ausgewählten Zeitpunkt zurück.
        /// </summary>
        public string GetText(int index) {
            // An empty result, from a non-status key or an out-of-range value, means the raw value
            // is formatted with the channel key instead.
            string result = GetNaturalText(index);
            if ( string.IsNullOrEmpty(result) ) {
                int val = data.GetStateValue(index);
                result = val.FormatStateCode( MetaData.Key );
            }
            return result;
        }

        /// <summary>
        /// String Representation für das Objekt.
        /// </summary>
        public override string ToString() {
            return "StateView";
        }

        /// <summary>
        /// Schreibt alle Parameter in den übergebenen XmlWriter.
        /// </summary>
        /// <remarks>
        /// Die Einstellungen werden folgendermassen geschrieben.
        /// Beispiel :
        /// <pre>
        /// &lt;State&gt;
        ///   &lt;Visible&gt;...&lt;/Visible&gt;
        /// &lt;/State&gt;
        /// </pre>
        /// </remarks>
        public void WriteToXml(XmlWriterClass writer) {
            writer.WriteStartElement("State");
            writer.WriteBoolean32Element("Visible", this.isVisible);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Liest sämliche Parameter aus dem übergebenen XmlReader ein.
        /// </summary>
        /// <remarks>
        /// Die Einstellungen werden folgendermassen gelesen.
        /// Beispiel :
        /// <pre>
        /// &lt;State&gt;
        ///   &lt;Visible&gt;...&lt;/Visible&gt;
        /// &lt;/State&gt;
        /// </pre>
        /// </remarks>
        public void ReadFromXml(XmlReaderClass reader) {
            reader.ReadStartElement("State");
            // Assigns the field directly, so no PropertyChanged is raised and the existence check
            // in IsVisible is skipped; the element names must match those in WriteToXml.
            this.isVisible = reader.ReadBoolean32Element("Visible");
            reader.ReadEndElement();
        }

    #region ITextSeries Members

        public string Caption {
            get {
                // Every instance returns the same caption, whatever its key.
                return Texts.SvState;
            }
        }
        #endregion
    }
}
