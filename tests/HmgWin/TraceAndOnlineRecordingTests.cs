// The trace option, cancelling an online recording, CANopen SDO decode, a second opened
// CAN trace, and the descending scroll to a found row, through the classes HmgWin uses.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using MelriNo.Document.Forms;
using MelriNo.Forms;
using MelriNo.HmgWin;
using MelriNo.HmgWin.CanTools;
using MelriNo.HmgWin.CanTools.Forms;
using MelriNo.HmgWin.Forms;
using MelriNo.Io;
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.Forms;
using MelriNo.Hmg4k.Device.OnlineRecording;
using MelriNo.Hmg4k.Jobs;
using MelriNo.Tests.CanTools;
using MelriNo.Tests.RecordingForms;
using MelriNo.Tests.Hmg4k;
using Xunit;

namespace MelriNo.Tests.HmgWin
{
    public class TraceAndOnlineRecordingTests : ApplicationSettings
    {
        public TraceAndOnlineRecordingTests()
        {
            ini = new IniClass();   // an empty settings file
        }

        /// <summary>A trace of count SDO client messages (id 0x601) whose first is the given 8 bytes.</summary>
        private static CanTraceClass Trace(int count, ulong firstData)
        {
            StringBuilder messages = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                messages.AppendFormat("<Message Id=\"1537\" Length=\"8\" Data=\"{0}\" TimeStamp=\"{1}\" Direction=\"0\" />", i == 0 ? firstData : 0, i * 10);
            }
            return CanTraceTests.OpenTrace(
                "<CanTrace StartMillis=\"3600000\" StartDays=\"13149\" StopMillis=\"3601000\" StopDays=\"13149\">" +
                "<IdList IdListLength=\"1\"><Entry Id=\"1537\" Length=\"8\" Data=\"0\" TimeStamp=\"0\" Direction=\"0\" CycleTime=\"10\" Count=\"" + count + "\" /></IdList>" +
                "<Messages Count=\"" + count + "\">" + messages + "</Messages></CanTrace>");
        }

        [Fact]
        public void OptionsDialogTurnsTheDeviceTraceOn()
        {
            OptionsClass options = OptionsClass.GetInstance();
            options.ShowTrace = false;
            if (options.WorkingDirectory == null)
            {
                options.WorkingDirectory = (PathClass)"";
            }
            try
            {
                OptionsDialogClass dialog = new OptionsDialogClass("Trace.OptionsDialog", options);
                ViewDialogTests.RunModal(dialog.ShowModal, form =>
                {
                    ((CheckBox)form.Controls.Find("ShowTraceCheckBox", true).Single()).Checked = true;
                    ViewDialogTests.ClickOk(form);
                });
                Assert.True(options.ShowTrace);
            }
            finally
            {
                options.ShowTrace = false;
            }
        }

        /// <summary>The header's X and the dialog's Close button both end the recording as Stop; Close then closes the dialog.</summary>
        [Theory]
        [InlineData("X")]
        [InlineData("Close")]
        public void CancelDuringOnlineRecordingEndsAsStopWithoutError(string button)
        {
            var peer = DeviceJobsTests.RecordingPeer.Connect();
            var documents = new FormsDocumentManagerClass((path, mode) => null, true);
            var dialog = new MeasurementValuesDialogClass("OnlineRecording", "OnlineRecording.MeasurementValues" + button, peer.Device, null, documents, null);
            // Closes an error box, should one come up, and notes it.
            bool errorShown = false;
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (box != null)
                {
                    errorShown = true;
                    box.DialogResult = DialogResult.Abort;
                }
            };
            try
            {
                dialog.Show();
                closer.Start();
                dialog.StartRecording();
                FormsTests.WaitFor(() => dialog.OnlineRecording?.MetaData?.Common?.RecordCount == 5);
                Form form = Application.OpenForms.Cast<Form>().Last(f => f.Text == "OnlineRecording");
                // The header's cancel button is enabled once the recording's progress shows.
                FormsTests.WaitFor(() => FormsTests.Buttons(form).Any(b => b.Text == "X" && b.Enabled));
                FormsTests.Buttons(form).First(b => b.Text == button && b.Enabled).PerformClick();
                FormsTests.WaitFor(() => documents.OpenDocuments.Count == 1 || errorShown);
                FormsTests.WaitFor(() => form.Visible == (button == "X"));

                Assert.False(errorShown);
                var recording = Assert.IsAssignableFrom<OnlineRecordingClass>(Assert.Single(documents.OpenDocuments));
                Assert.Equal(RecordingStateEnum.Finished, recording.State);
                Assert.Contains(peer.RequestFrames, f => BitConverter.ToInt32(f, 8) == (int)ContentTypeEnum.OnlineRecording
                    && f.Length >= 28 && BitConverter.ToInt32(f, 20) == (int)RecordingCommandEnum.Stop);
                Assert.Equal(button == "X", form.Visible);
            }
            finally
            {
                closer.Dispose();
                dialog.Close();
                peer.Launcher.Stop();
            }
        }

        [Fact]
        public void CanOpenSdoRequestShowsIndexAndSubIndex()
        {
            // 40 40 60 00 00 00 00 00: initiate upload of object 6040, sub-index 00.
            CanTraceClass trace = Trace(1, 0x604040);
            trace.CanInterpreterMode = CanInterpreterEnum.CANopen;
            Assert.Equal("[6040, 00] Init Upload", trace.GetMultiLineCell(0, 4)[1]);
        }

        [Fact]
        public void SecondOpenedTraceIsShown()
        {
            string first = Trace(5, 0).FilePath;
            string second = Trace(2, 0).FilePath;
            CanTraceViewForm form = new CanTraceViewForm("Trace.CanTraceView");
            try
            {
                form.Show();
                form.OpenCanTrace(first);
                form.OpenCanTrace(second);
                CanTraceClass shown = (CanTraceClass)typeof(CanTraceViewForm).GetField("currentCanTrace", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Assert.Equal(second, (string)shown.FilePath);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void GoToIndexScrollsTheRowIntoView()
        {
            CanTraceClass trace = Trace(40, 0);
            trace.SortMode = SortModeEnum.Descending;
            using (Form form = new Form { ClientSize = new System.Drawing.Size(600, 200) })
            {
                PictureBox box = new PictureBox { Bounds = new System.Drawing.Rectangle(0, 0, 560, 180) };
                VScrollBar vScroll = new VScrollBar();
                HScrollBar hScroll = new HScrollBar();
                form.Controls.AddRange(new Control[] { box, vScroll, hScroll });
                FormsCanTraceClass view = new FormsCanTraceClass(box, vScroll, hScroll, null);
                view.SetData(trace);
                form.Show();
                box.Refresh();
                view.GoToIndex(10);
                // Data row 10 of 40 is view row 29 in descending order.
                Assert.Equal(29, vScroll.Value);
                // The last row in either order: the bottom page (LargeChange rows) ends with it.
                view.GoToIndex(0);
                Assert.Equal(40 - vScroll.LargeChange, vScroll.Value);
                trace.SortMode = SortModeEnum.Ascending;
                view.GoToIndex(39);
                Assert.Equal(40 - vScroll.LargeChange, vScroll.Value);
            }
        }
    }
}
