/*
 * Shows a one-field dialog for editing a device bus address and sends the new address to the
 * device. The constructor builds the page with the current address as text and wires the footer.
 * On Apply the handler first runs ValidateData, which records the validator's message on the text
 * box. It then either schedules a TransmitBusAddressJobClass with the entered character or shows
 * the collected errors.
 */
#region Using directives

using MelriNo.Forms;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Jobs;

#endregion
namespace MelriNo.Hsi.Device.Service.Forms
{
    /// <summary>
    ///     Represents an address dialog.
    /// </summary>
    public class AddressDialogClass : DeviceDialogClass
    {
        #region Constructors

        /// <summary>
        ///     Constructor for initialize this class.
        /// </summary>
        /// <param name="name">The server name of this ui object.</param>
        /// <param name="device">The device class.</param>
        /// <param name="currentAddress">The current bus address.</param>
        public AddressDialogClass(string name, DeviceClass device, char currentAddress) : base(name, device, false)
        {
            BaseDialog.Header.Caption = Texts.Address;
            BaseDialog.Form.Text = Texts.Address;
            page = new PageClass("", "", 2);
            page.InsertCaptionLabel("", Texts.Address);
            page.InsertTextBox("AddressTextBox", currentAddress.ToString(), 10);
            page.Stretch();
            BaseDialog.PageBox.Add(page);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Apply);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            // One handler serves every footer button, so ApplyButtonClick filters for Apply itself
            // and lets Cancel pass through untouched.
            BaseDialog.Footer.ButtonClick += ApplyButtonClick;
        }

        #endregion
        #region Methods

        private void ApplyButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Apply)
            {
                ValidateData();
                if (!BaseDialog.PageBox.HasError())
                {
                    // Only the first character of the text is sent, matching the single char the
                    // constructor received as the current address.
                    var busAdress = BaseDialog.PageBox.CurrentPage.GetText("AddressTextBox")[0];
                    Schedule(new TransmitBusAddressJobClass(device, busAdress));
                }
                else
                {
                    BaseDialog.PageBox.ShowErrorMessages();
                }
            }
        }

        private void ValidateData()
        {
            var result =
                Validator.ValidateBusAddress(BaseDialog.PageBox.CurrentPage.GetText("AddressTextBox"), false);
            // The result's message is set on every run, so the field's error state follows the
            // latest text rather than an earlier attempt.
            BaseDialog.PageBox.CurrentPage.SetError("AddressTextBox", "", result.ErrorMessage);
        }

        #endregion
        #region Data

        private PageClass page;

        #endregion
    }
}
