using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.HmgWin;
using MelriNo.HmgWin.Forms;
using MelriNo.HmgWin.Recording;
using MelriNo.HmgWin.Recording.Forms;
using MelriNo.Io;
using MelriNo.Recording;
using MelriNo.Recording.Import;
using MelriNo.Recording.Import.Forms;
using MelriNo.Recording.Reference;
using MelriNo.Recording.Reference.Forms;
using MelriNo.Tests.RecordingForms;
using MelriNo.Tests.VirtualChannel;
using Xunit;

namespace MelriNo.Tests.HmgWin
{
    /// <summary>
    /// HmgWin's menu functions: delete channel, formula errors, reference recording, settings with
    /// two windows, import slips and the About dialog.
    /// </summary>
    public class MainMenuTests
    {
        private readonly string dir;

        public MainMenuTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "hmgwin_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
        }

        private ImportRecordingClass Load(string name, string csv)
        {
            PathClass path = Path.Combine(dir, name);
            File.WriteAllText(path, csv);
            ImportRecordingClass import = new ImportRecordingClass();
            Assert.True(import.LoadFromFile(path));
            return import;
        }

        private RecordingClass Import(string name, string csv)
        {
            ImportRecordingDialogClass dialog = new ImportRecordingDialogClass(null, Load(name, csv));
            Assert.True(dialog.CreateRecording());
            return dialog.Recording;
        }

        private static string Seconds(double interval, int count)
        {
            return "Time;Value\r\n" + string.Concat(Enumerable.Range(0, count).Select(i => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0};{1}\r\n", i * interval, (i + 1) * 10)));
        }

        [Fact]
        public void DeleteChannelsOkDeletesTheTickedChannel()
        {
            RecordingClass recording = CalculateChannelTests.LoadExample();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (form != null)
                {
                    timer.Stop();
                    HmgWinStartTests.AllControls(form).OfType<CheckedListBox>().Single().SetItemChecked(1, true);
                    HmgWinStartTests.AllControls(form).OfType<Button>().First(b => b.GetExtensions().ButtonType == FooterButtonEnum.Ok).PerformClick();
                }
            };
            timer.Start();
            new DeleteChannelDialogClass("", recording.ViewManager.SelectedView).ShowModal();
            timer.Dispose();
            Assert.Equal(1, recording.MetaData.Common.ChannelCount);
        }

        [Fact]
        public void WrongFormulaIsRefusedWithTheFormulaErrorText()
        {
            Assert.Equal("Error in the formula.", new CalculateChannelClass(CalculateChannelTests.LoadExample()).CheckFormula("S1 + * S2").ErrorMessage);
        }

        [Fact]
        public void ReferenceValuesArePlacedAtTheirTimes()
        {
            RecordingClass reference = Import("reference.csv", Seconds(0.5, 3));
            Assert.True(reference.SaveToFile());
            RecordingClass current = Import("current.csv", Seconds(0.1, 20));
            ReferenceRecordingSettingsClass settings = new ReferenceRecordingSettingsClass();
            ReferenceRecordingManagerClass manager = new ReferenceRecordingManagerClass(settings);
            Assert.True(new ReferenceRecordingSettingsDialog(null, manager, RecordingDialogTests.Manager(reference, current), null).Apply());

            double[] expected = Enumerable.Range(0, 20).Select(i => i < 5 ? 10.0 : i < 10 ? 20.0 : i == 10 ? 30.0 : 0.0).ToArray();
            Assert.Equal(expected, Enumerable.Range(0, 20).Select(i => current.Data.GetChannel(1).Values.GetValue(i)).ToArray());
            UpdateTests.Settings.Use(new IniClass());   // an empty settings file
            settings.WriteToApplicationSettings("ReferenceRecordingSettings", "");
            ReferenceRecordingSettingsClass read = new ReferenceRecordingSettingsClass();
            read.ReadFromApplicationSettings("ReferenceRecordingSettings", "");
            Assert.Equal(reference.FilePath, read.ReferenceRecordingPath);
        }

        [Fact]
        public void ASecondWindowKeepsTheSettingsChangedSinceTheStart()
        {
            string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            try
            {
                HmgWinContextClass context = new HmgWinContextClass();
                ApplicationSettings.Ini.SelectSection("CreatePdfDialog");
                ApplicationSettings.Ini.WriteString("MarginLeft", "30");
                context.CreateNewMainForm();
                ApplicationSettings.Ini.SelectSection("CreatePdfDialog");
                Assert.Equal("30", ApplicationSettings.Ini.ReadString("MarginLeft", ""));
                foreach (MainForm form in Application.OpenForms.OfType<MainForm>().ToList())
                {
                    form.Close();
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            }
        }

        [Fact]
        public void FixedIntervalImportReadsTheHeadlineCaptions()
        {
            ImportRecordingClass import = Load("fixed.csv", "Pressure;Temp\r\n1.5;20\r\n1.6;21\r\n");
            Assert.True(import.Parse());
            Assert.True(import.Parse(TimeColumnEnum.UserIsochronous, 0.1));
            Assert.Equal("Temp", import.GetCaption(2));
        }

        [Fact]
        public void HeaderlessImportNamesTheChannelsFromA()
        {
            ImportRecordingClass import = Load("nohead.csv", "0;1.5;20\r\n0.5;1.6;21\r\n");
            Assert.True(import.Parse());
            Assert.Equal(TimeColumnEnum.FileTimeInSeconds, import.TimeColumn);
            Assert.Equal("Channel A", import.GetCaption(1));
        }

        [Fact]
        public void TenthSecondStepsImportWithoutTimeStamps()
        {
            Assert.False(Import("tenth.csv", Seconds(0.1, 20)).MetaData.Time.HasTimeStamps);
        }

        [Fact]
        public void AboutDialogShowsItsWholeText()
        {
            new InfoDialogClass("").Show();
            Form form = Application.OpenForms.Cast<Form>().Last();
            DateTime end = DateTime.Now.AddSeconds(1);
            FormsTests.WaitFor(() => DateTime.Now > end);
            Assert.All(HmgWinStartTests.AllControls(form).OfType<Label>(), label => Assert.True(label.Right <= label.Parent.ClientSize.Width, label.Text));
            form.Close();
        }
    }
}
