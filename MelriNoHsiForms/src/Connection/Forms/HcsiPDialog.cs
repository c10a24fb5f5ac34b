/*
 * Shows a single-page dialog where the user enters a test group and a test number and sees the CAN
 * id derived from them in a read-only box, which is recomputed on every change to either box. The
 * two page buttons open SearchDeviceDialog or SetDeviceTestIdDialog over a temporary
 * HcsiPConnectionClass on the given CAN port, and a selected search result is split back into the
 * two boxes. Pressing Ok validates the page in a fixed order and keeps the dialog open while
 * errors remain. The values that passed validation are then available through GetTestGroup and
 * GetTestNumber.
 */
using MelriNo;
using MelriNo.Forms;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Forms;
using System;
using MelriNo.Ports;

namespace MelriNo.Hsi.Connection.Forms
{
    /// <summary>
    /// Implementation of the Dialog for settings of the IDT over CAN for the
    /// firmware update dialog.
    /// </summary>
    public class HcsiPDialog : DeviceDialogClass
    {
        /// <summary>
        /// Holds the constructor default until an Ok validation accepts the group box; only values
        /// that pass the 0 to 255 check are stored here.
        /// </summary>
        private uint testGroup;
        /// <summary>
        /// Holds the constructor default until an Ok validation accepts the number box in the range
        /// 0 to 1048575.
        /// </summary>
        private uint testNumber;
        /// <summary>
        /// Port used to build the HcsiPConnectionClass for the search and set dialogs when the
        /// device has no connection.
        /// </summary>
        private readonly CanPortClass canPort;
        private PageClass page;
        private readonly PortSettingsClass portSettings;

        /// <summary>
        /// Constructor for a hcus-p dialog. 
        /// </summary>
        /// <param name="name">The name of the dialog.</param>
        /// <param name="device">The device associated to the dialog.</param>
        /// <param name="canPort">The default canport.</param>
        /// <param name="testGroup">The default test group.</param>
        /// <param name="testNumber">The default test number.</param>
        public HcsiPDialog(string name, DeviceClass device, CanPortClass canPort, uint testGroup, uint testNumber) : base(name, device, false)
        {
            this.canPort = canPort;
            this.testGroup = testGroup;
            this.testNumber = testNumber;

            CreateHcsiPPage();

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            BaseDialog.Footer.ButtonClick += FooterButtonClick;
       }

        private void CreateHcsiPPage()
        {
            // ValidateHcsiPPage looks the page up by the name HcsiPPage and skips validation if it
            // is absent.
            page = new PageClass("HcsiPPage", Texts.TitleHcsiP, 2);
            page.InsertCaptionLabel("", Texts.CaptionHcsiPCanId);
            page.InsertReadOnlyTextBox("HcsiPCanIdTextBox", "",
                                                     20);
            page.Anchor();

            page.InsertCaptionLabel("", Texts.CaptionHcsiPTestGroup);
            page.InsertTextBox("HcsiPTestGroupTextBox",
                                                     testGroup.Format(), 20);
            // Both editable boxes share HcsiPCanIdChanged, so editing either one rebuilds the
            // derived CAN id.
            page.AddTextChangedEvent(HcsiPCanIdChanged);
            page.Anchor();

            page.InsertCaptionLabel("", Texts.CaptionHcsiPTestNumber);
            page.InsertTextBox("HcsiPTestNumberTextBox",
                                                     testNumber.Format(), 20);
            page.AddTextChangedEvent(HcsiPCanIdChanged);
            page.Anchor();

            page.BeginSubpanel("ButtonPanel", 2, 3);
            page.InsertButton("SearchDeviceButton", Texts.CaptionSearchDevice);
            page.AddClickEvent(SearchDeviceButtonClick);
            page.InsertButton("SetDeviceTestIdButton",
                               Texts.CaptionSetDeviceTestId);
            page.AddClickEvent(SetDeviceTestIdButtonClick);

            page.EndSubPanel();
            // Called once directly so the read-only box shows the id derived from the constructor
            // defaults before any typing; group 3 and number 5 show 0x0300005.
            HcsiPCanIdChanged(page, new PageEventArgs(""));
            BaseDialog.PageBox.Add(page);
        }

        private void FooterButtonClick(FooterClass sender,
                                           FooterEventArgs e)
        {
            // Any other button skips validation, so the stored fields keep their previous values.
            if (e.Button == FooterButtonEnum.Ok)
            {
                ValidateHcsiPPage();

                if (BaseDialog.PageBox.HasError())
                {
                    BaseDialog.PageBox.ShowErrorMessages();
                    // Keeps the dialog open so the flagged boxes can be corrected.
                    e.CloseDialog = false;
                }
            }
        }

        private void ValidateHcsiPPage()
        {
            if (!BaseDialog.PageBox.Exists("HcsiPPage"))
            {
                return;
            }

            // Errors from an earlier Ok press are cleared so HasError reflects only this pass.
            page.ClearAllErrors();

            string input = page.GetText("HcsiPTestGroupTextBox");
            // Checks run group, then number, then CAN id, and each failure returns at once, so
            // later boxes get no error; a valid group is already stored even if the number then
            // fails.
            ResultClass result = Validator.ValidateIntegerInput(input, 0, 255);
            page.SetError("HcsiPTestGroupTextBox", "",
                          result.ErrorMessage);
            if (result)
            {
                testGroup = MelriNo.ParseExtensions.ParseUInt32(input);
            }
            else
            {
                return;
            }

            input = page.GetText("HcsiPTestNumberTextBox");
            // 1048575 is 0xFFFFF, the largest value that fits the 20 bits the number occupies in
            // the CAN id.
            result = Validator.ValidateIntegerInput(input, 0, 1048575);
            page.SetError("HcsiPTestNumberTextBox", "",
                          result.ErrorMessage);
            if (result)
            {
                testNumber = MelriNo.ParseExtensions.ParseUInt32(input);
            }
            else
            {
                return;
            }

            input = page.GetText("HcsiPCanIdTextBox");
            // The derived id is only range-checked, not stored. Group 255 with number 1048575
            // gives 0xFFFFFFF = 268435455, one above the limit, and group 0 with number 0 gives 0,
            // below it; both are flagged although each part passed its own check.
            result = Validator.ValidateHexInput(input, 1, 268435454);
            page.SetError("HcsiPCanIdTextBox", "",
                          result.ErrorMessage);
        }

        /// <summary>
        /// Any parsing exception shows 0x0000000 instead of an error, leaving range checks to
        /// ValidateHcsiPPage.
        /// </summary>
        private void HcsiPCanIdChanged(PageClass sender, PageEventArgs e)
        {
            uint devicetestId;
            try
            {
                uint testGroup = sender.GetText(
                                             "HcsiPTestGroupTextBox").ParseUInt32();

                uint testNUmber = sender.GetText(
                                             "HcsiPTestNumberTextBox").ParseUInt32();
                // The group is masked to 8 bits and shifted into bits 20 to 27, the number masked
                // to bits 0 to 19; group 3 and number 5 give 0x300000 | 5 = 0x300005, printed with
                // seven hex digits as 0x0300005.
                devicetestId = (testGroup & 0xFF) << 20 |
                                     testNUmber & 0xFFFFF;
            }
            catch (Exception)
            {
                devicetestId = 0x00;
            }

            string canId = string.Format("0x{0:X7}", devicetestId);

            page.SetText("HcsiPCanIdTextBox", canId);
        }

        private void SetDeviceTestIdButtonClick(PageClass sender,
                                                PageEventArgs e)
        {
            // A temporary connection is created only when none exists, but it is cleared after the
            // dialog closes either way, so the device leaves this handler without a connection.
            if (device.Connection == null)
            {
                device.Connection = new HcsiPConnectionClass(
                                                                               canPort, 0);
            }
            SetDeviceTestIdDialog dialog = new SetDeviceTestIdDialog(
                                           "SetDeviceTestId", device);
            dialog.ShowModal();
            device.Connection = null;
        }

        private void SearchDeviceButtonClick(PageClass sender,
                                           PageEventArgs e)
        {
            if (device.Connection == null)
            {
                device.Connection = new HcsiPConnectionClass(canPort, 0);
            }

            SearchDeviceDialog dialog = new SearchDeviceDialog(
                "SearchDeviceDialog", device);
            MessageResultEnum result = dialog.ShowModal();

            if (result == MessageResultEnum.Ok)
            {
                // Reverses HcsiPCanIdChanged: 0x0300005 gives number 5 and group 3. The group is
                // not masked, so any bits above 27 would appear as a group above 255 and be caught
                // by validation.
                uint devicetestId = dialog.GetSelectedDtid();
                uint testNumber = devicetestId & 0xFFFFF;
                uint testGroup = devicetestId >> 20;
                page.SetText("HcsiPTestNumberTextBox", testNumber.ToString());
                page.SetText("HcsiPTestGroupTextBox", testGroup.ToString());
            }

            device.Connection = null;
        }

        /// <summary>
        /// Returns the currently entered test number.
        /// </summary>
        /// <returns>The current test number.</returns>
        public uint GetTestNumber()
        {
            // Returns the last value accepted by ValidateHcsiPPage, or the constructor default if
            // none was.
            return testNumber;
        }

        /// <summary>
        /// Returns the currently entered test group.
        /// </summary>
        /// <returns>The current test group.</returns>
        public uint GetTestGroup()
        {
            // Follows the same rule as GetTestNumber, with the 0 to 255 group check.
            return testGroup;
        }

        /// <summary>
        /// Shows the dialog modally and returns the result of the dialog.
        /// </summary>
        /// <returns>The result of the dialog.</returns>
        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
    }
}
