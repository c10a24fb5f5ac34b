namespace MelriNo.Hsi.Device.Service
{
    /// <summary>
    /// Verwaltung des Passwortdialogs
    /// </summary>
    public class PasswordManagerClass
    {
        /// <summary>
        /// One instance is created per manager; each SetCommand clears and reuses it.
        /// </summary>
        private CommandDataClass commandData;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public PasswordManagerClass()
        {
            commandData = new CommandDataClass();
        }

        /// <summary>
        /// Liefert den Kommandoblock
        /// </summary>
        public CommandDataClass CommandData { get { return commandData; } }
        /// <summary>
        /// Liefert und setzt den Zustand der Dialogverwaltung
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Liefert und setzt den Dialogmodus
        /// </summary>
        public PasswordModeEnum Mode { get; set; }

        /// <summary>
        /// Erstell den Kommando-Text
        /// </summary>
        public void SetCommand()
        {
            commandData.Clear();
            // Clear runs before the command is set, so an old text id or result never carries
            // over.
            commandData.Command = Mode.Command();
        }

        /// <summary>
        /// Erstell den Kommando-Text
        /// </summary>
        public void SetCommand(string password)
        {
            commandData.Clear();
            // The command and its arguments are joined by single spaces, so a password containing
            // a space becomes an extra argument.
            commandData.Command = string.Format("{0} {1}", Mode.Command(), password);
        }

        /// <summary>
        /// Erstell den Kommando-Text
        /// </summary>
        public void SetCommand(string password, string newPassword)
        {
            commandData.Clear();
            commandData.Command = string.Format("{0} {1} {2}", Mode.Command(), password, newPassword);
        }
    }
}
