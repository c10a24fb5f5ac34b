using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelriNo;
using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Io.Forms;
using MelriNo.Recording;
using MelriNo.Recording.Forms;
using MelriNo.Recording.Presentation;
using MelriNo.Recording.View;
using MelriNo.Tests.Recording;
using Xunit;

namespace MelriNo.Tests.RecordingForms
{
    /// <summary>
    /// The graph view and the view dialogs of MelriNoRecording on a recording loaded from a file, under Xvfb.
    /// </summary>
    public class ViewDialogTests
    {
        /// <summary>Picture box whose mouse events a test can raise.</summary>
        internal class MouseBox : PictureBox
        {
            public void Drag(int x1, int y1, int x2, int y2)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x2, y2, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
            }
        }

        private static RecordingClass Load(string dir)
        {
            return RecordingTests.LoadExample(dir, 2, 500);
        }

        internal static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single(c => c.Visible);
        }

        /// <summary>Shows a modal dialog; once it is open, drive gets its form and must close it.</summary>
        internal static MessageResultEnum RunModal(Func<MessageResultEnum> showModal, Action<Form> drive)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            Exception failure = null;
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (form == null)
                {
                    return;
                }
                timer.Stop();
                try
                {
                    drive(form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    form.DialogResult = DialogResult.Abort;
                }
            };
            timer.Start();
            MessageResultEnum result = showModal();
            timer.Dispose();
            if (failure != null)
            {
                throw failure;
            }
            return result;
        }

        internal static void ClickOk(Form form)
        {
            ((Button)form.AcceptButton).PerformClick();
        }

        internal static Form ShowGraph(RecordingViewClass view, out MouseBox graph, out FormsGraphicViewClass graphicView)
        {
            Form form = new Form { ClientSize = new Size(600, 300) };
            graph = new MouseBox { Bounds = new Rectangle(0, 0, 450, 300), BackColor = Color.White };
            PictureBox legend = new PictureBox { Bounds = new Rectangle(450, 0, 150, 300) };
            form.Controls.Add(graph);
            form.Controls.Add(legend);
            graphicView = new FormsGraphicViewClass(graph, legend, view);
            form.Show();
            return form;
        }

        [Fact]
        public void GraphViewPaintsTheRecordingAndZoomAndTrackerChangeTheView()
        {
            RecordingClass recording = Load(RecordingTests.NewDirectory());
            RecordingViewClass view = recording.ViewManager[0];
            MouseBox graph;
            FormsGraphicViewClass graphicView;
            using (Form form = ShowGraph(view, out graph, out graphicView))
            {
                Bitmap image = (Bitmap)graphicView.GetImage();
                Assert.Equal(600, image.Width);
                Color channelColor = Color.FromArgb((int)(view.GetChannel(0).Color | 0xFF000000u));
                bool found = false;
                for (int x = 0; x < 450 && !found; x++)
                {
                    for (int y = 0; y < 300 && !found; y++)
                    {
                        found = image.GetPixel(x, y).ToArgb() == channelColor.ToArgb();
                    }
                }
                Assert.True(found, "the first channel's curve is drawn");

                graphicView.SetGraphicTool(GraphicToolEnum.Tracker);
                graph.Drag(200, 150, 200, 150);
                Assert.InRange(graphicView.Tracker.InterpolatedIndex1, 1, 498);

                double spanBefore = view.Time.CurrentRange.Span;
                graphicView.SetGraphicTool(GraphicToolEnum.Zoom);
                graph.Drag(150, 50, 250, 200);
                Assert.True(view.Time.CurrentRange.Span < spanBefore / 2);
                Assert.True(view.BackIsPossible);
            }
        }

        [Fact]
        public void LeftScaleKeepsItsBottomLabelInsideTheScale()
        {
            RecordingViewClass view = Load(RecordingTests.NewDirectory()).ViewManager[0];
            using (Bitmap image = new Bitmap(100, 450))
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.Clear(Color.White);
                    LeftYAxisClass axis = new LeftYAxisClass();
                    axis.Configure(view);
                    axis.SetDisplayArea(new MelriNo.Graphic.RectangleStruct(0, 0, 100, 400));
                    axis.Draw(new MelriNo.Graphic.Forms.FormsCanvasClass(graphics, new Font(FontFamily.GenericSansSerif, 8f), image.Size), new TrackerClass());
                }
                for (int y = 400; y < image.Height; y++)
                {
                    for (int x = 0; x < image.Width; x++)
                    {
                        Assert.True(image.GetPixel(x, y).ToArgb() == Color.White.ToArgb(), "drawn below the scale at " + x + ", " + y);
                    }
                }
            }
        }

        [Fact]
        public void ScaleDialogSettingsReachTheView()
        {
            RecordingViewClass view = Load(RecordingTests.NewDirectory()).ViewManager[0];
            view.GetChannel(0).CurrentRange = new RangeStruct(-3.3, 250.7);
            RecordingViewConfigurationClass configuration = new RecordingViewConfigurationClass();
            ScaleSettingsDialogClass dialog = new ScaleSettingsDialogClass("ScaleSettingsDialog", view, configuration);
            MessageResultEnum result = RunModal(dialog.ShowModal, form =>
            {
                Find<ComboBox>(form, "ValueScalingComboBox").SelectedIndex = RecordingViewConfigurationClass.VsMax;
                Find<ComboBox>(form, "GridComboBox").SelectedIndex = RecordingViewConfigurationClass.GdFine;
                ClickOk(form);
            });
            Assert.Equal(MessageResultEnum.Ok, result);
            Assert.Equal(RecordingViewConfigurationClass.VsMax, configuration.ValueScaling);
            view.Scale(configuration);
            RangeStruct range = view.GetChannel(0).CurrentRange;
            Assert.InRange(range.LowerValue, -1, 1);
            Assert.InRange(range.UpperValue, 99, 110);
        }

        [Fact]
        public void ViewDialogAppliesAChannelPageAndInformationAndTableOpen()
        {
            RecordingClass recording = Load(RecordingTests.NewDirectory());
            RecordingViewClass view = recording.ViewManager[0];
            MessageResultEnum result = RunModal(new RecordingViewDialog(view, 0, 1 + 3).ShowModal, form =>
            {
                Find<TextBox>(form, "UpperTextBox").Text = "100";
                Find<CheckBox>(form, "VisibleCheckBox").Checked = false;
                ClickOk(form);
            });
            Assert.Equal(MessageResultEnum.Ok, result);
            Assert.Equal(100, view.GetChannel(1).CurrentRange.UpperValue);
            Assert.False(view.GetChannel(1).IsVisible);
            Assert.True(view.GetChannel(0).IsVisible);

            string info = null;
            RunModal(new RecordingInformationDialog(recording).ShowModal, form =>
            {
                info = Find<TextBox>(form, "InformationTextBox").Text;
                ClickOk(form);
            });
            Assert.Contains("bar", info);
            int rows = 0, columns = 0;
            RunModal(new TableViewDialogClass("TableViewDialog", view).ShowModal, form =>
            {
                // The table sets its scroll bars (default maximum 100) when it first paints.
                FormsTests.WaitFor(() => Find<VScrollBar>(form, "TableVScrollBar").Maximum != 100);
                rows = Find<VScrollBar>(form, "TableVScrollBar").Maximum + 1;
                columns = Find<HScrollBar>(form, "TableHScrollBar").Maximum + 1;
                ClickOk(form);
            });
            Assert.Equal(new[] { 500, 2 }, new[] { rows, columns });   // every record; time and the visible channel
        }

        [Fact]
        public void FavoriteIsStoredAndApplied()
        {
            RecordingClass recording = Load(RecordingTests.NewDirectory());
            RecordingViewClass view = recording.ViewManager[0];
            RangeStruct stored = view.Time.CurrentRange;
            FavoritesManagerDialogClass dialog = new FavoritesManagerDialogClass("Main.FavoritesManagerDialog", recording);
            dialog.Show();
            Form form = Application.OpenForms.Cast<Form>().Last();
            try
            {
                Find<TextBox>(form, "NameTextBox").Text = "whole";
                Find<Button>(form, "AddButton").PerformClick();
                Assert.Equal("whole", recording.Favorites.Entries.Single().Name);

                view.ZoomX(0.2, 0.4);
                Assert.NotEqual(stored, view.Time.CurrentRange);
                Find<ListBox>(form, "FavoritesListBox").SelectedIndex = 0;
                Find<Button>(form, "ApplyButton").PerformClick();
                Assert.NotNull(dialog.Entry);
                view.SetMemoryStream(dialog.Entry.Data);
                Assert.Equal(stored, view.Time.CurrentRange);
            }
            finally
            {
                dialog.Close();
            }
        }

        [Fact]
        public void CommentIsChangedAndSaved()
        {
            string dir = RecordingTests.NewDirectory();
            RecordingClass recording = Load(dir);
            MessageResultEnum result = RunModal(new CommentDialogClass(recording).ShowModal, form =>
            {
                Find<TextBox>(form, "CommentTextBox").Text = "pump test 3";
                ClickOk(form);
            });
            Assert.Equal(MessageResultEnum.Ok, result);
            Assert.True(recording.IsModified());
            PathClass path = Path.Combine(dir, "commented.herf4");
            Assert.True(recording.SaveToFile(path));
            RecordingClass loaded = new RecordingClass();
            loaded.FilePath = path;
            Assert.True(loaded.LoadFromFile());
            Assert.Equal("pump test 3", loaded.MetaData.Common.Comment);
        }

        [Fact]
        public void PictureOfTheGraphIsSavedAsFile()
        {
            string dir = RecordingTests.NewDirectory();
            MouseBox graph;
            FormsGraphicViewClass graphicView;
            using (Form form = ShowGraph(Load(dir).ViewManager[0], out graph, out graphicView))
            {
                PictureDialogClass dialog = new PictureDialogClass("", graphicView.GetImage());
                dialog.Show();
                string path = Path.Combine(dir, "graph.png");
                Assert.True(dialog.SaveToFile(path));
                dialog.Close();
                using (Image saved = Image.FromFile(path))
                {
                    Assert.Equal(new Size(600, 300), saved.Size);
                }
            }
        }
    }
}
