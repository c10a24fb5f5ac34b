using MelriNo.Forms;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// Shows the metadata of a recording: its information text (or, when the recording holds
    /// none, the one built from its channels and times) and its comment, read-only.
    /// </summary>
    public class RecordingInformationDialog : ManagedDialogClass
    {
        public RecordingInformationDialog(RecordingClass recording)
            : base("")
        {
            BaseDialog.Header.Caption = Texts.RidCaption + " - " + recording.MetaData.Common.Caption;
            BaseDialog.Header.Icon = Icons.Info_32;

            string info = recording.MetaData.Common.Info;
            if (string.IsNullOrEmpty(info))
            {
                info = recording.MetaData.Common.CreateInfos();
            }

            PageClass page = new PageClass("InformationPage", "", 1);
            page.InsertReadOnlyMultilineTextBox("InformationTextBox", info, 70, 18);
            page.InsertCaptionLabel("CommentLabel", Texts.RidComment);
            page.InsertReadOnlyMultilineTextBox("CommentTextBox", recording.MetaData.Common.Comment ?? "", 70, 4);
            page.Stretch();
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
    }
}
