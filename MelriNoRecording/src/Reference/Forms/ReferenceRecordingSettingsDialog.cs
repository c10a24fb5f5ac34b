using System.Collections.Generic;
using System.Linq;
using MelriNo.Document;
using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Recording.Presentation;

namespace MelriNo.Recording.Reference.Forms
{
    /// <summary>
    /// Chooses the reference recording (an open one or a file) and whether it is laid over every
    /// recording opened from now on. Ok keeps the choice in the settings and lays the reference
    /// over the current recording, then redraws the graph.
    /// </summary>
    public class ReferenceRecordingSettingsDialog : ManagedDialogClass
    {
        private ReferenceRecordingManagerClass manager;
        private DocumentManagerClass documentManager;
        private GraphicClass graphic;
        private PageClass page;
        private List<PathClass> openRecordings;

        public ReferenceRecordingSettingsDialog(string name, ReferenceRecordingManagerClass manager, DocumentManagerClass documentManager, GraphicClass graphic)
            : base(name)
        {
            this.manager = manager;
            this.documentManager = documentManager;
            this.graphic = graphic;

            BaseDialog.Header.Caption = Texts.RrdCaption;

            page = CreatePage();
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
        }

        private PageClass CreatePage()
        {
            PageClass page = new PageClass("ReferencePage", "", 3);

            // The open recordings other than the current one; the first is offered when no
            // reference was chosen before.
            openRecordings = documentManager.OpenDocuments.OfType<RecordingClass>()
                .Where(r => r != documentManager.SelectedDocument).Select(r => r.FilePath).ToList();
            PathClass reference = manager.Settings.ReferenceRecordingPath;
            if (PathClass.IsNullOrEmpty(reference) && openRecordings.Count > 0)
            {
                reference = openRecordings[0];
            }

            page.InsertCaptionLabel("OpenLabel", Texts.RrdOpenRecordings);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("OpenComboBox", -1, 40, openRecordings.Select(p => p.FileName).ToList());
            page.AddIndexChangedEvent(PageIndexChanged);
            page.NextRow();

            page.InsertCaptionLabel("FileLabel", Texts.RrdFile);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("FileTextBox", PathClass.IsNullOrEmpty(reference) ? "" : (string)reference, 40);
            page.InsertButton("FileButton", "...", 4);
            page.AddClickEvent(PageClick);

            page.InsertLabel("AutomaticSpaceLabel", "");
            page.InsertCheckBox("AutomaticCheckBox", Texts.RrdAutomatic, manager.Settings.ApplyReferenceRecordingAutomatic);

            page.Stretch();
            return page;
        }

        private void PageIndexChanged(PageClass sender, PageEventArgs e)
        {
            int index = page.GetSelectedIndex("OpenComboBox");
            if (e.Name == "OpenComboBox" && index >= 0)
            {
                page.SetText("FileTextBox", (string)openRecordings[index]);
            }
        }

        private void PageClick(PageClass sender, PageEventArgs e)
        {
            if (e.Name == "FileButton")
            {
                PathClass filePath = StandardWindows.PromptForSingleOpen("herf4", Texts.RrdFilter);
                if (!PathClass.IsNullOrEmpty(filePath))
                {
                    page.SetText("FileTextBox", (string)filePath);
                }
            }
        }

        /// <summary>
        /// Keeps the page's choice in the settings and lays the reference over the current
        /// recording.
        /// </summary>
        public ResultClass Apply()
        {
            manager.Settings.ReferenceRecordingPath = (PathClass)page.GetText("FileTextBox");
            manager.Settings.ApplyReferenceRecordingAutomatic = page.GetChecked("AutomaticCheckBox");
            ResultClass result = true;
            RecordingClass recording = documentManager.SelectedDocument as RecordingClass;
            if (recording != null)
            {
                result = manager.ApplyReference(recording);
                if (graphic != null)
                {
                    graphic.Refresh();
                }
            }
            return result;
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                page.ClearAllErrors();
                if (!FileUtilities.Exists((PathClass)page.GetText("FileTextBox")))
                {
                    page.SetError("FileTextBox", "", Texts.RrdFileError);
                    BaseDialog.PageBox.ShowErrorMessages();
                    e.CloseDialog = false;
                    return;
                }
                ResultClass result = Apply();
                if (!result)
                {
                    StandardWindows.ShowResultMessage(result);
                }
                BaseDialog.CloseModal(MessageResultEnum.Ok);
            }
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
    }
}
