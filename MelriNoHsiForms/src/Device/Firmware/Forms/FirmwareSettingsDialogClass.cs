/*
 * Builds and runs a modal, four-page dialog that edits one FirmwareSettingsClass object: general
 * values, a message, up to two hex files and an output folder. The constructor assembles the pages
 * and footer, and ShowModal copies the settings into the controls through RefreshData before
 * showing the dialog. When OK is clicked, FooterButtonClick runs ValidateData, and UpdateData
 * writes the control values back into the same settings object only if no page reports an error;
 * otherwise the errors are shown and the dialog stays open. Controls are found by shared name
 * constants and pages by their Name strings, so creation, refresh, validation and update must use
 * the same names. A separate button handler loads, edits and saves a per-platform XML settings
 * file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using MelriNo;
using MelriNo.Collections;
using MelriNo.Io;

using MelriNo.Forms;

namespace MelriNo.Hsi.Device.Firmware.Forms
{
    /// <summary>The class provides the modal dialogs for the firmware settings.</summary>
    public class FirmwareSettingsDialogClass
    {
        /// <summary>The base dialog.</summary>
        private DialogClass baseDialog;

        /// <summary>The firmware settings.</summary>
        private FirmwareSettingsClass firmwareSettings;

        /// <summary>
        /// These names are the keys that the PageClass get and set calls use to find controls, so
        /// they must match across the page builders, RefreshData, ValidateData and UpdateData.
        /// HexFileNameTextBox and PromptForHexFileButton are prefixes that get the digit 1 or 2
        /// appended.
        /// </summary>
        private const string FirmwareNameTextBox = "FirmwareNameTextBox";
        private const string PlatformIdTextBox = "PlatformIdTextBox";
        private const string HexFileNameTextBox = "HexFileNameTextBox";
        private const string PromptForFwfOutputFolderButton = "PromptForFwfOutputFolderButton";
        private const string FwfOutputFolderTextBox = "FwfOutputFolderTextBox";
        private const string PromptForHexFileButton = "PromptForHexFileButton";
        private const string MessageKindLabelComboBox = "MessageKindLabelComboBox";
        private const string MessageTitleTextBox = "MessageTitleTextBox";
        private const string MessageTextTextBox = "MessageTextTextBox";
        private const string ReleaseTextBox = "ReleaseTextBox";
        private const string VersionTextBox = "VersionTextBox";
        private const string DeveloperVersionCheckBox = "DeveloperVersionCheckBox";
        private const string AddOnTextBox = "AddOnTextBox";
        private const string HexFileCountComboBox = "HexFileCountComboBox";

        /// <summary>
        /// Start folder for the folder prompt in EditPlatformSettingsButtonClick. It begins as the
        /// current directory and is overwritten by each prompt result, so after a cancelled prompt
        /// it can hold an empty path.
        /// </summary>
        private PathClass lastSelctedDirectory;

        /// <summary>Constructor with the standard settings</summary>
        public FirmwareSettingsDialogClass(FirmwareSettingsClass firmwareSettings)
        {
            // The caller's object is kept by reference and UpdateData writes straight into it, so
            // the caller sees the edited values after an OK that passes validation.
            this.firmwareSettings = firmwareSettings;

            // Creat a new dialog
            baseDialog = new DialogClass();

            DirectoryUtilities.GetCurrentDirectory(out lastSelctedDirectory);

            // Basic form settings
            baseDialog.Form.Text = Texts.FsdCaption;

            // Header settings
            baseDialog.Header.Caption = Texts.FsdCaption;
            baseDialog.Header.Icon = Icons.Settings_32;

            // insert some Pages
            baseDialog.PageBox.Add(CreateGeneralSettingsPage());
            // RefreshData, ValidateData and UpdateData find each page by its Name, not by its
            // position, so the order here only affects how the pages are presented.
            baseDialog.PageBox.Add(CreateMessagePage());
            baseDialog.PageBox.Add(CreateHexFilePage());
            baseDialog.PageBox.Add(CreateOutputPage());

            // Footer settings
            baseDialog.Footer.InsertStandardButton(FooterButtonEnum.OK);
            baseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            // The handler acts only on OK; Cancel closes the dialog without copying anything into
            // firmwareSettings.
            baseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
        }

        /// <summary>
        ///  Create the general settings page.
        /// </summary>
        private PageClass CreateGeneralSettingsPage()
        {
            // Setup a Page
            PageClass pageClass = new PageClass("GeneralSettingsPage", Texts.FsdGenerelSettings, 3);

            // PlatformId frame
            pageClass.InsertCaptionLabel("PlatformIdCaptionLabel", Texts.FsdPlatformId);
            // UpdateData parses this text as UInt16, so ValidateData limits it to 0..65535.
            pageClass.InsertTextBox(PlatformIdTextBox, "", 15);
            pageClass.InsertButton("EditPlatformSettingsButton", Texts.FsdEditPlatformSettings);
            pageClass.SetTooltip("EditPlatformSettingsButton", Texts.FsdEditPlatformTooltip);
            pageClass.AddClickEvent(EditPlatformSettingsButtonClick);
            pageClass.Stretch();

            // Firmware version:
            pageClass.InsertCaptionLabel("VersionCaptionLabel", Texts.FsdVersion);
            pageClass.InsertTextBox(VersionTextBox, "", 15);
            pageClass.Stretch();

            // Firmware release:
            pageClass.InsertCaptionLabel("ReleaseLabel", Texts.FsdRelease);
            pageClass.InsertTextBox(ReleaseTextBox, "", 15);
            pageClass.Stretch();

            // Firmware Name
            pageClass.InsertCaptionLabel("FirmwareNameCaptionLabel", Texts.PsdFirmwareName);
            pageClass.InsertTextBox(FirmwareNameTextBox, "", 15);
            pageClass.Stretch();

            // Developer Version?
            pageClass.InsertCheckBox(DeveloperVersionCheckBox, Texts.FsdDeveloperVersion, false);
            pageClass.Stretch();

            // Developer Add-On:
            pageClass.InsertCaptionLabel("AddOnLabel", Texts.FsdAddOn);
            pageClass.InsertTextBox(AddOnTextBox, "", 15);
            pageClass.SetTooltip(AddOnTextBox, Texts.FsdAddOnToolTip);
            pageClass.Stretch();

            return pageClass;
        }

        /// <summary>
        ///  Create the hex file page.
        /// </summary>
        private PageClass CreateHexFilePage()
        {
            // Setup a Page
            PageClass pageClass = new PageClass("HexFilePage", Texts.FsdHexFile, 3);

            // HexFile count.
            string[] hexFileNumbers = { "1", "2" };

            pageClass.InsertCaptionLabel("HexFileCountCaptionLabel", Texts.FsdHexFileCount);
            // The item texts are the counts themselves, because UpdateData parses the combo's text
            // into HexFileCount rather than using the selected index.
            pageClass.InsertComboListBox(HexFileCountComboBox, 0, 15, hexFileNumbers);
            pageClass.Stretch();

            // Insert the rows for each hex file
            for (int i = 1; i <= 2; i++)
            {
                // Both rows are always built, whatever the current count; the loop index becomes
                // the suffix of each control name, for example "HexFileNameTextBox2" and
                // "PromptForHexFileButton2".
                pageClass.InsertHeadLabel("HexFileHeadLabel" + i.ToString(), i.ToString() + ". " + Texts.FsdHexFile + ":");
                pageClass.Stretch();

                pageClass.InsertCaptionLabel("HexFileNameLabel" + i.ToString(), Texts.FsdFileName);
                pageClass.InsertTextBox(HexFileNameTextBox + i.ToString(), "", 40);
                
                // PromptForHexFile reads the last character of this label's name to find the text
                // box in the same row, so the suffix must stay a single digit.
                pageClass.InsertLinkLabel(PromptForHexFileButton + i.ToString(), "...");
                pageClass.AddClickEvent(PromptForHexFile);

                pageClass.Stretch();
            }

            return pageClass;
        }

        /// <summary>
        ///  Create the Message page.
        /// </summary>
        private PageClass CreateMessagePage()
        {
            // Setup a Page
            PageClass pageClass = new PageClass("MessagePage", Texts.FsdMessage, 2);

            // Firmware Message kind.
            string[] messageKindStrings = { Texts.FsdNoMessage, Texts.FsdInfo, Texts.FsdWarning };

            pageClass.InsertCaptionLabel("MessageKindCaptionLabel", Texts.FsdMessageKind);
            // The item order stands for the enum order: UpdateData casts the selected index to
            // MessageKindEnum and RefreshData casts it back, so index 0 maps to the enum value 0.
            pageClass.InsertComboListBox(MessageKindLabelComboBox, 0, 10, messageKindStrings);
            pageClass.Stretch();

            // Firmware Title
            pageClass.InsertCaptionLabel("TitleCaptionLabel", Texts.FsdTitle);
            pageClass.InsertTextBox(MessageTitleTextBox, "", 15);
            pageClass.Stretch();

            // Firmware message text.
            pageClass.InsertCaptionLabel("MessageTextCaptionLabel", Texts.FsdText);
            pageClass.InsertTextBox(MessageTextTextBox, "", 15);
            pageClass.Stretch();

            return pageClass;
        }

        /// <summary>
        ///  Create the Output page.
        /// </summary>
        private PageClass CreateOutputPage()
        {
            // Setup a Page
            PageClass pageClass = new PageClass("OutputPage", Texts.FsdOutput, 3);

            //Folder
            pageClass.InsertCaptionLabel("FwfOutputFolderCaptionLabel", Texts.FsdFolder);
            pageClass.InsertTextBox(FwfOutputFolderTextBox, "", 40);
            pageClass.InsertLinkLabel(PromptForFwfOutputFolderButton, "...");
            pageClass.AddClickEvent(PromptForOutputFolder);            
            pageClass.Stretch();

            return pageClass;
        }

        /// <summary>
        ///  Prompts the user for platform settings.
        /// </summary>
        private void EditPlatformSettingsButtonClick(PageClass sender, PageEventArgs e)
        {
            // The shared instance is cleared first, so a platform with no settings file opens the
            // edit dialog with cleared values instead of values left from an earlier platform.
            PlatformSettingsClass settings = PlatformSettingsClass.GetInstance();
               
            settings.Clear();

            // The platform id is checked before parsing, so ParseUInt16 below only sees text that
            // passed the 0..65535 range check; otherwise only the validation message is shown.
            ResultClass result = Validator.ValidateIntegerInput(sender.GetText(PlatformIdTextBox), 0, ushort.MaxValue);
            if (result == true)
            {
                ushort platformId = sender.GetText(PlatformIdTextBox).ParseUInt16();

                PathClass platformDirectory = FirmwareUpdateDefinitions.PlatformFileLocalPath;

                // If the default platform folder is missing, the user picks a folder instead;
                // cancelling returns at once, leaving the shared settings cleared but nothing
                // loaded or saved.
                if (!DirectoryUtilities.Exists(platformDirectory))
                {
                    lastSelctedDirectory = StandardWindows.PromptForFolder(lastSelctedDirectory, Texts.FsdFolderSelection);

                    if (PathClass.IsNullOrEmpty(lastSelctedDirectory))
                    {
                        return;
                    }
                    
                    platformDirectory = lastSelctedDirectory;
                }

                // The file name is the folder text with "Platform-<id>.xml" appended directly, for
                // example id 12 gives the folder followed by "Platform-12.xml".
                settings.FileName = (PathClass)((string)platformDirectory + string.Format("Platform-{0}.xml", platformId));

                // if the settings file is available load this file at first
                if(FileUtilities.Exists(settings.FileName))
                {
                    // An existing file is loaded before the edit dialog opens; if loading fails
                    // the error is shown and the edit dialog is skipped.
                    result = settings.LoadFromFile(settings.FileName);

                    if (result == false)
                    {
                        StandardWindows.ShowResultMessage(result);
                        return;
                    }
                }

                // prompt the user to change the settings
                PlatformSettingsDialogClass dialogClass = new PlatformSettingsDialogClass(settings);
                MessageResultEnum dialogResult = dialogClass.ShowModal();

                // user clicked ok, save the new settings.
                if (dialogResult == MessageResultEnum.Ok)
                {
                    // The directory is set again to platformDirectory before saving, so the file
                    // is written to the folder chosen above.
                    settings.FileName.ReplaceDirectory(platformDirectory);
                    result = settings.SaveToFile(settings.FileName);

                    if (result == false)
                    {
                        StandardWindows.ShowResultMessage(result);
                    }
                }
            }
            else
            {
                StandardWindows.ShowResultMessage(result);                
            }
        }

        /// <summary>
        ///  Eventhandler for all buttons in the footer
        /// </summary>
        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.OK)
            {
                // Validation writes its results into the pages, and HasError then reads them back
                // across all pages.
                ValidateData();

                if (!baseDialog.PageBox.HasError())
                {
                    UpdateData();
                }
                else
                {
                    baseDialog.PageBox.ShowErrorMessages();
                    // Keeps the dialog open so the user can correct the marked fields; UpdateData
                    // has not run, so firmwareSettings is unchanged.
                    e.CloseDialog = false;
                }
            }
        }

        /// <summary>
        ///  Validate user input data
        /// </summary>
        private void ValidateData()
        {
            // Get all Pages
            IEnumerable<PageClass> pages = baseDialog.PageBox.Pages();

            // Evaluate all Pages
            foreach (PageClass pageClass in pages)
            {
                ResultClass result;

                // Only the general settings page is checked; message, hex file and output fields
                // are taken as typed.
                if (pageClass.Name == "GeneralSettingsPage")
                {
                    result = Validator.ValidateIntegerInput(pageClass.GetText(PlatformIdTextBox), 0, ushort.MaxValue);
                    // SetError gets the field text, a field-specific caption and the validator's
                    // message, which appears to be empty when the input is valid.
                    pageClass.SetError(PlatformIdTextBox, Texts.FsdInvalidPlatformId, result.ErrorMessage);

                    result = Validator.ValidateIntegerInput(pageClass.GetText(VersionTextBox), 0, uint.MaxValue);
                    pageClass.SetError(VersionTextBox, Texts.FsdInvalidVersion, result.ErrorMessage);

                    result = Validator.ValidateIntegerInput(pageClass.GetText(ReleaseTextBox), 0, uint.MaxValue);
                    pageClass.SetError(ReleaseTextBox, Texts.FsdInvalidRelease, result.ErrorMessage);

                    result = Validator.ValidateName(pageClass.GetText(FirmwareNameTextBox));
                    pageClass.SetError(FirmwareNameTextBox, Texts.PsdInvalidFirmwareName, result.ErrorMessage);

                    // The add-on error is first set with an empty message, so unchecking the
                    // developer box does not leave a message from an earlier OK click on the
                    // field.
                    pageClass.SetError(AddOnTextBox, Texts.FsdInvalidAddOn, "");
                    
                    if (pageClass.GetChecked(DeveloperVersionCheckBox))
                    {
                        result = Validator.ValidateFileName(pageClass.GetText(AddOnTextBox));
                        pageClass.SetError(AddOnTextBox, Texts.FsdInvalidAddOn, result.ErrorMessage);
                    }
                }
            }
        }

        /// <summary>
        ///  Get all data and store them in the firmware settings.
        /// </summary>
        private void UpdateData()
        {
            // Get all Pages
            IEnumerable<PageClass> pages = baseDialog.PageBox.Pages();

            // Evaluate all Pages
            foreach (PageClass pageClass in pages)
            {
                if (pageClass.Name == "GeneralSettingsPage")
                {
                    // These parses rely on ValidateData having accepted the text first;
                    // FooterButtonClick only calls this method when no page has errors.
                    firmwareSettings.PlatformId = pageClass.GetText(PlatformIdTextBox).ParseUInt16();
                    firmwareSettings.Version = pageClass.GetText(VersionTextBox).ParseUInt32();
                    firmwareSettings.Release = pageClass.GetText(ReleaseTextBox).ParseUInt32();
                    firmwareSettings.FirmwareName = pageClass.GetText(FirmwareNameTextBox);
                    firmwareSettings.IsDeveloper = pageClass.GetChecked(DeveloperVersionCheckBox);
                    firmwareSettings.AddOn = pageClass.GetText(AddOnTextBox);
                }
                else if (pageClass.Name == "MessagePage")
                {
                    // The selected index becomes the enum value directly, so it depends on the
                    // item order set in CreateMessagePage.
                    firmwareSettings.MessageKind = (MessageKindEnum)pageClass.GetSelectedIndex(MessageKindLabelComboBox);
                    firmwareSettings.MessageTitle = pageClass.GetText(MessageTitleTextBox);
                    firmwareSettings.MessageText = pageClass.GetText(MessageTextTextBox);
                }
                else if (pageClass.Name == "HexFilePage")
                {
                    // The count comes from the combo text, "1" or "2". With a count of 1 only
                    // HexFileNameTextBox1 is stored as index 0, and whatever is in the second row
                    // is ignored.
                    firmwareSettings.HexFileCount = pageClass.GetText(HexFileCountComboBox).ParseInt32();

                    for (int i = 1; i <= firmwareSettings.HexFileCount; i++)
                    {
                        // "{0}{1:d}" produces the same name as the concatenation used when the
                        // rows were built, for example "HexFileNameTextBox1".
                        firmwareSettings.SetHexFile(i - 1, pageClass.GetText(string.Format("{0}{1:d}", HexFileNameTextBox, i)));
                    }
                }
                else if (pageClass.Name == "OutputPage")
                {
                    firmwareSettings.OutputPath = pageClass.GetText(FwfOutputFolderTextBox);
                }
            }
        }

        /// <summary>
        /// Shared click handler for both "..." links on the hex file page; e.Name identifies which
        /// link was clicked.
        /// </summary>
        private void PromptForHexFile(PageClass sender, PageEventArgs e)
        {
            PathClass result = StandardWindows.PromptForSingleOpen(Texts.FsdHexFileExtension, Texts.FsdHexFileFilter);

            // An empty result means the open dialog was cancelled, and the text box then keeps its
            // current content.
            if (result != "")
            {
                // The last character of the link name is the row number, for example
                // "PromptForHexFileButton2" gives "2", which selects HexFileNameTextBox2.
                string number = e.Name.Substring(e.Name.Length - 1);
                
                sender.SetText(string.Format("{0}{1}", HexFileNameTextBox, number), result);
            }
        }

        private void PromptForOutputFolder(PageClass sender, PageEventArgs e)
        {
            // This prompt starts from an empty folder rather than lastSelctedDirectory, and a
            // cancelled prompt (empty result) leaves the output folder text unchanged.
            PathClass result = StandardWindows.PromptForFolder("", Texts.FsdFwfOutputPath);

            if (result != "")
            {
                sender.SetText(FwfOutputFolderTextBox, result);
            }
        }

        /// <summary>
        ///  Show the firmware settings dialog.
        /// </summary>
        public MessageResultEnum ShowModal()
        {
            // The controls are refilled from firmwareSettings on every call, so a reused dialog
            // shows the object's current values rather than text left from an earlier run.
            RefreshData();
            MessageResultEnum modalDialogResult = baseDialog.ShowModal();
            return modalDialogResult;
        }

        /// <summary>
        ///  Fill the dialog with the data.
        /// </summary>
        private void RefreshData()
        {
            // Get all Pages
            IEnumerable<PageClass> pages = baseDialog.PageBox.Pages();

            // Evaluate all Pages
            foreach (PageClass pageClass in pages)
            {
                if (pageClass.Name == "GeneralSettingsPage")
                {
                    pageClass.SetText(PlatformIdTextBox, firmwareSettings.PlatformId.Format());
                    pageClass.SetText(VersionTextBox, firmwareSettings.Version.Format());
                    pageClass.SetText(ReleaseTextBox, firmwareSettings.Release.Format());
                    pageClass.SetText(FirmwareNameTextBox, firmwareSettings.FirmwareName);
                    pageClass.SetChecked(DeveloperVersionCheckBox, firmwareSettings.IsDeveloper);
                    pageClass.SetText(AddOnTextBox, firmwareSettings.AddOn);
                }
                else if (pageClass.Name == "MessagePage")
                {
                    pageClass.SetSelectedIndex(MessageKindLabelComboBox, (int)firmwareSettings.MessageKind);
                    pageClass.SetText(MessageTitleTextBox, firmwareSettings.MessageTitle);
                    pageClass.SetText(MessageTextTextBox, firmwareSettings.MessageText);
                }
                else if (pageClass.Name == "HexFilePage")
                {
                    // The count is set through the combo text, which must match one of the items
                    // "1" or "2".
                    pageClass.SetText(HexFileCountComboBox, firmwareSettings.HexFileCount.Format());

                    // Only the first HexFileCount rows are filled; with a count of 1 the second
                    // row keeps whatever text it already had.
                    for (int i = 1; i <= firmwareSettings.HexFileCount; i++)
                    {
                        pageClass.SetText(HexFileNameTextBox + i.ToString(), firmwareSettings.GetHexFile(i - 1));
                    }
                }
                else if (pageClass.Name == "OutputPage")
                {
                    // The output folder is shown as stored; PromptForOutputFolder and UpdateData
                    // are the only code here that change it.
                    pageClass.SetText(FwfOutputFolderTextBox, firmwareSettings.OutputPath);
                }
            }
        }
    }
}
