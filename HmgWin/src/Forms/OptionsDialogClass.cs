using System.Collections.Generic;
using MelriNo.Forms;
using MelriNo.HmgWin.Properties;
using MelriNo.Io;

namespace MelriNo.HmgWin.Forms
{
    /// <summary>
    /// Edits the program options: the user interface language, the working directory and whether
    /// connecting shows the device trace. The values are handed to the options object on Ok only;
    /// the main window writes language and directory into the settings file when it closes.
    /// </summary>
    public class OptionsDialogClass : ManagedDialogClass
    {
        private OptionsClass options;
        private PageClass page;

        public OptionsDialogClass(string name, OptionsClass options)
            : base(name)
        {
            this.options = options;

            BaseDialog.Header.Caption = Texts.OdCaption;
            BaseDialog.Header.Icon = Resources.Settings_24;

            page = CreatePage();
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
        }

        /// <summary>
        /// The three languages LanguageClass knows, in the order of the combo box.
        /// </summary>
        private static IList<LanguageClass> GetLanguageList()
        {
            return new List<LanguageClass>
            {
                LanguageClass.CreateByLanguageCode("de-DE"),
                LanguageClass.CreateByLanguageCode("en-US"),
                LanguageClass.CreateByLanguageCode("fr-FR")
            };
        }

        private PageClass CreatePage()
        {
            PageClass page = new PageClass("OptionsPage", "", 3);

            IList<LanguageClass> languages = GetLanguageList();
            page.InsertCaptionLabel("LanguageLabel", Texts.OdLanguage);
            page.SetWidthGroup("CaptionLabels");
            // LanguageClass compares by language code, so the current language is found in the list.
            page.InsertComboListBox<LanguageClass>("LanguageComboListBox", languages.IndexOf(options.SelectedLanguage), 25, languages);
            page.Span(2);

            page.InsertCaptionLabel("WorkingDirectoryLabel", Texts.OdWorkingDirectory);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("WorkingDirectoryTextBox", (string)options.WorkingDirectory, 40);
            page.Anchor();
            page.InsertButton("BrowseButton", Texts.OdBrowse, 10);
            page.AddClickEvent(BrowseButtonClick);

            page.InsertCaptionLabel("ShowTraceLabel", Texts.OdShowTrace);
            page.SetWidthGroup("CaptionLabels");
            page.InsertCheckBox("ShowTraceCheckBox", "", options.ShowTrace);
            page.Span(2);
            return page;
        }

        private void BrowseButtonClick(PageClass sender, PageEventArgs e)
        {
            PathClass path = StandardWindows.PromptForFolder(page.GetText("WorkingDirectoryTextBox"), Texts.OdWorkingDirectory);
            // An empty path means the folder dialog was cancelled.
            if (!string.IsNullOrEmpty((string)path))
            {
                page.SetText("WorkingDirectoryTextBox", (string)path);
            }
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                if (page.GetSelectedIndex("LanguageComboListBox") != -1)
                {
                    options.SelectedLanguage = page.GetSelectedItem<LanguageClass>("LanguageComboListBox");
                }
                options.WorkingDirectory = (PathClass)page.GetText("WorkingDirectoryTextBox");
                options.ShowTrace = page.GetChecked("ShowTraceCheckBox");
            }
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
    }
}
