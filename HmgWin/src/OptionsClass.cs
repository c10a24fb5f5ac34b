/*
 * Holds program-wide options in one lazily created instance. The selected language starts from the
 * current culture, and the working directory is saved to and restored from the INI settings.
 */
using MelriNo.Hsi;
using MelriNo.Io;
using System.Globalization;

namespace MelriNo.HmgWin
{
    public class OptionsClass
    {
        private static OptionsClass options;

        public static OptionsClass GetInstance()
        {
            if (options == null)
            {
                options = new OptionsClass();
            }

            return options;
        }

        private OptionsClass()
        {
            // The culture tag is normalized, so "en-GB" selects English and an unsupported tag
            // selects German.
            SelectedLanguage = LanguageClass.CreateByLanguageCode(CultureInfo.CurrentCulture.IetfLanguageTag);
        }

        public bool ShowTrace
        {
            get;
            set;
        }

        public static string DefaultLanguagage = "Deutsch";
        public static string DefaultIsoCode = "de-DE";

        public LanguageClass SelectedLanguage
        {
            get;
            set;
        }

        public PathClass WorkingDirectory
        {
            get;
            set;
        }
        
        public void WriteToApplicationSettings(string sectionName, string prefix)
        {
            // The language is written to its own section first, and sectionName is selected
            // afterwards, so that WorkingDirectory is written into the caller's section and not
            // into "CurrentLanguage".
            SelectedLanguage.WriteToApplicationSettings();

            ApplicationSettings.Ini.SelectSection(sectionName);

            ApplicationSettings.Ini.WriteString("WorkingDirectory", (string)WorkingDirectory);
        }

        public void ReadFromApplicationSettings(string sectionName, string prefix)
        {
            SelectedLanguage = LanguageClass.ReadFromApplicationSettings();
            
            // Reading follows the same order as writing, because the language read selects
            // "CurrentLanguage" on the shared Ini.
            ApplicationSettings.Ini.SelectSection(sectionName);

            // A missing key yields an empty-string path.
            WorkingDirectory = (PathClass)ApplicationSettings.Ini.ReadString("WorkingDirectory", "");
        }
    }
}
