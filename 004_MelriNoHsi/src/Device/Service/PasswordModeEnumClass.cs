namespace MelriNo.Hsi.Device.Service
{
    /// <summary>
    /// Hilfsfunktionen
    /// </summary>
    public static class PasswordModeEnumClass
    {
        /// <summary>
        /// Erzeugt den Comannotext zum Modus
        /// </summary>
        /// <param name="mode">Modus</param>
        /// <returns>Kommandotext</returns>
        public static string Command(this PasswordModeEnum mode)
        {
            // A mode not listed yields an empty command text.
            string result = "";
            if (mode == PasswordModeEnum.Logon)
            {
                result = "Logon";
            }
            else if (mode == PasswordModeEnum.Logoff)
            {
                result = "Logoff";
            }
            else if (mode == PasswordModeEnum.ChangePw)
            {
                // ChangePw maps to "NewPw", which differs from the enum name.
                result = "NewPw";
            }
            else if (mode == PasswordModeEnum.Lock)
            {
                result = "Lock";
            }
            else if (mode == PasswordModeEnum.Free)
            {
                result = "Free";
            }
            else if (mode == PasswordModeEnum.State)
            {
                // State maps to "PwState".
                result = "PwState";
            }
            return result;
        }
    }
}
