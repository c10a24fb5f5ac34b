using MelriNo.Forms;
using MelriNo.Recording.Data;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// Dialog that edits the comment of a recording; Ok writes the text to the recording's common
    /// metadata, which marks the recording as modified.
    /// </summary>
    public class CommentDialogClass : ManagedDialogClass
    {
        private RecordingClass recording;
        private PageClass page;

        public CommentDialogClass(RecordingClass recording)
            : base("")
        {
            this.recording = recording;

            BaseDialog.Header.Caption = Texts.CdCaption;
            BaseDialog.Header.Icon = Icons.Comment_32;

            page = new PageClass("CommentPage", "", 1);
            page.InsertCaptionLabel("CommentLabel", Texts.CdComment);
            page.InsertMultilineTextBox("CommentTextBox", recording.MetaData.Common.Comment ?? "", 60, 12);
            page.SetMaxInputLength("CommentTextBox", CommonMetaDataClass.MaxCommentLength);
            page.Stretch();
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                recording.MetaData.Common.Comment = page.GetText("CommentTextBox");
            }
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
    }
}
