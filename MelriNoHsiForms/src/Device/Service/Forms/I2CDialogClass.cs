/*
 * Sends bytes to a device over an I2C tunnel and shows the bytes it returns. A hex/decimal format
 * choice governs how the address, send data and received data are read and written. Changing the
 * choice rewrites the existing address and data text in the new format. Start clears the previous
 * result, validates every field through ValidateData, parses the fields and schedules a
 * TransferI2cTunnelJobClass. OnSuccess and OnError then set the state LED and the received-data
 * box from that job.
 */
#region Using directives

using System.Collections.Generic;
using MelriNo.Forms;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Jobs;

#endregion
namespace MelriNo.Hsi.Device.Service.Forms
{
    /// <summary>
    ///     Provides access to the i2c tunnel dialog.
    /// </summary>
    public class I2CDialogClass : DeviceDialogClass
    {
        #region Constructors

        /// <summary>
        ///     Constructor for initialize this class.
        /// </summary>
        /// <param name="name">The server name of this ui object.</param>
        /// <param name="device">The device class.</param>
        public I2CDialogClass(string name, DeviceClass device) : base(name, device, false)
        {
            BaseDialog.Header.Caption = Texts.I2cTunnel;
            BaseDialog.Form.Text = Texts.I2cTunnel;
            page = new PageClass("I2cPage", "", 2);
            page.InsertCaptionLabel("DataFormatLabel", Texts.DataFormat);
            // Index 0 is hexadecimal and index 1 decimal, and every handler derives the format
            // from this index, so the list order must stay as it is.
            page.InsertComboListBox("DataFormatComboListBox", 0, 20,
                new List<string> { Texts.Hexadecimal, Texts.Decimal });
            page.SetTooltip("DataFormatLabel", Texts.DataFormatReferToAddressAndData);
            page.SetTooltip("DataFormatComboListBox", Texts.DataFormatReferToAddressAndData);
            page.AddIndexChangedEvent(DataFormatComboListBoxIndexChanged);
            page.InsertCaptionLabel("", Texts.Address);
            page.InsertTextBox("AddressTextBox", "", 20);
            page.InsertCaptionLabel("", Texts.Data);
            page.InsertTextBox("SendDataTextBox", "", 20);
            page.InsertCaptionLabel("", Texts.WaitingTimeInMs);
            // This is an editable combo box, so any typed delay is accepted here; ValidateData
            // later limits it to 0 to 30000, and it is read back as text.
            page.InsertComboBox("DelayComboListBox", "100", 20, new List<string> { "100", "1000", "2000" });
            page.InsertCaptionLabel("", Texts.ReceiveCount);
            page.InsertTextBox("ReceiveCountTextBox", "", 20);
            page.InsertDivider("", 20);
            page.Stretch();
            page.InsertCaptionLabel("", Texts.State);
            // The LED starts off and is only lit after a transfer ends, either green or red.
            page.InsertLed("StateLed", false, LedColorEnum.Green);
            page.InsertCaptionLabel("", Texts.ReceivedData);
            page.InsertTextBox("ReceivedDataTextBox", "", 20);
            BaseDialog.PageBox.Add(page);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Start);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            // One handler for all footer buttons, which acts only on Start.
            BaseDialog.Footer.ButtonClick += TransmitButtonClickEvent;
        }

        #endregion
        #region Methods

        private void DataFormatComboListBoxIndexChanged(PageClass sender, PageEventArgs e)
        {
            // Comparing with the last handled index makes the conversion run once per switch,
            // since converting again would read text that is already in the new format with the
            // wrong base.
            if (lastSlectedDataFormatComboListBoxIndex != page.GetSelectedIndex("DataFormatComboListBox"))
            {
                // The index is already the new one, so a nonzero index (Decimal) means the text on
                // screen is still hex. wasHex names the old format and is used both to parse the
                // old text and to pick the new output form.
                var wasHex = page.GetSelectedIndex("DataFormatComboListBox") != 0;
                List<byte> sendDataList = new List<byte>();
                // Both flags start as success, so an empty address is left as is and empty data
                // stays empty.
                var addressFormat = (ResultClass)true;
                var sendDataListFormat = (ResultClass)true;
                // Splitting on single spaces yields empty tokens for repeated spaces; for example
                // "10  20" gives "10", "", "20". Those empty tokens are skipped here and below.
                var sendData = page.GetText("SendDataTextBox").Trim().Split(' ');
                if (wasHex)
                {
                    if (!string.IsNullOrEmpty(page.GetText("AddressTextBox").Trim()))
                    {
                        // The old text is checked in the old format; if it fails, addressFormat is
                        // false and the address text is left unconverted.
                        addressFormat = Validator.ValidateHexInput(page.GetText("AddressTextBox"), 8);
                    }

                    foreach (var value in sendData)
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            sendDataListFormat = Validator.ValidateHexInput(value, 8);
                            if (!sendDataListFormat)
                            {
                                // Stops at the first bad token so the flag stays false, and one
                                // bad byte leaves the whole data text unconverted.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(page.GetText("AddressTextBox").Trim()))
                    {
                        // In decimal the address must be an integer from 0 to 255, the range of
                        // one byte.
                        addressFormat = Validator.ValidateIntegerInput(page.GetText("AddressTextBox"), 0, 255);
                    }

                    foreach (var value in sendData)
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            sendDataListFormat = Validator.ValidateIntegerInput(value, 0, 255);
                            if (!sendDataListFormat)
                            {
                                break;
                            }
                        }
                    }
                }

                if (addressFormat)
                {
                    if (!string.IsNullOrEmpty(page.GetText("AddressTextBox").Trim()))
                    {
                        // The text is parsed in the old base and written back in the other form:
                        // coming from hex it uses the default Format(), and coming from decimal it
                        // uses Format(2, true), the same call OnSuccess makes with its hex flag
                        // set.
                        var temp = page.GetText("AddressTextBox").ParseByte(wasHex);
                        if (wasHex)
                        {
                            page.SetText("AddressTextBox", temp.Format());
                        }
                        else
                        {
                            page.SetText("AddressTextBox", temp.Format(2, true));
                        }
                    }
                }

                if (sendDataListFormat)
                {
                    foreach (var value in sendData)
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            // Every non-empty token passed the check above, so each one parses to
                            // one byte in the old base.
                            sendDataList.Add(value.ParseByte(wasHex));
                        }
                    }

                    // The bytes are rebuilt as one space-separated string in the new form; the
                    // Trim below removes the trailing space.
                    var changedSendDate = "";
                    foreach (var sendDateValue in sendDataList)
                    {
                        if (wasHex)
                        {
                            changedSendDate += sendDateValue.Format() + " ";
                        }
                        else
                        {
                            changedSendDate += sendDateValue.Format(2, true) + " ";
                        }
                    }

                    page.SetText("SendDataTextBox", changedSendDate.Trim());
                }

                // The index is recorded even when some text failed its check, so a later event
                // with this same index is ignored.
                lastSlectedDataFormatComboListBoxIndex = page.GetSelectedIndex("DataFormatComboListBox");
            }
        }

        private void TransmitButtonClickEvent(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Start)
            {
                // The LED, received data and LED error are reset first, so an earlier result never
                // shows beside a new attempt, including one that fails validation.
                page.SetLedState("StateLed", false);
                page.SetText("ReceivedDataTextBox", "");
                page.SetError("StateLed", "", "");
                ValidateData();
                // The job is scheduled only when every field passed; otherwise the messages
                // written by ValidateData stay on their fields.
                if (!page.HasError())
                {
                    // The parsing below relies on ValidateData having accepted this same text in
                    // this same format, so ParseByte only sees values that fit a byte.
                    var isHex = page.GetSelectedIndex("DataFormatComboListBox") == 0;
                    var address = page.GetText("AddressTextBox").ParseByte(isHex);
                    var sendDataList = new List<byte>();
                    var sendData = page.GetText("SendDataTextBox").Trim().Split(' ');
                    foreach (
                        // ReSharper disable once LoopCanBePartlyConvertedToQuery
                        var value in sendData)
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            sendDataList.Add(value.ParseByte(isHex));
                        }
                    }

                    // The receive count is parsed with ParseByte's default form; ValidateData
                    // checked it as an integer from 0 to 255.
                    var receiveCount = page.GetText("ReceiveCountTextBox").ParseByte();
                    // The delay in ms, 0 to 30000 after validation, is read from the combo box
                    // text as an int.
                    var waitingTime = page.GetText("DelayComboListBox").ParseInt32();
                    Schedule(new TransferI2cTunnelJobClass(Device, address, sendDataList, receiveCount, waitingTime));
                }
            }
        }

        private void ValidateData()
        {
            var isHex = page.GetSelectedIndex("DataFormatComboListBox") == 0;
            ResultClass validate;
            if (isHex)
            {
                // Unlike in the format-change handler, the address is checked even when empty, so
                // Start needs an address.
                validate = Validator.ValidateHexInput(page.GetText("AddressTextBox"), 8);
                page.SetError("AddressTextBox", "", validate.ErrorMessage);
                string[] sendData = page.GetText("SendDataTextBox").Trim().Split(' ');
                // Cleared first, because empty data never enters the check below and would
                // otherwise keep an error from an earlier attempt; empty send data is allowed.
                page.SetError("SendDataTextBox", "", "");
                foreach (
                    // ReSharper disable once LoopCanBePartlyConvertedToQuery
                    var value in sendData)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        validate = Validator.ValidateHexInput(value, 8);
                        // Each token's message replaces the previous one, and the loop stops at
                        // the first failure, so the field keeps the first bad token's message.
                        page.SetError("SendDataTextBox", "", validate.ErrorMessage);
                        if (!validate)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                validate = Validator.ValidateIntegerInput(page.GetText("AddressTextBox"), 0, 255);
                page.SetError("AddressTextBox", "", validate.ErrorMessage);
                string[] sendData = page.GetText("SendDataTextBox").Trim().Split(' ');
                page.SetError("SendDataTextBox", "", "");

                foreach (
                    // ReSharper disable once LoopCanBePartlyConvertedToQuery
                    var value in sendData)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        validate = Validator.ValidateIntegerInput(value, 0, 255);
                        page.SetError("SendDataTextBox", "", validate.ErrorMessage);
                        if (!validate)
                        {
                            break;
                        }
                    }
                }
            }

            // In both formats these two are checked as integers: the receive count from 0 to 255
            // and the delay from 0 to 30000.
            validate = Validator.ValidateIntegerInput(page.GetText("ReceiveCountTextBox"), 0, 255);
            page.SetError("ReceiveCountTextBox", "", validate.ErrorMessage);
            validate = Validator.ValidateIntegerInput(page.GetText("DelayComboListBox"), 0, 30000);
            page.SetError("DelayComboListBox", "", validate.ErrorMessage);
        }

        /// <inheritdoc />
        protected override void OnSuccess()
        {
            // Only the tunnel job's result is handled here; other jobs leave the LED unchanged.
            if (CurrentJob is TransferI2cTunnelJobClass)
            {
                // The job can finish and still report an I2C failure through I2cResult. That
                // result is tested as a boolean and carries the message placed on the LED.
                if ((CurrentJob as TransferI2cTunnelJobClass).I2cResult)
                {
                    var temp = ((CurrentJob as TransferI2cTunnelJobClass).ReceivedData);
                    var receiveData = "";
                    var isHex = page.GetSelectedIndex("DataFormatComboListBox") == 0;
                    foreach (var value in temp)
                    {
                        // Each received byte is written in two-digit form, hex or decimal per the
                        // current selection, and the bytes are joined with spaces; TrimEnd drops
                        // the final space.
                        receiveData = receiveData + value.Format(2, isHex) + " ";
                    }

                    page.SetText("ReceivedDataTextBox", receiveData.TrimEnd());
                    page.SetLedColor("StateLed", LedColorEnum.Green);
                }
                else
                {
                    page.SetError("StateLed", "", (CurrentJob as TransferI2cTunnelJobClass).I2cResult.ErrorMessage);
                    page.SetLedColor("StateLed", LedColorEnum.Red);
                }

                // The LED is switched on only after its color is chosen, in both branches.
                page.SetLedState("StateLed", true);
            }
        }

        /// <inheritdoc />
        protected override void OnError()
        {
            if (CurrentJob is TransferI2cTunnelJobClass)
            {
                // A failed job turns the LED red but, unlike an I2C failure, sets no message on
                // it.
                page.SetLedColor("StateLed", LedColorEnum.Red);
                page.SetLedState("StateLed", true);
            }
        }

        #endregion
        #region Data

        private PageClass page;
        /// <summary>
        /// Starts at 0, matching the combo box's initial hex selection, so the first switch to
        /// decimal converts the text.
        /// </summary>
        private int lastSlectedDataFormatComboListBoxIndex = 0;

        #endregion
    }
}
