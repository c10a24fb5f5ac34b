/*
 * Edits the bus address of a device in a modal dialog. The text box is filled from the current
 * address. On Ok the text is checked by Validator.ValidateBusAddress. It is written back to the
 * device only when the page then has no error.
 */
using System;
using MelriNo.Forms;
using MelriNo.Hsi.Jobs;

namespace MelriNo.Hsi.Device.Forms
{
    public class SetDeviceAddressDialogClass : DeviceDialogClass
    {
        #region Private Daten

        private PageClass page;     // GUI Seite

        #endregion

        /// <summary>
        /// Konstruktor für den SetDeviceAddressDialog
        /// </summary>
        /// <param name="name">Name für den Dialog</param>
        /// <param name="device">Die Referenz zum Gerät</param>
        public SetDeviceAddressDialogClass(string name, DeviceClass device)
            : base(name, device, false)
        {
            BaseDialog.Form.Text = Texts.SdaCaption;
            BaseDialog.Header.Caption = Texts.SdaCaption;
            page = new PageClass("", "", 2);

            page.InsertCaptionLabel("", Texts.SdaAddress);
            page.InsertTextBox("BusAddressTextBox", device.Address.ToString(), 10);
            page.Stretch();
            page.AnchorVertical();

            BaseDialog.PageBox.Add(page);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Ok);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            BaseDialog.Footer.ButtonClick += Footer_ButtonClick;
        }

        /// <summary>
        /// Click Event Footerbuttons
        /// </summary>
        /// <param name="sender">Footer-Object</param>
        /// <param name="e">Eventargs mit i.E. dem Buttontype</param>
        private void Footer_ButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                ValidateData();
                if (!BaseDialog.PageBox.HasError())
                {
                    UpdateData();
                }
                else
                {
                    // Keeping the dialog open lets the user correct the address after the error
                    // messages are shown.
                    e.CloseDialog = false;
                    BaseDialog.PageBox.ShowErrorMessages();
                }
            }
        }

        private void ValidateData()
        {
            
            // Busadresse prüfen
            ResultClass result;
            result = Validator.ValidateBusAddress(BaseDialog.PageBox.CurrentPage.GetText("BusAddressTextBox"));
            // The result's message is stored on the text box. HasError in the click handler then
            // decides from it whether the address is written.
            BaseDialog.PageBox.CurrentPage.SetError("BusAddressTextBox", "", result.ErrorMessage);
        }

        private void UpdateData()
        {
            string newDeviceAddress;

            newDeviceAddress = BaseDialog.PageBox.CurrentPage.GetText("BusAddressTextBox");
            // Only the first character of the text is assigned to Address; for the text "12" only
            // '1' is used.
            device.Address = newDeviceAddress[0];

        }


        /// <summary>
        /// Zeigt den Dialog als Modalen Dialog an.
        /// </summary>
        /// <returns>Die MessageResult des Modal-Dialogs</returns>
        public MessageResultEnum ShowModal()
        {
            // Returns the result of the modal dialog. By then the device address has already been
            // updated if Ok passed validation.
            return BaseDialog.ShowModal();
        }
    }
}
