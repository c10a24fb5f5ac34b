/*
 * Shows whether a device's test state is set and lets the user set or reset it. The state is read
 * when the dialog starts and again each time OnLauncherReady fires, through the refreshData flag
 * that OnRefresh consumes. Set and Reset schedule TransmitTestStateJobClass. OnSuccess writes the
 * state from whichever job finished into the read-only text box, and ShowModal returns the
 * dialog's result.
 */
#region Using directives

using System.Drawing;
using MelriNo.Forms;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Jobs;

#endregion
namespace MelriNo.Hsi.Device.Service.Forms
{
    /// <summary>
    ///     Provides access to the test state dialog.
    /// </summary>
    public class TestStateDialogClass : DeviceDialogClass
    {
        #region Constructors

        /// <summary>
        ///     Constructor for initialize this class.
        /// </summary>
        /// <param name="name">The server name of this ui object.</param>
        /// <param name="device">The device class.</param>
        /// <param name="initState">The initial test state.</param>
        public TestStateDialogClass(string name, DeviceClass device, bool initState) : base(name, device, true)
        {
            BaseDialog.Header.Caption = Texts.TestStateCaption;
            BaseDialog.Header.Icon = Icons.fertigung_32;
            BaseDialog.TimerInterval = 500;
            BaseDialog.Form.Text = Texts.TestStateCaption;
            page = new PageClass("TestStatePage", "", 2);
            page.InsertCaptionLabel("", Texts.TestStateCaption);
            page.InsertReadOnlyTextBox("TestStateTextBox", "", 20);
            page.Stretch();
            // Must follow InsertReadOnlyTextBox because it writes into that box; it shows the
            // caller's initial state until the first read returns.
            UpdateTestStateTextBox(initState);
            BaseDialog.PageBox.Add(page);
            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.Set, FooterButtonEnum.Button1);
            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.Reset, FooterButtonEnum.Button2);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            BaseDialog.Footer.ButtonClick += FooterButtonClickEvent;
        }

        #endregion
        #region Methods

        private void FooterButtonClickEvent(FooterClass sender, FooterEventArgs e)
        {
            // Set and Reset keep the dialog open, and only other buttons, such as Cancel, close
            // it.
            e.CloseDialog = false;
            if (e.Button == FooterButtonEnum.Button1)
            {
                Schedule(new TransmitTestStateJobClass(device, true), ProgressSequenceEnum.NoLog);
            }
            else if (e.Button == FooterButtonEnum.Button2)
            {
                Schedule(new TransmitTestStateJobClass(device, false), ProgressSequenceEnum.NoLog);
            }
            else
            {
                e.CloseDialog = true;
            }
        }

        /// <inheritdoc />
        protected override void OnSuccess()
        {
            if (CurrentJob is TransmitTestStateJobClass)
            {
                // After a write, the box shows the state that was sent, without reading it back
                // from the device.
                UpdateTestStateTextBox((CurrentJob as TransmitTestStateJobClass).State);
            }
            else if (CurrentJob is ReceiveTestStateJobClass)
            {
                UpdateTestStateTextBox((CurrentJob as ReceiveTestStateJobClass).TestState);
            }
        }

        /// <summary>
        ///     Updates the UI content on base of a indicated state.
        /// </summary>
        /// <param name="testState">The test state.</param>
        public void UpdateTestStateTextBox(bool testState)
        {
            if (testState)
            {
                page.SetText("TestStateTextBox", Texts.IsSet);
            }
            else
            {
                page.SetText("TestStateTextBox", Texts.IsNotSet);
            }
        }

        /// <inheritdoc />
        protected override void OnRefresh()
        {
            if (refreshData)
            {
                // Cleared right after scheduling, so one read is queued per arming rather than one
                // per refresh.
                Schedule(new ReceiveTestStateJobClass(device));
                refreshData = false;
            }
        }

        /// <inheritdoc />
        protected override void OnLauncherReady()
        {
            // Arms one new read for the next OnRefresh.
            refreshData = true;
        }

        /// <inheritdoc />
        protected override void OnError()
        {
            // After a failed job, no read is pending until OnLauncherReady arms one again.
            refreshData = false;
        }

        /// <summary>
        ///     Shows this dialog as modal dialog.
        /// </summary>
        /// <returns></returns>
        public MessageResultEnum ShowModal()
        {
            var result = BaseDialog.ShowModal();
            return result;
        }

        #endregion
        #region Data

        private PageClass page;
        /// <summary>
        /// Starts true so the first OnRefresh reads the current state.
        /// </summary>
        private bool refreshData = true;

        #endregion
    }
}
