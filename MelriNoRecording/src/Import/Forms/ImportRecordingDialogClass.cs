using System.Collections.Generic;
using System.IO;
using System.Text;
using MelriNo.Forms;
using MelriNo.Io;

namespace MelriNo.Recording.Import.Forms
{
    /// <summary>
    /// Shows what ImportRecordingClass detected in a loaded CSV or text file (delimiter, headline,
    /// time column, channels, the first rows) and lets the user choose delimiter and time column
    /// again. Ok builds the recording, which the caller then opens.
    /// </summary>
    public class ImportRecordingDialogClass : ManagedDialogClass
    {
        private static readonly char[] delimiters = new char[] { ';', ',', '\t', '|', '#', ' ' };

        private ImportRecordingClass import;
        private PageClass page;
        private ResultClass parseResult;

        public ImportRecordingDialogClass(string name, ImportRecordingClass import)
            : base(name)
        {
            this.import = import;

            BaseDialog.Header.Caption = string.Format(Texts.IrdCaption, import.FileName.FileName);

            // The file is first parsed with everything detected automatically.
            parseResult = import.Parse();

            page = CreatePage();
            BaseDialog.PageBox.Add(page);
            ShowParseResult();

            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Apply);
            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
        }

        /// <summary>
        /// The recording built by Ok; null before.
        /// </summary>
        public RecordingClass Recording { get; private set; }

        private PageClass CreatePage()
        {
            PageClass page = new PageClass("ImportPage", "", 2);

            page.InsertCaptionLabel("DelimiterLabel", Texts.IrdDelimiter);
            page.SetWidthGroup("CaptionLabels");
            int delimiterIndex = System.Array.IndexOf(delimiters, import.Delimiter);
            page.InsertComboListBox<string>("DelimiterComboBox", delimiterIndex, 20,
                new List<string> { Texts.IrdSemicolon, Texts.IrdComma, Texts.IrdTab, "|", "#", Texts.IrdSpace });

            page.InsertCaptionLabel("TimeColumnLabel", Texts.IrdTimeColumn);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("TimeColumnComboBox", (int)import.TimeColumn, 20,
                new List<string> { Texts.IrdTimeNone, Texts.IrdTimeStamps, Texts.IrdTimeSeconds, Texts.IrdTimeInterval });

            page.InsertCaptionLabel("IntervalLabel", Texts.IrdInterval);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("IntervalTextBox", "1", 20);

            page.InsertCaptionLabel("InfoLabel", Texts.IrdDetected);
            page.SetWidthGroup("CaptionLabels");
            page.InsertReadOnlyTextBox("InfoTextBox", "", 40);

            page.InsertReadOnlyMultilineTextBox("PreviewTextBox", "", 70, 15);
            page.Span(2);

            page.Stretch();
            return page;
        }

        /// <summary>
        /// Parses the file again with the delimiter and time column chosen on the page.
        /// </summary>
        public ResultClass Parse()
        {
            int delimiterIndex = page.GetSelectedIndex("DelimiterComboBox");
            if (delimiterIndex >= 0)
            {
                import.Delimiter = delimiters[delimiterIndex];
            }
            double interval;
            if (!page.GetText("IntervalTextBox").TryParseDouble(out interval))
            {
                interval = 1;
            }
            parseResult = import.Parse((TimeColumnEnum)page.GetSelectedIndex("TimeColumnComboBox"), interval);
            ShowParseResult();
            return parseResult;
        }

        private void ShowParseResult()
        {
            if (!parseResult)
            {
                page.SetText("InfoTextBox", parseResult.ErrorMessage);
                page.SetText("PreviewTextBox", "");
                return;
            }
            page.SetText("InfoTextBox", string.Format(Texts.IrdInfo, import.ChannelCount, import.RecordCount));

            // Captions, then the first rows, as the recording will hold them.
            int columnCount = import.ChannelCount + (import.TimeColumn == TimeColumnEnum.None ? 0 : 1);
            StringBuilder preview = new StringBuilder();
            List<string> cells = new List<string>();
            for (int column = 0; column < columnCount; column++)
            {
                cells.Add(import.GetCaption(column));
            }
            preview.AppendLine(string.Join("\t", cells));
            for (int record = 0; record < System.Math.Min(import.RowCount, import.RecordCount); record++)
            {
                cells.Clear();
                for (int column = 0; column < columnCount; column++)
                {
                    cells.Add(import.GetTextValue(column, record));
                }
                preview.AppendLine(string.Join("\t", cells));
            }
            page.SetText("PreviewTextBox", preview.ToString());
        }

        /// <summary>
        /// Builds the recording from the parsed file; it takes the file's name.
        /// </summary>
        public ResultClass CreateRecording()
        {
            if (!parseResult)
            {
                return parseResult;
            }
            MemoryStream stream = new MemoryStream();
            ResultClass result = import.SaveToBinaryStream(stream);
            if (result)
            {
                RecordingClass recording = new RecordingClass();
                recording.FilePath = import.FileName.ReplaceExtension("herf4");
                result = recording.ImportBinary(stream);
                if (result)
                {
                    Recording = recording;
                }
            }
            return result;
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Apply)
            {
                e.CloseDialog = false;
                Parse();
            }
            else if (e.Button == FooterButtonEnum.Ok)
            {
                ResultClass result = CreateRecording();
                if (!result)
                {
                    e.CloseDialog = false;
                    StandardWindows.ShowResultMessage(result);
                }
                else
                {
                    BaseDialog.CloseModal(MessageResultEnum.Ok);
                }
            }
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
    }
}
