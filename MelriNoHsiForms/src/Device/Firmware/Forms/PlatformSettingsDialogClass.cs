using MelriNo;
using MelriNo.Forms;

namespace MelriNo.Hsi.Device.Firmware.Forms
{
    /// <summary>
    /// Edits the platform settings of a firmware update file: ids, packet size, validation tag,
    /// empty state and for each hex file its start address, size and CRC check.
    /// </summary>
    public class PlatformSettingsDialogClass
    {
        private readonly DialogClass baseDialog;
        private readonly PlatformSettingsClass settings;
        private readonly PageClass commonPage;

        /// <summary>
        /// Initializes a new instance of the PlatformSettingsDialogClass class.
        /// </summary>
        /// <param name="settings">Platform settings to edit</param>
        public PlatformSettingsDialogClass(PlatformSettingsClass settings)
        {
            this.settings = settings;
            baseDialog = new DialogClass();
            baseDialog.Header.Caption = Texts.PsdCaption;
            baseDialog.Form.Text = Texts.PsdCaption;

            commonPage = new PageClass("Common", Texts.PsdCommon, 2);
            commonPage.InsertCaptionLabel("", Texts.PsdProcedureId);
            commonPage.InsertTextBox("ProcedureId", settings.ProcedureId.Format(), 10);
            commonPage.InsertCaptionLabel("", Texts.PsdPlatformId);
            commonPage.InsertTextBox("PlatformId", settings.PlatformId.Format(), 10);
            commonPage.InsertCaptionLabel("", Texts.PsdPacketSize);
            commonPage.InsertTextBox("PacketSize", settings.PacketSize.Format(), 10);
            commonPage.InsertCaptionLabel("", Texts.PsdValidationTag);
            commonPage.InsertTextBox("ValidationTag", settings.ValidationTag.ToString("X8"), 10);
            commonPage.InsertCaptionLabel("", Texts.PsdEmptyState);
            commonPage.InsertTextBox("EmptyState", settings.EmptyState.ToString("X2"), 10);
            commonPage.InsertCaptionLabel("", Texts.PsdHexFileCount);
            commonPage.InsertTextBox("HexFileCount", settings.HexFileCount.Format(), 10);
            baseDialog.PageBox.Add(commonPage);
            AddHexFilePages();

            baseDialog.Footer.InsertStandardButton(FooterButtonEnum.Ok);
            baseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            baseDialog.Footer.ButtonClick += FooterButtonClick;
        }

        private static string HexFilePageName(int index)
        {
            return "HexFile" + index;
        }

        private void AddHexFilePages()
        {
            for (int index = 0; index < settings.HexFileCount; index++)
            {
                PageClass page = new PageClass(HexFilePageName(index), string.Format(Texts.PsdHexFileMask, index + 1), 2);
                page.InsertCaptionLabel("", Texts.PsdStartAddress);
                page.InsertTextBox("StartAddress", settings.GetStartAddress(index).ToString("X8"), 10);
                page.InsertCaptionLabel("", Texts.PsdSize);
                page.InsertTextBox("Size", settings.GetSize(index).Format(), 10);
                page.InsertCaptionLabel("", "");
                page.InsertCheckBox("WithCrcCheck", Texts.PsdWithCrcCheck, settings.GetWithCrcCheck(index));
                page.InsertCaptionLabel("", Texts.PsdCrcAddress);
                page.InsertTextBox("CrcAddress", settings.GetCrcAddress(index).ToString("X8"), 10);
                page.InsertCaptionLabel("", Texts.PsdCrcStartAddress);
                page.InsertTextBox("CrcStartAddress", settings.GetCrcStartAddress(index).ToString("X8"), 10);
                page.InsertCaptionLabel("", Texts.PsdCrcEndAddress);
                page.InsertTextBox("CrcEndAddress", settings.GetCrcEndAddress(index).ToString("X8"), 10);
                baseDialog.PageBox.Add(page);
            }
        }

        private static void Validate(PageClass page, string name, ResultClass result)
        {
            page.SetError(name, "", result.ErrorMessage);
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button != FooterButtonEnum.Ok)
            {
                return;
            }

            Validate(commonPage, "ProcedureId", Validator.ValidateIntegerInput(commonPage.GetText("ProcedureId"), 0, ushort.MaxValue));
            Validate(commonPage, "PlatformId", Validator.ValidateIntegerInput(commonPage.GetText("PlatformId"), 0, ushort.MaxValue));
            Validate(commonPage, "PacketSize", Validator.ValidateIntegerInput(commonPage.GetText("PacketSize"), 1, int.MaxValue));
            Validate(commonPage, "ValidationTag", Validator.ValidateHexInput(commonPage.GetText("ValidationTag"), 32));
            Validate(commonPage, "EmptyState", Validator.ValidateHexInput(commonPage.GetText("EmptyState"), 8));
            Validate(commonPage, "HexFileCount", Validator.ValidateIntegerInput(commonPage.GetText("HexFileCount"), 0, 255));
            for (int index = 0; index < settings.HexFileCount; index++)
            {
                PageClass page = baseDialog.PageBox[HexFilePageName(index)];
                Validate(page, "StartAddress", Validator.ValidateHexInput(page.GetText("StartAddress"), 32));
                Validate(page, "Size", Validator.ValidateIntegerInput(page.GetText("Size"), 0, int.MaxValue));
                Validate(page, "CrcAddress", Validator.ValidateHexInput(page.GetText("CrcAddress"), 32));
                Validate(page, "CrcStartAddress", Validator.ValidateHexInput(page.GetText("CrcStartAddress"), 32));
                Validate(page, "CrcEndAddress", Validator.ValidateHexInput(page.GetText("CrcEndAddress"), 32));
            }
            if (baseDialog.PageBox.HasError())
            {
                baseDialog.PageBox.ShowErrorMessages();
                e.CloseDialog = false;
                return;
            }

            settings.ProcedureId = commonPage.GetText("ProcedureId").ParseUInt16();
            settings.PlatformId = commonPage.GetText("PlatformId").ParseUInt16();
            settings.PacketSize = commonPage.GetText("PacketSize").ParseInt32();
            settings.ValidationTag = commonPage.GetText("ValidationTag").ParseUInt32(true);
            settings.EmptyState = commonPage.GetText("EmptyState").ParseByte(true);
            for (int index = 0; index < settings.HexFileCount; index++)
            {
                PageClass page = baseDialog.PageBox[HexFilePageName(index)];
                settings.SetStartAddress(index, page.GetText("StartAddress").ParseUInt32(true));
                settings.SetSize(index, page.GetText("Size").ParseInt32());
                settings.SetWithCrcCheck(index, page.GetChecked("WithCrcCheck"));
                settings.SetCrcAddress(index, page.GetText("CrcAddress").ParseUInt32(true));
                settings.SetCrcStartAddress(index, page.GetText("CrcStartAddress").ParseUInt32(true));
                settings.SetCrcEndAddress(index, page.GetText("CrcEndAddress").ParseUInt32(true));
            }

            // A new hex file count gives new empty hex files: show their pages and keep the dialog open.
            int hexFileCount = commonPage.GetText("HexFileCount").ParseInt32();
            if (hexFileCount != settings.HexFileCount)
            {
                for (int index = 0; index < settings.HexFileCount; index++)
                {
                    baseDialog.PageBox.Remove(HexFilePageName(index));
                }
                settings.HexFileCount = hexFileCount;
                AddHexFilePages();
                e.CloseDialog = false;
            }
        }

        /// <summary>
        /// Shows the dialog modal
        /// </summary>
        /// <returns>Ok when the settings are taken</returns>
        public MessageResultEnum ShowModal()
        {
            return baseDialog.ShowModal();
        }
    }
}
