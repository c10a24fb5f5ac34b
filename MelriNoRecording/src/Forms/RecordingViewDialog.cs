using System.Collections.Generic;
using System.Globalization;
using MelriNo.Forms;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// Settings of a recording view on pages: page 0 common settings (XY graphic, X channel,
    /// min/max values), page 1 the time axis, page 2 the remarks, and from page 3 on one page per
    /// channel (channel n is page n + 3). Ok checks the number fields and then applies every page
    /// to the view in one edit, which adds one history step and repaints.
    /// </summary>
    public class RecordingViewDialog : ManagedDialogClass
    {
        private RecordingViewClass recordingView;
        private PageClass commonPage;
        private PageClass timePage;
        private PageClass remarksPage;
        private List<PageClass> channelPages = new List<PageClass>();

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        /// <param name="recordingView">the view to set</param>
        /// <param name="viewIndex">number of the view within its recording (the main window always shows view 0)</param>
        /// <param name="pageIndex">page shown first: 0 common, 1 time, 2 remarks, channel + 3</param>
        public RecordingViewDialog(RecordingViewClass recordingView, int viewIndex, int pageIndex)
            : base("")
        {
            this.recordingView = recordingView;

            BaseDialog.Header.Caption = Texts.RvdCaption + " - " + recordingView.MetaData.Common.Caption;
            BaseDialog.Header.Icon = Icons.Settings_32;

            commonPage = CreateCommonPage();
            BaseDialog.PageBox.Add(commonPage);
            timePage = CreateTimePage();
            BaseDialog.PageBox.Add(timePage);
            remarksPage = CreateRemarksPage();
            BaseDialog.PageBox.Add(remarksPage);
            for (int i = 0; i < recordingView.Common.MetaData.ChannelCount; i++)
            {
                PageClass page = CreateChannelPage(i);
                channelPages.Add(page);
                BaseDialog.PageBox.Add(page);
            }
            if (pageIndex >= 0 && pageIndex < BaseDialog.PageBox.PageCount)
            {
                BaseDialog.PageBox.StartIndex = pageIndex;
            }

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
        }

        private static string ToText(double value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }

        private PageClass CreateCommonPage()
        {
            PageClass page = new PageClass("CommonPage", Texts.RvdCommon, 2);
            page.InsertCheckBox("XyGraphicCheckBox", Texts.RvdXyGraphic, recordingView.Common.XyGraphic);
            page.Span(2);
            page.InsertCaptionLabel("XChannelLabel", Texts.RvdXChannel);
            page.SetWidthGroup("CaptionLabels");
            List<string> channels = new List<string>();
            for (int i = 0; i < recordingView.Common.MetaData.ChannelCount; i++)
            {
                channels.Add(recordingView.GetChannel(i).Caption);
            }
            int xChannel = recordingView.Common.XChannel;
            page.InsertComboListBox<string>("XChannelComboBox", (xChannel >= 0 && xChannel < channels.Count) ? xChannel : -1, 30, channels);
            if (recordingView.Common.MetaData.HasMinMaxValues)
            {
                page.InsertCaptionLabel("MinMaxLabel", Texts.RvdMinMax);
                page.SetWidthGroup("CaptionLabels");
                page.InsertComboListBox<string>("MinMaxComboBox", (int)recordingView.Common.MinMaxValues, 30, MinMaxItems());
            }
            page.Stretch();
            return page;
        }

        private static List<string> MinMaxItems()
        {
            // In the order of MinMaxVisibleEnum.
            return new List<string> { Texts.RvdMinMaxCurrent, Texts.RvdMinMaxMin, Texts.RvdMinMaxMax, Texts.RvdMinMaxSpecific };
        }

        private PageClass CreateTimePage()
        {
            TimeViewClass time = recordingView.Time;
            PageClass page = new PageClass("TimePage", Texts.RvdTime, 2);
            page.InsertCaptionLabel("TimeLowerLabel", Texts.RvdLower);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("TimeLowerTextBox", ToText(time.CurrentRange.LowerValue), 20);
            page.InsertCaptionLabel("TimeUpperLabel", Texts.RvdUpper);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("TimeUpperTextBox", ToText(time.CurrentRange.UpperValue), 20);
            page.InsertCheckBox("AbsoluteCheckBox", Texts.RvdAbsolute, time.Absolute);
            page.Span(2);
            page.SetEnabled("AbsoluteCheckBox", time.MetaData.AbsolutFormatIsPossible);
            page.InsertCheckBox("AutomaticCheckBox", Texts.RvdAutomatic, time.Automatic);
            page.Span(2);
            page.InsertCaptionLabel("DecimalsLabel", Texts.RvdDecimals);
            page.SetWidthGroup("CaptionLabels");
            page.InsertNumericUpDownBox("DecimalsUpDown", "");
            page.SetMinimum("DecimalsUpDown", 0);
            page.SetMaximum("DecimalsUpDown", 9);
            page.Get<System.Windows.Forms.NumericUpDown>("DecimalsUpDown").Value = System.Math.Max(0, System.Math.Min(9, time.Decimals));
            page.Stretch();
            return page;
        }

        private PageClass CreateRemarksPage()
        {
            PageClass page = new PageClass("RemarksPage", Texts.RvdRemarks, 1);
            RemarksClass remarks = recordingView.Recording.Remarks;
            if (remarks.Count == 0)
            {
                page.InsertLabel("NoRemarksLabel", Texts.RvdNoRemarks);
                return page;
            }
            page.InsertCaptionLabel("RemarksLabel", Texts.RvdRemarkAsText);
            List<string> items = new List<string>();
            for (int i = 0; i < remarks.Count; i++)
            {
                items.Add(string.Format("{0}: {1}", i + 1, remarks[i].Text));
            }
            page.InsertCheckedListBox<string>("RemarksCheckedListBox", 40, 10, items);
            page.Stretch();
            for (int i = 0; i < remarks.Count; i++)
            {
                page.SetItemChecked("RemarksCheckedListBox", i, recordingView.Remarks.GetDisplay(i) == RemarkDisplayEnum.Text);
            }
            return page;
        }

        private PageClass CreateChannelPage(int index)
        {
            ChannelViewClass channel = recordingView.GetChannel(index);
            PageClass page = new PageClass("ChannelPage" + index, channel.CaptionAndUnit, 2);
            page.InsertCheckBox("VisibleCheckBox", Texts.RvdVisible, channel.IsVisible);
            page.Span(2);
            page.InsertCaptionLabel("ColorLabel", Texts.RvdColor);
            page.SetWidthGroup("CaptionLabels");
            page.InsertColorComboBox("ColorComboBox", channel.Color | 0xFF000000u, 20);
            page.InsertCaptionLabel("LowerLabel", Texts.RvdLower);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("LowerTextBox", ToText(channel.CurrentRange.LowerValue), 20);
            page.InsertCaptionLabel("UpperLabel", Texts.RvdUpper);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("UpperTextBox", ToText(channel.CurrentRange.UpperValue), 20);
            page.InsertCheckBox("LeftScaleCheckBox", Texts.RvdLeftScale, channel.ShowLeftScale);
            page.Span(2);
            page.InsertCheckBox("RightScaleCheckBox", Texts.RvdRightScale, channel.ShowRightScale);
            page.Span(2);
            if (recordingView.Common.MetaData.HasMinMaxValues)
            {
                page.InsertCaptionLabel("MinMaxLabel", Texts.RvdMinMax);
                page.SetWidthGroup("CaptionLabels");
                page.InsertComboListBox<string>("MinMaxComboBox", (int)channel.MinMaxValues, 30, MinMaxItems());
            }
            page.Stretch();
            return page;
        }

        /// <summary>
        /// Reads a lower/upper pair of a page; sets an error on the page when a field is no number
        /// or the lower value is not below the upper one. Fields left as shown keep the current
        /// range exactly (the shown text may be rounded).
        /// </summary>
        private bool ReadRange(PageClass page, string lowerName, string upperName, RangeStruct current, out RangeStruct range)
        {
            double lower;
            double upper;
            range = current;
            if (page.GetText(lowerName) == ToText(current.LowerValue) && page.GetText(upperName) == ToText(current.UpperValue))
            {
                return true;
            }
            if (!double.TryParse(page.GetText(lowerName), NumberStyles.Float, CultureInfo.CurrentCulture, out lower))
            {
                page.SetError(lowerName, "", Texts.RvdNumberError);
                return false;
            }
            if (!double.TryParse(page.GetText(upperName), NumberStyles.Float, CultureInfo.CurrentCulture, out upper))
            {
                page.SetError(upperName, "", Texts.RvdNumberError);
                return false;
            }
            if (!(lower < upper))
            {
                page.SetError(upperName, "", Texts.RvdRangeError);
                return false;
            }
            range = new RangeStruct(lower, upper);
            return true;
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button != FooterButtonEnum.Ok)
            {
                return;
            }
            RangeStruct timeRange;
            RangeStruct[] channelRanges = new RangeStruct[channelPages.Count];
            timePage.ClearAllErrors();
            bool valid = ReadRange(timePage, "TimeLowerTextBox", "TimeUpperTextBox", recordingView.Time.CurrentRange, out timeRange);
            for (int i = 0; i < channelPages.Count; i++)
            {
                channelPages[i].ClearAllErrors();
                valid &= ReadRange(channelPages[i], "LowerTextBox", "UpperTextBox", recordingView.GetChannel(i).CurrentRange, out channelRanges[i]);
            }
            if (!valid)
            {
                BaseDialog.PageBox.ShowErrorMessages();
                e.CloseDialog = false;
                return;
            }

            recordingView.BeginEdit();
            recordingView.Common.XyGraphic = commonPage.GetChecked("XyGraphicCheckBox");
            int xChannel = commonPage.GetSelectedIndex("XChannelComboBox");
            if (xChannel >= 0)
            {
                recordingView.Common.XChannel = xChannel;
            }
            if (recordingView.Common.MetaData.HasMinMaxValues)
            {
                recordingView.Common.MinMaxValues = (MinMaxVisibleEnum)commonPage.GetSelectedIndex("MinMaxComboBox");
            }

            TimeViewClass time = recordingView.Time;
            if (time.MetaData.AbsolutFormatIsPossible)
            {
                time.Absolute = timePage.GetChecked("AbsoluteCheckBox");
            }
            time.Automatic = timePage.GetChecked("AutomaticCheckBox");
            if (!time.Automatic)
            {
                time.Decimals = (int)timePage.Get<System.Windows.Forms.NumericUpDown>("DecimalsUpDown").Value;
            }
            time.CurrentRange = timeRange;

            for (int i = 0; i < recordingView.Recording.Remarks.Count; i++)
            {
                recordingView.Remarks.SetDisplay(i, remarksPage.GetItemChecked("RemarksCheckedListBox", i) ? RemarkDisplayEnum.Text : RemarkDisplayEnum.Marker);
            }

            for (int i = 0; i < channelPages.Count; i++)
            {
                PageClass page = channelPages[i];
                ChannelViewClass channel = recordingView.GetChannel(i);
                channel.IsVisible = page.GetChecked("VisibleCheckBox");
                channel.Color = page.GetSelectedColorAsUint32("ColorComboBox") & 0xFFFFFFu;
                channel.CurrentRange = channelRanges[i];
                channel.ShowLeftScale = page.GetChecked("LeftScaleCheckBox");
                channel.ShowRightScale = page.GetChecked("RightScaleCheckBox");
                if (recordingView.Common.MetaData.HasMinMaxValues)
                {
                    channel.MinMaxValues = (MinMaxVisibleEnum)page.GetSelectedIndex("MinMaxComboBox");
                }
            }
            recordingView.EndEdit();
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
    }
}
