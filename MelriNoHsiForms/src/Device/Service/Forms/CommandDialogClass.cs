/*
 * Sends a free-text command to the device and shows its answer. The dialog keeps one
 * CommandDataClass object. The Send button writes the typed text into its Command and schedules a
 * TransmitCommandJobClass with it. When the job succeeds, OnSuccess reads ResultText from that
 * same object into the answer label.
 */
#region Using directives

using MelriNo.Forms;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Jobs;

#endregion
namespace MelriNo.Hsi.Device.Service.Forms
{
    /// <summary>
    ///     Provides access to the command dialog.
    /// </summary>
    public class CommandDialogClass : DeviceDialogClass
    {
        #region Constructors

        /// <summary>
        ///     Constructor for initialize this class.
        /// </summary>
        /// <param name="name">The server name of this ui object.</param>
        /// <param name="device">The device class.</param>
        /// <param name="commandData">The command data object.</param>
        public CommandDialogClass(string name, DeviceClass device, CommandDataClass commandData)
            : base(name, device, false)
        {
            this.commandData = commandData;
            BaseDialog.Header.Caption = Texts.HsiCommand;
            BaseDialog.Form.Text = Texts.HsiCommand;
            page = new PageClass("CommandPage", "", 2);
            page.InsertTextBox("CommandInputTextBox", "", 40);
            page.InsertButton("TransmitButton", Texts.Send);
            page.AddClickEvent(TransmitButtonClickEvent);
            // Starts as a single space rather than empty text, and RefreshAnswerLabel later writes
            // the answer here.
            page.InsertCaptionLabel("AnswerLabel", " ");
            page.Stretch();
            BaseDialog.PageBox.Add(page);
            // Only Cancel sits in the footer, because sending is done by the page button, which
            // can be pressed any number of times.
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
        }

        #endregion
        #region Methods

        private void TransmitButtonClickEvent(PageClass sender, PageEventArgs e)
        {
            // The command object is reused across sends, so each press overwrites the previous
            // command before the job is scheduled.
            commandData.Command = page.GetText("CommandInputTextBox");
            Schedule(new TransmitCommandJobClass(Device, commandData));
        }

        /// <inheritdoc />
        protected override void OnSuccess()
        {
            RefreshAnswerLabel();
        }

        private void RefreshAnswerLabel()
        {
            page.SetText("AnswerLabel", commandData.ResultText);
        }

        #endregion
        #region Data

        private PageClass page;
        private CommandDataClass commandData;

        #endregion
    }
}
