using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Recording.Presentation;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// Shows the values of the current range of a view as a table (TableClass) drawn by
    /// FormsTableDrawerClass, with scroll bars.
    /// </summary>
    public class TableViewDialogClass : ManagedDialogClass
    {
        private FormsTableDrawerClass tableDrawer;

        public TableViewDialogClass(string name, RecordingViewClass recordingView)
            : base(name)
        {
            BaseDialog.Header.Caption = Texts.TvdCaption + " - " + recordingView.MetaData.Common.Caption;
            BaseDialog.Header.Icon = Icons.Table_32;

            PageClass page = new PageClass("TablePage", "", 2);
            PictureBox pictureBox = page.InsertPictureBox("TablePictureBox", 640, 400);
            page.Anchor();
            page.AnchorVertical();
            VScrollBar vScrollBar = new VScrollBar();
            page.AddControl(vScrollBar, "TableVScrollBar", "");
            page.AnchorVertical();
            HScrollBar hScrollBar = new HScrollBar();
            page.AddControl(hScrollBar, "TableHScrollBar", "");
            hScrollBar.Width = pictureBox.Width;
            page.Anchor();
            BaseDialog.PageBox.Add(page);

            tableDrawer = new FormsTableDrawerClass(pictureBox, vScrollBar, hScrollBar, new TableClass(recordingView, false));

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
    }
}
