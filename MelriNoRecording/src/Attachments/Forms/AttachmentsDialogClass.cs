using System.Collections.Generic;
using MelriNo.Forms;
using MelriNo.Io;

namespace MelriNo.Recording.Attachments.Forms
{
    /// <summary>
    /// Lists the attachments of a recording; files are added, removed and saved out with the
    /// buttons beside the list. The attachments are stored when the recording is saved.
    /// </summary>
    public class AttachmentsDialogClass : ManagedDialogClass
    {
        private RecordingClass recording;
        private PageClass page;

        public AttachmentsDialogClass(string name, RecordingClass recording)
            : base(name)
        {
            this.recording = recording;

            BaseDialog.Header.Caption = string.Format(Texts.AdCaption, recording.FilePath.FileNameWithoutExtension);

            page = CreatePage();
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
        }

        private PageClass CreatePage()
        {
            PageClass page = new PageClass("AttachmentsPage", "", 2);

            page.InsertListBox<string>("AttachmentsListBox", 40, 10, recording.Attachments.Names, false);
            page.BeginSubpanel("ButtonPanel", 1, 1);
            page.InsertButton("AddButton", Texts.AdAdd, 14);
            page.AddClickEvent(PageClick);
            page.NextRow();
            page.InsertButton("RemoveButton", Texts.AdRemove, 14);
            page.AddClickEvent(PageClick);
            page.NextRow();
            page.InsertButton("SaveButton", Texts.AdSave, 14);
            page.AddClickEvent(PageClick);
            page.EndSubPanel();

            page.Stretch();
            return page;
        }

        /// <summary>
        /// Attaches the file to the recording.
        /// </summary>
        public ResultClass AddAttachment(PathClass filePath)
        {
            ResultClass result = recording.Attachments.Add(filePath);
            page.SetListItems<string>("AttachmentsListBox", recording.Attachments.Names);
            return result;
        }

        private void PageClick(PageClass sender, PageEventArgs e)
        {
            int index = page.GetSelectedIndex("AttachmentsListBox");
            ResultClass result = true;
            if (e.Name == "AddButton")
            {
                PathClass filePath = StandardWindows.PromptForSingleOpen("", Texts.AdFilter);
                if (!PathClass.IsNullOrEmpty(filePath))
                {
                    result = AddAttachment(filePath);
                }
            }
            else if (e.Name == "RemoveButton" && index >= 0)
            {
                recording.Attachments.Remove(index);
                page.SetListItems<string>("AttachmentsListBox", recording.Attachments.Names);
            }
            else if (e.Name == "SaveButton" && index >= 0)
            {
                PathClass filePath = StandardWindows.PromptForSave(new PathClass(recording.Attachments.Names[index]), "", Texts.AdFilter);
                if (!PathClass.IsNullOrEmpty(filePath))
                {
                    result = recording.Attachments.SaveToFile(index, filePath);
                }
            }
            if (!result)
            {
                StandardWindows.ShowResultMessage(result);
            }
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                BaseDialog.CloseModal(MessageResultEnum.Ok);
            }
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
    }
}
