using System.Linq;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.HmgWin;
using MelriNo.HmgWin.Forms;
using MelriNo.HmgWin.Recording.Forms;
using MelriNo.Io;
using MelriNo.Recording;
using MelriNo.Recording.View;
using MelriNo.Tests.Recording;
using Xunit;
using static MelriNo.Tests.RecordingForms.ViewDialogTests;

namespace MelriNo.Tests.HmgWin
{
    /// <summary>
    /// HmgWin's filter, overlay and options dialogs as MainForm opens them, under Xvfb.
    /// </summary>
    public class RecordingToolDialogTests
    {
        private static void Click(Form form, FooterButtonEnum button)
        {
            FormsTests.Buttons(form).First(b => b.GetExtensions().ButtonType == button).PerformClick();
        }

        [Fact]
        public void FilteredChannelIsAddedAsTheMovingAverageOfTheChosenChannel()
        {
            RecordingClass recording = RecordingTests.LoadExample(RecordingTests.NewDirectory(), 2, 200);
            RecordingViewClass view = recording.ViewManager[0];
            MouseBox graph;
            MelriNo.Recording.Forms.FormsGraphicViewClass graphicView;
            using (ShowGraph(view, out graph, out graphicView))
            {
                MessageResultEnum result = RunModal(new ChannelFilterDialogClass("FilterChannelDialog", view, graphicView).ShowModal, form =>
                {
                    Find<ComboBox>(form, "ChannelListComboListBox").SelectedIndex = 1;
                    Find<TrackBar>(form, "FilterStrengthTrackBar").Value = 10;   // 10 ^ (10 / 10) = 10 records
                    ClickOk(form);
                });
                Assert.Equal(MessageResultEnum.Ok, result);
            }
            Assert.Equal(3, recording.MetaData.Common.ChannelCount);
            Assert.Equal(recording.MetaData.GetChannel(1).Name, recording.MetaData.GetChannel(2).Name);
            double[] values = Enumerable.Range(96, 10).Select(i => recording.Data.GetChannel(1).Values.GetValue(i)).ToArray();
            Assert.Equal(values.Average(), recording.Data.GetChannel(2).Values.GetValue(100), 1);
        }

        [Fact]
        public void CurveOverlayLaysTheSecondRecordingOverTheSelectedOneWithItsOffset()
        {
            string dir = RecordingTests.NewDirectory();
            RecordingClass second = RecordingTests.LoadExample(dir, 1, 80, "second.herf4");
            RecordingClass first = RecordingTests.LoadExample(dir, 2, 100, "first.herf4");
            var documents = RecordingForms.RecordingDialogTests.Manager(second, first);
            MouseBox graph;
            MelriNo.Recording.Forms.FormsGraphicViewClass graphicView;
            using (ShowGraph(first.ViewManager[0], out graph, out graphicView))
            {
                RunModal(new CurveOverlayDialogClass("CurveOverlayDialog", documents, graphicView).ShowModal, form =>
                {
                    Click(form, FooterButtonEnum.Next);
                    Find<ScrollBar>(form, "OffsetScrollBar").Value = 5;
                    Click(form, FooterButtonEnum.Finish);
                });
            }
            RecordingClass overlay = (RecordingClass)documents.SelectedDocument;
            Assert.Equal(new[] { 3, 3 }, new[] { documents.OpenDocuments.Count, overlay.MetaData.Common.ChannelCount });
            Assert.Equal(80, overlay.MetaData.Common.RecordCount);
            Assert.Equal(first.Data.GetChannel(0).Values.GetValue(15), overlay.Data.GetChannel(0).Values.GetValue(10));   // shifted by the offset
            Assert.Equal(second.Data.GetChannel(0).Values.GetValue(10), overlay.Data.GetChannel(2).Values.GetValue(10));
        }

        [Fact]
        public void OptionsSetInTheDialogAreKeptInTheSettings()
        {
            UpdateTests.Settings.Use(new IniClass());
            OptionsClass options = OptionsClass.GetInstance();
            options.ReadFromApplicationSettings("Options", "");   // as MainForm at the start
            string dir = RecordingTests.NewDirectory();
            RunModal(new OptionsDialogClass("OptionsDialog", options).ShowModal, form =>
            {
                Find<ComboBox>(form, "LanguageComboListBox").SelectedIndex = 2;
                Find<TextBox>(form, "WorkingDirectoryTextBox").Text = dir;
                ClickOk(form);
            });
            options.WriteToApplicationSettings("Options", "");   // as MainForm on closing
            options.SelectedLanguage = null;
            options.WorkingDirectory = null;

            options.ReadFromApplicationSettings("Options", "");
            Assert.Equal(new[] { "fr-FR", dir }, new[] { options.SelectedLanguage.GetUiLanguageCode(), (string)options.WorkingDirectory });
        }
    }
}
