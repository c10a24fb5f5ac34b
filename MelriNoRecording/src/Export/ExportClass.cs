/*
 * Turns one recording view into an export file. For TDMS, the whole job goes to TdmsFileClass. For
 * any other format, GetExportView builds a delimited text table and the text is written with the
 * chosen encoding. The table has a header row, an optional unit row and one line per data row, and
 * each cell is wrapped in Quotation and optionally right-aligned to a width from
 * CalculateColumnWidth. Column 0 is treated as the time axis throughout: its values go through
 * ConvertTime, both when measuring widths and when writing rows.
 */
namespace MelriNo.Recording.Export {
    using MelriNo.Io;
    using MelriNo.Recording.Export.Tdms;
    using MelriNo.Recording.Presentation;
    using MelriNo.Recording.View;
    using System;
    using System.IO;
    using System.Text;
    
    
    public class ExportClass {
        
        private RecordingViewClass recordingView;
        
        /// <summary>
        /// Source of captions, units, cell values and cell text; its RowCount and ColumnCount bound
        /// every loop in this class.
        /// </summary>
        private TableClass tableView;
        
        /// <summary>
        /// Read only here, but the export job changes its Path between recordings, so Path must be
        /// set before Export runs.
        /// </summary>
        private ExportSettingsClass exportSettings;
        
        public ExportClass(ExportSettingsClass exportSettings, RecordingViewClass view) {
            this.recordingView = view;
            this.tableView = new TableClass(view, false);
            this.exportSettings = exportSettings;
        }
        
        public void Export() {
            // TDMS output skips all the text formatting below; the writer gets the settings and
            // view directly.
            if ((this.exportSettings.DataFormat == DataFormatEnum.TDMS)) {
                TdmsFileClass tdmsFile = new TdmsFileClass();
                tdmsFile.WriteFile(this.exportSettings, this.recordingView);
            }
            else {
                string view = this.GetExportView();
                // Index 1 gives Encoding.Default; 0 and any other index give UTF-8.
                System.Text.Encoding encoding = ExportSettingsClass.GetEncoding(this.exportSettings.EncodingIndex);
                FileUtilities.WriteAllText(this.exportSettings.Path, view, encoding);
            }
        }
        
        /// <summary>
        /// Row order is header, then a unit row only for InOwnRow, then data rows, separated by
        /// Environment.NewLine. Column widths are computed in the header loop and reused by the
        /// later rows, so that loop must run first.
        /// </summary>
        public string GetExportView() {
            StringBuilder buffer = new StringBuilder();
            string text;
            int[] columnWidthArray = new int[this.tableView.ColumnCount];
            for (int x = 0; (x < this.tableView.ColumnCount); x = (x + 1)) {
                text = this.exportSettings.Quotation;
                if ((this.exportSettings.UnitSettings == UnitSettingsEnum.BehindName)) {
                    text = (text + this.tableView.GetCaptionAndUnit(x));
                    // The seconds suffix goes on the time header only when TimeSettings is its
                    // enum zero value and WithDate is off.
                    if (((x == 0) 
                                && ((this.exportSettings.TimeSettings == 0) 
                                && (this.exportSettings.WithDate == false)))) {
                        text = (text + " [s]");
                    }
                }
                else {
                    text = (text + this.tableView.GetCaption(x));
                }
                text = (text + this.exportSettings.Quotation);
                // Measured even when padding is off; each measurement scans every row of the
                // column.
                columnWidthArray[x] = this.CalculateColumnWidth(x);
                // ColumnWidthIndex 0 means no padding. PadLeft never truncates, so longer text is
                // written whole. For example, the quoted "Temp" is 6 characters, and a width of 9
                // adds three leading spaces.
                if ((this.exportSettings.ColumnWidthIndex != 0)) {
                    text = text.PadLeft(columnWidthArray[x]);
                }
                buffer.Append(text);
                // The delimiter goes only between cells, never after the last column.
                if ((x != (this.tableView.ColumnCount - 1))) {
                    buffer.Append(this.exportSettings.Delimiter);
                }
            }
            buffer.Append(Environment.NewLine);
            if ((this.exportSettings.UnitSettings == UnitSettingsEnum.InOwnRow)) {
                for (int x = 0; (x < this.tableView.ColumnCount); x = (x + 1)) {
                    text = this.exportSettings.Quotation;
                    if (((x == 0) 
                                && ((this.exportSettings.TimeSettings == 0) 
                                && (this.exportSettings.WithDate == false)))) {
                        // Mirrors the header rule: the time column's unit cell gets an "s" before
                        // whatever unit the table reports for column 0.
                        text = (text + "s");
                    }
                    text = (text + this.tableView.GetUnit(x));
                    text = (text + this.exportSettings.Quotation);
                    if ((this.exportSettings.ColumnWidthIndex != 0)) {
                        text = text.PadLeft(columnWidthArray[x]);
                    }
                    buffer.Append(text);
                    if ((x != (this.tableView.ColumnCount - 1))) {
                        buffer.Append(this.exportSettings.Delimiter);
                    }
                }
                buffer.Append(Environment.NewLine);
            }
            for (int y = 0; (y < this.tableView.RowCount); y = (y + 1)) {
                for (int x = 0; (x < this.tableView.ColumnCount); x = (x + 1)) {
                    text = this.exportSettings.Quotation;
                    double value = this.tableView.GetCellAsValue(y, x);
                    // The time column is reformatted from its raw seconds value; other columns use
                    // the table's own text.
                    if ((x == 0)) {
                        text = (text + this.ConvertTime(value));
                    }
                    else {
                        text = (text + this.tableView.GetCellAsText(y, x));
                    }
                    text = (text + this.exportSettings.Quotation);
                    if ((this.exportSettings.ColumnWidthIndex != 0)) {
                        text = text.PadLeft(columnWidthArray[x]);
                    }
                    buffer.Append(text);
                    if ((x != (this.tableView.ColumnCount - 1))) {
                        buffer.Append(this.exportSettings.Delimiter);
                    }
                }
                // There is no line break after the last data row. An empty table therefore still
                // ends with the header's newline.
                if ((y < (this.tableView.RowCount - 1))) {
                    buffer.Append(Environment.NewLine);
                }
            }
            return buffer.ToString();
        }
        
        /// <summary>
        /// The decimal count drops by one per power of ten of TicksPerSample: below 10 gives 4,
        /// below 100 gives 3, below 1000 gives 2, below 10000 gives 1, otherwise 0. For example,
        /// 250 ticks gives 2 decimals. Without time metadata the value gets 0 decimals.
        /// </summary>
        private string ConvertTime(double time) {
            string timeString;
            // Runs before any branch, so a NaN or out-of-range time throws here even when the
            // TimeSpan is not used.
            TimeSpan timeSpan = TimeSpan.FromSeconds(time);
            if (this.tableView.RecordingView.Time.MetaData.HasTimes) {
                int decimals;
                if ((this.tableView.RecordingView.Time.MetaData.TicksPerSample < 10)) {
                    decimals = 4;
                }
                else {
                    if ((this.tableView.RecordingView.Time.MetaData.TicksPerSample < 100)) {
                        decimals = 3;
                    }
                    else {
                        if ((this.tableView.RecordingView.Time.MetaData.TicksPerSample < 1000)) {
                            decimals = 2;
                        }
                        else {
                            if ((this.tableView.RecordingView.Time.MetaData.TicksPerSample < 10000)) {
                                decimals = 1;
                            }
                            else {
                                decimals = 0;
                            }
                        }
                    }
                }
                // WithDate has an effect only when the metadata allows absolute times; otherwise
                // the TimeSettings branches decide.
                if ((this.tableView.RecordingView.Time.MetaData.AbsolutFormatIsPossible && this.exportSettings.WithDate)) {
                    DateTime dateTime = ValueUtilities.AddTimeSpan(this.tableView.RecordingView.Time.MetaData.DateTimeAtZero, time);
                    timeString = FormatExtensions.Format(dateTime, DateTimeFormatEnum.dd_MM_yyyy_HH_mm_ss, decimals);
                }
                else {
                    if ((this.exportSettings.TimeSettings == TimeSettingsEnum.Seconds)) {
                        timeString = FormatExtensions.Format(time, decimals);
                    }
                    else {
                        if ((this.exportSettings.TimeSettings == TimeSettingsEnum.Text)) {
                            // Uses the view's default decimals and ignores the count computed
                            // above.
                            timeString = FormatExtensions.FormatTimeSpan(time, this.tableView.RecordingView.Time.DefaultTimeSpanFormat, this.tableView.RecordingView.Time.DefaultTimeSpanDecimals);
                        }
                        else {
                            // Any other TimeSettings value uses TimeSpan's default format; for
                            // example, 90.5 s gives 00:01:30.5000000.
                            timeString = timeSpan.ToString();
                        }
                    }
                }
            }
            else {
                timeString = FormatExtensions.Format(time, 0);
            }
            return timeString;
        }
        
        /// <summary>
        /// Takes the longest of the caption, the caption with unit (BehindName) or the unit alone
        /// (InOwnRow), and every cell as it will be written. That length is raised to ColumnWidth
        /// when ColumnWidthIndex is -1, then two quotation lengths are added. For example, a
        /// caption with unit of 5 characters, cells of 4 and a double-quote quotation give 5 + 2 =
        /// 7.
        /// </summary>
        private int CalculateColumnWidth(int column) {
            int columnWidth = 0;
            int quotationIndex = this.exportSettings.QuotationIndex;
            string quotationString;
            // -1 selects the custom Quotation string; other indexes map through
            // GetQuotationFromIndex.
            if ((quotationIndex == -1)) {
                quotationString = this.exportSettings.Quotation;
            }
            else {
                quotationString = ExportSettingsClass.GetQuotationFromIndex(quotationIndex);
            }
            columnWidth = System.Math.Max(columnWidth, this.tableView.GetCaption(column).Length);
            if ((this.exportSettings.UnitSettings == UnitSettingsEnum.BehindName)) {
                columnWidth = System.Math.Max(columnWidth, this.tableView.GetCaptionAndUnit(column).Length);
            }
            else {
                if ((this.exportSettings.UnitSettings == UnitSettingsEnum.InOwnRow)) {
                    columnWidth = System.Math.Max(columnWidth, this.tableView.GetUnit(column).Length);
                }
            }
            for (int row = 0; (row < this.tableView.RowCount); row = (row + 1)) {
                if ((column == 0)) {
                    columnWidth = System.Math.Max(columnWidth, this.ConvertTime(this.tableView.GetCellAsValue(row, column)).Length);
                }
                else {
                    columnWidth = System.Math.Max(columnWidth, this.tableView.GetCellAsText(row, column).Length);
                }
            }
            // Only index -1 uses the fixed ColumnWidth, and then only as a minimum.
            if ((this.exportSettings.ColumnWidthIndex == -1)) {
                columnWidth = System.Math.Max(columnWidth, this.exportSettings.ColumnWidth);
            }
            columnWidth = (columnWidth + (2 * quotationString.Length));
            return columnWidth;
        }
    }
}
