/*
 * Lets the user build a smoothed copy of a recording channel and previews it in the graphic. The
 * dialog works on a temporary channel taken to be the last one in the recording. The constructor
 * adds it, a change of source channel deletes and re-adds it, and each change of filter strength
 * recomputes its data through ChannelFilterClass. Name and color edits go straight to that
 * channel. OK keeps it; any other way of closing deletes the last channel again.
 */
namespace MelriNo.HmgWin.Recording.Forms
{
    /// <summary>
    /// Implements the channel filter dialog
    /// </summary>
    public class ChannelFilterDialogClass
        : MelriNo.Forms.ManagedDialogClass
    {
        private MelriNo.Forms.PageClass page;
        private MelriNo.Recording.View.RecordingViewClass recordingView;

        private ChannelFilterClass filter;

        private MelriNo.Recording.Presentation.GraphicClass graphic;

        /// <summary>
        /// Becomes true once the working channel exists. OK sets it back to false so that OnClosing
        /// keeps the channel.
        /// </summary>
        private bool deleteChannelAfterClosing;

        /// <summary>
        /// Page values cached by UpdateData, which every handler calls first.
        /// </summary>
        private uint color;
        private string name;
        private int channelNumber;
        private int filterValue;
        /// <summary>
        /// Initializes a new instance of the <c>ChannelFilterDialogClass</c>
        /// </summary>
        public ChannelFilterDialogClass(string name, MelriNo.Recording.View.RecordingViewClass recordingView, MelriNo.Recording.Presentation.GraphicClass graphic)
            : base(name)
        {
            this.recordingView = recordingView;
            this.filter = new ChannelFilterClass();
            this.graphic = graphic;

            this.BaseDialog.Header.Caption = Texts.CfdHeaderCaption;
            this.BaseDialog.Header.Icon = global::MelriNo.HmgWin.Properties.Resources.Filter_32;
            this.BaseDialog.Closing += OnClosing;

            this.page = this.CreatePage();
            this.BaseDialog.PageBox.Add(this.page);
            this.BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
            this.BaseDialog.Footer.ButtonClick += this.FooterButtonClick;

            // Adds a placeholder working channel, so the index-changed handler below has a last
            // channel to delete and replace.
            this.recordingView.Recording.AddChannel(0, this.recordingView.GetChannel(0).MetaData.Name, 0);
            // Calling the handlers directly fills the working channel for the initial selection
            // before the dialog is shown.
            this.ChannelListComboListBoxIndexChanged(this.page, new  MelriNo.Forms.PageEventArgs("ChannelListComboListBox") );
            this.FilterStrengthTrackBarValueChanged(this.page, new MelriNo.Forms.PageEventArgs("FilterStrengthTrackBar") );

            this.deleteChannelAfterClosing = true;
        }

        /// <summary>
        /// Occurs before the dialog is closed.
        /// </summary>
        private void OnClosing(MelriNo.Forms.DialogClass sender, MelriNo.Forms.DialogCancelEventArgs e)
        {
            if (this.deleteChannelAfterClosing == true)
            {
                // Removes the working channel when the dialog is closed without OK.
                this.recordingView.Recording.DeleteChannel(this.recordingView.MetaData.Common.ChannelCount - 1);
                this.graphic.SetInvalid();
            }
        }

        /// <summary>
        /// Occurs when a dialog button is clicked.
        /// </summary>
        private void FooterButtonClick(MelriNo.Forms.FooterClass sender, MelriNo.Forms.FooterEventArgs e)
        {
            if (e.Button == MelriNo.Forms.FooterButtonEnum.Ok)
            {
                this.deleteChannelAfterClosing = false;
                // The info text names the source channel by its caption.
                this.recordingView.Recording.FinishChannelAdded(this.recordingView.Recording.MetaData.Common.ChannelCount - 1,
                   string.Format(Texts.CfdInfoFilteredChannel,
                   this.recordingView.Recording.MetaData.GetChannel(this.channelNumber).Caption)
                   );
                this.BaseDialog.CloseModal(MessageResultEnum.Ok);
            }
        }

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        private MelriNo.Forms.PageClass CreatePage()
        {
            MelriNo.Forms.PageClass page = new MelriNo.Forms.PageClass("ChannelFilterPage", "", 2);

            page.InsertCaptionLabel("ChannelLabel", Texts.CfdChannel);
            page.SetWidthGroup("CaptionLabels");
            System.Collections.Generic.List<string> channelUnitStringList = new System.Collections.Generic.List<string>();

            for (int i = 0; i < recordingView.Common.MetaData.ChannelCount; i++)
            {
                MelriNo.Recording.View.ChannelViewClass mvc = recordingView.GetChannel(i);
                channelUnitStringList.Add(mvc.Caption);
                this.graphic.SetInvalid();
            }
            page.InsertComboListBox("ChannelListComboListBox", 0, 20, channelUnitStringList);
            page.AddIndexChangedEvent(ChannelListComboListBoxIndexChanged);
            page.Stretch();

            page.InsertCaptionLabel("FilterStrengthLabel", Texts.CfdFilterStrength);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTrackBar("FilterStrengthTrackBar", 7, 40, 7);
            page.AddValueChangedEvent(FilterStrengthTrackBarValueChanged);
            page.Stretch();

            page.InsertCaptionLabel("NameCaption", Texts.CfdName);
            page.SetWidthGroup("CaptionLabels");
            System.Windows.Forms.TextBox name = page.InsertTextBox("NameTextBox", "", 20);
            // Channel names are limited to 31 characters.
            name.MaxLength = 31;
            page.AddTextChangedEvent(this.NameTextBoxTextChanged);
            page.Stretch();

            page.InsertCaptionLabel("ColorCaption", Texts.CfdColor);
            page.SetWidthGroup("CaptionLabels");
            // CreatePage runs before the constructor adds the working channel. ChannelCount here
            // is therefore the index that channel will take, and the default color matches that
            // index.
            page.InsertColorComboBox("ChannelColorComboBox", MelriNo.Recording.RecordingUtilities.GetDefaultChannelColor(this.recordingView.Recording.MetaData.Common.ChannelCount), 20).SelectedColorChanged += this.ChannelColorComboBoxColorChanged;
            page.Stretch();

            return page;
        }

        /// <summary>
        /// Text in the name text box has changed.
        /// </summary>
        private void NameTextBoxTextChanged(MelriNo.Forms.PageClass sender, MelriNo.Forms.PageEventArgs e)
        {
            this.UpdateData();
            // Only the name and the display change here; the data need no recalculation.
            recordingView.GetChannel(this.recordingView.Recording.MetaData.Common.ChannelCount - 1).MetaData.Name = this.name;
            this.graphic.Refresh();
        }

        /// <summary>
        /// Color in the color combobox has changed.
        /// </summary>
        private void ChannelColorComboBoxColorChanged(object sender, System.EventArgs e)
        {
            this.UpdateData();
            this.recordingView.GetChannel(this.recordingView.Recording.MetaData.Common.ChannelCount - 1).Color = this.color;
            this.graphic.Refresh();
        }

        /// <summary>
        /// Handles the <c>ValueChanged</c> event of the <c>FilterStrengthTrackBarValueChanged</c>
        /// </summary>
        private void FilterStrengthTrackBarValueChanged(MelriNo.Forms.PageClass sender, MelriNo.Forms.PageEventArgs e)
        {
            this.UpdateData();
            this.filter.Initialize(this.recordingView.Recording, this.channelNumber, this.filterValue);
            // The filtered values are written into the last channel, the working one.
            this.filter.Update(this.recordingView.Recording.Data.GetChannel(this.recordingView.Recording.MetaData.Common.ChannelCount - 1));
            this.graphic.SetInvalid();
            this.graphic.Refresh();
        }

        /// <summary>
        /// Handles the <c>IndexChanged</c> event of the <c>ChannelListComboListBoxIndexChanged</c>
        /// </summary>
        private void ChannelListComboListBoxIndexChanged(MelriNo.Forms.PageClass sender, MelriNo.Forms.PageEventArgs e)
        {
            this.UpdateData();
            // A negative index leaves the working channel as it is.
            if (this.channelNumber >= 0)
            {
                // Replaces the working channel with one added for the newly selected source index,
                // current name and color, then refills its data through the filter handler.
                this.recordingView.Recording.DeleteChannel(this.recordingView.Recording.MetaData.Common.ChannelCount - 1);
                this.recordingView.Recording.AddChannel(this.channelNumber, name, color);
                this.FilterStrengthTrackBarValueChanged(sender, new MelriNo.Forms.PageEventArgs("FilterStrengthTrackBar") );
            }
        }

        /// <summary>
        ///  Shows the modal dialog.
        /// </summary>
        public MessageResultEnum ShowModal()
        {
            return this.BaseDialog.ShowModal();
        }

        private void UpdateData()
        {
            this.channelNumber = this.page.GetSelectedIndex("ChannelListComboListBox");
            this.name = this.page.GetText("NameTextBox");
            this.name = this.name.Trim();
            // An empty name falls back to the source channel's name.
            if (this.name == "")
            {
                this.name = recordingView.GetChannel(this.channelNumber).MetaData.Name;
            }
            this.color = this.page.GetSelectedColorAsUint32("ChannelColorComboBox");
            // The track bar works on a logarithmic scale, filterValue = round(10^(value/10)): 7
            // gives 5, 10 gives 10 and 20 gives 100. ChannelFilterClass then clamps the result.
            this.filterValue = System.Convert.ToInt32(System.Math.Round(System.Math.Pow(10.0, ((this.page.GetControl("FilterStrengthTrackBar") as System.Windows.Forms.TrackBar).Value / 10.0) ) ) );
        }
    }
}
