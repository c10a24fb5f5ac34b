using MelriNo.Forms;

namespace MelriNo.Update.Forms
{
    /// <summary>
    /// Checks the update source when it is created and shows the installed version, the newer
    /// version if there is one, and the outcome. With a newer version the Ok button installs it
    /// after the dialog has closed.
    /// </summary>
    public class CheckForUpdatesDialogClass : ManagedDialogClass
    {
        private SoftwareUpdateManagerClass manager;

        public CheckForUpdatesDialogClass(string name, SoftwareUpdateManagerClass manager, string version)
            : base(name)
        {
            this.manager = manager;
            ResultClass result = manager.CheckForUpdates(version);

            BaseDialog.Header.Caption = Texts.CfuCaption;
            BaseDialog.Header.Icon = Icons.Update_32;

            PageClass page = new PageClass("CheckForUpdatesPage", "", 2);
            page.InsertCaptionLabel("InstalledVersionLabel", Texts.CfuInstalledVersion);
            page.SetWidthGroup("CaptionLabels");
            page.InsertLabel("InstalledVersionValueLabel", version);
            page.InsertCaptionLabel("NewVersionLabel", Texts.CfuNewVersion);
            page.SetWidthGroup("CaptionLabels");
            page.InsertLabel("NewVersionValueLabel", manager.NewVersion ?? "-");
            if (!result)
            {
                page.InsertLabel("StateLabel", StandardWindows.WordWrap(result.ErrorMessage, 60));
            }
            else if (manager.NewVersion != null)
            {
                page.InsertLabel("StateLabel", StandardWindows.WordWrap(string.Format(Texts.CfuUpdateAvailable, manager.NewVersion), 60));
            }
            else
            {
                page.InsertLabel("StateLabel", Texts.CfuNoUpdate);
            }
            page.Stretch();
            BaseDialog.PageBox.Add(page);

            if (manager.NewVersion != null)
            {
                BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
                BaseDialog.Footer.SetText(FooterButtonEnum.Ok, Texts.CfuInstall);
            }
            else
            {
                BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
            }
        }

        /// <summary>
        /// Shows the dialog; Ok on a newer version starts the update, which asks the application
        /// to close.
        /// </summary>
        public MessageResultEnum ShowModal()
        {
            MessageResultEnum result = BaseDialog.ShowModal();
            if ((result == MessageResultEnum.Ok) && (manager.CurrentUpdateStep == UpdateStepEnum.UpdateAvailable))
            {
                manager.StartUpdate();
            }
            return result;
        }
    }
}
