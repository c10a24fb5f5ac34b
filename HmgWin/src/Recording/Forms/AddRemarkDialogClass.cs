/*
 * Builds a dialog that creates a new remark for a recording view and adds it to the recording when
 * the user confirms. The constructor creates the remark from the given index, builds a single page
 * and wires the OK/Cancel footer, then fills the controls from the remark through RefreshData. On
 * OK, ValidateData checks both time boxes against the recording's time range and checks the text
 * length. Only if no control holds an error does UpdateData add the remark to the recording and
 * copy the page values into it. The two option combo boxes enable or disable the second time box
 * and the channel box.
 */
namespace MelriNo.HmgWin.Recording.Forms
{
    using MelriNo.Document;
    using MelriNo.Forms;
    using MelriNo.Recording;
    using MelriNo.Recording.Data;
    using MelriNo.Recording.View;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Dialog für das Hinzufügen einer Bemerkung.
    /// </summary>
    public class AddRemarkDialogClass : ManagedDialogClass
    {
        #region Felder

        /// <summary>
        /// Page holding every input control; created once in the constructor and read by
        /// RefreshData, ValidateData and UpdateData.
        /// </summary>
        private PageClass page;

        private RecordingViewClass recordingView;

        /// <summary>
        /// Remark under construction; it reaches the recording's remark list only through
        /// UpdateData, so cancelling leaves the recording untouched.
        /// </summary>
        private RemarkClass remark;

        #endregion Felder

        #region Konstruktor

        /// <summary>
        /// Initialisiert eine neue Instanz der AddRemarkDialogClass Klasse.
        /// </summary>
        /// <param name="name">Dialogname</param>
        /// <param name="index">Anker des Textes</param>
        /// <param name="recordingView">Sicht der Datei</param>
        public AddRemarkDialogClass(string name, int index, RecordingViewClass recordingView)
            : base(name)
        {
            // recordingView
            this.recordingView = recordingView;
            // RefreshData later reads this remark's RecordNumber1 to prefill the first time box.
            this.remark = new RemarkClass(index);

            // Dialog
            this.BaseDialog.Header.Caption = Texts.ArdCaption;
            this.BaseDialog.Header.Icon = Properties.Resources.Remark_32;

            // The page must be added before RefreshData runs, because that method writes into its
            // controls.
            this.page = this.CreatePage();
            this.BaseDialog.PageBox.Add(this.page);

            // Footer
            this.BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            this.BaseDialog.Footer.ButtonClick += this.FooterButtonClick;

            // Aktion
            this.RefreshData();
        }

        #endregion Konstruktor

        #region Ereignisbehandlung

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            // The dialog stays open unless a branch below explicitly allows closing.
            e.CloseDialog = false;

            if (e.Button == FooterButtonEnum.Ok)
            {
                // ValidateData sets an error text on each failing control; on failure they are
                // shown and the dialog stays open so the user can correct the input.
                if (this.ValidateData())
                {
                    // UpdateData parses the time texts without checking them, so it must only run
                    // after a successful validation.
                    this.UpdateData();
                    e.CloseDialog = true;
                }
                else
                {
                    this.BaseDialog.PageBox.ShowErrorMessages();
                }
            }
            else
            {
                // Any button other than OK closes the dialog without changing the recording.
                e.CloseDialog = true;
            }
        }

        #endregion Ereignisbehandlung

        #region private Methoden

        /// <summary>
        /// Builds a two-column page where every caption label joins the "CaptionLabels" width group
        /// so all captions share one width. The item order of the display, time format and channel
        /// option lists matters: UpdateData casts their selected indices directly to
        /// RemarkDisplayEnum, TimeOptionEnum and ChannelOptionEnum.
        /// </summary>
        private PageClass CreatePage()
        {
            // Seitenaufbau
            PageClass result = new PageClass("RemarkPage", String.Empty, 2);

            result.InsertCaptionLabel("DisplayLabel", Texts.ArdDisplayCaption);
            result.SetWidthGroup("CaptionLabels");
            result.InsertComboListBox<string>("DisplayComboListBox", 0, 20, new[] { Texts.ArdMarker, Texts.ArdText });

            result.InsertCaptionLabel("TimeFormatLabel", Texts.ArdTimeAnchorCaption);
            result.SetWidthGroup("CaptionLabels");
            result.InsertComboListBox<string>("TimeFormatComboListBox", -1, 20, new[] { Texts.ArdTimeAnchorOne, Texts.ArdTimeAnchorSpan });
            result.AddIndexChangedEvent(this.TimeFormatComboListBoxIndexChanged);

            result.InsertCaptionLabel("Time1Label", Texts.ArdTime1);
            result.SetWidthGroup("CaptionLabels");
            result.InsertTextBox("Time1TextBox", String.Empty, 20);

            result.InsertCaptionLabel("Time2Label", Texts.ArdTime2);
            result.SetWidthGroup("CaptionLabels");
            result.InsertTextBox("Time2TextBox", String.Empty, 20);

            result.InsertCaptionLabel("ChannelOptionLabel", Texts.ArdChannelOption);
            result.SetWidthGroup("CaptionLabels");
            result.InsertComboListBox<string>("ChannelOptionComboListBox", -1, 20, new[] { Texts.ArdChannelNo, Texts.ArdChannelOne, Texts.ArdChannelAll });
            result.AddIndexChangedEvent(this.ChannelOptionComboListBoxIndexChanged);

            result.InsertCaptionLabel("ChannelLabel", Texts.ArdChannel);
            result.SetWidthGroup("CaptionLabels");
            // Items are channel captions in channel order, so a selected index is the channel
            // number stored in the remark.
            result.InsertComboListBox<string>("ChannelComboListBox", 0, 20, this.GetChannelComboListBoxItems());

            result.InsertCaptionLabel("TextLabel", Texts.ArdText);
            result.InsertMultilineTextBox("TextMultilineTextBox", String.Empty, 20, 8);

            return result;
        }

        /// <summary>
        /// Only index 1 (a time span) enables the second time box; index 0 or no selection (-1)
        /// disables it.
        /// </summary>
        private void TimeFormatComboListBoxIndexChanged(PageClass sender, PageEventArgs e)
        {
            int index = sender.GetSelectedIndex(e.Name);
            sender.SetEnabled("Time2TextBox", index == 1);
        }

        private void ChannelOptionComboListBoxIndexChanged(PageClass sender, PageEventArgs e)
        {
            // The channel box is only relevant when a single channel is chosen, so it is enabled
            // for ChannelOne only.
            ChannelOptionEnum channelOption = (ChannelOptionEnum)sender.GetSelectedIndex(e.Name);
            sender.SetEnabled("ChannelComboListBox", channelOption == ChannelOptionEnum.ChannelOne);
        }

        #endregion

        #region public Methoden

        /// <summary>
        /// Returns one caption per channel from 0 to ChannelCount - 1; with zero channels the list
        /// is empty.
        /// </summary>
        public IList<string> GetChannelComboListBoxItems()
        {
            IList<string> items = new List<string>();

            int channelCount = this.recordingView.Recording.MetaData.Common.ChannelCount;
            for (int index = 0; index < channelCount; index++)
            {
                ChannelMetaDataClass channelMetaData = this.recordingView.Recording.MetaData.GetChannel(index);
                items.Add(channelMetaData.Caption);
            }

            return items;
        }

        public MessageResultEnum ShowModal()
        {
            return this.BaseDialog.ShowModal();
        }

        private void RefreshData()
        {
            this.page.SetSelectedIndex("DisplayComboListBox", 0);

            // Formats the time value of the remark's first record number, for example record 0
            // gives the text for the recording's first time value.
            string time = this.recordingView.Time.ValueToString(this.recordingView.Time.GetValue(this.remark.RecordNumber1), true);

            // The time format always starts at a single point, while the channel option and
            // channel come from the remark.
            this.page.SetSelectedIndex("TimeFormatComboListBox", 0);
            this.page.SetText("Time1TextBox", time);
            this.page.SetSelectedIndex("ChannelOptionComboListBox", (int)this.remark.ChannelOption);
            this.page.SetSelectedIndex("ChannelComboListBox", this.remark.Channel);
            this.page.SetText("TextMultilineTextBox", this.remark.Text);
        }

        /// <summary>
        /// Adds the remark first so its position in the remark list can be looked up and the
        /// display mode set on the view for that position; then time, channel and text are written
        /// into the same remark object.
        /// </summary>
        private void UpdateData()
        {
            this.recordingView.Recording.Remarks.Add(this.remark);
            int index = this.recordingView.Recording.Remarks.GetIndex(this.remark);
            this.recordingView.Remarks.SetDisplay(index, (RemarkDisplayEnum)this.page.GetSelectedIndex("DisplayComboListBox"));

            double timeSpan;
            int timeIndex = this.page.GetSelectedIndex("TimeFormatComboListBox");
            // With absolute time the text is a date and time, turned into a span from
            // DateTimeAtZero; otherwise the text is parsed as a span directly.
            if (this.recordingView.Time.Absolute)
            {
                DateTime dateTime1 = this.page.GetText("Time1TextBox").ParseDateTime();
                timeSpan = ValueUtilities.GetTimeSpan(this.recordingView.Time.MetaData.DateTimeAtZero, dateTime1);
            }
            else
            {
                timeSpan = this.page.GetText("Time1TextBox").ParseTimeSpan();
            }

            this.remark.TimeOption = (TimeOptionEnum)timeIndex;
            // NearestValue snaps a time that lies between samples to the record whose time is
            // closest.
            this.remark.RecordNumber1 = this.recordingView.Time.GetIndex(timeSpan, TimeViewClass.FitModeEnum.NearestValue);
            if ((TimeOptionEnum)timeIndex == TimeOptionEnum.TimeSpan)
            {
                if (this.recordingView.Time.Absolute)
                {
                    DateTime dateTime2 = this.page.GetText("Time2TextBox").ParseDateTime();
                    timeSpan = ValueUtilities.GetTimeSpan(this.recordingView.Time.MetaData.DateTimeAtZero, dateTime2);
                }
                else
                {
                    timeSpan = this.page.GetText("Time2TextBox").ParseTimeSpan();
                }

                this.remark.RecordNumber2 = this.recordingView.Time.GetIndex(timeSpan, TimeViewClass.FitModeEnum.NearestValue);
            }
            else
            {
                // -1 marks that a single-point remark has no second record.
                this.remark.RecordNumber2 = -1;
            }

            this.remark.ChannelOption = (ChannelOptionEnum)this.page.GetSelectedIndex("ChannelOptionComboListBox");
            // An unselected channel box returns -1, which Math.Max turns into channel 0.
            this.remark.Channel = Math.Max(0, this.page.GetSelectedIndex("ChannelComboListBox"));
            this.remark.Text = this.page.GetText("TextMultilineTextBox");
        }

        /// <summary>
        /// Checks each input and sets or clears the error on its control. The result comes from
        /// HasError, not from the last check, so a failed first time is not lost when a later check
        /// passes.
        /// </summary>
        private bool ValidateData()
        {
            ResultClass result = true;

            // Zeit1
            if (this.recordingView.Time.Absolute)
            {
                // The allowed range runs from the time of record 0 to that of record RecordCount -
                // 1, shifted onto DateTimeAtZero for absolute display.
                DateTime dateTimeMin = ValueUtilities.AddTimeSpan(this.recordingView.Time.MetaData.DateTimeAtZero, this.recordingView.Time.GetValue(0));
                DateTime dateTimeMax = ValueUtilities.AddTimeSpan(this.recordingView.Time.MetaData.DateTimeAtZero, this.recordingView.Time.GetValue(this.recordingView.MetaData.Common.RecordCount - 1));
                result = Validator.ValidateDateTimeInput(this.page.GetText("Time1TextBox"), dateTimeMin, dateTimeMax);
            }
            else
            {
                double timeSpanMin = this.recordingView.Time.GetValue(0);
                double timeSpanMax = this.recordingView.Time.GetValue(this.recordingView.MetaData.Common.RecordCount - 1);
                result = Validator.ValidateTimeSpanInput(this.page.GetText("Time1TextBox"), timeSpanMin, timeSpanMax);
            }

            this.page.SetError("Time1TextBox", String.Empty, result.ErrorMessage);


            // Zeit2
            int timeIndex = this.page.GetSelectedIndex("TimeFormatComboListBox");
            // Reset to a passing result so that, with a single time point, the second time box
            // does not receive the first time box's error.
            result = true;
            if ((TimeOptionEnum)timeIndex == TimeOptionEnum.TimeSpan)
            {
                if (this.recordingView.Time.Absolute)
                {
                    DateTime dateTimeMin = ValueUtilities.AddTimeSpan(this.recordingView.Time.MetaData.DateTimeAtZero, this.recordingView.Time.GetValue(0));
                    DateTime dateTimeMax = ValueUtilities.AddTimeSpan(this.recordingView.Time.MetaData.DateTimeAtZero, this.recordingView.Time.GetValue(this.recordingView.MetaData.Common.RecordCount - 1));
                    result = Validator.ValidateDateTimeInput(this.page.GetText("Time2TextBox"), dateTimeMin, dateTimeMax);
                }
                else
                {
                    double timeSpanMin = this.recordingView.Time.GetValue(0);
                    double timeSpanMax = this.recordingView.Time.GetValue(this.recordingView.MetaData.Common.RecordCount - 1);
                    result = Validator.ValidateTimeSpanInput(this.page.GetText("Time2TextBox"), timeSpanMin, timeSpanMax);
                }
            }

            this.page.SetError("Time2TextBox", String.Empty, result.ErrorMessage);


            // Text
            result = Validator.ValidateInputLength(this.page.GetText("TextMultilineTextBox"), 0, 81);
            this.page.SetError("TextMultilineTextBox", String.Empty, result.ErrorMessage);

            // True only when none of the three controls holds an error.
            return !this.page.HasError();
        }

        #endregion public Methoden
    }
}
