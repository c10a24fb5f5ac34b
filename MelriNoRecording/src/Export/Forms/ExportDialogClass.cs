using System.Collections.Generic;
using MelriNo.Document;
using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Recording.Export.Jobs;

namespace MelriNo.Recording.Export.Forms
{
    /// <summary>
    /// Dialog for the export of recordings: which recordings (current, open ones or the *.herf4
    /// files of a folder), the format, range, time and unit settings and the target folder and
    /// file name. Ok stores the choices in the export settings and runs ExportJobClass with
    /// progress; the dialog closes when the job has ended successfully.
    /// </summary>
    public class ExportDialogClass : AsyncDialogClass
    {
        private DocumentManagerClass documentManager;
        private ExportSettingsClass exportSettings;
        private PageClass page;

        public ExportDialogClass(DocumentManagerClass documentManager, ExportSettingsClass exportSettings)
            : base("", false)
        {
            this.documentManager = documentManager;
            this.exportSettings = exportSettings;

            BaseDialog.Header.Caption = Texts.EdCaption;

            page = CreatePage();
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
        }

        private PageClass CreatePage()
        {
            PageClass page = new PageClass("ExportPage", "", 3);

            page.InsertCaptionLabel("ModeLabel", Texts.EdRecordings);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("ModeComboBox", (int)exportSettings.Mode, 30,
                new List<string> { Texts.EdModeCurrent, Texts.EdModeOpen, Texts.EdModeFolder });
            page.NextRow();

            page.InsertCaptionLabel("SourceFolderLabel", Texts.EdSourceFolder);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("SourceFolderTextBox", PathClass.IsNullOrEmpty(exportSettings.ExportFolder) ? "" : (string)exportSettings.ExportFolder, 30);
            page.InsertButton("SourceFolderButton", "...", 4);
            page.AddClickEvent(PageClick);

            page.InsertCaptionLabel("FormatLabel", Texts.EdFormat);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("FormatComboBox", (int)exportSettings.DataFormat, 30,
                new List<string> { Texts.EdFormatTab, Texts.EdFormatCsv, Texts.EdFormatFormatted, Texts.EdFormatTdms, Texts.EdFormatCustom });
            page.NextRow();

            page.InsertCaptionLabel("RangeLabel", Texts.EdRange);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("RangeComboBox", (int)exportSettings.ExportRange, 30,
                new List<string> { Texts.EdRangeComplete, Texts.EdRangeView });
            page.NextRow();

            page.InsertCaptionLabel("DelimiterLabel", Texts.EdDelimiter);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("DelimiterComboBox", exportSettings.DelimiterIndex, 30,
                new List<string> { Texts.EdNone, Texts.EdDelimiterTab, Texts.EdDelimiterSpace, Texts.EdDelimiterList });
            page.NextRow();

            page.InsertCaptionLabel("QuotationLabel", Texts.EdQuotation);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("QuotationComboBox", exportSettings.QuotationIndex, 30,
                new List<string> { Texts.EdNone, "'", "\"" });
            page.NextRow();

            page.InsertCaptionLabel("UnitLabel", Texts.EdUnit);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("UnitComboBox", (int)exportSettings.UnitSettings, 30,
                new List<string> { Texts.EdUnitNone, Texts.EdUnitBehindName, Texts.EdUnitOwnRow });
            page.NextRow();

            page.InsertCaptionLabel("TimeLabel", Texts.EdTime);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("TimeComboBox", (int)exportSettings.TimeSettings, 30,
                new List<string> { Texts.EdTimeSeconds, Texts.EdTimeText, Texts.EdTimeWindows });
            page.NextRow();

            page.InsertLabel("WithDateSpaceLabel", "");
            page.InsertCheckBox("WithDateCheckBox", Texts.EdWithDate, exportSettings.WithDate);
            page.NextRow();

            page.InsertCaptionLabel("EncodingLabel", Texts.EdEncoding);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("EncodingComboBox", exportSettings.EncodingIndex, 30,
                new List<string> { "UTF-8", Texts.EdEncodingDefault });
            page.NextRow();

            page.InsertCaptionLabel("TargetFolderLabel", Texts.EdTargetFolder);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("TargetFolderTextBox", (string)exportSettings.Path.Directory, 30);
            page.InsertButton("TargetFolderButton", "...", 4);
            page.AddClickEvent(PageClick);

            page.InsertCaptionLabel("FileNameLabel", Texts.EdFileName);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("FileNameComboBox", (int)exportSettings.FileNameSettings, 30,
                new List<string> { Texts.EdFileNameFromRecording, Texts.EdFileNameOwn });
            page.NextRow();

            page.InsertLabel("FileNameSpaceLabel", "");
            page.InsertTextBox("FileNameTextBox", "", 30);

            page.Stretch();
            return page;
        }

        private void PageClick(PageClass sender, PageEventArgs e)
        {
            // The two "..." buttons choose the folder of the text box beside them.
            string textBox = e.Name == "SourceFolderButton" ? "SourceFolderTextBox" : e.Name == "TargetFolderButton" ? "TargetFolderTextBox" : null;
            if (textBox != null)
            {
                PathClass folder = StandardWindows.PromptForFolder(page.GetText(textBox), Texts.EdFolderDescription);
                if (!PathClass.IsNullOrEmpty(folder))
                {
                    page.SetText(textBox, (string)folder);
                }
            }
        }

        /// <summary>
        /// Takes the page's choices into the export settings; the format decides delimiter,
        /// quotation, column width and extension, only the custom format takes them from the page.
        /// </summary>
        public void ApplySettings()
        {
            exportSettings.DocumentManager = documentManager;
            exportSettings.Mode = (ModeEnum)page.GetSelectedIndex("ModeComboBox");
            exportSettings.ExportFolder = (PathClass)page.GetText("SourceFolderTextBox");
            exportSettings.DataFormat = (DataFormatEnum)page.GetSelectedIndex("FormatComboBox");
            exportSettings.ExportRange = (ExportRangeEnum)page.GetSelectedIndex("RangeComboBox");
            exportSettings.DelimiterIndex = page.GetSelectedIndex("DelimiterComboBox");
            exportSettings.QuotationIndex = page.GetSelectedIndex("QuotationComboBox");
            exportSettings.UnitSettings = (UnitSettingsEnum)page.GetSelectedIndex("UnitComboBox");
            exportSettings.TimeSettings = (TimeSettingsEnum)page.GetSelectedIndex("TimeComboBox");
            exportSettings.WithDate = page.GetChecked("WithDateCheckBox");
            exportSettings.EncodingIndex = page.GetSelectedIndex("EncodingComboBox");
            exportSettings.FileNameSettings = (FileNameEnum)page.GetSelectedIndex("FileNameComboBox");

            exportSettings.Quotation = ExportSettingsClass.GetQuotationFromIndex(exportSettings.QuotationIndex);
            exportSettings.ColumnWidthIndex = 0;
            exportSettings.Extension = "txt";
            switch (exportSettings.DataFormat)
            {
                case DataFormatEnum.TabStop:
                    exportSettings.Delimiter = ExportSettingsClass.GetDelimiterFromIndex(1);
                    break;
                case DataFormatEnum.CSV:
                    exportSettings.Delimiter = ExportSettingsClass.GetDelimiterFromIndex(3);
                    exportSettings.Extension = "csv";
                    break;
                case DataFormatEnum.FormattedText:
                    exportSettings.Delimiter = ExportSettingsClass.GetDelimiterFromIndex(2);
                    exportSettings.ColumnWidthIndex = 1;
                    break;
                case DataFormatEnum.TDMS:
                    exportSettings.Extension = "tdms";
                    break;
                default:
                    exportSettings.Delimiter = ExportSettingsClass.GetDelimiterFromIndex(exportSettings.DelimiterIndex);
                    break;
            }

            string fileName = page.GetText("FileNameTextBox");
            if (fileName == "")
            {
                fileName = Texts.EdDefaultFileName;
            }
            PathClass folder = (PathClass)page.GetText("TargetFolderTextBox");
            exportSettings.Path = new PathClass(fileName + FileExtensions.WithDot(exportSettings.Extension)).ReplaceDirectory(folder);
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                e.CloseDialog = false;
                page.ClearAllErrors();
                if (!DirectoryUtilities.Exists((PathClass)page.GetText("TargetFolderTextBox")))
                {
                    page.SetError("TargetFolderTextBox", "", Texts.EdFolderError);
                }
                if (page.GetSelectedIndex("ModeComboBox") == (int)ModeEnum.CurrentRecording && !(documentManager.SelectedDocument is RecordingClass))
                {
                    page.SetError("ModeComboBox", "", Texts.EdNoRecordingError);
                }
                if (BaseDialog.PageBox.HasError())
                {
                    BaseDialog.PageBox.ShowErrorMessages();
                    return;
                }
                ApplySettings();
                Schedule(new ExportJobClass(exportSettings), ProgressSequenceEnum.Progress);
            }
        }

        protected override void OnSuccess()
        {
            BaseDialog.CloseModal(MessageResultEnum.Ok);
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
    }
}
