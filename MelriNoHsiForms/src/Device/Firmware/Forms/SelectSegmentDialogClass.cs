using System.Collections.Generic;

using MelriNo;
using MelriNo.Forms;

namespace MelriNo.Hsi.Device.Firmware.Forms
{
    /// <summary>
    /// Prompts for the segment of the firmware update file which is selected for transmit or verify.
    /// </summary>
    public class SelectSegmentDialogClass
    {
        private readonly DialogClass baseDialog;
        private readonly FirmwareUpdateManagerClass manager;

        /// <summary>
        /// Initializes a new instance of the SelectSegmentDialogClass class.
        /// </summary>
        /// <param name="manager">Firmware update manager which holds the file and the selected segment</param>
        public SelectSegmentDialogClass(FirmwareUpdateManagerClass manager)
        {
            this.manager = manager;
            baseDialog = new DialogClass();
            baseDialog.Header.Caption = Texts.SsdCaption;
            baseDialog.Form.Text = Texts.SsdCaption;

            List<string> segments = new List<string>();
            for (int index = 0; index < manager.FirmwareUpdateFile.SegmentCount; index++)
            {
                segments.Add(string.Format(Texts.SsdSegmentMask, index));
            }

            PageClass page = new PageClass("SelectSegment", "", 2);
            page.InsertCaptionLabel("", Texts.SsdSegment);
            page.InsertComboBox("SegmentComboBox", segments[manager.SelectedSegment < segments.Count ? manager.SelectedSegment : 0], 20, segments);
            baseDialog.PageBox.Add(page);
            baseDialog.Footer.InsertStandardButton(FooterButtonEnum.Ok);
            baseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            baseDialog.Footer.ButtonClick += FooterButtonClick;
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                manager.SelectedSegment = (ushort)baseDialog.PageBox.CurrentPage.GetSelectedIndex("SegmentComboBox");
            }
        }

        /// <summary>
        /// Shows the dialog modal
        /// </summary>
        /// <returns>Ok when a segment is selected</returns>
        public MessageResultEnum ShowModal()
        {
            return baseDialog.ShowModal();
        }
    }
}
