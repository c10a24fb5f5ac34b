/*
 * Shows the recording's remarks one per page, where the user can edit the display mode, a single
 * time or a time span, the channel option, the channel and the text. Remarks can also be deleted,
 * and edits are written back on Ok. Visible position i maps to a remark index through
 * remarks.GetIndex(i), and page i of the page box is expected to hold the remark at position i;
 * both validation and write-back rely on this. With no remarks, a single placeholder page named
 * "No" is shown and Delete is disabled. Ok validates every remark page first, then updates the
 * remarks and closes.
 */
using System;
using System.Collections.Generic;
using MelriNo.Recording.View;
using MelriNo.Recording;
using MelriNo.Recording.Data;
using MelriNo.Recording.Presentation;
using MelriNo.Forms;
using MelriNo.HmgWin.Properties;

namespace MelriNo.HmgWin.Recording.Forms
{
    public class RemarksDialogClass : ManagedDialogClass
    {
        /// <summary>
        /// Taken from the recording, so a deletion made here acts on the recording's remarks at
        /// once, not only on Ok.
        /// </summary>
        private MelriNo.Recording.RemarksClass remarks;
        private RecordingViewClass recordingView;
        private GraphicClass graphic;

        /// <summary>
        /// index is a remark index, or -1 to open on the first page.
        /// </summary>
        public RemarksDialogClass(string name, int index, RecordingViewClass recordingView, GraphicClass graphic): base( name )
        {
            this.recordingView = recordingView;
            this.graphic = graphic;
            remarks = recordingView.Recording.Remarks;            

            BaseDialog.Header.Caption = Texts.RdCaption;
            BaseDialog.Header.Icon = Resources.Remark_32;

            BaseDialog.PageBox.PageSelected += new PageBoxEventHandler(PageBoxPageSelected);
            // The page list stays hidden while only one page exists, such as the placeholder page.
            BaseDialog.PageBox.ListVisibility = PageBoxClass.ListVisibilityEnum.OnlyIfMoreThanOnePage;
            
            if (remarks.Count == 0)
            {
                BaseDialog.PageBox.Add(CreateNoRemarkPage());
            }
            else
            {
                for (int i = 0; i < remarks.Count; i++)
                {
                    // Builds the page for visible position i. For example, the second visible
                    // remark with index 4 becomes page "RemarkPage4", titled "2: " followed by its
                    // time.
                    int remarkIndex = remarks.GetIndex(i);
                    PageClass page = CreateRemarkPage(remarkIndex, i);
                    RefreshRemarkData(page, remarkIndex);
                    BaseDialog.PageBox.Add(page);
                }
            }
            
            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.RdButtonDelete, FooterButtonEnum.Button3);
            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
            // Delete starts enabled only when at least one remark page exists.
            BaseDialog.Footer.SetEnabled(FooterButtonEnum.Button3, remarks.Count > 0);
            
            if (index == -1)
            {
                BaseDialog.PageBox.StartIndex = 0;
            }
            else
            {
                // The remark index is turned into its visible position, which is also the page's
                // position in the box.
                int visibleIndex = remarks.GetVisibleRemarkNumber(index);
                BaseDialog.PageBox.StartIndex = visibleIndex;
            }
        }

        private void PageBoxPageSelected(PageBoxClass sender, PageBoxEventArgs e)
        {
            UpdateControls();
        }

        private void UpdateControls()
        {
            bool enabled = false;
            if (BaseDialog.PageBox.CurrentPage != null)
            {
                // Only remark pages have names containing "RemarkPage", so selecting the
                // placeholder "No" page disables Delete.
                enabled = BaseDialog.PageBox.CurrentPage.Name.Contains("RemarkPage");
            }
            BaseDialog.Footer.SetEnabled(FooterButtonEnum.Button3, enabled);
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {

            // The footer never closes the dialog on its own. Only the explicit CloseModal after a
            // successful validation does.
            e.CloseDialog = false;
            if (e.Button == FooterButtonEnum.Ok)
            {
                if (ValidateData())
                {
                    UpdateData();
                    BaseDialog.CloseModal(MessageResultEnum.Ok);
                }
                else
                {
                    // On failure the dialog stays open and shows errors from every remark page,
                    // not only from the current one.
                    BaseDialog.PageBox.ShowErrorMessages();
                }

            }
            else if (e.Button == FooterButtonEnum.Button3)
            {
                // CreateRemarkPage passes remarks[index] when building the page, and that object
                // is read back here as Tag to find the remark to delete.
                RemarkClass remark = (RemarkClass)BaseDialog.PageBox.CurrentPage.Tag;
                // The page and its remark are removed together, so page positions keep matching
                // remark positions.
                BaseDialog.PageBox.Remove(BaseDialog.PageBox.CurrentPage.Name);
                remarks.Delete(remark);
                graphic.Refresh();
                if (BaseDialog.PageBox.PageCount > 0)
                {
                    BaseDialog.PageBox.Select(BaseDialog.PageBox[0].Name);
                }
                else
                {
                    // Once the last remark is gone, the list is hidden and the placeholder is
                    // added and selected. UpdateControls then disables Delete, because "No" is not
                    // a remark page.
                    BaseDialog.PageBox.ListVisibility = PageBoxClass.ListVisibilityEnum.Never;
                    BaseDialog.PageBox.Add(CreateNoRemarkPage());
                    BaseDialog.PageBox.Select("No");
                    UpdateControls();
                }
            }
        }

        /// <summary>
        /// index names the page and selects the remark, and visibleRemarkNumber + 1 gives the
        /// 1-based number shown in the caption.
        /// </summary>
        private PageClass CreateRemarkPage(int index, int visibleRemarkNumber)
        {
            PageClass page = new PageClass(string.Format("RemarkPage{0}", index), string.Format("{0}: {1}", visibleRemarkNumber + 1, recordingView.Time.GetText(remarks[index].RecordNumber1)), 2, remarks[index]);
            page.InsertCaptionLabel("DisplayLabel", Texts.RdDisplay);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("DisplayComboListBox", 0, 20, new string[] { Texts.RdMarker, Texts.RdText});
            page.InsertCaptionLabel("TimeFormatLabel", Texts.RdTimeAnchorCaption);
            page.SetWidthGroup("CaptionLabels");
            // Starts with no selection (-1), and RefreshRemarkData sets the real choice. Item 0 is
            // a single time and item 1 a span; UpdateData casts the index to TimeOptionEnum, so
            // the item order must match that enum.
            page.InsertComboListBox<string>("TimeFormatComboListBox", -1, 20, new string[] { Texts.RdTimeAnchorOne, Texts.RdTimeAnchorSpan });
            page.AddIndexChangedEvent(new PageEventHandler(TimeFormatComboListBoxIndexChanged));
            page.InsertCaptionLabel("Time1Label", Texts.RdTime1);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("Time1TextBox", "", 20);
            page.InsertCaptionLabel("Time2Label", Texts.RdTime2);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("Time2TextBox", "", 20);
            page.InsertCaptionLabel("ChannelOptionLabel", Texts.RdChannelOption);
            page.SetWidthGroup("CaptionLabels");
            // The item order No, One, All is cast straight to ChannelOptionEnum, so it must follow
            // that enum's order.
            page.InsertComboListBox<string>("ChannelOptionComboListBox", -1, 20, new string[] { Texts.RdChannelNo, Texts.RdChannelOne, Texts.RdChannelAll });
            page.AddIndexChangedEvent(new PageEventHandler(ChannelOptionComboListBoxIndexChanged));            
            page.InsertCaptionLabel("ChannelLabel", Texts.RdChannel);
            page.SetWidthGroup("CaptionLabels");
            // Captions come in channel order, so a combo index is a channel number.
            page.InsertComboListBox<string>("ChannelComboListBox", 0, 20, GetChannelComboListBoxItems());
            page.InsertCaptionLabel("TextLabel", Texts.RdText);
            page.InsertMultilineTextBox("TextMultilineTextBox", "", 20 , 8);
            return page;
        }

        private PageClass CreateNoRemarkPage()
        {
            PageClass page = new PageClass("No", "---", 1);
            page.InsertHeadLabel("NoRemarkHeadLabel", Texts.RdNoRemark);
            page.Stretch();
            return page;
        }

        /// <summary>
        /// Enabled time edit2 only for time format span
        /// </summary>
        private void TimeFormatComboListBoxIndexChanged(PageClass sender, PageEventArgs e)
        {
            int index = sender.GetSelectedIndex(e.Name);
            // Index 1 is the span option. Any other index disables the second time box.
            sender.SetEnabled("Time2TextBox", index == 1);
        }

        /// <summary>
        /// Enables/disables channel combo box. Disabled if channelOption is "no" or "all"
        /// </summary>
        private void ChannelOptionComboListBoxIndexChanged(PageClass sender, PageEventArgs e)
        {
            ChannelOptionEnum channelOption = (ChannelOptionEnum) sender.GetSelectedIndex(e.Name);
            // enable channelcombolistbox only for one channel option

            sender.SetEnabled("ChannelComboListBox", channelOption ==  ChannelOptionEnum.OneChannel);
        }

        public IList<string> GetChannelComboListBoxItems()
        {
            List<string> items = new List<string>();
            // Reads captions from the recording's metadata in index order, from 0 to ChannelCount
            // - 1.
            int totalChannels = recordingView.Recording.MetaData.Common.ChannelCount;
            for (int i = 0; i < totalChannels; i++)
            {
                MelriNo.Recording.Data.ChannelMetaDataClass channelMetaData = recordingView.Recording.MetaData.GetChannel(i);
                items.Add(channelMetaData.Caption);
            }
            return items;
        }

        private void RefreshRemarkData(PageClass page, int index)
        {
            RemarkClass remark = recordingView.Recording.Remarks[index];

            page.SetSelectedIndex("DisplayComboListBox", (int)recordingView.Remarks.GetDisplay(index));
            
            // The record number is turned into its time value and formatted as text. UpdateData
            // later parses this text back.
            string dateTimeString = recordingView.Time.ValueToString(recordingView.Time.GetValue(remark.RecordNumber1), true );
            
            page.SetText("Time1TextBox", dateTimeString);
            // Time2 is filled only for span remarks. Otherwise the box keeps its empty text.
            if (remark.IsSpanRemark())
            {
                page.SetSelectedIndex("TimeFormatComboListBox", 1);
                dateTimeString = recordingView.Time.ValueToString(recordingView.Time.GetValue(remark.RecordNumber2), true);

                page.SetText("Time2TextBox", dateTimeString);
            }
            else
            {
                page.SetSelectedIndex("TimeFormatComboListBox", 0);
            }
            page.SetSelectedIndex("ChannelOptionComboListBox", (int)remark.ChannelOption);
            // The stored channel number is used as the combo index, which works because the combo
            // lists every channel in order.
            page.SetSelectedIndex("ChannelComboListBox", remark.Channel);
            page.SetText("TextMultilineTextBox", remark.Text);
        }
        /// <summary>
        /// Shows dialog modal and returns the result.
        /// </summary>
        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }

        private void UpdateData()
        {
            // Page i is paired with the remark at visible position i. The placeholder page is
            // never touched, since Count is 0 whenever it is shown.
            for (int i = 0; i < remarks.Count; i++)
            {
                int index = remarks.GetIndex(i);
                UpdateData(BaseDialog.PageBox[i], index);
            }
            // Update runs for each position from 0 to Count - 1, and only after every page has
            // been written back.
            for (int i = 0; i < remarks.Count; i++)
            {
                recordingView.Recording.Remarks.Update(i);
            }
        }

        private void UpdateData(PageClass page, int index)
        {
            RemarkClass remark = remarks[index];

            recordingView.Remarks.SetDisplay(index, (RemarkDisplayEnum) page.GetSelectedIndex("DisplayComboListBox"));
            double val;
            int timeOption = page.GetSelectedIndex("TimeFormatComboListBox");
            
            // In absolute mode the entered date is converted to a span from DateTimeAtZero, so
            // both modes yield the same kind of time value for GetIndex.
            if (recordingView.Time.Absolute)
            {
                DateTime dateTime = page.GetText("Time1TextBox").ParseDateTime();
                val = ValueUtilities.GetTimeSpan(recordingView.Time.MetaData.DateTimeAtZero, dateTime);
            }
            else
            {
                val = page.GetText("Time1TextBox").ParseTimeSpan();
            }

            remark.TimeOption = (TimeOptionEnum)timeOption;
            // The time is snapped to the nearest record, so a time between two records becomes the
            // number of the closer record.
            remark.RecordNumber1 = recordingView.Time.GetIndex(val, TimeViewClass.FitModeEnum.NearestValue);

            if (timeOption == (int)TimeOptionEnum.SpanText)
            {
                if (recordingView.Time.Absolute)
                {
                    DateTime dateTime = page.GetText("Time2TextBox").ParseDateTime();
                    val = ValueUtilities.GetTimeSpan(recordingView.Time.MetaData.DateTimeAtZero, dateTime);
                }
                else
                {
                    val = page.GetText("Time2TextBox").ParseTimeSpan();
                }
                remark.RecordNumber2 = recordingView.Time.GetIndex(val, TimeViewClass.FitModeEnum.NearestValue);
            }
            else
            {
                // -1 is stored as the second record number when the remark is not a span.
                remark.RecordNumber2 = -1;
            }
            remark.ChannelOption = (ChannelOptionEnum)page.GetSelectedIndex("ChannelOptionComboListBox");
            // An unselected channel combo (-1) is stored as channel 0.
            remark.Channel = Math.Max(0, page.GetSelectedIndex("ChannelComboListBox"));
            remark.Text = page.GetText("TextMultilineTextBox");            
        }

        private bool ValidateData()
        {
            // Only the first Count pages are validated, so the placeholder page never adds errors.
            for (int i = 0; i < remarks.Count; i++)
            {
                ValidateData(BaseDialog.PageBox[i]);
            }
            return !BaseDialog.PageBox.HasError();
        }

        private void ValidateData(PageClass page)
        {
            ResultClass result = true;
            if (recordingView.Time.Absolute)
            {

                // The allowed range runs from the first record's time to the last record's
                // (RecordCount - 1), expressed as dates in absolute mode.
                DateTime minimum = ValueUtilities.AddTimeSpan(recordingView.Time.MetaData.DateTimeAtZero, recordingView.Time.GetValue(0));
                DateTime maximum = ValueUtilities.AddTimeSpan(recordingView.Time.MetaData.DateTimeAtZero, recordingView.Time.GetValue(recordingView.MetaData.Common.RecordCount - 1));


                result = Validator.ValidateDateTimeInput(page.GetText("Time1TextBox"), minimum, maximum);
            }
            else
            {
                // In relative mode the same bounds are plain time values.
                double minimum = recordingView.Time.GetValue(0);
                double maximum = recordingView.Time.GetValue(recordingView.MetaData.Common.RecordCount - 1);
                result = Validator.ValidateTimeSpanInput(page.GetText("Time1TextBox"), minimum, maximum);
            }
            page.SetError("Time1TextBox", "", result.ErrorMessage);
            int timeOption = page.GetSelectedIndex("TimeFormatComboListBox"); 
            // Reset so that a non-span remark's Time2 box gets a passing result, not Time1's
            // result.
            result = true;
            if (timeOption == (int)TimeOptionEnum.SpanText)
            {
                if (recordingView.Time.Absolute)
                {

                    DateTime minimum = ValueUtilities.AddTimeSpan(recordingView.Time.MetaData.DateTimeAtZero, recordingView.Time.GetValue(0));
                    DateTime maximum = ValueUtilities.AddTimeSpan(recordingView.Time.MetaData.DateTimeAtZero, recordingView.Time.GetValue(recordingView.MetaData.Common.RecordCount - 1));


                    result = Validator.ValidateDateTimeInput(page.GetText("Time2TextBox"), minimum, maximum);
                }
                else
                {
                    double minimum = recordingView.Time.GetValue(0);
                    double maximum = recordingView.Time.GetValue(recordingView.MetaData.Common.RecordCount - 1);
                    result = Validator.ValidateTimeSpanInput(page.GetText("Time2TextBox"), minimum, maximum);
                }
            }
            page.SetError("Time2TextBox", "", result.ErrorMessage);


            // The remark text may be empty and at most 81 characters long.
            result = Validator.ValidateInputLength(page.GetText("TextMultilineTextBox"), 0, 81);
            page.SetError("TextMultilineTextBox", "", result.ErrorMessage);
        }
    }
}
