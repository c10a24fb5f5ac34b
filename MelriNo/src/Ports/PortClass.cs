using System;
using System.IO.Ports;

namespace MelriNo.Ports
{
    /// <summary>
    /// Abstrakte Klasse für Ports
    /// </summary>
    public abstract class PortClass : IDisposable
    {
        #region Constructor
        /// <summary>
        /// Konstruktor
        /// </summary>
        internal PortClass()
            : base()
        {
        } 
        #endregion

        #region Methoden
        /// <summary>
        /// Öffnet den oder die PC-Kommunikationsschnittstelle(n). Muss von den erbenden Klassen implementiert werden!
        /// </summary>
        /// <param name="settings">Einstellungen, die über eine grafische Nutzeroberfläche zusammengestellt werden</param>
        protected abstract ResultClass InternalOpen(PortSettingsClass settings);
        
        /// <summary>
        /// Schliesst die PC-Kommunikationsschnittstelle(n). Muss von den erbenden Klassen implementiert werden!
        /// </summary>
        protected abstract void InternalClose();
        
        ///<summary>
        /// Öffnet die PC-Schnittstelle(n) mit den alten Einstellungen. Muss von den erbenden Klassen implementiert werden!
        /// </summary>
        protected abstract void InternalReOpen();
        #endregion

        #region Abstrakte Properties
        /// <summary>
        /// Die momentan verwendete Lese-Schreib-Timeoutzeit in ms
        /// </summary>
        public abstract int ReadWriteTimeout { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// Gibt zurück, ob der Kommunikationsport geöffnet ist
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Property, welches die Implementierung von asynchronen Zugriffen auf die Kommunikationsschnittstelle erlauben
        /// </summary>
        public AsyncLauncherClass Launcher
        {
            get { return this.launcher; }
        }

        private AsyncLauncherClass launcher = new AsyncLauncherClass(); 

        private string settingsString;
        #endregion

        #region öffentliche Methoden
        /// <summary>
        /// Öffnet den Kommunikationsport. Dabei werden die Einstellungen settings übernommen
        /// </summary>
        public ResultClass Open(PortSettingsClass settings)
        {
            // An open port is closed first so reopening with new settings never leaves the old
            // connection active.
            if (IsOpen)
            {
                InternalClose();
            }

            // The settings text is stored before InternalOpen, so ReOpen and ToString see it even
            // when the open fails.
            settingsString = settings.ToString();
            ResultClass result = InternalOpen(settings);
            // Zustand des eigenen Ports merken
            IsOpen = (bool)result;
            return result;
        }

        /// <summary>
        /// schliesst den Kommunikationsport
        /// </summary>
        public void Close()
        {
            if (IsOpen)
            {
                InternalClose();
                IsOpen = false;
            }
        }

        /// <summary>
        /// öffnet den Kommunikationsport mit der gleichen Einstellungen wie beim letzten Open
        /// </summary>
        public void ReOpen()
        {
            if (settingsString == null)
            {
                throw new InvalidOperationException("Can't reopen port, no settings exists. Use open instead");
            }
            // Does nothing if the port is already open; otherwise it is marked open without
            // checking the result of InternalReOpen.
            if (!IsOpen)
            {
                InternalReOpen();
                IsOpen = true;
            } 
        }

        #endregion

        #region öffentliche virtuelle Methoden

        /// <summary>
        /// Gibt alle im Port verwendeten Resourcen frei
        /// </summary>
        public virtual void Dispose()
        {
            // Dispose only closes the port, so a disposed port can be opened again.
            Close();
        }

        /// <summary>
        /// Gibt die Einstellungen des letzten Open zurück
        /// </summary>
        public override string ToString()
        {
            if (settingsString == null)
            {
                return string.Empty;
            }
            else
            {
                return settingsString;
            }
        }
        #endregion
    }
}
