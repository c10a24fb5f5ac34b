/*
 * Represents one of three UI languages, German, English or French, as a display caption paired
 * with a culture code. Any incoming code is normalized to one of the three supported codes, and an
 * unrecognized one falls back to German. Two instances count as equal when their codes match, and
 * the code is stored in and loaded from the "CurrentLanguage" section of the application settings.
 */
using MelriNo.Io;
using System;

namespace MelriNo.HmgWin
{
    public class LanguageClass
    {
        protected string uiLanguageCode;
        protected string caption;

        public static LanguageClass CreateByLanguageCode(string languageCode)
        {
            LanguageClass language = null;

            switch (languageCode)
            {
                case "de-DE":
                    language = new LanguageClass(Texts.LanguageGerman, languageCode);
                    break;

                case "en-US":
                    language = new LanguageClass(Texts.LanguageEnglish, languageCode);
                    break;
                case "fr-FR":
                    language = new LanguageClass(Texts.LanguageFrench, languageCode);
                    break;
                default:
                    {
                        // Fallback is a substring test with "en" checked first, so "en-GB" becomes
                        // "en-US", "fr-CA" becomes "fr-FR", and something like "it-IT" becomes
                        // German.
                        if (languageCode.Contains("en"))
                        {
                            language = new LanguageClass(Texts.LanguageEnglish, "en-US");
                        }
                        else
                        {
                            if (languageCode.Contains("fr"))
                            {
                                language = new LanguageClass(Texts.LanguageFrench, "fr-FR");
                            }
                            else
                            {
                                language = new LanguageClass(Texts.LanguageGerman, "de-DE");
                            }
                        }

                        break;
                    }
            }

            return language;
        }

        public LanguageClass(string caption, string uiLanguageCode)
        {
            this.caption = caption;
            this.uiLanguageCode = uiLanguageCode;
        }

        public string GetUiLanguageCode()
        {
            return uiLanguageCode;
        }

        public override string ToString()
        {
            return caption;
        }

        public override bool Equals(object obj)
        {
            LanguageClass language = (LanguageClass)obj;
            // Only the code is compared; the caption has no effect on equality, which is
            // consistent with GetHashCode.
            return this.uiLanguageCode.Equals(language.uiLanguageCode);
        }

        public override int GetHashCode()
        {
            return uiLanguageCode.GetHashCode();
        }

        public void WriteToApplicationSettings()
        {
            // Ini keeps the selected section as shared state, so selecting "CurrentLanguage" has
            // to come right before the write.
            ApplicationSettings.Ini.SelectSection("CurrentLanguage");
            ApplicationSettings.Ini.WriteString("LanguageCode", uiLanguageCode);
        }

        public static LanguageClass ReadFromApplicationSettings()
        {
            ApplicationSettings.Ini.SelectSection("CurrentLanguage");
            // A missing key reads as "de-DE", and a stored value is passed through
            // CreateByLanguageCode, so an unknown code still yields a supported language.
            return CreateByLanguageCode(ApplicationSettings.Ini.ReadString("LanguageCode", "de-DE"));
        }
    }
}
