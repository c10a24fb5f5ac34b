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

namespace MelriNo.Hsi.Device.Service
{
    /// <summary>
    /// Password command of the device (see PasswordModeEnumClass.Command). Change is the name the
    /// test state dialog uses for ChangePw; Enable, which opens the password handling, asks for
    /// the password state.
    /// </summary>
    public enum PasswordModeEnum
    {
        Logon,
        Logoff,
        ChangePw,
        Lock,
        Free,
        State,

        Change = ChangePw,
        Enable = State,
    }
}
