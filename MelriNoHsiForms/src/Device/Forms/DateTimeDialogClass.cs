/*
 * Lets the user send a typed date and time to the device, or a reset value, and shows the date and
 * time the device reports back. A footer click builds a TransferDateTimeJobClass and hands it to
 * Schedule from the base dialog. When the base progress handling sees that job finish, it calls
 * OnSuccess or OnError here. The page is built once in the constructor and is read by both the
 * click handler and OnSuccess.
 */
using System;
using MelriNo.Forms;
using MelriNo.Hsi.Jobs;

namespace MelriNo.Hsi.Device.Forms
{
    public class DateTimeDialogClass : DeviceDialogClass
    {
        #region Private Daten

        private PageClass page;     // GUI Seite

        #endregion

        /// <summary>
        /// Konstruktor für den DateTimeDialog
        /// </summary>
        /// <param name="name">Name für den Dialog</param>
        /// <param name="device">Die Referenz zum Gerät</param>
        /// <param name="useTimer">True verwendet einen Timer für periodisches pollen den Daten</param>
        public DateTimeDialogClass(string name, DeviceClass device, bool useTimer)
            : base(name, device, useTimer)
        {
            BaseDialog.Form.Text = Texts.DtCaption;
            BaseDialog.Header.Caption = Texts.DtCaption;
            page = new PageClass("DateTime", Texts.DtCaption, 2);

            page.InsertLabel("", "Datum/Uhrzeit senden");
            page.InsertTextBox("SendDateTimeTextBox", "", 20);

            page.InsertLabel("", "Datum/Uhrzeit empfangen");
            page.InsertTextBox("ReceivedDateTimeTextBox", "", 20);
            // The received box is filled only by OnSuccess with the device's answer, so the user
            // never types into it.
            page.SetEnabled("ReceivedDateTimeTextBox", false); // readonly

            // Dialog standard buttons
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Send);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Reset);
            BaseDialog.Footer.ButtonClick += FooterButtonClick;
            BaseDialog.PageBox.Add(page);

        }

        /// <summary>
        /// Click Event Footerbuttons
        /// </summary>
        /// <param name="sender">Footer-Object</param>
        /// <param name="e">Eventargs mit i.E. dem Buttontype</param>
        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Send)
            {
                // The device holds seconds since 2000 (ToUInt32 throws outside this century)
                bool dateTimeParseResult = ParseExtensions.TryParseDateTime(page.GetText("SendDateTimeTextBox"), out DateTime semd)
                    && semd.Year >= 2000 && semd.Year < 2100;

                // Years 2000 to 2099 are accepted. Text that parses to 2100, or does not parse at
                // all, takes the error branch and no job is queued.
                if (dateTimeParseResult)
                {
                    // Errors left by an earlier failed attempt are cleared before the job is
                    // queued, so the box no longer shows them.
                    page.ClearAllErrors();
                    Schedule(new TransferDateTimeJobClass(device, semd), new ProgressSequenceEnum());
                }
                else
                {
                    page.SetError("SendDateTimeTextBox", "", Texts.DateTimeParseFailed);
                }
            }
            else if (e.Button == FooterButtonEnum.Reset)
            {
                // Reset sends the date that the value 0 maps to through ToDateTime. The text box
                // is neither read nor checked.
                Schedule(new TransferDateTimeJobClass(device, 0u.ToDateTime()), new ProgressSequenceEnum());
            }



        }

        protected override void OnSuccess()
        {
            // The cast yields null when the finished job is of another type, and the received box
            // then stays unchanged.
            TransferDateTimeJobClass job = CurrentJob as TransferDateTimeJobClass;
            if (job != null)
            {
                System.DateTime DeviceDateTime = job.DeviceDateTime;
                page.SetText("ReceivedDateTimeTextBox", DeviceDateTime.Format());
            }
        }

        protected override void OnError()
        {
            System.Windows.Forms.MessageBox.Show(Texts.DateTimeTransmitError, "Error", System.Windows.Forms.MessageBoxButtons.OK);
        }
    }
}
