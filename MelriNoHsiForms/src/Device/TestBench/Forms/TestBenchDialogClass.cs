/*
 * Builds a test-bench diagnostic window from the channels, port bits, panel items, options and
 * functions that the device's test bench manager exposes, and keeps it in step with the device
 * through scheduled jobs. The constructor lays out the control groups, a row of refresh-interval
 * radio buttons and the footer buttons. Diagram, or each OnRefresh while Start is active, calls
 * Synchronize, which validates the page, copies entered values into the manager's objects and
 * queues a transfer job. QueueSchedule hands only one job at a time to Schedule and keeps the rest
 * in jobQueue until OnLauncherReady takes the next one. OnSuccess writes the received input values
 * back into the page, and OnError stops automatic synchronization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using MelriNo.Forms;
using MelriNo.Firmware;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Jobs;
namespace MelriNo.Hsi.Device.TestBench.Forms
{
    public class TestBenchDialogClass:DeviceDialogClass
    {
        /// <summary>
        /// Stays null until the Statistic link is first clicked; OnSuccess updates statistics and
        /// the log only once it has been set.
        /// </summary>
        ChannelStatisticDataClass statistic;
        /// <summary>
        /// Names of the five refresh radio buttons; RefreshTimeChangeEvent switches on these same
        /// strings, so they must match the names passed to InsertRadioButton.
        /// </summary>
        private const String RefreshTimeButton0 = "RefreshTimeButton0";
        private const String RefreshTimeButton1 = "RefreshTimeButton1";
        private const String RefreshTimeButton2 = "RefreshTimeButton2";
        private const String RefreshTimeButton3 = "RefreshTimeButton3";
        private const String RefreshTimeButton4 = "RefreshTimeButton4";
        

        /// <summary>
        /// Pairs a job with its progress sequence so that a deferred Schedule call can later be
        /// made with the same two arguments.
        /// </summary>
        private struct QueueJobStruct
        {
            public JobClass Job;
            public ProgressSequenceEnum ProgressSequence;
            public QueueJobStruct(JobClass job, ProgressSequenceEnum progressSequence)
            {
                Job = job;
                ProgressSequence = progressSequence;
            }
        }

        /// <summary>
        /// True while no job from QueueSchedule is in flight; QueueSchedule clears it when it
        /// dispatches, and OnLauncherReady sets it back only once jobQueue is empty.
        /// </summary>
        private bool transmitterIsReady = true;
        private List<QueueJobStruct> jobQueue = new List<QueueJobStruct>();
        /// <summary>
        /// Serializes jobs: when the flag is set, the job goes straight to Schedule and the flag is
        /// cleared; otherwise it is appended to jobQueue, which OnLauncherReady drains first in,
        /// first out. Example: a function job requested while a transfer is running waits until the
        /// transfer's launcher reports ready.
        /// </summary>
        protected void QueueSchedule(JobClass job, ProgressSequenceEnum progressSequence)
        {
            if (transmitterIsReady)
            {
                transmitterIsReady = false;
                Schedule(job, progressSequence);
            }
            else
            {
                jobQueue.Add(new QueueJobStruct(job, progressSequence));
            }
        }

        /// <summary>
        /// The single page that holds every control; event handlers and the Read/Write methods
        /// address controls on it by the model objects' Id strings.
        /// </summary>
        public PageClass page;
        private TestBenchManagerClass testBenchManager;
        private bool autoSynchronize;
        /// <summary>
        /// Id of the text box the user is typing in, or "" after it is left; the Read methods skip
        /// that Id so a half-typed value is not sent. It starts as null, which matches no Id.
        /// </summary>
        private String inEditMode;
        /// <summary>
        /// Index into GetOutputChannels of the "..." button last clicked, parsed from the button
        /// name "ButtonN".
        /// </summary>
        private int selectedButton;
        /// <summary>
        /// Number of the function whose hint the list tooltip currently shows; -1 before the first
        /// hover.
        /// </summary>
        private int hoverdFunctionNumber = -1;
        /// <summary>
        /// Guards Synchronize so that at most one transfer job is pending; cleared when one is
        /// queued and set again by OnSuccess for a transfer job or by OnError.
        /// </summary>
        private bool transferTestBenchData = true;
        /// <summary>
        /// The group builders run in a fixed order, with dividers between them, then the refresh
        /// row and the footer. RefreshButtons at the end puts the footer into its stopped state,
        /// because autoSynchronize starts false.
        /// </summary>
        public TestBenchDialogClass(string name, MelriNo.Hsi.Device.DeviceClass device)
            : base(name, device, true)
        {
            testBenchManager = device.TestBenchManager;
            BaseDialog.Header.Caption = Texts.DiagnosticDialogWindowCaption;
            BaseDialog.Form.Text = Texts.DiagnosticDialogWindowCaption;
            page = new PageClass("", "", 3);
            page.BeginSubpanel("", 1, 2);
            InsertInputControlsToDialog(page);
            page.EndSubPanel();
            page.BeginSubpanel("", 1, 3);
            InsertOutputControlsToDialog(page);
            page.EndSubPanel();
            page.BeginSubpanel("", 1, 2);
            InsertOptionsControlsToDialog(page);
            page.EndSubPanel();
            page.InsertDivider("", 0);
            page.Stretch();
            page.BeginSubpanel("", 1, 2);
            InsertInputPanelControlsToDialog(page);
            page.EndSubPanel();
            page.BeginSubpanel("", 1, 2);
            InsertOutputPanelControlsToDialog(page);
            page.EndSubPanel();
            page.BeginSubpanel("", 1, 2);
            InsertMiscControlsToDialog(page);
            page.EndSubPanel();
            page.InsertDivider("", 20);
            page.Stretch();
            page.Anchor();
            page.InsertCaptionLabel("", Texts.RefreshTimeCaption);
            page.NextRow();
            page.BeginSubpanel("RefreshSubPanel", 1, 6);
            // Only the first button starts checked; the same handler is attached to each button
            // right after it is inserted.
            page.InsertRadioButton(RefreshTimeButton0, "0,2", true);
            page.AddCheckedChangedEvent(RefreshTimeChangeEvent);
            page.InsertRadioButton(RefreshTimeButton1, "0,5", false);
            page.AddCheckedChangedEvent(RefreshTimeChangeEvent);
            page.InsertRadioButton(RefreshTimeButton2, "1", false);
            page.AddCheckedChangedEvent(RefreshTimeChangeEvent);
            page.InsertRadioButton(RefreshTimeButton3, "2", false);
            page.AddCheckedChangedEvent(RefreshTimeChangeEvent);
            page.InsertRadioButton(RefreshTimeButton4, "5", false);
            page.AddCheckedChangedEvent(RefreshTimeChangeEvent);
            page.EndSubPanel();
            // The page is added to the dialog only after all controls exist, so every control is
            // in place when the dialog shows it.
            BaseDialog.PageBox.Add(page);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Diagram);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Start);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Stop);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);
            // The footer handler handles Diagram, Start and Stop; Close is not handled in it.
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
            RefreshButtons();
        }
        /// <summary>
        /// A radio button raises the event when it becomes unchecked as well as when it becomes
        /// checked, so GetChecked lets only the newly checked button set the interval. The labels
        /// are seconds with a comma decimal separator, and each case sets those seconds times 1000:
        /// choosing "2" sets TimerInterval to 2000.
        /// </summary>
        private void RefreshTimeChangeEvent(PageClass sender, PageEventArgs e)
        {
            switch (e.Name)
            {
                case RefreshTimeButton0:
                    if (sender.GetChecked(RefreshTimeButton0))
                    {
                        BaseDialog.TimerInterval = 200;
                    }
                    break;
                case RefreshTimeButton1:
                    if (sender.GetChecked(RefreshTimeButton1))
                    {
                        BaseDialog.TimerInterval = 500;
                    }
                    break;
                case RefreshTimeButton2:
                    if (sender.GetChecked(RefreshTimeButton2))
                    {
                        BaseDialog.TimerInterval = 1000;
                    }
                    break;
                case RefreshTimeButton3:
                    if (sender.GetChecked(RefreshTimeButton3))
                    {
                        BaseDialog.TimerInterval = 2000;
                    }
                    break;
                case RefreshTimeButton4:
                    if (sender.GetChecked(RefreshTimeButton4))
                    {
                        BaseDialog.TimerInterval = 5000;
                    }
                    break;
            }
        }
        /// <summary>
        /// Reports whether Start has switched on synchronization on each OnRefresh.
        /// </summary>
        public bool IsAutoRefresh()
        {
            return autoSynchronize;
        }
        /// <summary>
        /// Closes the statistic window and, for each output channel, a dialog registered as
        /// "UpDownDialog" followed by the channel Id, after checking IsOpen for each name.
        /// </summary>
        private void CloseDialogs()
        {
            DialogManager.Close("StatisticDialog");
            IList<OutputValueClass> channelInputs = testBenchManager.GetOutputChannels();
            foreach (var value in channelInputs)
            {
                if (DialogManager.IsOpen("UpDownDialog" + value.Id))
                {
                    DialogManager.Close("UpDownDialog" + value.Id);
                }
            }
        }
        /// <summary>
        /// Diagram starts a single Synchronize, and only while no message header is active. Start
        /// and Stop just toggle autoSynchronize, which OnRefresh reads, and then update the button
        /// states.
        /// </summary>
        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Diagram)
            {
                if (!BaseDialog.MessageHeader.Active)
                {
                    Synchronize();
                }
            }
            else if (e.Button == FooterButtonEnum.Start)
            {
                autoSynchronize = true;
                RefreshButtons();
            }
            else if (e.Button == FooterButtonEnum.Stop)
            {
                autoSynchronize = false;
                RefreshButtons();
            }
        }
        /// <summary>
        /// Diagram and Start are enabled exactly when automatic synchronization is off, and Stop
        /// exactly when it is on, so the user cannot start twice or stop twice.
        /// </summary>
        private void RefreshButtons()
        {
            BaseDialog.Footer.SetEnabled(FooterButtonEnum.Diagram, !autoSynchronize);
            BaseDialog.Footer.SetEnabled(FooterButtonEnum.Start, !autoSynchronize);
            BaseDialog.Footer.SetEnabled(FooterButtonEnum.Stop, autoSynchronize);
        }
        /// <summary>
        /// Passes each output channel box's text to that channel's ValidateData and sets the
        /// control's error to the resulting message; the errors collect on the page box, which
        /// ValidateDataFromDialog then checks.
        /// </summary>
        private void ValidateOutputDataFromDialog(PageClass page)
        {
            IList<OutputValueClass> channelInputs = testBenchManager.GetOutputChannels();
            String text = "";
            foreach (var value in channelInputs)
            {
                text = page.GetText(value.Id);
                // The channel is looked up again by Name, and that object's ValidateData is called
                // rather than one on the list entry.
                ResultClass result = testBenchManager.GetOutputChannel(value.Name).ValidateData(text);
                page.SetError(value.Id, "", result.ErrorMessage);
            }
        }
        /// <summary>
        /// Same validation pattern as for output channels, applied to the display text boxes.
        /// </summary>
        private void ValidateOutputPanelDataFromDialog(PageClass page)
        {
            IList<DisplayClass> displayOutputs = testBenchManager.GetDisplays();
            String text = "";
            foreach (var value in displayOutputs)
            {
                text = page.GetText(value.Id);
                ResultClass result = testBenchManager.GetDisplay(value.Name).ValidateData(text);
                page.SetError(value.Id, "", result.ErrorMessage);
            }
        }
        /// <summary>
        /// Same validation pattern, applied to the parameter text boxes.
        /// </summary>
        private void ValidateOptionsDataFromDialog(PageClass page)
        {
            IList<OutputValueClass> displayOutputs = testBenchManager.GetParameters();
            String text = "";
            foreach (var value in displayOutputs)
            {
                text = page.GetText(value.Id);
                ResultClass result = testBenchManager.GetParameter(value.Name).ValidateData(text);
                page.SetError(value.Id, "", result.ErrorMessage);
            }
        }
        /// <summary>
        /// All three validators run before HasError is checked, so every invalid field gets its
        /// error mark, not only the first one found.
        /// </summary>
        private bool ValidateDataFromDialog(PageClass page)
        {
            ValidateOutputDataFromDialog(page);
            ValidateOutputPanelDataFromDialog(page);
            ValidateOptionsDataFromDialog(page);
            return !page.Box.HasError();
        }
        /// <summary>
        /// Marks the box as being edited, tints it and revalidates the output channel boxes. It
        /// does this for parameter boxes too, since those use the same handler.
        /// </summary>
        private void TextChanged(PageClass sender, PageEventArgs e)
        {
            inEditMode = e.Name;
            sender.SetBackgroundColor(e.Name, Color.MistyRose);
            ValidateOutputDataFromDialog(page);
        }
        /// <summary>
        /// Also reached from the Return key and from the up-down dialog. Clearing inEditMode lets
        /// the next Synchronize read this box again.
        /// </summary>
        public void TextBoxLeave(PageClass sender, PageEventArgs e)
        {
            inEditMode = "";
            sender.SetBackgroundColor(e.Name, Color.White);
        }
        /// <summary>
        /// Shows a read-only box per input channel and an LED per bit of each input port byte,
        /// using the model Ids as control names so WriteInputDataToDialog can find them. The
        /// heading appears only when channels exist, but the Statistic link is always added.
        /// </summary>
        private void InsertInputControlsToDialog(PageClass page)
        {
            IList<InputValueClass> channelInputs = testBenchManager.GetInputChannels();
            IList<BinaryInputByteClass> inputPortBytes = testBenchManager.GetInputPortBytes();
            if (channelInputs.Count > 0)
            {
                page.InsertHeadLabel("InputHead", Texts.DiagnosticDialogInput);
                page.Span(2);
            }
            foreach (var value in channelInputs)
            {
                page.InsertLabel(value.Id + "_caption", value.Caption);
                page.InsertReadOnlyTextBox(value.Id, string.Empty, 15);
                page.SetTooltip(value.Id, value.GetHintText());
            }
            page.InsertLinkLabel("Statistic", Texts.ChannelStatistic);
            page.AddClickEvent(StatisticClickEvent);
            page.Stretch();
            foreach (var value in inputPortBytes)
            {
                page.InsertHeadLabel(value.Id + "_caption", value.Caption);
                page.SetTooltip(value.Id + "_caption", value.GetHintText());
                page.Span(2);
                IList<BinaryInputBitClass> bitList = value.GetBitList();
                foreach (var item in bitList)
                {
                    page.InsertLabel(item.Id + "_caption", item.Caption);
                    page.InsertLed(item.Id, false, LedColorEnum.Green);
                    page.SetTooltip(item.Id, item.GetHintText());
                }
            }
        }
        /// <summary>
        /// Adds an editable box per output channel, filled with its default value, followed by a
        /// "..." button. The buttons are named Button0, Button1 and so on in list order, and
        /// ButtonClickEvent maps that number back to the channel list. Each output port bit gets a
        /// check box on its own row.
        /// </summary>
        private void InsertOutputControlsToDialog(PageClass page)
        {
            IList<OutputValueClass> channelOutputs = testBenchManager.GetOutputChannels();
            IList<BinaryOutputByteClass> outputPortBytes = testBenchManager.GetOutputPortBytes();
            if (channelOutputs.Count > 0)
            {
                page.InsertHeadLabel("OutputHead", Texts.DiagnosticDialogOutput);
                page.Span(3);
            }
            int buttonNumber = 0;
            foreach (var value in channelOutputs)
            {
                page.InsertLabel(value.Id + "_caption", value.Caption);
                TextBox textBox = page.InsertTextBox(value.Id, value.DefaultValue.ToString(), 15);
                textBox.KeyDown += new KeyEventHandler(tb_KeyDown);
                page.SetTooltip(value.Id, value.GetHintText());
                page.AddTextChangedEvent(TextChanged);
                page.AddTextBoxLeaveEvent(TextBoxLeave);
                page.InsertButton("Button" + buttonNumber, "...");
                page.AddClickEvent(ButtonClickEvent);
                buttonNumber++;
            }
            foreach (var value in outputPortBytes)
            {
                page.InsertHeadLabel(value.Id + "_caption", value.Caption);
                page.SetTooltip(value.Id + "_caption", value.GetHintText());
                page.Span(3);
                IList<BinaryOutputBitClass> bitList = value.GetBitList();
                foreach (var item in bitList)
                {
                    page.InsertLabel(item.Id + "_caption", item.Caption);
                    page.InsertCheckBox(item.Id, null, item.DefaultValue);
                    page.SetTooltip(item.Id, item.GetHintText());
                    page.NextRow();
                }
            }
        }
        /// <summary>
        /// Return ends editing the same way leaving the box does; the text box's Name serves as the
        /// control Id.
        /// </summary>
        private void tb_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                TextBoxLeave(page, new PageEventArgs((sender as TextBox).Name));
            }
        }
        /// <summary>
        /// "Button2" gives index 2, which selects channelOutputs[2]. The starting value is the
        /// box's text if it parses as an integer, otherwise the channel's current value; the range
        /// bounds give min and max. The index is captured in a local so the lambda restores
        /// selectedButton before each change, because clicking another button in the meantime
        /// overwrites the field.
        /// </summary>
        private void ButtonClickEvent(PageClass sender, PageEventArgs e)
        {
            selectedButton = e.Name.Replace("Button", "").ParseInt32();
            // A second click on the same button while its dialog is open does nothing.
            if (!DialogManager.IsOpen(Name + ".UpDownDialog" + selectedButton))
            {
                IList<OutputValueClass> channelOutputs = testBenchManager.GetOutputChannels();
                int value;
                if (!page.GetText(channelOutputs[selectedButton].Id).TryParseInt32(out value))
                {
                    value = ((InputValueClass)channelOutputs[selectedButton]).GetValue().ToInt32(0, false);
                }
                int min = ((InputValueClass)channelOutputs[selectedButton]).Range.LowerValue.ToInt32(0, false);
                int max = ((InputValueClass)channelOutputs[selectedButton]).Range.UpperValue.ToInt32(0, false);
                UpDownDialogClass dlg = new UpDownDialogClass(Name + ".UpDownDialog" + selectedButton, channelOutputs[selectedButton].Caption, value, min, max);
                int index = selectedButton;
                dlg.upDownValueChange += (s, a) => { selectedButton = index; UpDownValueChangeEvent(s, a); };
                dlg.Show();
            }
        }
        /// <summary>
        /// The new value arrives in e.Name. It is written into the selected channel's box, and
        /// TextBoxLeave ends edit mode so the next Synchronize sends the value.
        /// </summary>
        private void UpDownValueChangeEvent(PageClass sender, PageEventArgs e)
        {
            IList<OutputValueClass> channelOutputs = testBenchManager.GetOutputChannels();
            PageEventArgs arg = new PageEventArgs(channelOutputs[selectedButton].Id);
            page.SetText(arg.Name, e.Name);
            TextBoxLeave(page, arg);
        }
        /// <summary>
        /// Shows read-only boxes for keys and LEDs for the bits of each button byte; the heading
        /// depends only on keys existing.
        /// </summary>
        private void InsertInputPanelControlsToDialog(PageClass page)
        {
            IList<InputValueClass> keys = testBenchManager.GetKeys();
            IList<BinaryInputByteClass> buttons = testBenchManager.GetButtons();
            if (keys.Count > 0)
            {
                page.InsertHeadLabel("InputPanelHead", Texts.DiagnosticDialogInputPanel);
                page.Span(2);
            }
            foreach (var value in keys)
            {
                page.InsertLabel(value.Id + "_caption", value.Caption);
                page.InsertReadOnlyTextBox(value.Id, string.Empty, 15);
                page.SetTooltip(value.Id, value.GetHintText());
            }
            foreach (var value in buttons)
            {
                page.InsertHeadLabel(value.Id + "_caption", value.Caption);
                page.SetTooltip(value.Id + "_caption", value.GetHintText());
                page.Span(2);
                IList<BinaryInputBitClass> bitList = value.GetBitList();
                foreach (var item in bitList)
                {
                    page.InsertLabel(item.Id + "_caption", item.Caption);
                    page.InsertLed(item.Id, false, LedColorEnum.Green);
                    page.SetTooltip(item.Id, item.GetHintText());
                }
            }
        }
        /// <summary>
        /// A new statistic dialog is built only when DialogManager.Show did not succeed for
        /// "StatisticDialog". The data object is created if needed and reset before showing, and
        /// assigning it to the field turns on statistic updates in OnSuccess.
        /// </summary>
        private void StatisticClickEvent(PageClass sender, PageEventArgs e)
        {
            if (!DialogManager.Show("StatisticDialog"))
            {
                statistic = testBenchManager.CreatInputStatisticDataIfNotExist();
                ChannelStatisticDialogClass dlg = new ChannelStatisticDialogClass("StatisticDialog", Device, statistic);
                statistic.Reset();
                dlg.Show();
            }
        }
        /// <summary>
        /// Adds display text boxes with their default text and a check box per LED bit; these are
        /// read back by ReadOutputPanelDataFromDialog.
        /// </summary>
        private void InsertOutputPanelControlsToDialog(PageClass page)
        {
            IList<DisplayClass> displayOutputs = testBenchManager.GetDisplays();
            IList<BinaryOutputByteClass> ledBytes = testBenchManager.GetLedBytes();
            if (displayOutputs.Count > 0)
            {
                page.InsertHeadLabel("OutputPanelHead", Texts.DiagnosticDialogOutputPanel);
                page.Span(2);
            }
            foreach (var value in displayOutputs)
            {
                page.InsertLabel(value.Id + "_caption", value.Caption);
                page.InsertTextBox(value.Id, value.DefaultValue, 15);
                page.SetTooltip(value.Id, value.GetHintText());
            }
            foreach (var value in ledBytes)
            {
                page.InsertHeadLabel(value.Id + "_caption", value.Caption);
                page.SetTooltip(value.Id + "_caption", value.GetHintText());
                page.Span(2);
                IList<BinaryOutputBitClass> bitList = value.GetBitList();
                foreach (var item in bitList)
                {
                    page.InsertLabel(item.Id + "_caption", item.Caption);
                    page.InsertCheckBox(item.Id, null, item.DefaultValue);
                    page.SetTooltip(item.Id, item.GetHintText());
                }
            }
        }
        /// <summary>
        /// Selection captions come from ItemCaptions split on ';' with empty entries dropped, so
        /// "A;;B;" gives the items A and B. Parameter boxes get the same key, text-changed and
        /// leave handlers as output channel boxes. The heading appears only when selections exist.
        /// </summary>
        private void InsertOptionsControlsToDialog(PageClass page)
        {
            IList<BinaryOutputByteClass> flagBytes = testBenchManager.GetFlagBytes();
            IList<SelectionClass> selections = testBenchManager.GetSelections();
            IList<OutputValueClass> parameters = testBenchManager.GetParameters();
            if (selections.Count > 0)
            {
                page.InsertHeadLabel("OptionHead", Texts.DiagnosticDialogOptions);
                page.Span(2);
            }
            foreach (var value in selections)
            {
                page.InsertLabel(value.Id + "_caption", value.Caption);
                char[] delimiters = new char[] { ';' };
                string[] itemCaptions = ((SelectionClass)value).ItemCaptions.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                page.InsertComboListBox<String>(value.Id, value.DefaultValue, 15, itemCaptions);
                page.SetTooltip(value.Id, value.GetHintText());
            }
            foreach (var value in parameters)
            {
                page.InsertLabel(value.Id + "_caption", value.Caption);
                TextBox textBox = page.InsertTextBox(value.Id, value.DefaultValue.ToString(), 15);
                textBox.KeyDown += new KeyEventHandler(tb_KeyDown);
                page.SetTooltip(value.Id, value.GetHintText());
                page.AddTextChangedEvent(TextChanged);
                page.AddTextBoxLeaveEvent(TextBoxLeave);
            }
            foreach (var value in flagBytes)
            {
                page.InsertHeadLabel(value.Id + "_caption", value.Caption);
                page.SetTooltip(value.Id + "_caption", value.GetHintText());
                page.Span(2);
                IList<BinaryOutputBitClass> bitList = value.GetBitList();
                foreach (var item in bitList)
                {
                    page.InsertLabel(item.Id + "_caption", item.Caption);
                    page.InsertCheckBox(item.Id, null, item.DefaultValue);
                    page.SetTooltip(item.Id, item.GetHintText());
                }
            }
        }
        /// <summary>
        /// The function list shows at most 15 rows: 20 functions give a height of 15, and 4
        /// functions give 4. Double-clicking an entry runs it via FunctionListClick, and the hover
        /// and move handlers keep its tooltip on the entry under the pointer.
        /// </summary>
        private void InsertMiscControlsToDialog(PageClass page)
        {
            IList<FunctionClass> functions = testBenchManager.GetFunctions();
            if (functions.Count > 0)
            {
                page.InsertHeadLabel("MiscHead", Texts.DiagnosticDialogMiscellaneous);
                page.Span(2);
                int height = functions.Count;
                if (height > 15)
                {
                    height = 15;
                }
                ListBoxClass functionList = page.InsertListBox<FunctionClass>("FunctionList", 32, height, functions, false);
                functionList.MouseHover += MouseHoverEvent;
                functionList.MouseMove += ListboxMouseMove;
                page.Span(2);
                page.Fit();
                page.AddDoubleClickEvent(FunctionListClick);
            }
        }
        /// <summary>
        /// MouseHover fires once per stay of the pointer, so moving within the list calls the hover
        /// handler again whenever a different function comes under the pointer.
        /// </summary>
        private void ListboxMouseMove(object sender, MouseEventArgs e)
        {
            FunctionClass hoverFunction = FindHoverListItem(sender as ListBoxClass);
            if (hoverFunction != null)
            {
                if (hoverdFunctionNumber != hoverFunction.Number)
                {
                    MouseHoverEvent(sender, null);
                }
            }
        }
        /// <summary>
        /// Sets the list's tooltip to the hint of the function under the pointer and remembers its
        /// Number for ListboxMouseMove; nothing changes when the pointer is over no entry.
        /// </summary>
        private void MouseHoverEvent(object sender, EventArgs e)
        {
            ListBoxClass listbox = sender as ListBoxClass;
            FunctionClass funkErrorToolTip = FindHoverListItem(listbox);
            if (funkErrorToolTip != null)
            {
                page.SetTooltip(listbox.Name, funkErrorToolTip.GetHintText());
                hoverdFunctionNumber = funkErrorToolTip.Number;
            }
        }
        /// <summary>
        /// Uses the current screen cursor position converted to list coordinates instead of event
        /// data, so the same lookup serves both hover and move events. Returns null when the point
        /// is over no entry.
        /// </summary>
        private MelriNo.Hsi.Device.TestBench.FunctionClass FindHoverListItem(ListBoxClass listBox)
        {
            Point pos = Control.MousePosition;
            Point localPos = listBox.PointToClient(pos);
            int index = listBox.IndexFromPoint(localPos);
            if (index != ListBox.NoMatches)
                return listBox.Items[index] as FunctionClass;
            return null;
        }
        /// <summary>
        /// A selected index of -1, or one past the list, does nothing. Functions with a parameter
        /// type open a modal dialog, and only OK queues the job with the entered parameter.
        /// Functions without one are queued at once with a null parameter.
        /// </summary>
        private void FunctionListClick(PageClass sender, PageEventArgs e)
        {
            int index = sender.GetSelectedIndex("FunctionList");
            if (index >= 0 && index < testBenchManager.GetFunctions().Count)
            {
                MessageResultEnum result = MessageResultEnum.Cancel;
                if (testBenchManager.GetFunction(index).ParamType != MelriNo.Hsi.Device.TestBench.ValueTypeEnum.None)
                {
                    FunctionParameterDialogClass setFunktParamDialog = new FunctionParameterDialogClass(Name + "FunctionParameter", testBenchManager.GetFunction(index));
                    result = setFunktParamDialog.ShowModal();
                    if (result == MessageResultEnum.OK)
                    {
                        QueueSchedule(new ExecuteTestFunctionJobClass(Device, testBenchManager.GetFunction(index).Number, setFunktParamDialog.Parameter), ProgressSequenceEnum.UploadOperational);
                    }
                }
                else
                {
                    QueueSchedule(new ExecuteTestFunctionJobClass(Device, testBenchManager.GetFunction(index).Number, null), ProgressSequenceEnum.UploadOperational);
                }
            }
        }
        /// <summary>
        /// When validation fails, the entered values are not copied, but the transfer job is still
        /// queued, so the device keeps getting the last valid values and the inputs still refresh.
        /// The flag keeps repeated calls from stacking transfer jobs while one is pending.
        /// </summary>
        private void Synchronize()
        {
            if (transferTestBenchData)
            {
                transferTestBenchData = false;
                if (ValidateDataFromDialog(page))
                {
                    ReadOutputDataFromDialog(page);
                    ReadOutputPanelDataFromDialog(page);
                    ReadOptionsDataFromDialog(page);
                }
                QueueSchedule(new TransferTestBenchDataJobClass(Device), ProgressSequenceEnum.None);
            }
        }
        /// <summary>
        /// Acts on the kind of job that finished. A transfer fills in the inputs, updates
        /// statistics and, if logging is active, the log once statistics exist, and re-arms
        /// Synchronize. A function job with a non-empty result shows it under the function's name.
        /// A TransmitTestStateJobClass closes the dialog.
        /// </summary>
        protected override void OnSuccess()
        {
            if (CurrentJob is TransferTestBenchDataJobClass)
            {
                WriteInputDataToDialog(page);
                WriteInputPanelDataToDialog(page);
                if (statistic != null)
                {
                    testBenchManager.UpdateStatistic();
                    if (testBenchManager.LogActive)
                    {
                        testBenchManager.UpdateLog();
                    }
                }
                transferTestBenchData = true;
            }
            else if (CurrentJob is ExecuteTestFunctionJobClass)
            {
                ExecuteTestFunctionJobClass job = CurrentJob as ExecuteTestFunctionJobClass;
                if (!string.IsNullOrEmpty(job.FunctionResult))
                {
                    string functionName = testBenchManager.GetFunctionByNumber(job.FunctionNumber).Name;
                    StandardWindows.ShowMessage(MessageIconEnum.Information, functionName, job.FunctionResult, MessageButtonsEnum.Ok);
                }
            }
            else if (CurrentJob is TransmitTestStateJobClass)
            {
                Close();
            }
        }
        /// <summary>
        /// Apart from the close case, an error stops automatic synchronization and re-arms
        /// Synchronize, so the user can try again with Diagram or Start.
        /// </summary>
        protected override void OnError()
        {
            if (CurrentJob is TransmitTestStateJobClass)
            {
                Close();
            }
            else
            {
                autoSynchronize = false;
                transferTestBenchData = true;
                RefreshButtons();
            }
        }
        /// <summary>
        /// Copies each input channel's Data into its read-only box and each input port bit's value
        /// into its LED.
        /// </summary>
        private void WriteInputDataToDialog(PageClass page)
        {
            IList<InputValueClass> channelInputs = testBenchManager.GetInputChannels();
            IList<BinaryInputByteClass> inputPortBytes = testBenchManager.GetInputPortBytes();
            IList<BinaryInputBitClass> bitList = null;
            foreach (var value in channelInputs)
            {
                page.SetText(value.Id, value.Data);
            }
            foreach (var value in inputPortBytes)
            {
                bitList = value.GetBitList();
                foreach (var item in bitList)
                {
                    page.SetLedState(item.Id, item.GetValue());
                }
            }
        }
        /// <summary>
        /// Same as WriteInputDataToDialog, for keys and button bits.
        /// </summary>
        private void WriteInputPanelDataToDialog(PageClass page)
        {
            IList<InputValueClass> keys = testBenchManager.GetKeys();
            IList<BinaryInputByteClass> buttons = testBenchManager.GetButtons();
            foreach (var value in keys)
            {
                page.SetText(value.Id, value.Data);
            }
            IList<BinaryInputBitClass> bitList = null;
            foreach (var value in buttons)
            {
                bitList = value.GetBitList();
                foreach (var item in bitList)
                {
                    page.SetLedState(item.Id, item.GetValue());
                }
            }
        }
        /// <summary>
        /// Converts each output channel box with ParseDouble into the channel's value, except the
        /// box still being edited. Output port bits take their check box states.
        /// </summary>
        private void ReadOutputDataFromDialog(PageClass page)
        {
            IList<OutputValueClass> channelOutputs = testBenchManager.GetOutputChannels();
            IList<BinaryOutputByteClass> outputPortBytes = testBenchManager.GetOutputPortBytes();
            IList<BinaryOutputBitClass> bitList = null;
            foreach (var value in channelOutputs)
            {
                if (inEditMode != value.Id)
                {
                    value.SetValue(page.GetText(value.Id).ParseDouble());
                }
            }
            foreach (var value in outputPortBytes)
            {
                bitList = value.GetBitList();
                foreach (var item in bitList)
                {
                    ((BinaryInputBitClass)item).SetValue(page.GetChecked(item.Id));
                }
            }
        }
        /// <summary>
        /// Display boxes are copied as text without parsing; LED bits take their check box states.
        /// </summary>
        private void ReadOutputPanelDataFromDialog(PageClass page)
        {
            IList<DisplayClass> displayOutputs = testBenchManager.GetDisplays();
            IList<BinaryOutputByteClass> ledBytes = testBenchManager.GetLedBytes();
            IList<BinaryOutputBitClass> bitList = null;
            foreach (var value in displayOutputs)
            {
                value.SetValue(page.GetText(value.Id));
            }
            foreach (var value in ledBytes)
            {
                bitList = value.GetBitList();
                foreach (var item in bitList)
                {
                    ((BinaryInputBitClass)item).SetValue(page.GetChecked(item.Id));
                }
            }
        }
        /// <summary>
        /// Copies flag bits, selection indexes and parsed parameters into the manager's objects,
        /// skipping the parameter box still being edited.
        /// </summary>
        private void ReadOptionsDataFromDialog(PageClass page)
        {
            IList<BinaryOutputByteClass> flagBytes = testBenchManager.GetFlagBytes();
            IList<SelectionClass> selections = testBenchManager.GetSelections();
            IList<OutputValueClass> parameters = testBenchManager.GetParameters();
            IList<BinaryOutputBitClass> bitList = null;
            foreach (var value in flagBytes)
            {
                bitList = value.GetBitList();
                foreach (var item in bitList)
                {
                    ((BinaryInputBitClass)item).SetValue(page.GetChecked(item.Id));
                }
            }
            foreach (var item in selections)
            {
                ComboBox comboBox = page.GetControl(item.Id) as ComboBox;
                // A combo box whose drop-down is open is skipped, so a choice the user is still
                // making is not sent.
                if (!comboBox.DroppedDown)
                {
                    item.SetValue(page.GetSelectedIndex(item.Id));
                }
            }
            foreach (var value in parameters)
            {
                if (inEditMode != value.Id)
                {
                    value.SetValue(page.GetText(value.Id).ParseDouble());
                }
            }
        }
        /// <summary>
        /// Synchronizes only while Start is active; Synchronize itself does nothing while a
        /// transfer is still pending.
        /// </summary>
        protected override void OnRefresh()
        {
            if (autoSynchronize)
            {
                Synchronize();
            }
        }
        /// <summary>
        /// Dispatches the oldest queued job and leaves transmitterIsReady false, because that job
        /// is now in flight: a queue of [A, B] schedules A and leaves [B]. Without a connection,
        /// the jobs stay queued and the flag stays false. Only an empty queue sets the flag again.
        /// </summary>
        protected override void OnLauncherReady()
        {
            if (jobQueue.Count > 0)
            {
                if (Device.Connection != null)
                {
                    Schedule(jobQueue[0].Job, jobQueue[0].ProgressSequence);
                    jobQueue.RemoveAt(0);
                }
            }
            else
            {
                transmitterIsReady = true;
            }
        }
    }
}
