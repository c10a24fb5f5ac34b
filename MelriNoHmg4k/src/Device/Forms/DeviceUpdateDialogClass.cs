using MelriNo.Forms;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Hsi.Jobs;
using MelriNo.Io;
using MelriNo.Ports;

using FirmwareUpdateClass = MelriNo.Firmware.FirmwareUpdateClass;

namespace MelriNo.Hmg4k.Device.Forms
{
    /// <summary>
    /// Updates the firmware of the connected HMG 4000: a firmware file (.hefwf) is loaded and sent
    /// to the device by the HSI firmware-update jobs over the BP protocol on the device's port, as
    /// the HSI firmware update dialog does. Without a device the dialog only lets a file be chosen.
    /// </summary>
    public class DeviceUpdateDialogClass : AsyncDialogClass
    {
        #region members
        private readonly Hmg4kDeviceClass device;
        private readonly DeviceClass hsiDevice = new DeviceClass();
        private readonly PageClass page;
        private bool fileLoaded;
        #endregion

        #region construction
        /// <summary>
        /// Builds the dialog for the given device, or for choosing a file only when device is null.
        /// </summary>
        public DeviceUpdateDialogClass(string name, Hmg4kDeviceClass device)
            : base(name, false)
        {
            this.device = device;
            hsiDevice.FirmwareUpdateManager = new FirmwareUpdateManagerClass(new FirmwareUpdateClass());
            if (device != null)
            {
                hsiDevice.Connection = new BpConnectionClass((SerialPortClass)device.Connection.Port);
            }
            BaseDialog.Form.Text = Texts.DudCaption;
            BaseDialog.Header.Caption = Texts.DudCaption;

            page = new PageClass("DeviceUpdatePage", Texts.DudCaption, 1);
            page.InsertButton("LoadFromFileButton", Texts.DudLoad, 50);
            page.AddClickEvent((s, e) => LoadFromFile(StandardWindows.PromptForSingleOpen("hefwf", FirmwareUpdateDefinitions.Filter)));
            page.NextRow();
            page.InsertReadOnlyTextBox("FirmwareUpdateInfoTextBox", device == null ? Texts.DudNoDevice : "", 50);
            page.NextRow();
            page.InsertCheckBox("VerifyCheckBox", Texts.DudVerify, true);
            page.NextRow();
            page.InsertButton("UpdateButton", Texts.DudUpdate, 50);
            page.AddClickEvent((s, e) => StartUpdate());
            BaseDialog.PageBox.Add(page);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);
            UpdateControls();
        }
        #endregion

        #region properties
        /// <summary>
        /// With a device the jobs run on the launcher of its port.
        /// </summary>
        public override AsyncLauncherClass Launcher
        {
            get { return device != null ? device.Connection.Port.Launcher : base.Launcher; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Shows the dialog until it is closed.
        /// </summary>
        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }

        /// <summary>
        /// Loads a firmware file (the binary or the older file format) and shows the device id it
        /// is meant for; a file that cannot be read is reported.
        /// </summary>
        public void LoadFromFile(PathClass path)
        {
            if (PathClass.IsNullOrEmpty(path))
            {
                return;
            }
            FirmwareUpdateManagerClass manager = FirmwareUpdateManagerClass.IsBinaryFile(path)
                ? new FirmwareUpdateManagerClass(new FirmwareUpdateClass())
                : new FirmwareUpdateManagerClass(new FirmwareUpdateFileClass());
            ResultClass result = manager.FirmwareUpdateFile.LoadFromFile(path);
            fileLoaded = result;
            if (!result)
            {
                StandardWindows.ShowResultMessage(result);
            }
            else
            {
                hsiDevice.FirmwareUpdateManager = manager;
                page.SetText("FirmwareUpdateInfoTextBox", manager.FirmwareUpdateFile.DeviceId);
            }
            UpdateControls();
        }

        /// <summary>
        /// Sends the loaded file to the device (identify, enable, each segment, optional verify,
        /// activate).
        /// </summary>
        public void StartUpdate()
        {
            if (device == null || !fileLoaded)
            {
                return;
            }
            Schedule(new CompleteFirmwareUpdateJobClass(hsiDevice, page.GetChecked("VerifyCheckBox")), ProgressSequenceEnum.Repeated);
            BaseDialog.Lock();
        }

        private void UpdateControls()
        {
            page.SetEnabled("UpdateButton", device != null && fileLoaded);
        }
        #endregion

        #region events
        protected override void OnSuccess()
        {
            StandardWindows.ShowMessage(MessageIconEnum.Information, Texts.DudCaption, Texts.DudUpdateSuccessful, MessageButtonsEnum.Ok, BaseDialog.Form);
            BaseDialog.Unlock();
        }

        protected override void OnError()
        {
            BaseDialog.Unlock();
        }

        protected override void OnCancel()
        {
            BaseDialog.Unlock();
        }
        #endregion
    }
}
