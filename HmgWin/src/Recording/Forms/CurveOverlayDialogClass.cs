/*
 * Runs a two-page wizard that overlays a second open recording on the selected recording and
 * replaces it with the result. The selection page lists other open recordings with the same ticks
 * per sample, plus the channels of both recordings as checked lists. Next builds an
 * OverlayRecordingClass from the checked channels, adds it to the document manager and switches to
 * the overlay page, where a scroll bar shifts the overlay by records and redraws the graphic.
 * Finish exports the overlay to memory, re-imports it as a RecordingClass and swaps it in. The
 * added and finished flags let the Closed handler remove the temporary overlay when the dialog is
 * left before Finish.
 */
namespace MelriNo.HmgWin.Recording.Forms
{
    using MelriNo.Document;
    using MelriNo.Forms;
    using MelriNo.HmgWin.Properties;
    using MelriNo.Recording;
    using MelriNo.Recording.Data;
    using MelriNo.Recording.Presentation;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog zum Einblenden.
    /// </summary>
    public class CurveOverlayDialogClass : ManagedDialogClass
    {
        #region Felder

        private DocumentManagerClass documentManager;
        private GraphicClass graphic;

        private PageClass selectionPage;

        private RecordingClass baseRecording;

        private PageClass overlayPage;

        /// <summary>
        /// added is set once Next put the overlay into the document manager, finished once Finish
        /// ran; together they decide the cleanup in BaseDialogClosed.
        /// </summary>
        private bool added;
        private bool finished;

        /// <summary>
        /// Scroll bar created in CreateOverlayPage; its real range is set only after the overlay
        /// recording is built.
        /// </summary>
        private ScrollBar scrollBar;

        /// <summary>
        /// Stays null until Next builds the overlay; the scroll handler and SetLargeChange depend
        /// on it.
        /// </summary>
        private OverlayRecordingClass newRecording;

        #endregion Felder

        #region Konstruktor

        /// <summary>
        /// Initialisiert eine neue Instanz der CurveOverlayDialogClass Klasse.
        /// </summary>
        /// <param name="name">Dialogname</param>
        /// <param name="documentManager">Dokumentenmanager</param>
        /// <param name="graphic">Diagramm</param>
        public CurveOverlayDialogClass(string name, DocumentManagerClass documentManager, GraphicClass graphic)
            : base(name)
        {
            this.documentManager = documentManager;
            this.graphic = graphic;
            this.BaseDialog.Header.Caption = Texts.OvlDialogTitle;
            this.BaseDialog.Header.Icon = Resources.Overlay_32;

            this.baseRecording = this.documentManager.SelectedDocument as RecordingClass;

            bool possible;
            // possible is false when the base recording is not isochronous or no other recording
            // matches; then Next stays disabled and the wizard cannot proceed.
            this.selectionPage = this.CreateSelectionPage(out possible);
            this.BaseDialog.PageBox.Add(this.selectionPage);

            this.overlayPage = this.CreateOverlayPage();
            this.BaseDialog.PageBox.Add(this.overlayPage);
            // With the page list hidden, pages change only through the footer, which selects
            // OverlayPage on Next.
            this.BaseDialog.PageBox.ListVisibility = PageBoxClass.ListVisibilityEnum.Never;

            this.BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Next);
            this.BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Finish);
            this.BaseDialog.Footer.SetEnabled(FooterButtonEnum.Next, possible);
            // Finish stays disabled until Next has built the overlay, because Finish uses
            // newRecording.
            this.BaseDialog.Footer.SetEnabled(FooterButtonEnum.Finish, false);
            this.BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            this.BaseDialog.Footer.ButtonClick += this.FooterButtonClick;

            this.BaseDialog.Closed += this.BaseDialogClosed;

            this.newRecording = null;
        }

        private void BaseDialogClosed(DialogClass sender, EventArgs e)
        {
            // Removes the overlay document added by Next when the dialog closes by any way other
            // than Finish, such as Cancel; this relies on the overlay still being the selected
            // document.
            if (this.added && !this.finished)
            {
                this.documentManager.RemoveDocument(this.documentManager.SelectedDocument);
            }
        }

        #endregion Konstruktor

        #region Ereignisbehandlung

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Next)
            {
                // Next is disabled right after this branch, so the overlay is built and added only
                // once.
                this.BuildNewRecording();

                this.scrollBar.SmallChange = 1;
                // Offsets range from 2 - N to N - 2 for N overlay records. Example with N = 100:
                // Minimum is -98, and SetLargeChange makes the reachable top 98.
                this.scrollBar.Minimum = 2 - this.newRecording.OverlayRecordCount;
                this.SetLargeChange(10);
                // Mono keeps the value its layout moved into the first range (-8 for -1 to 1 with
                // a large change of 10); the overlay starts without offset, as on .NET.
                this.scrollBar.Value = 0;

                this.BaseDialog.PageBox.Select("OverlayPage");
                this.BaseDialog.Footer.SetEnabled(FooterButtonEnum.Next, false);
                this.BaseDialog.Footer.SetEnabled(FooterButtonEnum.Finish, true);
            }
            else if (e.Button == FooterButtonEnum.Finish)
            {
                this.Finish();
            }
        }

        #endregion Ereignisbehandlung

        #region private Methoden

        /// <summary>
        /// Returns a page with only an error label when the base recording is not isochronous or no
        /// candidate exists; otherwise a file combo box and two checked channel lists, and only
        /// then sets possible to true.
        /// </summary>
        private PageClass CreateSelectionPage(out bool possible)
        {
            PageClass result = new PageClass("CurveOverlayDialog", String.Empty, 2);

            possible = false;
            if (!this.baseRecording.MetaData.Time.IsIsochronous)
            {
                result.InsertLabel("ErrorTextLabel", Texts.OvlErrorIsochronous);
                return result;
            }

            List<RecordingClass> overlayRecordingList = new List<RecordingClass>();
            IList<IDocument> list = this.documentManager.OpenDocuments;
            int ticksPerSample = this.baseRecording.MetaData.Time.TicksPerSample;
            for (int n = 0; n < list.Count; n++)
            {
                // A candidate must have the base recording's ticks per sample and must not be the
                // base recording itself.
                if ((ticksPerSample == (list[n] as RecordingClass).MetaData.Time.TicksPerSample) && ((list[n] as RecordingClass) != this.baseRecording))
                {
                    overlayRecordingList.Add(list[n] as RecordingClass);
                }
            }

            if (overlayRecordingList.Count >= 1)
            {
                result.InsertLabel("FileSelectionLabel", Texts.OvlSelect);
                result.Span(2);
                result.InsertComboListBox<RecordingClass>("FileListComboListBox", 0, 20, overlayRecordingList);
                result.AddIndexChangedEvent(this.FileListComboListBoxIndexChanged);
                result.Span(2);
                result.Fit();

                result.InsertLabel("FirstRecordingLabel", Texts.OvlRecording1);
                result.SetWidthGroup("ChannelsGroup");
                result.InsertLabel("SecondRecordingLabel", Texts.OvlRecording2);
                result.SetWidthGroup("ChannelsGroup");

                // The shared channel list is filled for the base recording, then refilled for the
                // first candidate, and all items of each box start checked.
                this.FillChannelList(this.baseRecording, ref this.channelMetaDataList);
                result.InsertCheckedListBox<ChannelItemStruct>("BaseChannelsCheckedListBox", 30, 10, this.channelMetaDataList);
                this.SetItemChecked(result, "BaseChannelsCheckedListBox", this.channelMetaDataList.Count, true);
                result.SetWidthGroup("ChannelsGroup");
                this.FillChannelList(overlayRecordingList[0], ref this.channelMetaDataList);
                result.InsertCheckedListBox<ChannelItemStruct>("ChannelsCheckedListBox", 30, 10, this.channelMetaDataList);
                this.SetItemChecked(result, "ChannelsCheckedListBox", this.channelMetaDataList.Count, true);
                result.SetWidthGroup("ChannelsGroup");

                possible = true;
            }
            else
            {
                result.InsertLabel("ErrorTextLabel", Texts.OvlErrorSecond);
            }

            return result;
        }

        private PageClass CreateOverlayPage()
        {
            // Five-column page for the step size radio buttons and the offset scroll bar.
            PageClass result = new PageClass("OverlayPage", String.Empty, 5);

            result.InsertLabel("TimeLabel", Texts.OvlFit);
            result.Stretch();
            result.InsertLabel("StepLabel", Texts.OvlStep);
            result.InsertRadioButton("Step1", "1", true);
            result.AddClickEvent(this.StepHandler);
            result.InsertRadioButton("Step10", "10", false);
            result.AddClickEvent(this.StepHandler);
            result.InsertRadioButton("Step100", "100", false);
            result.AddClickEvent(this.StepHandler);
            result.InsertRadioButton("Step1000", "1000", false);
            result.AddClickEvent(this.StepHandler);

            result.InsertLabel("DataSetOffsetLabel", Texts.OvlRecords);
            result.InsertLabel("DataSetOffset", String.Empty);
            result.Stretch();
            // Starts with a placeholder range of -1 to 1 at value 0, because the overlay record
            // count is unknown until Next.
            this.scrollBar = result.InsertScrollBar("OffsetScrollBar", -1, 1, 0);
            result.AddValueChangedEvent(this.OffsetScrollBarValueChanged);
            result.Stretch();

            return result;
        }

        #region Überlagergruppe

        /// <summary>
        /// Each step sets SmallChange to the chosen size and LargeChange to ten times it;
        /// SetLargeChange also adjusts Maximum so the reachable range stays the same.
        /// </summary>
        private void StepHandler(PageClass sender, PageEventArgs e)
        {
            if (sender.GetChecked("Step1"))
            {
                this.scrollBar.SmallChange = 1;
                this.SetLargeChange(10);
            }
            else if (sender.GetChecked("Step10"))
            {
                this.scrollBar.SmallChange = 10;
                this.SetLargeChange(100);
            }
            else if (sender.GetChecked("Step100"))
            {
                this.scrollBar.SmallChange = 100;
                this.SetLargeChange(1000);
            }
            else if (sender.GetChecked("Step1000"))
            {
                this.scrollBar.SmallChange = 1000;
                this.SetLargeChange(10000);
            }
        }

        private void SetLargeChange(int largeChange)
        {
            // A Windows Forms scroll bar can only reach Maximum - LargeChange + 1, so adding
            // largeChange - 1 keeps the top value at OverlayRecordCount - 2 for every step.
            // Example with 100 records and a large change of 100: Maximum is 197, the top value
            // 98.
            this.scrollBar.Maximum = this.newRecording.OverlayRecordCount - 2 + largeChange - 1;
            this.scrollBar.LargeChange = largeChange;
        }

        private void OffsetScrollBarValueChanged(PageClass sender, PageEventArgs e)
        {
            // Mono's scroll bar also reports a change when the page is laid out, before the
            // overlay recording is built.
            if (this.newRecording == null)
            {
                return;
            }
            // The value is the record offset: it is shown in the label, applied to the overlay,
            // and the graphic is invalidated and refreshed to redraw it.
            int value = this.scrollBar.Value;
            sender.SetText("DataSetOffset", value.ToString());
            this.newRecording.OverlayOffset = value;
            this.graphic.SetInvalid();
            this.graphic.Refresh();
        }

        /// <summary>
        /// Choosing another file refills the second checked list with that recording's channels,
        /// all checked.
        /// </summary>
        private void FileListComboListBoxIndexChanged(PageClass sender, PageEventArgs e)
        {
            RecordingClass rec = sender.GetSelectedItem<RecordingClass>(e.Name);

            this.FillChannelList(rec, ref this.channelMetaDataList);
            this.selectionPage.SetListItems<ChannelItemStruct>("ChannelsCheckedListBox", this.channelMetaDataList);
            this.SetItemChecked(this.selectionPage, "ChannelsCheckedListBox", this.channelMetaDataList.Count, true);
        }

        /// <summary>
        /// Channel entry for the checked lists; ToString returns the caption, so the list shows the
        /// caption while Index keeps the channel number.
        /// </summary>
        private struct ChannelItemStruct
        {
            public int Index;
            public string Name;

            public override string ToString()
            {
                return this.Name;
            }
        }

        private List<ChannelItemStruct> channelMetaDataList = new List<ChannelItemStruct>();

        /// <summary>
        /// Clears the list, then adds one entry per channel from 0 to ChannelCount - 1.
        /// </summary>
        private void FillChannelList(RecordingClass rec, ref List<ChannelItemStruct> list)
        {
            list.Clear();

            for (int index = 0; index < rec.MetaData.Common.ChannelCount; index++)
            {
                ChannelItemStruct channelItem;
                channelItem.Index = index;
                channelItem.Name = rec.MetaData.GetChannel(index).Caption;

                list.Add(channelItem);
            }
        }

        /// <summary>
        /// Sets the first count items of the named list to value.
        /// </summary>
        private void SetItemChecked(PageClass page, string name, int count, bool value)
        {
            for (int i = 0; i < count; i++)
            {
                page.SetItemChecked(name, i, value);
            }
        }

        #endregion Überlagergruppe

        #endregion private Methoden

        #region public Methoden

        public MessageResultEnum ShowModal()
        {
            return this.BaseDialog.ShowModal();
        }

        /// <summary>
        /// Check states are read by channel index, with arrays sized by each recording's channel
        /// count, so this relies on the checked lists having been filled from the same two
        /// recordings.
        /// </summary>
        private void BuildNewRecording()
        {
            bool[] baseChannelChecked = new bool[this.baseRecording.MetaData.Common.ChannelCount];
            for (int channel = 0; channel < baseChannelChecked.Length; channel++)
            {
                baseChannelChecked[channel] = this.selectionPage.GetItemChecked("BaseChannelsCheckedListBox", channel);
            }

            RecordingClass overlayRecording = this.selectionPage.GetSelectedItem<RecordingClass>("FileListComboListBox");

            bool[] overlayChannelChecked = new bool[overlayRecording.MetaData.Common.ChannelCount];
            for (int channel = 0; channel < overlayChannelChecked.Length; channel++)
            {
                overlayChannelChecked[channel] = this.selectionPage.GetItemChecked("ChannelsCheckedListBox", channel);
            }

            this.newRecording = new OverlayRecordingClass();
            this.newRecording.Build(this.baseRecording, baseChannelChecked, overlayRecording, overlayChannelChecked);

            this.documentManager.AddDocument(this.newRecording);
            // Marks the overlay for removal in BaseDialogClosed unless Finish runs.
            this.added = true;
        }

        /// <summary>
        /// Completes the overlay, then round-trips it through a binary export and import in memory
        /// so the result is a RecordingClass carrying the overlay's file path.
        /// </summary>
        private void Finish()
        {
            this.newRecording.FinishOverlay();

            MemoryStream memoryStream = new MemoryStream();
            if (((RecordingClass)this.newRecording).ExportBinary(memoryStream))
            {
                RecordingClass recording = new RecordingClass();
                recording.FilePath = this.newRecording.GetFilePath();
                // ImportBinary rewinds the stream, so the read starts at the beginning of the export.
                bool result = recording.ImportBinary(memoryStream);

                RecordingMetaDataClass metaData = recording.MetaData;
                // Rebuilds the info entries from the imported metadata.
                metaData.Common.SetInfo(metaData.Common.CreateInfos());

                recording.ViewManager.SelectedView.FullScale();

                if (result)
                {
                    // Only on a successful import is the selected document closed and replaced;
                    // otherwise the overlay stays open.
                    this.documentManager.DirectCloseDocument(this.documentManager.SelectedDocument);
                    this.documentManager.AddDocument(recording);
                }
            }

            this.finished = true;
            // finished is set before CloseModal so the Closed handler does not remove any
            // document.
            this.BaseDialog.CloseModal(MessageResultEnum.Yes);
        }
        #endregion public Methoden
    }
}
