/*
 * Three dialogs for device access. One sends a test sequence whose character count and delay come
 * from two text boxes. One asks for a password and sends the matching command. One offers logon,
 * logoff, password change and switching protection on or off. The handling dialog and the password
 * dialog share one password manager: the handling dialog sets its Mode, the password dialog reads
 * that Mode to choose its fields and build the command data, and both check the command's
 * ResultText after the transmit job succeeds. Logoff skips the password dialog and sends its
 * command directly.
 */
using System;
using System.Windows.Forms;
using MelriNo;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Forms;
using MelriNo.Hsi.Jobs;

namespace MelriNo.Hsi.Device.Service.Forms
{
    public class SearchBaudrateDialogClass : DeviceDialogClass
    {
        private PageClass page;
        
        public SearchBaudrateDialogClass(string name, global::MelriNo.Hsi.Device.DeviceClass device)
            : base(name, device, false)
        {
            BaseDialog.Header.Caption = Texts.SearchBaudrateCaption;
            BaseDialog.Form.Text = Texts.SearchBaudrateCaption;
            page = new PageClass("", "", 2);
            page.InsertCaptionLabel("", Texts.CharacterCount);
            page.InsertTextBox("ByteCountTextBox", "30", 10);
            page.Stretch();
            page.InsertCaptionLabel("", Texts.DelayInMs);
            page.InsertTextBox("DelayTextBox", "50", 10);
            page.Stretch();
            BaseDialog.PageBox.Add(page);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Transmit);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);
            // The handler gets every footer click but acts only on Transmit.
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(TransmitButtonClick);
        }

        private void TransmitButtonClick(FooterClass sender, FooterEventArgs e)
        { 
            if (e.Button == FooterButtonEnum.Transmit)
            {
                // Validation writes its messages onto the page and HasError reads them back, so
                // the parsing below only sees text that passed the range checks.
                ValidateData();
                if (!BaseDialog.PageBox.HasError())
                {
                    int byteCount = BaseDialog.PageBox.CurrentPage.GetText("ByteCountTextBox").ParseInt32();
                    int delay = BaseDialog.PageBox.CurrentPage.GetText("DelayTextBox").ParseInt32();
                    Schedule(new Transmit0xF0SequenceJobClass(device, byteCount, delay), ProgressSequenceEnum.StopOnError);
                }
                else 
                {
                    BaseDialog.PageBox.ShowErrorMessages();
                }
            }
        }

        private void ValidateData()
        {
            // Accepts a character count of 1 to 256 and a delay of 0 to 1000. Each field's error
            // is rewritten on every check, using the message from that field's own result.
            ResultClass result = Validator.ValidateIntegerInput(BaseDialog.PageBox.CurrentPage.GetText("ByteCountTextBox"), 1, 256);
            BaseDialog.PageBox.CurrentPage.SetError("ByteCountTextBox", "", result.ErrorMessage);
            result = Validator.ValidateIntegerInput(BaseDialog.PageBox.CurrentPage.GetText("DelayTextBox"), 0, 1000);
            BaseDialog.PageBox.CurrentPage.SetError("DelayTextBox", "", result.ErrorMessage);
        }
    }
      
    public class PasswordDialogClass : DeviceDialogClass
    {
        private PasswordManagerClass passwordManager;
        private PageClass page;

        public PasswordDialogClass(string name, global::MelriNo.Hsi.Device.DeviceClass device, PasswordManagerClass passwordManager)
            : base(name, device, false)        
        {
            this.passwordManager = passwordManager;
            BaseDialog.Header.Caption = name;
            BaseDialog.Form.Text = name;
            page = new PageClass("PasswordPage", "", 2);
            page.InsertCaptionLabel("", Texts.PleaseInsertPassword);
            page.InsertPasswordTextBox("EnterPasswordTextBox", "", 16);

            // Mode is read only here, so it must be set on the password manager before this dialog
            // is built. Only Change mode adds the new-password and confirmation fields.
            if (passwordManager.Mode == PasswordModeEnum.Change)
            {
                page.InsertCaptionLabel("", Texts.PleaseInsertNewPassword);
                page.InsertPasswordTextBox("NewPasswordTextBox", "", 16);
                page.InsertCaptionLabel("", Texts.PleaseConfirmNewPassord);
                page.InsertPasswordTextBox("ConfirmNewPasswordTextBox", "", 16);
            }
            BaseDialog.PageBox.Add(page);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Ok);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClickEvent);
        }

        private void FooterButtonClickEvent(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                // Keeps the dialog open while the command job runs; OnSuccess closes it unless the
                // device reports an error.
                e.CloseDialog = false;
                ValidatePassword();
                if (!page.HasError())
                {
                    if (passwordManager.Mode == PasswordModeEnum.Change)
                    {
                        // In Change mode the command data gets both the old and the new password;
                        // in every other mode it gets only the entered one.
                        passwordManager.SetCommand(page.GetText("EnterPasswordTextBox"), page.GetText("NewPasswordTextBox"));
                    }
                    else 
                    {
                        passwordManager.SetCommand(page.GetText("EnterPasswordTextBox"));
                    }
                    Schedule(new TransmitCommandJobClass(Device, passwordManager.CommandData), ProgressSequenceEnum.StopOnError);
                }
            }
        }

        protected override void OnSuccess()
        {
            if (CurrentJob is TransmitCommandJobClass)
            {
                // ResultText is compared with the localised Error and Ok strings, so it must carry
                // exactly the text these resources return.
                if (passwordManager.CommandData.ResultText == Texts.Error)
                {
                    if (passwordManager.Mode == PasswordModeEnum.Change)
                    {
                        StandardWindows.ShowMessage(Texts.WrongPasswordNoChange);
                    }
                    else
                    {
                        StandardWindows.ShowMessage(Texts.WrongPassword);
                    }
                }
                else
                {
                    if (passwordManager.CommandData.ResultText == Texts.Ok && passwordManager.Mode == PasswordModeEnum.Change)
                    {
                        StandardWindows.ShowMessage(Texts.PasswordChanged);
                    }
                    // Any result other than the Error text closes the dialog with Ok, which the
                    // handling dialog treats as success. The password-changed message appears only
                    // for Ok in Change mode.
                    BaseDialog.CloseModal(MessageResultEnum.Ok);
                }
            }
        }

        private void ValidatePassword()
        {
            // Each field's error is cleared first, so messages from an earlier click do not stay.
            // A mismatch between new and confirmed password is reported only when the new password
            // itself passes the rules.
            page.ClearError("EnterPasswordTextBox");
            string pw = page.GetText("EnterPasswordTextBox");
            ResultClass result = IsCorrectPassword(pw);
            if (!result)
            {
                page.SetError("EnterPasswordTextBox", "", result.ErrorMessage);
            }
            if (passwordManager.Mode == PasswordModeEnum.Change)
            {
                page.ClearError("NewPasswordTextBox");
                page.ClearError("ConfirmNewPasswordTextBox");
                string newPw = page.GetText("NewPasswordTextBox");
                string confirmNewPw = page.GetText("ConfirmNewPasswordTextBox");
                newPw = newPw.ToLower();
                confirmNewPw = confirmNewPw.ToLower();

                result = IsCorrectPassword(newPw);
                if (!result)
                {
                    page.SetError("NewPasswordTextBox", "", result.ErrorMessage);
                }
                else if (newPw != confirmNewPw)
                {
                    page.SetError("NewPasswordTextBox", "", Texts.PasswordsDontMatch);
                    page.SetError("ConfirmNewPasswordTextBox", "", Texts.PasswordsDontMatch);
                }
            }
        }

        /// <summary>
        /// Lowercases the text first, so upper-case letters count as their lower-case forms. The
        /// length must be 4 to 15, and each character must be an ASCII digit 0-9 (codes 48-57) or a
        /// letter a-z (97-122). For example, Ab12 becomes ab12 and passes, while ab-1 stops at the
        /// hyphen. A character failure overwrites a length message, so only the last message is
        /// kept.
        /// </summary>
        private ResultClass IsCorrectPassword(string pw)
        {
            ResultClass result = true;
            pw = pw.ToLower();
            if (pw.Length < 4 || pw.Length > 15)
            {
                result.ErrorMessage = Texts.PasswordSizeHint;
            }
            
            for (int idx = 0; idx < pw.Length; idx++)
            {
                if (( (pw[idx] < 48 ) || (pw[idx] > 57) ) && ( (pw[idx] < 97 ) || (pw[idx] > 122)) )
                {
                    result.ErrorMessage = Texts.OnlyNumbersAndCharacterInPassword;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Blocks until the dialog closes and returns the value passed to CloseModal, so Ok means
        /// the command's ResultText was not the Error text.
        /// </summary>
        public MessageResultEnum ShowModal()
        {
            MessageResultEnum result = BaseDialog.ShowModal();
            return result;
        }
    }

    public class PasswordHandlingDialogClass : DeviceDialogClass
    {
        private PasswordManagerClass passwordManager;
        private PageClass page;
        public PasswordHandlingDialogClass(string name, global::MelriNo.Hsi.Device.DeviceClass device, PasswordManagerClass passwordManager)
            : base(name, device, false)
        {
            this.passwordManager = passwordManager;
            BaseDialog.Header.Caption = Texts.PasswordHandlingCaption;
            BaseDialog.Form.Text = Texts.PasswordHandlingCaption;
            page = new PageClass("PasswordHandlingPage", "", 5);
            page.InsertButton("LogonButton", Texts.Login);
            page.AddClickEvent(ButtonClickEvent);
            page.InsertButton("LogoffButton", Texts.Logoff);
            page.AddClickEvent(ButtonClickEvent);
            page.InsertButton("PasswordChangeButton", Texts.ChangePassword);
            page.AddClickEvent(ButtonClickEvent);
            page.InsertButton("LockButton", Texts.ActivatePasswordProtection);
            page.AddClickEvent(ButtonClickEvent);
            page.InsertButton("FreeButton", Texts.DeactivatePasswordProtection);
            page.AddClickEvent(ButtonClickEvent);
            // The starting state follows the last ResultText. If it equals the Lock command text,
            // protection is taken as on, and Logon, Change and Free stay usable. Otherwise only
            // Change and Lock are usable.
            if (passwordManager.CommandData.ResultText != PasswordModeEnumClass.Command(PasswordModeEnum.Lock))
            {
                page.SetEnabled("LogonButton", false);
                page.SetEnabled("LogoffButton", false);
                page.SetEnabled("FreeButton", false);
            }
            else
            {
                page.SetEnabled("LogoffButton", false);
                page.SetEnabled("LockButton", false);
            }
            BaseDialog.PageBox.Add(page);
        }

        private void ButtonClickEvent(PageClass sender, PageEventArgs e)
        {
            // Sets the shared Mode before the password dialog is built, because that dialog reads
            // it in its constructor. An unknown button name leaves the previous Mode in place.
            switch (e.Name)
            {
                case "LogonButton":
                    passwordManager.Mode = PasswordModeEnum.Logon;
                    break;
                case "LogoffButton":
                    passwordManager.Mode = PasswordModeEnum.Logoff;
                    break;
                case "PasswordChangeButton":
                    passwordManager.Mode = PasswordModeEnum.Change;
                    break;
                case "LockButton":
                    passwordManager.Mode = PasswordModeEnum.Lock;
                    break;
                case "FreeButton":
                    passwordManager.Mode = PasswordModeEnum.Free;
                    break;
                default:
                    break;
            }
            if (passwordManager.Mode != PasswordModeEnum.Logoff)
            {
                PasswordDialogClass d = new PasswordDialogClass("PasswordDialog", device, passwordManager);
                MessageResultEnum result = d.ShowModal();
                // Buttons change only after an Ok result. Change mode leaves them as they are, and
                // any other result leaves every button untouched.
                if (result == MessageResultEnum.Ok)
                {
                    if (passwordManager.Mode == PasswordModeEnum.Logon)
                    {
                        page.SetEnabled("LogonButton", false);
                        page.SetEnabled("LogoffButton", true);
                    }
                    else if (passwordManager.Mode == PasswordModeEnum.Lock)
                    {
                        page.SetEnabled("LogonButton", true);
                        page.SetEnabled("LockButton", false);
                        page.SetEnabled("FreeButton", true);
                    }
                    else if (passwordManager.Mode == PasswordModeEnum.Free)
                    {
                        page.SetEnabled("LogonButton", false);
                        page.SetEnabled("LogoffButton", false);
                        page.SetEnabled("LockButton", true);
                        page.SetEnabled("FreeButton", false);
                    }
                }
            }
            else
            {
                // Logoff needs no password, so the command is set directly on the shared command
                // data and sent without the password dialog; OnSuccess reports the outcome.
                passwordManager.CommandData.Command = PasswordModeEnumClass.Command(PasswordModeEnum.Logoff);
                Schedule(new TransmitCommandJobClass(Device, passwordManager.CommandData), ProgressSequenceEnum.StopOnError);
            }
        }

        /// <summary>
        /// This dialog schedules only the logoff job, so a finished transmit job here is always a
        /// logoff. The buttons swap only when ResultText equals the Ok text.
        /// </summary>
        protected override void OnSuccess()
        {
            if (CurrentJob is TransmitCommandJobClass)
            {
                if (passwordManager.CommandData.ResultText == Texts.Ok)
                {
                    StandardWindows.ShowMessage(Texts.LogoffSuccessful);
                    page.SetEnabled("LogonButton", true);
                    page.SetEnabled("LogoffButton", false);
                }
                else
                {
                    StandardWindows.ShowMessage(Texts.LogoffError);
                }
            }
        }
    }   
}
