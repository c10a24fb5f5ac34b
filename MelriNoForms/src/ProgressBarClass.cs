/*
 * A custom control that paints a horizontal progress bar from a fraction between 0 and 1. Setting
 * Progress or HasFrame repaints only when the value actually changes, and ResizeRedraw repaints on
 * every size change; OnPaint does all the drawing. With a frame, the bar is one font height tall,
 * centred vertically and outlined in the system dark colour. The filled part is drawn in ForeColor
 * and the rest in BackColor. Without a frame, the whole client area is filled the same way.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MelriNo.Forms {
    /// <summary>
    /// Diese Klasse repräsentiert einen Fortschrittsbalken.
    /// </summary>
    public class ProgressBarClass : Control {
        /// <summary>
        /// Fortschritt (0 bis 1).
        /// </summary>
        private double progress;

        private bool hasFrame;

        /// <summary>
        /// Stellt eine neue Instanz von ProgressBar bereit.
        /// </summary>
        public ProgressBarClass() {
            // Starts as a square one font height on each side. The framed bar always uses the font
            // height and is centred when the control is taller.
            this.Height = this.Font.Height;
            this.Width = this.Height;
            this.TabStop = false;
            this.hasFrame = true;

            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Zeichnet den Progressbar-Control.
        /// </summary>
        /// <param name="e">Ereignisdaten.</param>
        protected override void OnPaint(PaintEventArgs e) {
            int h = this.Font.Height;
            int top = (this.Height - h) / 2;
            if (top < 0) {
                top = 0;
            }

            Graphics g = e.Graphics;
            if (this.hasFrame) {
                // The filled width is based on the inner width inside the 1-pixel frame on each
                // side, and values above 1 are capped. For example, Width 102 with progress 0.5
                // gives 50, and progress 1.5 gives 100.
                int cx = (int)((this.Width - 2) * this.progress);
                if (cx > (this.Width - 2)) {
                    cx = this.Width - 2;
                }

                using (Pen framePen = new Pen(SystemColors.ControlDark))
                using (SolidBrush foreBrush = new SolidBrush(this.ForeColor))
                using (SolidBrush backBrush = new SolidBrush(this.BackColor)) {
                    g.DrawRectangle(framePen, 0, top, this.Width - 1, h - 1);
                    g.FillRectangle(foreBrush, 1, top + 1, cx, h - 2);
                    // The background fill runs from one pixel past the filled part to the inner
                    // right edge; it is skipped when the bar is full.
                    if (cx < (this.Width - 2)) {
                        g.FillRectangle(backBrush, cx + 1, top + 1, this.Width - cx - 2, h - 2);
                    }
                }
            } else {
                // Frameless mode uses the full width and height, capped at Width for progress
                // values above 1.
                int cx = (int)(this.Width * this.progress);
                if (cx > this.Width) {
                    cx = this.Width;
                }

                using (SolidBrush foreBrush = new SolidBrush(this.ForeColor))
                using (SolidBrush backBrush = new SolidBrush(this.BackColor)) {
                    g.FillRectangle(foreBrush, 0, 0, cx, this.Height);
                    if (cx < this.Width) {
                        g.FillRectangle(backBrush, cx, 0, this.Width - cx, this.Height);
                    }
                }
            }
        }

        /// <summary>
        /// Ruft den Fortschritt ab (0 bis 1) oder legt ihn fest.
        /// </summary>
        public double Progress {
            get {
                return this.progress;
            }
            set {
                if (this.progress != value) {
                    this.progress = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Ruft ab einen wert, der angibt, ob die ProgressBar einen Rahmen aufweisen soll.
        /// </summary>
        public bool HasFrame {
            get {
                return this.hasFrame;
            }
            set {
                if (this.hasFrame != value) {
                    this.hasFrame = value;
                    this.Invalidate();
                }
            }
        }
    }
}
