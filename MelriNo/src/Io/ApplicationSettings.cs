using MelriNo.Io;

namespace MelriNo.Io
{
    #region class ApplicationSettings

    /// <summary>
    /// Rein statische Klasse zum bequemen Zugriff auf die Einstellungen der Anwendung
    /// </summary>
    public abstract class ApplicationSettings
    {
        #region Properties

        /// <summary>
        /// Die Ini-File aus der entweder gelesen wird (nach Applications-Start)
        /// oder die für die aktuelle Applikation geschrieben wird (im Design-Mode)
        /// </summary>
        public static IniClass Ini
        {
            // Stays null until startup code sets the protected field through a derived class.
            get { return ini; }
        }

        #endregion Properties

        #region Membervariablen

        // Die Ini-File der Applikation (muss im Startup-Code gesetzt werden)
        protected static IniClass ini;

        #endregion Membervariablen
    }

    #endregion class ApplicationSettings
} 
