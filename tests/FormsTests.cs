using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelriNo.Document;
using MelriNo.Document.Forms;
using MelriNo.Forms;
using MelriNo.Graphic;
using MelriNo.Graphic.Forms;
using MelriNo.Io;
using MelriNo.Io.Forms;
using MelriNo.Jobs;
using Xunit;

namespace MelriNo.Tests
{
    public class FormsTests
    {
        /// <summary>
        /// Waits for a modal dialog, notes its footer buttons and clicks the given one.
        /// </summary>
        private static List<FooterButtonEnum> Answer(FooterButtonEnum answer)
        {
            List<FooterButtonEnum> shown = new List<FooterButtonEnum>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                List<Button> buttons = form == null ? new List<Button>() : Buttons(form).ToList();
                Button button = buttons.FirstOrDefault(b => b.GetExtensions().ButtonType == answer);
                if (button != null)
                {
                    timer.Stop();
                    shown.AddRange(buttons.Select(b => b.GetExtensions().ButtonType));
                    button.PerformClick();
                }
            };
            timer.Start();
            return shown;
        }

        internal static IEnumerable<Button> Buttons(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is Button) yield return (Button)control;
                foreach (Button button in Buttons(control)) yield return button;
            }
        }

        internal static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        [Theory]
        [InlineData(MessageButtonsEnum.Ok, "Ok", MessageResultEnum.Ok)]
        [InlineData(MessageButtonsEnum.OkCancel, "Ok,Cancel", MessageResultEnum.Cancel)]
        [InlineData(MessageButtonsEnum.AbortRetryIgnore, "Abort,Retry,Ignore", MessageResultEnum.Ignore)]
        [InlineData(MessageButtonsEnum.YesNoCancel, "Yes,No,Cancel", MessageResultEnum.No)]
        [InlineData(MessageButtonsEnum.YesNo, "Yes,No", MessageResultEnum.Yes)]
        [InlineData(MessageButtonsEnum.RetryCancel, "Retry,Cancel", MessageResultEnum.Retry)]
        public void MessageShowsTheButtonsAndReturnsTheClickedOne(MessageButtonsEnum buttons, string expected, MessageResultEnum answer)
        {
            List<FooterButtonEnum> shown = Answer((FooterButtonEnum)(int)answer);
            MessageResultEnum result = StandardWindows.ShowMessage(MessageIconEnum.Question, "Caption", "Text", buttons);
            Assert.Equal(expected.Split(',').Select(n => (FooterButtonEnum)Enum.Parse(typeof(FooterButtonEnum), n)), shown);
            Assert.Equal(answer, result);
        }

        [Fact]
        public void ApplicationButtonKeepsTheDialogOpenUntilCloseIsClicked()
        {
            DialogClass dialog = new DialogClass();
            dialog.Header.Caption = "Caption";
            PageClass page = new PageClass("", "", 1);
            page.InsertLabel("", "Text");
            dialog.PageBox.Add(page);
            dialog.Footer.InsertApplicationSpecificButton("Apply", FooterButtonEnum.Button1);
            dialog.Footer.InsertStandardButton(FooterButtonEnum.Close);
            int clicks = 0;
            dialog.Footer.ButtonClick += (s, e) => { if (e.Button == FooterButtonEnum.Button1) clicks++; };
            Answer(FooterButtonEnum.Button1);
            Timer close = new Timer { Interval = 600 };
            close.Tick += (s, e) => { close.Stop(); Answer(FooterButtonEnum.Close); };
            close.Start();
            Assert.Equal(MessageResultEnum.Cancel, dialog.ShowModal());
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void PageBoxSwitchesPages()
        {
            DialogClass dialog = new DialogClass();
            PageClass a = new PageClass("A", "Page A", 1);
            a.InsertLabel("", "a");
            PageClass b = new PageClass("B", "Page B", 1);
            b.InsertLabel("", "b");
            dialog.PageBox.Add(a);
            dialog.PageBox.Add(b);
            PageClass selected = null;
            dialog.PageBox.PageSelected += (s, e) => selected = e.Page;
            dialog.Show();
            Assert.Same(a, dialog.PageBox.CurrentPage);
            dialog.PageBox.Select("B");
            Assert.Same(b, dialog.PageBox.CurrentPage);
            Assert.Same(b, selected);
            Assert.True(b.Panel.Visible);
            Assert.False(a.Panel.Visible);
            dialog.Close();
        }

        [Fact]
        public void DocumentManagerOpensOnceAndKeepsTheRecentFiles()
        {
            string folder = Path.Combine(Path.GetTempPath(), "MelriNoFormsTest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "a.ini");
            File.WriteAllText(file, "[S]\r\nK=1\r\n");
            FormsDocumentManagerClass manager = new FormsDocumentManagerClass((path, mode) => new IniFileClass { FilePath = path }, true);

            manager.OpenDocument(new PathClass(file));
            manager.OpenDocument(new PathClass(file));
            Assert.Single(manager.OpenDocuments);
            IniFileClass ini = (IniFileClass)manager.SelectedDocument;
            ini.SelectSection("S");
            Assert.Equal("1", ini.ReadString("K", ""));
            Assert.True(manager.CloseDocument(ini));

            // A file that does not load is reported and leaves the recent files.
            string missing = Path.Combine(folder, "missing.ini");
            manager.AddRecentFile(new PathClass(missing));
            Answer(FooterButtonEnum.Ok);
            manager.OpenDocument(new PathClass(missing));
            Assert.Empty(manager.OpenDocuments);
            Assert.Equal(new[] { new PathClass(file) }, manager.RecentFiles);

            // At most 50 recent files; a known file moves to the top.
            for (int i = 0; i < 55; i++)
            {
                manager.AddRecentFile(new PathClass(Path.Combine(folder, i + ".ini")));
            }
            manager.AddRecentFile(new PathClass(Path.Combine(folder, "10.ini")));
            Assert.Equal(DocumentManagerClass.MaxRecentFileCount, manager.RecentFiles.Count);
            Assert.Equal(new PathClass(Path.Combine(folder, "10.ini")), manager.RecentFiles[0]);
            Directory.Delete(folder, true);
        }

        private class ValueJob : JobClass
        {
            public bool Fail;
            public int Value;
            public override void RequestAbort() { }
            protected override void InternalExecute()
            {
                if (Fail) throw new UserException("failed");
                Value = 42;
            }
        }

        private class JobDialog : AsyncDialogClass
        {
            public List<string> Calls = new List<string>();
            public JobDialog() : base("", false)
            {
                PageClass page = new PageClass("", "", 1);
                page.InsertLabel("", "Job");
                BaseDialog.PageBox.Add(page);
                BaseDialog.Header.Caption = "Job";
            }
            public void Run(JobClass job) { Schedule(job, ProgressSequenceEnum.DirectProgress); }
            public DialogClass Dialog { get { return BaseDialog; } }
            protected override void OnSuccess() { Calls.Add("Success " + ((ValueJob)CurrentJob).Value); }
            protected override void OnError() { Calls.Add("Error " + JobResult.ErrorMessage); }
            protected override void OnLauncherReady() { Calls.Add("Ready"); }
        }

        [Fact]
        public void AsyncDialogRunsJobsAndReportsTheirOutcome()
        {
            JobDialog dialog = new JobDialog();
            dialog.Show();
            dialog.Run(new ValueJob());
            WaitFor(() => dialog.Calls.Count == 2);
            Assert.Equal(new[] { "Success 42", "Ready" }, dialog.Calls);

            // An error is shown, then reported; the launcher is not declared ready after it.
            WaitFor(() => !dialog.Dialog.MessageHeader.Active);
            Answer(FooterButtonEnum.Ok);
            dialog.Run(new ValueJob { Fail = true });
            WaitFor(() => dialog.Calls.Count == 3);
            Assert.Equal("Error failed", dialog.Calls[2]);
            dialog.Close();
        }
    }
}
