using System.Collections.Generic;
using MelriNo.Forms;

namespace MelriNo.Hsi.Pcl
{
    /// <summary>
    /// Lists the devices a search found and lets the user choose the one to connect.
    /// </summary>
    public class FoundDeviceDialogClass : ManagedDialogClass
    {
        private readonly PageClass page;

        /// <summary>
        /// Builds the dialog for the found devices.
        /// </summary>
        public FoundDeviceDialogClass(string name, IList<FoundDeviceClass> foundDevices)
            : base(name)
        {
            BaseDialog.Form.Text = Texts.FddCaption;
            BaseDialog.Header.Caption = Texts.FddCaption;

            page = new PageClass("FoundDevicePage", "", 1);
            page.InsertLabel("", Texts.FddInfo);
            page.NextRow();
            page.InsertListBox("FoundDeviceListBox", 50, 10, foundDevices, false);
            page.Anchor();
            page.AnchorVertical();
            page.AddDoubleClickEvent((s, e) => Choose(MessageResultEnum.Ok));
            BaseDialog.PageBox.Add(page);
            if (foundDevices.Count > 0)
            {
                page.SetSelectedIndex("FoundDeviceListBox", 0);
            }

            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Okay);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            BaseDialog.Footer.ButtonClick += (s, e) =>
            {
                if (e.Button == FooterButtonEnum.Okay)
                {
                    Choose(MessageResultEnum.Ok);
                }
                else if (e.Button == FooterButtonEnum.Cancel)
                {
                    Choose(MessageResultEnum.Cancel);
                }
            };
        }

        /// <summary>
        /// The device chosen with Ok; null when none was chosen.
        /// </summary>
        public FoundDeviceClass SelectedFoundDevice { get; private set; }

        /// <summary>
        /// Shows the dialog until the user chooses or cancels.
        /// </summary>
        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }

        private void Choose(MessageResultEnum result)
        {
            SelectedFoundDevice = result == MessageResultEnum.Ok ? page.GetSelectedItem<FoundDeviceClass>("FoundDeviceListBox") : null;
            BaseDialog.CloseModal(result);
        }
    }
}
