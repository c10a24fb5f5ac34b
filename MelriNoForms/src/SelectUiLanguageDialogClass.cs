/*
 * Builds a modal dialog where the user picks one of the supported interface languages from a combo
 * list, with Ok and Cancel buttons. The constructor fills the list from the supportedLanguages
 * flags and preselects the current language. ShowModal runs the dialog; after Ok with a selection,
 * the choice can be read from SelectedUiLanguage, which otherwise stays null.
 */
using System.Collections.Generic;

namespace MelriNo.Forms {
    public class SelectUiLanguageDialogClass {
        DialogClass baseDialog;
        UiLanguageClass selectedUiLanguage;
        public UiLanguageClass SelectedUiLanguage {
            get {
                return selectedUiLanguage;
            }
        }

        PageClass page;

        UiLanguageEnum supportedLanguages;

        /// <summary>
        /// The list order, English before German, is the index order of the combo box.
        /// SetSelectedItem and the Ok handler both rely on the list being built the same way each
        /// time.
        /// </summary>
        protected IList<UiLanguageClass> GetLanguageList() {
            List<UiLanguageClass> languageList = new List<UiLanguageClass>();
            if ((supportedLanguages & UiLanguageEnum.English) == UiLanguageEnum.English) {
				languageList.Add(UiLanguageClass.CreateByLanguageCode("en-US"));
			}
            if ((supportedLanguages & UiLanguageEnum.German) == UiLanguageEnum.German) {
				languageList.Add(UiLanguageClass.CreateByLanguageCode("de-DE"));
			}
            return languageList;
        }

        public SelectUiLanguageDialogClass(UiLanguageEnum supportedLanguages, UiLanguageClass currentSelectedUiLanguage) {
            baseDialog = new DialogClass();
            this.supportedLanguages = supportedLanguages;

            baseDialog.Header.Caption = Texts.Language;
            baseDialog.Header.Icon = Icons.Settings_32;

            page = new PageClass("", "", 2);
            page.InsertCaptionLabel("SelectLanguageCaptionLabel", Texts.SelectLanguage);
            page.InsertComboListBox<UiLanguageClass>("SelectLanguageComboListBox", 0, 25, GetLanguageList());
            SetSelectedItem(currentSelectedUiLanguage);
            page.Stretch();

            baseDialog.PageBox.Add(page);


            baseDialog.Footer.InsertStandardButton(FooterButtonEnum.Ok);
            baseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);

            baseDialog.Footer.ButtonClick += FooterButtonClick;
        }

        private void SetSelectedItem(UiLanguageClass currentSelectedLanguage) {
            IList<UiLanguageClass> languages = GetLanguageList();
            for (int i = 0; i < languages.Count; i++) {
                // Items are matched by language code. If the current language is not in the list,
                // no item is preselected.
                if (currentSelectedLanguage.GetUiLanguageCode() == languages[i].GetUiLanguageCode()) {
                    page.SetSelectedIndex("SelectLanguageComboListBox", i);
                    break;
                }
            }
        }

        void FooterButtonClick(FooterClass sender, FooterEventArgs e) {
			if(e.Button == FooterButtonEnum.Ok) {
                int selectedIndex = page.GetSelectedIndex("SelectLanguageComboListBox");
                // Pressing Ok with nothing selected keeps the dialog open. Any other button leaves
                // CloseDialog untouched.
                if (selectedIndex != -1) {
                    selectedUiLanguage = page.GetSelectedItem<UiLanguageClass>("SelectLanguageComboListBox");
                    e.CloseDialog = true;
					}else {
                    e.CloseDialog = false;
                    }
				}
            }

        public MessageResultEnum ShowModal() {
            return baseDialog.ShowModal();
            }
        }
}
