/*
 * Shows the frames recorded by a connection's tracer in a dialog and lets the user inspect one
 * frame byte by byte. A dialog timer calls Update, which copies tracer entries from the position
 * held in count into the trace list. Selecting a trace entry fills the decode list with the
 * frame's bytes. Selecting a decode row fills the detail list with that position read as integers
 * and floats, byte-swapped if the check box is set. Setting Device or Connection resets the lists
 * and turns tracing on, and closing the dialog turns it off and removes the idle handler.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using MelriNo;
using MelriNo.Io;
using MelriNo.Graphic;
using MelriNo.Forms;
using MelriNo.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi;

namespace MelriNo.Hsi.Forms
{
    /// <summary>
    /// HSI-Trace.
    /// </summary>
    public class TraceDialogClass : ManagedDialogClass
    {
        #region members
        DeviceClass device;
        ConnectionClass connection;

        PageClass page;
        /// <summary>
        /// Number of tracer entries already copied into TraceListBox; Update resumes from this
        /// index, and it is reset to 0 whenever the list is emptied.
        /// </summary>
        int count;
        ListBoxClass logLb;
        #endregion
        #region properties
        /// <summary>
        /// Clears the caption, the list and count before switching; Update runs only when a device
        /// is given, and with no connection it just resets count.
        /// </summary>
        public DeviceClass Device { get { return device; } set 
        { 
            BaseDialog.Header.Caption = ""; 
            device = value;
            connection = null;
            count = 0;
            page.RemoveAllListItems("TraceListBox");
            if (null != device)
            {
                connection = device.Connection;
                if (null != connection)
                {
                    if (null != connection.Port) BaseDialog.Header.Caption = "Trace: " + connection.Port.ToString();
                    connection.Tracer.Enabled = true;
                }
                Update();
            }
        } }
        /// <summary>
        /// The connection whose frames are shown; set directly for a connection without an HSI device.
        /// </summary>
        public ConnectionClass Connection { get { return connection; } set
        {
            BaseDialog.Header.Caption = "";
            connection = value;
            count = 0;
            page.RemoveAllListItems("TraceListBox");
            if (null != connection)
            {
                if (null != connection.Port) BaseDialog.Header.Caption = "Trace: " + connection.Port.ToString();
                connection.Tracer.Enabled = true;
                // Unlike the Device setter, this leaves the device field unchanged, so Device may
                // still return a device whose connection is no longer shown.
                Update();
            }
        } }
        #endregion
        #region construction
        public TraceDialogClass(string name)
            : base(name)
        {
            BaseDialog.Header.Caption = "Trace";
            BaseDialog.Form.Text = "Trace";

            page = new PageClass("TraceDialog", "", 2);
                logLb = page.InsertListBox<TraceItem>("TraceListBox", 65, 30, null, false);
                logLb.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                logLb.SelectionMode = System.Windows.Forms.SelectionMode.One;
                    // The trace list selection redraws the decode list and clears the detail list,
                    // which would otherwise describe the previously selected frame.
                    page.AddSelectionChangedEvent(new PageEventHandler(DrawDecodeListBox));
                    page.AddSelectionChangedEvent(new PageEventHandler(ResetDetailListBox));
                page.Anchor();
                page.AnchorVertical();

                page.BeginSubpanel("test", 1, 1);
                ListBoxClass decodeLb;
                    decodeLb = page.InsertListBox<string>("DecodeListBox", 30, 20, null, false);
                    decodeLb.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    page.Fit();
                    page.AnchorVertical();
                        // A decode row selection reads values starting at that row's position in
                        // the frame.
                        page.AddSelectionChangedEvent(new PageEventHandler(DrawDetailListBox));
                    ListBoxClass detailLb;
                    detailLb = page.InsertListBox<string>("DetailListBox", 30, 10, null, false);
                    detailLb.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    page.Fit();
                page.EndSubPanel();

                page.InsertCaptionLabel("","");
                page.InsertCheckBox("SwappCheckBox", Texts.Swapped, false);
                    page.AddCheckedChangedEvent(new PageEventHandler(SwappCheckBoxCheckedChanged));

            BaseDialog.PageBox.Add(page);

            // Each tick polls the tracer through Update, so new frames appear without any explicit
            // refresh.
            BaseDialog.TimerInterval = 200;
            BaseDialog.TimerTick += new DialogEventHandler(TimerTick);
            BaseDialog.TimerEnabled = true;

            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Save);
            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.Stop, FooterButtonEnum.User1);
            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.Start, FooterButtonEnum.User2);
            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.Delete, FooterButtonEnum.User3);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);

            // Every footer click reaches all four handlers; each one acts only on its own button
            // value.
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(SaveButtonClick);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(StopButtonClick);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(StartButtonClick);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(DeleteButtonClick);
            BaseDialog.Closed += new DialogEventHandler(DialogClosed);
            // Application.Idle is static and would keep this dialog referenced, so DialogClosed
            // removes the handler again.
            Application.Idle += new EventHandler(OnIdle);
        }

        /// <summary>
        /// Stop is enabled only while tracing runs and Start only while it is stopped; with no
        /// connection both are disabled.
        /// </summary>
        void OnIdle(object sender, System.EventArgs e)
    {
      if ( connection != null )
      {
        BaseDialog.Footer.SetEnabled( FooterButtonEnum.User1, connection.Tracer.Enabled );
        BaseDialog.Footer.SetEnabled( FooterButtonEnum.User2, ! connection.Tracer.Enabled );
      }
      else
      {
        BaseDialog.Footer.SetEnabled( FooterButtonEnum.User1, false );
        BaseDialog.Footer.SetEnabled( FooterButtonEnum.User2, false );
      }
    }
        #endregion
        #region methods
        /// <summary>
        /// Copies pending tracer entries starting at count, stopping once more than 100 ms have
        /// passed, so a large backlog is spread over several timer ticks instead of blocking the
        /// dialog.
        /// </summary>
        void Update()
        {
            if (null != connection)
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                while (count < connection.Tracer.Count)
                {
                    page.AddListItem<TraceItem>("TraceListBox", connection.Tracer[count]);
                    count++;

                    // Selects the newest item and then clears the selection, so after each added
                    // item nothing stays selected in the trace list.
                    logLb.SelectedIndex = logLb.Items.Count - 1;
                    logLb.SelectedIndex = -1;
                    if (sw.ElapsedMilliseconds > 100)
                        break;
                }
            }
            else
                count = 0;
        }
        #endregion
        #region events
        /// <summary>
        /// Decode rows 0 to 3 are headers and row i (i &gt;= 4) shows Data[i], so the selected
        /// decode index is used directly as the offset into the frame.
        /// </summary>
        void DrawDetailListBox(PageClass sender, PageEventArgs e)
        {
            page.RemoveAllListItems("DetailListBox");
            int index = page.GetSelectedIndex("DecodeListBox");
            TraceItem traceItem = page.GetSelectedItem<TraceItem>("TraceListBox");
            if (index < 0 || null == traceItem)
                return;
            bool swapp = page.GetChecked("SwappCheckBox");

            // The eight-byte buffer starts zeroed, so bytes beyond the copied length read as zero.
            byte[] b = new byte[8];
            MemoryStream ms = new MemoryStream(b, 0, b.Length);
            BufferReaderClass reader = new BufferReaderClass(ms);
            BufferWriterClass writer = new BufferWriterClass(ms);

            // Counts the bytes from the offset up to the frame end, excluding the last two bytes
            // as the decode list does. Example: a 12-byte frame with row 6 selected gives 4, so
            // the 8, 16 and 32-bit values are shown but not f64.
            int length = traceItem.Data.Length - 2 - index;
            if (length > 8) length = 8;
            bool exists16 = length > 1;
            bool exists32 = length > 3;
            bool exists64 = length > 7;

            // Writing advances the stream position, so each read below first rewinds it to 0 to
            // interpret the same leading bytes.
            writer.WriteData(traceItem.Data, index, length);

            ms.Position = 0;
            page.AddListItem<string>("DetailListBox", "i8:  " + reader.ReadSByte());
            ms.Position = 0;
            page.AddListItem<string>("DetailListBox", "u8:  " + reader.ReadByte());
            if (exists16)
            {
                if (swapp)
                {
                    ms.Position = 0;
                    page.AddListItem<string>("DetailListBox", "i16: " + reader.ReadInt16Swapped());
                    ms.Position = 0;
                    page.AddListItem<string>("DetailListBox", "u16: " + reader.ReadUInt16Swapped());
                }
                else
                {
                    ms.Position = 0;
                    page.AddListItem<string>("DetailListBox", "i16: " + reader.ReadInt16());
                    ms.Position = 0;
                    page.AddListItem<string>("DetailListBox", "u16: " + reader.ReadUInt16());
                }
            }
            if (exists32)
            {
                if (swapp)
                {
                    ms.Position = 0;
                    page.AddListItem<string>("DetailListBox", "i32: " + reader.ReadInt32Swapped());
                    ms.Position = 0;
                    page.AddListItem<string>("DetailListBox", "u32: " + reader.ReadUInt32Swapped());
                }
                else
                {
                    ms.Position = 0;
                    page.AddListItem<string>("DetailListBox", "i32: " + reader.ReadInt32());
                    ms.Position = 0;
                    page.AddListItem<string>("DetailListBox", "u32: " + reader.ReadUInt32());
                }
                ms.Position = 0;
                page.AddListItem<string>("DetailListBox", "f32: " + reader.ReadSingle());
            }
            // f64 is shown only when all eight bytes came from the frame.
            if (exists64)
            {
                ms.Position = 0;
                page.AddListItem<string>("DetailListBox", "f64: " + reader.ReadDouble());
            }


        }

        /// <summary>
        /// Builds a caption row, an address row, two header rows and one row per payload byte.
        /// Frames that do not match the expected start and end bytes leave the list empty.
        /// </summary>
        void DrawDecodeListBox(PageClass sender, PageEventArgs e)
        {
            page.RemoveAllListItems("DecodeListBox");
            TraceItem traceItem = page.GetSelectedItem<TraceItem>("TraceListBox");
            if (null != traceItem)
            {
                if (0 != traceItem.Data.Length)
                {
                    // Requires more than 3 bytes, 0x02 first and 0x03 last. Anything else is not
                    // decoded.
                    if (traceItem.Data.Length > 3 && traceItem.Data[0] == 0x02 && traceItem.Data[traceItem.Data.Length - 1] == 0x03)
                    {
                        StringBuilder sb = new StringBuilder();

                        sb.Append(traceItem.Timestamp.FormatTimeSpan(TimeSpanFormatEnum.ShortTime));
                        sb.Append("  ");
                        sb.Append(traceItem.Caption);
                        page.AddListItem<string>("DecodeListBox", sb.ToString());

                        sb.Length = 0;
                        // Byte 2 is shown as a character and byte 3 as a number.
                        sb.Append("Adr \"" + ((char)traceItem.Data[2]) + "\" Nr " + traceItem.Data[3]);
                        // The enum name is added only for numbers below 100 or from 200 upward (a
                        // byte cannot exceed 255).
                        if (traceItem.Data[3] < 100 || (traceItem.Data[3] >= 200 && traceItem.Data[3] < 300))
                            sb.Append(" " + (MessageNumberEnum)traceItem.Data[3]);
                        sb.Append("\r\n");
                        page.AddListItem<string>("DecodeListBox", sb.ToString());
                        page.AddListItem<string>("DecodeListBox", ("Adr Hex Ch"));
                        page.AddListItem<string>("DecodeListBox", ("=========="));
                        // Lists bytes from index 4 up to Length - 3, numbered from 0 and
                        // right-aligned to three characters. Example: i = 4 gives "  0: ".
                        for (int i = 4; i < traceItem.Data.Length - 2; i++)
                        {
                            sb.Length = 0;
                            string text = (i - 4).ToString();
                            while (text.Length < 3) text = " " + text;
                            sb.Append(text + ": ");
                            sb.Append(traceItem.Data[i].Format(2, true));
                            char c = (char)traceItem.Data[i];
                            // Control characters and 127 are shown as a space so each row keeps a
                            // single visible character.
                            if (c < 32 || c == 127)
                            {
                                c = ' ';
                            }
                            sb.Append("  " + c);
                            page.AddListItem<string>("DecodeListBox", sb.ToString());
                        }
                    }
                }
            }
        }

      void ResetDetailListBox( PageClass sender, PageEventArgs e )
    {
      page.RemoveAllListItems( "DetailListBox" );
    }

        /// <summary>
        /// Redraws the details only when both a frame and a decode row are selected; otherwise the
        /// current detail list is left as is.
        /// </summary>
        void SwappCheckBoxCheckedChanged(PageClass sender, PageEventArgs e)
        {
            if (page.GetSelectedIndex("TraceListBox") >= 0)
                if (page.GetSelectedIndex("DecodeListBox") >= 0)
                    DrawDetailListBox(sender, e);
        }

        /// <summary>
        /// Stops the tracer filling while nobody views it.
        /// </summary>
        void DialogClosed(DialogClass sender, EventArgs e)
        {
            if (null != connection)
                connection.Tracer.Enabled = false;
            Application.Idle -= new EventHandler(OnIdle);
        }

        void SaveButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Save)
            {
                // An empty path means the prompt was cancelled; result then stays true and no
                // message is shown.
                PathClass path = StandardWindows.PromptForSave(@".\TraceLog.txt", "txt", "txt-Datei (*.txt)|*.txt");
                ResultClass result = (ResultClass)true;
                if (!PathClass.IsNullOrEmpty(path))
                {
                    result = SaveLogToFile(path);
                }
                if ((bool)result == false)
                    StandardWindows.ShowResultMessage(result);
            }
        }

        void StopButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.User1)
            {
                if (null != connection)
                  connection.Tracer.Enabled = false;
            }
        }

        void StartButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.User2)
            {
                if (null != connection)
                  connection.Tracer.Enabled = true;
            }
        }

        /// <summary>
        /// Empties the tracer and all three lists, then resets count so Update starts again from
        /// the tracer's first entry.
        /// </summary>
        void DeleteButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.User3)
            {
                if (null != connection)
                {
                    connection.Tracer.Clear();
                    page.RemoveAllListItems("DetailListBox");
                    page.RemoveAllListItems("DecodeListBox");
                }
                // The trace list is emptied even without a connection.
                page.RemoveAllListItems("TraceListBox");
                count = 0;
                Update();
            }
        }

        void TimerTick(DialogClass sender, EventArgs e)
        {
            Update();
        }
        #endregion
        #region logging

        public ResultClass SaveLogToFile(PathClass filePath)
      {
        ResultClass result = FileUtilities.WriteAllText( filePath, GetLogAsText() );
        return result;
      }

        /// <summary>
        /// Reads the trace list box rather than the tracer, so entries Update has not yet copied
        /// are not included. Each item is written with its ToString text followed by CRLF.
        /// </summary>
        public string GetLogAsText()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < logLb.Items.Count; i++)
            {
                sb.Append(logLb.Items[i].ToString());
                sb.Append("\r\n");
            }

            return sb.ToString();
        }
        #endregion
    }
}
