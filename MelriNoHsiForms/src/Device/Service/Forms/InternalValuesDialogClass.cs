/*
 * Shows a device's internal values in two columns: read-only values on the left and editable
 * values on the right. The constructor lays out one row per index and names text boxes by list
 * index, so later loops can find them. Start validates the edited values, stores them and
 * schedules TransmitInternalWriteValuesJobClass. OnRefresh keeps polling read values with
 * ReceiveInternalReadValuesJobClass until any job fails. OnSuccess copies the received read values
 * into their boxes.
 */
#region Using directives

using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using MelriNo.Forms;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Jobs;

#endregion
namespace MelriNo.Hsi.Device.Service.Forms
{
    /// <summary>
    ///     Provides access to the internal test values dialog.
    /// </summary>
    public class InternalValuesDialogClass : DeviceDialogClass
    {
        #region Constructors

        /// <summary>
        ///     Constructor for initialize this class.
        /// </summary>
        /// <param name="name">The server name of this ui object.</param>
        /// <param name="device">The device class.</param>
        /// <param name="internalValues">The internal test values.</param>
        public InternalValuesDialogClass(string name, DeviceClass device, InternalValuesClass internalValues) : base(
            name, device, true)
        {
            this.internalValues = internalValues;
            BaseDialog.Header.Caption = Texts.InternalValues;
            BaseDialog.Form.Text = Texts.InternalValues;
            // Four columns per row: read caption, read value, write caption, write value.
            page = new PageClass("InternalValuePage", "", 4);
            int readValueCounter = internalValues.ReadValuesCount;
            int writeValueCounter = internalValues.WriteValuesCount;
            var readAndWriteIterationHelper = readValueCounter > 0 || writeValueCounter > 0;
            // Each pass fills one row, and element = Count - counter walks each list from index 0
            // upward. With 3 read values and 1 write value, row 0 holds read 0 and write 0, while
            // rows 1 and 2 hold read 1 and read 2 and then move to the next row.
            while (readAndWriteIterationHelper)
            {
                if (readValueCounter > 0)
                {
                    var element = internalValues.ReadValuesCount - readValueCounter;
                    page.InsertCaptionLabel("", internalValues.ReadValuesList[element].Caption);
                    // Width groups give every caption and box in a column one width, so the
                    // columns line up across rows.
                    page.SetWidthGroup("label1");
                    page.InsertReadOnlyTextBox(string.Format("ReadValueTextBox{0}", element),
                        internalValues.ReadValuesList[element].Value.Format(), 15);
                    page.SetWidthGroup("textbox1");
                    readValueCounter--;
                }
                else
                {
                    // Skips the two read cells so that a write value still lands in the right-hand
                    // columns.
                    page.Skip(2);
                }

                if (writeValueCounter > 0)
                {
                    var element = internalValues.WriteValuesCount - writeValueCounter;
                    page.InsertCaptionLabel("", ((InternalReadValueClass)internalValues.WriteValuesList[element]).Caption);
                    page.SetWidthGroup("label2");
                    page.InsertTextBox(string.Format("WriteValueTextBox{0}", element),
                        internalValues.WriteValuesList[element].Value.Format(), 15);
                    page.SetWidthGroup("textbox2");
                    writeValueCounter--;
                }
                else
                {
                    // With no write value left, the row ends here instead of filling the
                    // right-hand columns.
                    page.NextRow();
                }

                readAndWriteIterationHelper = readValueCounter > 0 || writeValueCounter > 0;
            }

            BaseDialog.PageBox.Add(page);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Start);
            BaseDialog.Footer.ButtonClick += FooterButtonClickEvent;
            BaseDialog.StartSize = new Size(430, 580);
        }

        #endregion
        #region Methods

        private void FooterButtonClickEvent(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Start)
            {
                ValidateValues();
                // Values are copied and sent only when every box passed its own ValidateValue,
                // since SetWriteValues parses the text without checking it.
                if (!page.HasError())
                {
                    SetWriteValues();
                    Schedule(new TransmitInternalWriteValuesJobClass(Device, internalValues));
                }
            }
        }

        private void ValidateValues()
        {
            for (var i = 0; i < internalValues.WriteValuesCount; i++)
            {
                var text = page.GetText(string.Format("WriteValueTextBox{0}", i));
                var result = internalValues.WriteValuesList[i].ValidateValue(text);
                if (!result)
                {
                    page.SetError(string.Format("WriteValueTextBox{0}", i), "", result.ErrorMessage);
                }
                else
                {
                    // Clearing valid boxes removes errors left from a previous Start.
                    page.SetError(string.Format("WriteValueTextBox{0}", i), "", "");
                }
            }
        }

        private void SetWriteValues()
        {
            for (var i = 0; i < internalValues.WriteValuesCount; i++)
            {
                var text = page.GetText(string.Format("WriteValueTextBox{0}", i));
                // Overwrites the values in the shared internalValues object that is handed to the
                // transmit job.
                internalValues.WriteValuesList[i].Value = text.ParseDouble();
            }
        }

        [SuppressMessage("ReSharper", "ForCanBeConvertedToForeach")]
        private void RefreshReadValues()
        {
            for (var i = 0; i < internalValues.ReadValuesCount; i++)
            {
                page.SetText(string.Format("ReadValueTextBox{0}", i), internalValues.ReadValuesList[i].Value.Format());
            }
        }

        /// <inheritdoc />
        protected override void OnSuccess()
        {
            // Only the read job refreshes the display; a successful write job changes nothing on
            // screen.
            if (CurrentJob is ReceiveInternalReadValuesJobClass)
            {
                RefreshReadValues();
            }
        }

        /// <inheritdoc />
        protected override void OnError()
        {
            // Any failed job, whether write or read, stops the polling, and nothing here turns it
            // back on.
            autoSynchronize = false;
        }

        /// <inheritdoc />
        protected override void OnRefresh()
        {
            if (autoSynchronize)
            {
                // Each refresh schedules a new read of all read values into internalValues, with
                // NoLog progress.
                Schedule(new ReceiveInternalReadValuesJobClass(Device, internalValues), ProgressSequenceEnum.NoLog);
            }
        }

        #endregion
        #region Data

        private PageClass page;
        private InternalValuesClass internalValues;
        /// <summary>
        /// Starts true so polling begins with the first refresh.
        /// </summary>
        private bool autoSynchronize = true;

        #endregion
    }
}
