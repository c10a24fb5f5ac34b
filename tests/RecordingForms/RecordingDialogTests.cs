using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelriNo;
using MelriNo.Document;
using MelriNo.Document.Forms;
using MelriNo.Io;
using MelriNo.Recording;
using MelriNo.Recording.Attachments.Forms;
using MelriNo.Recording.Export;
using MelriNo.Recording.Export.Forms;
using MelriNo.Recording.Export.Jobs;
using MelriNo.Recording.Import;
using MelriNo.Recording.Import.Forms;
using MelriNo.Recording.Pdf.Forms;
using MelriNo.Recording.Reference;
using MelriNo.Recording.Reference.Forms;
using MelriNo.Tests.Recording;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;

namespace MelriNo.Tests.RecordingForms
{
    /// <summary>
    /// Export, import, attachments, reference recording and PDF through the dialogs MainForm opens.
    /// </summary>
    public class RecordingDialogTests : ApplicationSettings
    {
        private readonly string dir;

        public RecordingDialogTests()
        {
            ini = new IniClass();   // an empty settings file
            dir = Path.Combine(Path.GetTempPath(), "recordingforms_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
        }

        private RecordingClass Load(string name, int channelCount, int recordCount)
        {
            return RecordingTests.LoadExample(dir, channelCount, recordCount, name);
        }

        internal static FormsDocumentManagerClass Manager(params RecordingClass[] recordings)
        {
            FormsDocumentManagerClass manager = new FormsDocumentManagerClass((p, m) => new RecordingClass(), true);
            foreach (RecordingClass recording in recordings)
            {
                manager.AddDocument(recording);
            }
            return manager;
        }

        [Fact]
        public void ExportDialogWritesTabCsvFormattedAndCustomText()
        {
            RecordingClass recording = Load("example.herf4", 2, 10);
            ExportSettingsClass settings = new ExportSettingsClass();
            settings.ReadFromApplicationSettings("ExportSettings", "");
            settings.Path = Path.Combine(dir, "x");
            settings.DelimiterIndex = 2;   // custom text: blank, single quotes (quotes in every format)
            settings.QuotationIndex = 1;
            var rows = new List<string>();
            foreach (DataFormatEnum format in new[] { DataFormatEnum.TabStop, DataFormatEnum.CSV, DataFormatEnum.FormattedText, DataFormatEnum.Custom })
            {
                settings.DataFormat = format;
                new ExportDialogClass(Manager(recording), settings).ApplySettings();
                Assert.True(new ExportJobClass(settings).Execute());
                string[] lines = File.ReadAllLines(settings.Path);
                Assert.Equal(11, lines.Length);
                rows.Add(Path.GetFileName(settings.Path) + " " + lines[4].Replace('\t', '|'));
            }
            string separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            Assert.Equal(new[] { "example.txt '0.03'|'5.3'|'7.2'", "example.csv '0.03'" + separator + "'5.3'" + separator + "'7.2'",
                "example.txt '0.03'           '5.3'           '7.2'", "example.txt '0.03' '5.3' '7.2'" }, rows);

            // All recordings of a folder, each written to the target folder under its own name
            settings.Mode = ModeEnum.Folder;
            settings.ExportFolder = dir;
            settings.Path = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "folder")).FullName, "x");
            new ExportDialogClass(Manager(), settings).ApplySettings();
            Assert.True(new ExportJobClass(settings).Execute());
            Assert.Equal(11, File.ReadAllLines(Path.Combine(dir, "folder", "example.txt")).Length);

            // Cancel while the export runs: the close waits for the export's end; the dialog closes
            // with the written file instead of ending HmgWin afterwards
            settings.Mode = ModeEnum.CurrentRecording;
            ExportDialogClass dialog = new ExportDialogClass(Manager(Load("long.herf4", 2, 50000)), settings);
            ViewDialogTests.RunModal(dialog.ShowModal, form =>
            {
                ViewDialogTests.ClickOk(form);
                ((System.Windows.Forms.Button)form.CancelButton).PerformClick();
            });
            Assert.Equal(50001, File.ReadAllLines(Path.Combine(dir, "folder", "long.txt")).Length);
        }

        [Fact]
        public void ImportDialogBuildsTheRecordingOfASemicolonCsvWithHeadline()
        {
            PathClass path = Path.Combine(dir, "import.csv");
            File.WriteAllText(path, "Time;Pressure;Temp\r\n0;1.5;20\r\n0.5;1.6;21\r\n1;1.7;22\r\n");
            ImportRecordingClass import = new ImportRecordingClass();
            Assert.True(import.LoadFromFile(path));
            ImportRecordingDialogClass dialog = new ImportRecordingDialogClass(null, import);
            Assert.True(dialog.CreateRecording());
            Assert.Equal(2, dialog.Recording.MetaData.Common.ChannelCount);
            Assert.Equal("Pressure", dialog.Recording.MetaData.GetChannel(0).Name);
            Assert.Equal(22, dialog.Recording.Data.GetChannel(1).Values.GetValue(2), 6);

            File.WriteAllText(path, "Time,Pressure\r\n0,12\r\n1,13\r\n2,15\r\n");   // comma separated whole numbers
            import = new ImportRecordingClass();
            Assert.True(import.LoadFromFile(path));
            dialog = new ImportRecordingDialogClass(null, import);
            Assert.True(dialog.CreateRecording());
            Assert.Equal("Pressure", dialog.Recording.MetaData.GetChannel(0).Name);
            Assert.Equal(13, dialog.Recording.Data.GetChannel(0).Values.GetValue(1), 6);
        }

        [Fact]
        public void AttachmentIsSavedWithTheRecordingAndSavedOutAgain()
        {
            RecordingClass recording = Load("example.herf4", 1, 10);
            PathClass note = Path.Combine(dir, "note.txt");
            File.WriteAllText(note, "hello");   // not a whole number of 32-bit words
            Assert.True(new AttachmentsDialogClass(null, recording).AddAttachment(note));
            Assert.True(recording.SaveToFile());

            RecordingClass loaded = new RecordingClass();
            loaded.FilePath = recording.FilePath;
            Assert.True(loaded.LoadFromFile());
            Assert.Equal(new[] { "note.txt" }, loaded.Attachments.Names);
            PathClass copy = Path.Combine(dir, "copy.txt");
            Assert.True(loaded.Attachments.SaveToFile(0, copy));
            Assert.Equal("hello", File.ReadAllText(copy));
        }

        [Fact]
        public void PdfDialogWritesInformationAndGraphPagesWithHeader()
        {
            RecordingClass recording = Load("example.herf4", 2, 200);
            Assert.True(new CreatePdfDialogClass(null, recording, null).CreatePdf());

            PdfSharp.Pdf.PdfDocument document = PdfReader.Open(Path.Combine(dir, "example.pdf"), PdfDocumentOpenMode.ReadOnly);
            Assert.Equal(2, document.PageCount);   // recording information, graph
            List<string> texts = document.Pages.Cast<PdfSharp.Pdf.PdfPage>().SelectMany(p => ContentReader.ReadContent(p).OfType<COperator>())
                .SelectMany(o => o.Operands.OfType<CString>()).Select(s => s.Value).ToList();
            Assert.Contains("example.herf4", texts);   // header
            Assert.True(texts.Count(t => t.Contains(recording.MetaData.GetChannel(1).Name)) >= 2, string.Join("|", texts));   // information and legend
        }
    }
}
