/*
 * Draws a square indicator one font-height wide and centred vertically. It is filled with
 * ForeColor when On and with BackColor when off, and has a dark control-coloured border.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MelriNo.Forms
{
    public class LedClass : Control
    {
        private bool on;

        public LedClass() {
            Height = base.Font.Height;
            Width = Height;
            TabStop = false;
        }

        protected override void OnPaint(PaintEventArgs e) {
            int height = base.Font.Height;
            // Centres the square: a 25 px control with a 13 px font gives top 6, and controls
            // shorter than the font clamp to 0.
            int top = (base.Height - height) / 2;
            if (top < 0) {
                top = 0;
            }
            Graphics graphics = e.Graphics;
            if (base.Height > 0) {
                Color color;
                if (on) {
                    color = base.ForeColor;
                }
                else {
                    color = base.BackColor;
                }
                using (SolidBrush brush = new SolidBrush(color)) {
                    graphics.FillRectangle(brush, 1, top + 1, height - 2, height - 2);
                }
                graphics.DrawRectangle(SystemPens.ControlDark, 0, top, height - 1, height - 1);
            }
        }

        public bool On {
            get {
                return on;
            }
            set {
                // Repaints only when the value actually changes.
                if (on != value) {
                    on = value;
                    Invalidate();
                }
            }
        }
    }
}
