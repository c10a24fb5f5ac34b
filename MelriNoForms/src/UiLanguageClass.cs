/*
 * Holds a UI language as a culture code plus its localized caption. ToString returns the caption,
 * so list controls display it. Instances come from CreateByLanguageCode or from the code stored in
 * the CurrentUiLanguage section of the application INI settings, which WriteToApplicationSettings
 * writes.
 */
using MelriNo.Io;
using System;

namespace MelriNo.Forms {
    public class UiLanguageClass {
        protected string uiLanguageCode;
        protected string caption;

        /// <summary>
        /// Each known code keeps its own code. fr-FR is accepted here even though the language
        /// dialog offers only English and German.
        /// </summary>
        public static UiLanguageClass CreateByLanguageCode(string languageCode) {
            UiLanguageClass uiLanguage = null;
            switch (languageCode) {
                case "de-DE": {
                        uiLanguage = new UiLanguageClass(Texts.LanguageGerman, languageCode);
                        break;
                    }
                case "en-US": {
                        uiLanguage = new UiLanguageClass(Texts.LanguageEnglish, languageCode);
                        break;
                    }
                case "fr-FR": {
                        uiLanguage = new UiLanguageClass(Texts.LanguageFrensh, languageCode);
                        break;
                    }
                // Unknown codes fall back: any code containing "en" becomes en-US, and everything
                // else becomes de-DE. For example, "en-GB" gives English and "fr-CA" gives German.
                default: {
                        if (languageCode.Contains("en")) {
                            uiLanguage = new UiLanguageClass(Texts.LanguageEnglish, "en-US");
                        } else {
                            uiLanguage = new UiLanguageClass(Texts.LanguageGerman, "de-DE");
                        }
                        break;
                    }
            }
            return uiLanguage;
        }

        public UiLanguageClass(string caption, string uiLanguageCode) {
            this.caption = caption;
            this.uiLanguageCode = uiLanguageCode;
        }

        public string GetUiLanguageCode() {
            return uiLanguageCode;
        }

        public override string ToString() {
            return caption;
        }

        public void WriteToApplicationSettings() {
            ApplicationSettings.Ini.SelectSection("CurrentUiLanguage");
            ApplicationSettings.Ini.WriteString("LanguageCode", uiLanguageCode);
        }

        public static UiLanguageClass CreateFromApplicationSettings() {
            ApplicationSettings.Ini.SelectSection("CurrentUiLanguage");
            string languageCode = ApplicationSettings.Ini.ReadString("LanguageCode", "");
            return UiLanguageClass.CreateByLanguageCode(languageCode);
		}
	}
}
