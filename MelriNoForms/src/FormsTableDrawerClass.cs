/*
 * Draws a scrollable grid of text cells from an ITable into a PictureBox, using the two given
 * scroll bars to pick the first visible column and row. The constructor hooks the box's Resize and
 * Paint events and the bars' Scroll events; each change only invalidates the box, and all real
 * work happens in Paint. Paint measures the row height from the canvas font and works out how many
 * columns and rows fit. It then has DrawTable update the scroll bar ranges and draw a header row
 * and the visible data rows with alternating backgrounds. Layout values live in fields that are
 * recomputed on every paint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MelriNo.Graphic;
using MelriNo.Graphic.Forms;

namespace MelriNo.Forms {
    public class FormsTableDrawerClass {
        PictureBox pictureBox;
        VScrollBar vScrollBar;
        HScrollBar hScrollBar;

        ITable data;

        /// <summary>
        /// Number of trailing columns that fit in the view, as measured by
        /// GetLastVisbleColumnCount; it becomes the horizontal bar's LargeChange and decides
        /// whether that bar is shown.
        /// </summary>
        int hScrollLargeChange;
        int vScrollHeight;
        bool firstInitDone;
        /// <summary>
        /// GapToRectangle is the inset between a cell border and its text on each side, so every
        /// column is drawn 6 pixels wider than ITable reports. Padding is the outer margin around
        /// the whole table.
        /// </summary>
        const int GapToRectangle = 3;
        const int Padding = 7;
        /// <summary>
        /// Pixel height of one table row, header included; set at the start of each Paint and read
        /// by DrawTable and by the visible-row computation.
        /// </summary>
        int rowHeight;

        /// <summary>
        /// Number of data rows that fit under the header; written only through VisibleRowCount, so
        /// the vertical bar is pulled back when the view grows.
        /// </summary>
        int visibleRowCount;

        public void SetData(ITable data) {
            this.data = data;
        }

        /// <summary>
        /// Moves the vertical bar so that the given data row becomes the first visible row,
        /// clamping so the last page stays full. In Ascending order the bar value equals the index;
        /// otherwise rows are drawn bottom-up, so the index is mirrored to RowCount - 1 - index
        /// first. Example with 100 rows, 20 visible and Descending order: index 95 gives 4, and
        /// index 10 gives 89, which is above 80, so the bar is set to 80.
        /// </summary>
        public void ScrollToIndex(int index) {
            // Ist der SortMode Descending bitte die Zeilen rumdrehen

            if (data.SortMode == SortModeEnum.Ascending) {
                if (index > data.RowCount - this.VisibleRowCount) {
                    // Math.Max keeps the value at 0 when the table has fewer rows than fit on
                    // screen.
                    vScrollBar.Value = Math.Max(0, data.RowCount - this.VisibleRowCount);
                } else {
                    vScrollBar.Value = index;
                }
            } else {
                // Index muss hier von unten nach oben aufgebaut werden
                if (data.RowCount - 1 - index > data.RowCount - this.VisibleRowCount) {
                    vScrollBar.Value = Math.Max(0, data.RowCount - this.VisibleRowCount);
                } else {
                    vScrollBar.Value = data.RowCount - 1 - index;
                }
            }
        }

        /// <summary>
        /// Maximum is the last index (ColumnCount - 1 or RowCount - 1) and LargeChange is the page
        /// size. A WinForms scroll bar then reaches at most Maximum - LargeChange + 1 by user
        /// scrolling, which leaves the final page exactly filled. The vertical bar is hidden while
        /// all rows fit.
        /// </summary>
        void UpdateScrollBars(int visibleRowCount, int visibleColumnCount) {
            hScrollBar.Visible = this.HScrollLargeChange > 0;
            hScrollBar.Minimum = 0;
            hScrollBar.Maximum = Math.Max(0, data.ColumnCount - 1);
            hScrollBar.SmallChange = 1;
            hScrollBar.LargeChange = this.HScrollLargeChange;
            // The horizontal bar stays visible but disabled when all columns already fit.
            hScrollBar.Enabled = data.ColumnCount > this.HScrollLargeChange;

            vScrollBar.Visible = data.RowCount > visibleRowCount;
            vScrollBar.SmallChange = 1;
            vScrollBar.LargeChange = visibleRowCount;
            vScrollBar.Minimum = 0;
            vScrollBar.Maximum = Math.Max(0, data.RowCount - 1);
        }

        /// <summary>
        /// When more columns fit than before, the bar value is pulled back so no empty space
        /// appears past the last column. For example, Maximum 9 and a new value of 4 cap Value at
        /// 5.
        /// </summary>
        int HScrollLargeChange {
            get {
                return hScrollLargeChange;
            }
            set {
                if (value > hScrollLargeChange) {
                    if (hScrollBar.Value > hScrollBar.Maximum - value) {
                        hScrollBar.Value = Math.Max(hScrollBar.Maximum - value, 0);
                    }
                }
                this.hScrollLargeChange = value;
            }
        }

        private readonly Color HeaderBackgroundColor = Color.FromArgb(72, 80, 88);
        private readonly Color HeaderTextColor = Color.FromArgb(255, 255, 255);
        private readonly Color NormalBackgroundColor = Color.FromArgb(240, 240, 240);
        private readonly Color AlternateBackgroundColor = Color.FromArgb(255, 255, 255);
        private readonly Color NormalTextColor = Color.FromArgb(8, 16, 32);
        private readonly Color TableDividerColor = Color.FromArgb(189, 186, 189);

        public FormsTableDrawerClass(PictureBox pictureBox, VScrollBar vScrollBar, HScrollBar hScrollBar, ITable data) {
            this.pictureBox = pictureBox;
            this.vScrollBar = vScrollBar;
            this.hScrollBar = hScrollBar;
            this.hScrollBar.SmallChange = 1;
            // hScrollLargeChange is still 0 here; the real page size is set by the first Paint.
            this.hScrollBar.LargeChange = this.hScrollLargeChange;
            this.data = data;
            
            pictureBox.BackColor = Color.White;

            // Resize and Scroll only invalidate the box, so drawing always runs through
            // PaintHandler and the layout is recomputed from the current size.
            pictureBox.Resize += ChangeHandler;
            pictureBox.Paint += PaintHandler;

            hScrollBar.Scroll += ChangeHandler;
            hScrollBar.Scroll += ChangeHandler;
            vScrollBar.Scroll += ChangeHandler;

            this.firstInitDone = false;
            vScrollHeight = vScrollBar.Height;
        }

        public void Refresh() {
            pictureBox.Invalidate(true);
        }

        void ChangeHandler(object sender, EventArgs e) {
            pictureBox.Invalidate(true);
        }

        void PaintHandler(object sender, PaintEventArgs e) {
            // A new canvas wraps this paint pass's Graphics with an 8-point monospace font and the
            // box's client size, so row height and column widths are measured against that font.
            var canvas = new MelriNo.Graphic.Forms.FormsCanvasClass(e.Graphics, new Font(FontFamily.GenericMonospace, 8f), (sender as PictureBox).ClientSize);
            Paint(canvas);
            }

        /// <summary>
        /// When the view grows, the vertical bar is pulled back to Maximum - value + 1, the highest
        /// value that still fills the page. For example, 100 rows (Maximum 99) and 30 visible rows
        /// cap Value at 70.
        /// </summary>
        int VisibleRowCount {
            get {
                return visibleRowCount;
            }
            set {
                if (value > visibleRowCount) {
                    if (vScrollBar.Value > vScrollBar.Maximum - value + 1) {
                        vScrollBar.Value = Math.Max(vScrollBar.Maximum - value + 1, 0);
                    }
                }
                this.visibleRowCount = value;
            }
        }

        /// <summary>
        /// Draws from the column and row the scroll bars point at. Columns run left to right up to
        /// the last one, whatever their total width.
        /// </summary>
        private void DrawTable(CanvasClass canvas, SortModeEnum sorted) {
            int visibleColumnCount = 0;
            visibleColumnCount = data.ColumnCount - 1;

            UpdateScrollBars(VisibleRowCount, visibleColumnCount);

            bool alternate = false;
            canvas.SetRegularFont();
            // yPos starts at the header row, and each data row adds rowHeight before drawing, so
            // row k below the header sits at Padding + k * rowHeight.
            int yPos = Padding;
            int xPos = Padding;

            // Zeichne Spaltenkopf
            for (int i = hScrollBar.Value; i < data.ColumnCount; i++) {
                string cellText = data.GetCaption(i);
                int colWidth = data.GetColumnWidth(i, canvas) + (GapToRectangle * 2);

                DrawCell(canvas, xPos, yPos, colWidth, rowHeight, cellText, (uint)HeaderBackgroundColor.ToArgb(), (uint)HeaderTextColor.ToArgb());
                alternate = false;
                xPos += colWidth;
                }

            // Zeichne Zeileninhalt
            for (int j = vScrollBar.Value; j < data.RowCount && j - vScrollBar.Value < VisibleRowCount; j++) {
                xPos = Padding;
                yPos += rowHeight;
                for (int i = hScrollBar.Value; i < data.ColumnCount; i++) {
                    uint backgroundColor = (uint)AlternateBackgroundColor.ToArgb();
                    if (alternate) {
                        backgroundColor = (uint)NormalBackgroundColor.ToArgb();
                        }
                    string cellText = string.Empty;
                    // In Descending mode, display position j shows data row RowCount - 1 - j, so
                    // the last data row appears first; ScrollToIndex uses the same mirroring.
                    if (sorted == SortModeEnum.Descending) {
                        cellText = data.GetCell((data.RowCount - 1) - j, i);
                        } else {
                        cellText = data.GetCell(j, i);
                        }

                    if (data.IsCellHighlighted(j, i)) {
                        canvas.SetBoldFont();
                        } else {
                        canvas.SetRegularFont();
                        }

                    canvas.TextAlignment = data.GetColumnAlignment(i);
                    int colWidth = data.GetColumnWidth(i, canvas) + (GapToRectangle * 2);
                    DrawCell(canvas, xPos, yPos, colWidth, rowHeight, cellText, backgroundColor, (uint)NormalTextColor.ToArgb());
                    xPos += colWidth;
                    }
                // Backgrounds alternate per drawn row, starting with AlternateBackgroundColor for
                // the first visible row, so the colours follow screen position rather than data
                // rows.
                alternate = !alternate;
                }
            }

        /// <summary>
        /// Counts how many columns, taken from the right end, fit across the canvas width minus
        /// both paddings and the vertical bar when it is visible. The last column is counted as 1
        /// first, with its width added without the gap; earlier columns are then added until the
        /// sum exceeds the area. Example: area 300, last column 80, earlier columns 86 each gives
        /// 166, 252, then 338, which is over, so it returns 3.
        /// </summary>
        private int GetLastVisbleColumnCount(CanvasClass canvas) {
            int lastVisibleColumn = 1;
            int widthOfTheColumn = data.GetColumnWidth(data.ColumnCount - 1, canvas);

            // --- erst mal die Breite des Controls feststellen
            int widthOfTableArea = (int)canvas.Width - (Padding * 2);
            if (vScrollBar.Visible) {
                widthOfTableArea -= vScrollBar.Width;
                }

            // --- dann die die Breite der anzuzeigenden Spalten aufaddieren
            for (int i = (data.ColumnCount - 2); i >= 0; i--) {
                int colWidth = data.GetColumnWidth(i, canvas) + (GapToRectangle * 2);
                widthOfTheColumn += colWidth;
                if (widthOfTheColumn > widthOfTableArea) {
                    widthOfTheColumn -= colWidth;
                    return lastVisibleColumn;
                    }
                lastVisibleColumn++;
                }
            return lastVisibleColumn;
            }

        /// <summary>
        /// Fills the cell, draws the divider border over the fill, then draws the text inset by
        /// GapToRectangle on every side. ForeGroundColor is left set to the text colour afterwards.
        /// </summary>
        private void DrawCell(CanvasClass canvas, int xPos, int yPos, int colWidth, int rowHeight, string cellText, uint backgroundColor, uint textColor) {
            canvas.ForeGroundColor = backgroundColor;
            canvas.DrawFilledRectangle(xPos, yPos, colWidth, rowHeight);
            canvas.ForeGroundColor = (uint)TableDividerColor.ToArgb();
            canvas.DrawRectangle(xPos, yPos, colWidth, rowHeight);
            canvas.ForeGroundColor = textColor;
            canvas.DrawText(xPos + GapToRectangle, yPos + GapToRectangle, (colWidth - (GapToRectangle * 2)), (rowHeight - (GapToRectangle * 2)), cellText);
            }

        /// <summary>
        /// Clears the whole canvas to white first, so cells from an earlier, larger drawing
        /// disappear. Without data, both bars are hidden and nothing else is drawn. Row height is
        /// one text line plus twice the gap, multiplied by LinesPerRow when that is above 1; text
        /// height 13 gives 19, and two lines give 38. Any exception raised while painting is caught
        /// and discarded.
        /// </summary>
        private void Paint(CanvasClass canvas) {

            try {
                //--- Das ganze Paint muss auf Basis der aktuellen Groque laufen
                canvas.ForeGroundColor = (uint)Color.White.ToArgb();
                canvas.DrawFilledRectangle(0, 0, canvas.Width, canvas.Height);
                if (data == null) {
                    vScrollBar.Visible = false;
                    hScrollBar.Visible = false;
                    return;
                    }
                if (data.LinesPerRow > 1) {
                    rowHeight = data.LinesPerRow * ((int)canvas.GetTextHeight() + (GapToRectangle * 2));
                    } else {
                    rowHeight = ((int)canvas.GetTextHeight() + (GapToRectangle * 2));
                    }

                // The column fit must be computed before DrawTable, so UpdateScrollBars uses the
                // new horizontal page size.
                HScrollLargeChange = GetLastVisbleColumnCount(canvas);

                if (!firstInitDone) {
                    firstInitDone = true;
                    }

                if (firstInitDone) {
                    // Rows that fit below the header are the box height minus the top padding and
                    // the header row, divided by the row height. For example, (200 - 7 - 19) / 19
                    // gives 9.
                    VisibleRowCount = (pictureBox.Height - Padding - rowHeight) / rowHeight;
                    }

                DrawTable(canvas, data.SortMode);
                } catch { }

            }
        }
}
