/*
 * Switches a device into or out of pass-through mode on a chosen port. Port selection, a
 * permanent-mode check box and an Activate button are added only when portCount is positive, while
 * Deactivate is always present. The footer handler schedules the enter or exit job. Once either
 * job succeeds, OnSuccess shows a confirmation and closes the modal dialog opened by ShowModal.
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
    ///     Provides access to the pass through mode dialog.
    /// </summary>
    public class PassThroughModeDialogClass : DeviceDialogClass
    {
        #region Constructors

        /// <summary>
        ///     Constructor for initialize this class.
        /// </summary>
        /// <param name="name">The server name of this ui object.</param>
        /// <param name="device">The device class.</param>
        /// <param name="portCount">The available pass through ports.</param>
        public PassThroughModeDialogClass(string name, DeviceClass device, int portCount) : base(name, device, false)
        {
            BaseDialog.Header.Caption = Texts.PassThroughMode;
            BaseDialog.Form.Text = Texts.PassThroughMode;
            page = new PageClass("PassThroughModePage", "", 1);

            // With a port count of zero or less, the page holds only the description and only
            // Deactivate can be pressed.
            if (portCount > 0)
            {
                page.InsertComboListBox("PortSelectionComboListBox", 0, 10, GetPortList(portCount));
                page.Anchor();
                page.InsertCheckBox("PermanentModeCheckBox", Texts.PermanentPassThroughMode, false);
            }

            page.InsertLabel("DescriptionTextBox", Texts.PassThroughModeDescription);
            page.Anchor();
            BaseDialog.PageBox.Add(page);
            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.DeactivatePassThroughMode,
                FooterButtonEnum.Button2);
            if (portCount > 0)
            {
                BaseDialog.Footer.InsertApplicationSpecificButton(Texts.ActivatePassThroughMode, FooterButtonEnum.Button3);
            }

            BaseDialog.Footer.ButtonClick += FooterButtonClickEvent;
        }

        #endregion
        #region Methods

        private List<string> GetPortList(int portCount)
        {
            var list = new List<string>();

            // Ports are lettered from 'A': a count of 3 gives Texts.PtmPort followed by " A", " B"
            // and " C".
            for (var i = 0; i < portCount; i++)
            {
                var port = Texts.PtmPort + " ";
                port += ((char)('A' + i)).ToString();
                list.Add(port);
            }

            return list;
        }

        private void FooterButtonClickEvent(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Button2)
            {
                Schedule(new ExitPassThroughModeJobClass(device), ProgressSequenceEnum.NoLog);
            }
            else if (e.Button == FooterButtonEnum.Button3)
            {
                // The port number is one-based, so selecting the first entry, "A", sends 1. This
                // branch can only be reached when Button3 exists, which requires ports and
                // therefore the combo box.
                var portNumber = (byte)(page.GetSelectedIndex("PortSelectionComboListBox") + 1);
                Schedule(new EnterPassThroughModeJobClass(device, portNumber, page.GetChecked("PermanentModeCheckBox")), ProgressSequenceEnum.NoLog);
            }
        }

        /// <inheritdoc />
        protected override void OnSuccess()
        {
            if (CurrentJob is EnterPassThroughModeJobClass)
            {
                StandardWindows.ShowMessage(MessageIconEnum.Information, Texts.PassThroughMode,
                    Texts.EnterPassThroughMode, MessageButtonsEnum.Ok);
            }
            else if (CurrentJob is ExitPassThroughModeJobClass)
            {
                StandardWindows.ShowMessage(MessageIconEnum.Information, Texts.PassThroughMode,
                    Texts.ExitPassThroughMode, MessageButtonsEnum.Ok);
            }

            // Any successful job closes the dialog with Ok once the message call returns.
            BaseDialog.CloseModal(MessageResultEnum.Ok);
        }

        /// <summary>
        ///     Shows this dialog as modal dialog.
        /// </summary>
        public void ShowModal()
        {
            BaseDialog.ShowModal();
        }

        #endregion
        #region Data

        private PageClass page;

        #endregion
    }
}
