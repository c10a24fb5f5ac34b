/*
 * Arranges child controls in a grid. AddControl places each control in the next cell, filling rows
 * left to right, and records that cell in the control's layout data. Column edges come from the
 * widest control ending at each edge and row tops from the tallest control in each row, with half
 * the font height plus one as spacing. SetGroupWidths equalises named width groups over the nested
 * tree, SetPanelSizes sizes nested panels bottom-up, and Fix positions, stretches and anchors
 * controls, then resumes the layout suspended in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MelriNo.Forms
{
    public class LayoutPanelClass: Panel
    {
        private int spacing;
        private int rowCount;
        private int columnCount;
        private int currentColumn;
        private int currentRow;
        private int savedRowCount;
        private int savedCurrentColumn;
        private int savedCurrentRow;

        public LayoutPanelClass() {
            spacing = Font.Height / 2 + 1;
            columnCount = 1;
            // Layout stays suspended until Fix calls ResumeLayout.
            SuspendLayout();
        }

        public int RowCount {
            get {
                return rowCount;
            }
        }

        public int ColumnCount {
            get {
                return columnCount;
            }
            set {
                if (!(value > 0)) {
                    throw new ArgumentOutOfRangeException("value", "value is <= 0");
                }
                columnCount = value;
            }
        }

        public int CurrentColumn {
            get {
                return currentColumn;
            }
        }

        public int CurrentRow {
            get {
                return currentRow;
            }
        }

        /// <summary>
        /// Columns left in the current row; returns 0 when the cursor is at the start of a row.
        /// </summary>
        public int RemainingColumns {
            get {
                if (!(currentColumn > 0)) {
                    return 0;
                }
                return columnCount - currentColumn;
            }
        }

        internal void NextRow() {
            currentColumn = 0;
            currentRow++;
        }

        /// <summary>
        /// Advances the cursor without adding a control. Reaching the row's end wraps to column 0
        /// of the next row.
        /// </summary>
        internal void Skip(int columns) {
            if (columns < 0) {
                throw new ArgumentOutOfRangeException("columns", "value < 0");
            }
            if (columns > RemainingColumns) {
                throw new ArgumentOutOfRangeException("columns", "value > remaining columns");
            }
            currentColumn += columns;
            if (currentColumn >= columnCount) {
                currentColumn = 0;
                currentRow++;
            }
        }

        /// <summary>
        /// Nested panels are sized first, because their widths and heights feed this panel's column
        /// edges and row tops.
        /// </summary>
        internal void SetPanelSizes() {
            foreach (Control control in Controls) {
                LayoutPanelClass layoutPanel = control as LayoutPanelClass;
                if (layoutPanel != null) {
                    layoutPanel.SetPanelSizes();
                }
            }
            int[] leftPositions = CalculateLeftPositions();
            int[] topPositions = CalculateTopPositions();
            Width = leftPositions[columnCount];
            Height = topPositions[rowCount];
        }

        /// <summary>
        /// Collects the widest width per group across this panel and all nested panels, then
        /// applies it, so grouped controls line up even when they sit in different sub-panels.
        /// </summary>
        internal void SetGroupWidths() {
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            CalculateGroupWidth(dictionary);
            SetWidthByNumber(dictionary);
        }

        private void CalculateGroupWidth(Dictionary<string, int> dictionary) {
            foreach (Control control in Controls) {
                LayoutPanelClass layoutPanel = control as LayoutPanelClass;
                if (layoutPanel != null) {
                    layoutPanel.CalculateGroupWidth(dictionary);
                }
                else {
                    string widthGroup = control.GetLayoutData().WidthGroup;
                    if (!string.IsNullOrEmpty(widthGroup)) {
                        int width = control.Width;
                        if (dictionary.ContainsKey(widthGroup)) {
                            if (dictionary[widthGroup] < width) {
                                dictionary[widthGroup] = width;
                            }
                        }
                        else {
                            dictionary[widthGroup] = width;
                        }
                    }
                }
            }
        }

        internal void SetWidthByNumber(Dictionary<string, int> dictionary) {
            foreach (Control control in Controls) {
                LayoutPanelClass layoutPanel = control as LayoutPanelClass;
                if (layoutPanel != null) {
                    layoutPanel.SetWidthByNumber(dictionary);
                }
                else if (!string.IsNullOrEmpty(control.GetLayoutData().WidthGroup)) {
                    // When called from SetGroupWidths, every non-empty group here was already
                    // recorded by CalculateGroupWidth, so the lookup finds it.
                    control.Width = dictionary[control.GetLayoutData().WidthGroup];
                }
            }
        }

        internal void Fix() {
            int[] leftPositions = CalculateLeftPositions();
            int[] topPositions = CalculateTopPositions();
            // row starts at int.MaxValue, so no control anchors Bottom until a vertically anchored
            // control has been seen. column holds the row of the last horizontally anchored
            // control.
            int row = int.MaxValue;
            int column = -1;
            foreach (Control control in Controls) {
                LayoutDataClass layoutData = control.GetLayoutData();
                control.Left = leftPositions[layoutData.Column];
                if (layoutData.HorizontalFitted) {
                    int num = layoutData.Column + 1 + layoutData.ColumnExtension;
                    // Spans from the control's left edge to the edge after its last column.
                    // Spacing is removed unless that edge is the panel's right edge, whose
                    // trailing spacing was already dropped.
                    control.Width = leftPositions[num] - leftPositions[layoutData.Column];
                    if (num < columnCount) {
                        control.Width -= spacing;
                    }
                }
                layoutData.LayoutedWidth = control.Width;
                control.Top = topPositions[layoutData.Row];
                if (layoutData.VerticalFitted) {
                    control.Height = topPositions[layoutData.Row + 1] - topPositions[layoutData.Row];
                    if (layoutData.Row < (rowCount - 1)) {
                        control.Height -= spacing;
                    }
                }
                layoutData.LayoutedHeight = control.Height;
                control.Dock = DockStyle.None;
                if (layoutData.HorizontalAnchored) {
                    control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                    column = layoutData.Row;
                }
                else if (column == layoutData.Row) {
                    control.Anchor = AnchorStyles.Right;
                }
                else {
                    control.Anchor = AnchorStyles.Left;
                }
                if (layoutData.VerticalAnchored) {
                    control.Anchor |= AnchorStyles.Top | AnchorStyles.Bottom;
                    row = layoutData.Row;
                }
                else if (layoutData.Row > row) {
                    control.Anchor |= AnchorStyles.Bottom;
                }
                else {
                    control.Anchor |= AnchorStyles.Top;
                }
            }
            // Nested panels are fixed after this panel's own pass, so each one is positioned
            // before its contents are arranged.
            foreach (Control control2 in Controls) {
                LayoutPanelClass layoutPanel = control2 as LayoutPanelClass;
                if (layoutPanel != null) {
                    layoutPanel.Fix();
                }
            }
            ResumeLayout();
        }

        /// <summary>
        /// Returns columnCount+1 edges. Take spacing 5 and two columns, with a 100 px control in
        /// column 0 and a 50 px one in column 1. Edge 1 = max(0+5, 0+100+5) = 105 and edge 2 =
        /// max(105+5, 105+50+5) = 160. The final spacing is then dropped, giving 155 as the panel
        /// width.
        /// </summary>
        private int[] CalculateLeftPositions() {
            int[] leftPositions = new int[columnCount + 1];
            leftPositions[0] = 0;
            for (int column = 1; column < (columnCount + 1); column++) {
                leftPositions[column] = leftPositions[column - 1] + spacing;
                foreach (Control control in Controls) {
                    LayoutDataClass layoutData = control.GetLayoutData();
                    if((layoutData.Column + 1 + layoutData.ColumnExtension) == column) {
                        int left = leftPositions[layoutData.Column] + control.Width + spacing;
                        if (left > leftPositions[column]) {
                            leftPositions[column] = left;
                        }
                    }
                }
            }
            if (columnCount > 0) {
                leftPositions[columnCount] -= spacing;
            }
            return leftPositions;
        }

        /// <summary>
        /// First stores each row's tallest control height, then rewrites the array in place as row
        /// tops; rows with no height add no spacing. Heights 20, 0, 30 with spacing 5 give tops 0,
        /// 25, 25 and a total of 55. With no controls the total stays 0.
        /// </summary>
        private int[] CalculateTopPositions() {
            int[] heights = new int[rowCount + 1];
            foreach (Control control in Controls) {
                LayoutDataClass layoutData = control.GetLayoutData();
                int height = control.Height;
                if (height > heights[layoutData.Row]) {
                    heights[layoutData.Row] = height;
                }
            }
            int top = 0;
            for (int row = 0; row < rowCount; row++) {
                int h = heights[row];
                heights[row] = top;
                if (h > 0) {
                    top = top + h + spacing;
                }
            }
            if (top > 0) {
                heights[rowCount] = top - spacing;
            }
            return heights;
        }

        /// <summary>
        /// The cursor and row count are saved first so that RestorePositionsBeforeAdd can undo the
        /// advance. Restoring does not remove the control from Controls.
        /// </summary>
        internal void AddControl(Control control) {
            if (control == null) {
                throw new ArgumentNullException("control");
            }
            savedRowCount = rowCount;
            savedCurrentColumn = currentColumn;
            savedCurrentRow = currentRow;
            Controls.Add(control);
            // AutoSize is turned off so that the sizes set by the layout passes are kept.
            control.AutoSize = false;
            LayoutDataClass layoutData = control.GetLayoutData();
            layoutData.Row = currentRow;
            layoutData.Column = currentColumn;
            currentColumn++;
            // rowCount counts up to the row just filled, even when the cursor then wraps to an
            // empty next row.
            rowCount = currentRow + 1;
            if (currentColumn >= columnCount) {
                currentColumn = 0;
                currentRow++;
            }
        }

        internal void RestorePositionsBeforeAdd() {
            rowCount = savedRowCount;
            currentColumn = savedCurrentColumn;
            currentRow = savedCurrentRow;
        }
    }
}
