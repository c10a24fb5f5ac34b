/*
 * Holds per-control grid placement and sizing flags used by LayoutPanelClass. AddControl writes
 * Row and Column, the layout passes read the span, width group, fit and anchor flags, and Fix
 * records the resulting size. The setters are internal, so only code in this assembly changes the
 * values, and Row, Column and ColumnExtension reject negatives.
 */
using System;
using System.Runtime.CompilerServices;

namespace MelriNo.Forms
{
    public class LayoutDataClass
    {
        private int row;
        private int column;
        private int columnExtension;
        private bool horizontalAnchored;
        private bool verticalAnchored;
        private bool horizontalFitted;
        private bool verticalFitted;
        private int layoutedWidth;
        private int layoutedHeight;

        public int Row {
            get {
                return row;
            }
            internal set {
                if (value < 0) {
                    throw new ArgumentOutOfRangeException("value", "value < 0");
                }
                row = value;
            }
        }

        public int Column {
            get {
                return column;
            }
            internal set {
                if (value < 0) {
                    throw new ArgumentOutOfRangeException("value", "value < 0");
                }
                column = value;
            }
        }

        /// <summary>
        /// Extra columns spanned beyond Column. With Column 1 and ColumnExtension 2, the control's
        /// right edge is column edge 4.
        /// </summary>
        public int ColumnExtension {
            get {
                return columnExtension;
            }
            internal set {
                if (value < 0) {
                    throw new ArgumentOutOfRangeException("value", "value < 0");
                }
                this.columnExtension = value;
            }
        }

        /// <summary>
        /// SetGroupWidths widens every control that shares a non-empty group name to the width of
        /// the widest member.
        /// </summary>
        public string WidthGroup {
            get;
            internal set;
        }

        /// <summary>
        /// Fix turns these flags into AnchorStyles: the horizontal flag gives Left and Right, the
        /// vertical flag gives Top and Bottom.
        /// </summary>
        public bool HorizontalAnchored {
            get {
                return horizontalAnchored;
            }
            internal set {
                horizontalAnchored = value;
            }
        }

        public bool VerticalAnchored {
            get {
                return verticalAnchored;
            }
            internal set {
                verticalAnchored = value;
            }
        }

        /// <summary>
        /// When set, Fix stretches the control across its cell span instead of keeping its own
        /// size.
        /// </summary>
        public bool HorizontalFitted {
            get {
                return horizontalFitted;
            }
            internal set {
                horizontalFitted = value;
            }
        }

        public bool VerticalFitted {
            get {
                return verticalFitted;
            }
            internal set {
                verticalFitted = value;
            }
        }

        /// <summary>
        /// The size after Fix has applied fitting, stored for later reading.
        /// </summary>
        public int LayoutedWidth {
            get {
                return layoutedWidth;
            }
            internal set {
                layoutedWidth = value;
            }
        }

        public int LayoutedHeight {
            get {
                return layoutedHeight;
            }
            internal set {
                layoutedHeight = value;
            }
        }
    }
}
