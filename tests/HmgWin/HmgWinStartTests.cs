using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.HmgWin;
using MelriNo.Io;
using MelriNo.Io.Forms;
using MelriNo.Recording;
using MelriNo.Tests.Recording;
using Xunit;

namespace MelriNo.Tests.HmgWin
{
    /// <summary>
    /// The program's start as Main runs it: HmgWinContextClass opens the main window and gets the
    /// command-line arguments.
    /// </summary>
    public class HmgWinStartTests
    {
        private static T Get<T>(MainForm form, string field)
        {
            return (T)typeof(MainForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>Starts the program with a recording of MelriNoRecording's example writer on the command line.</summary>
        private static MainForm Start(out string path)
        {
            path = (string)RecordingTests.LoadExample(RecordingTests.NewDirectory(), 2, 100, "start.herf4").FilePath;
            HmgWinContextClass context = new HmgWinContextClass();
            context.SetNewArgs(new string[] { path });
            MainForm form = Application.OpenForms.OfType<MainForm>().Last();
            ListBox list = Get<ListBox>(form, "openRecordingListBox");
            FormsTests.WaitFor(() => list.Items.Count > 0);
            return form;
        }

        [Fact]
        public void StartShowsTheMainWindowWithItsMenusAndTheCommandLineRecording()
        {
            string path;
            MainForm form = Start(out path);
            Assert.True(form.Visible);
            Assert.Equal(new[] { "File", "Edit", "Tools", "View", "Device", "Extras", "Help" },
                form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray());
            Assert.Equal("start.herf4", Get<ListBox>(form, "openRecordingListBox").Items.Cast<object>().Single().ToString());
            Assert.Equal(path, Get<Label>(form, "recordingCaptionLabel").Text);
            form.Close();
        }

        [Fact]
        public void ClosingAModifiedRecordingAsksAndSavesOnYes()
        {
            string path;
            MainForm form = Start(out path);
            Get<RecordingClass>(form, "currentRecording").Remarks.Add(3, 7).Text = "valve";
            Timer timer = new Timer { Interval = 100 };
            string question = null;
            timer.Tick += (s, e) =>
            {
                Form prompt = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (prompt != null)
                {
                    timer.Stop();
                    question = string.Join(" ", AllControls(prompt).OfType<Label>().Select(l => l.Text));
                    AllControls(prompt).OfType<Button>().First(b => b.GetExtensions().ButtonType == FooterButtonEnum.Yes).PerformClick();
                }
            };
            timer.Start();
            Get<ToolStripMenuItem>(form, "closeRecordingToolStripMenuItem").PerformClick();
            timer.Dispose();

            Assert.Contains("Save these changes", question);
            Assert.Equal(0, Get<ListBox>(form, "openRecordingListBox").Items.Count);
            RecordingClass saved = new RecordingClass() { FilePath = path };
            Assert.True(saved.LoadFromFile());
            Assert.Equal("valve", saved.Remarks[0].Text);
            form.Close();
        }

        [Fact]
        public void SettingsWrittenOnCloseAreReadAtTheNextStart()
        {
            string path;
            Start(out path).Close();
            Assert.Contains(path, File.ReadAllText(FormsApplicationSettings.FilePath));

            HmgWinContextClass context = new HmgWinContextClass();
            MainForm form = Application.OpenForms.OfType<MainForm>().Last();
            Assert.Contains(path, Get<ToolStripMenuItem>(form, "recentFilesToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().Select(item => item.Text));
            form.Close();
        }

        internal static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in AllControls(control))
                {
                    yield return child;
                }
            }
        }
    }
}
