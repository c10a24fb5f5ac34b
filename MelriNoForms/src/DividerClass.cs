/*
 * A non-focusable control that paints a thin horizontal rule. In bevel mode it draws a dark line
 * on row 0 and a light line on row 1 when the height allows; otherwise it fills itself with
 * BackColor.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MelriNo.Forms
{
    /// <summary>
    /// This class provides a tiny visible divider for controls.
    /// </summary>
	public class DividerClass: Control
	{
		#region Private Fields (1) 

        /// <summary>
        /// Flag, whether the bevel is visible or not.
        /// </summary>
		private bool asBevel;

		#endregion Private Fields 

		#region Public Constructors (1) 

        /// <summary>
        /// Constructor creates divider with 1 pixel height and no tabstop.
        /// </summary>
		public DividerClass()
		{
			Height = 1;
			TabStop = false;
			// Repaints on every resize, so the lines always span the current width.
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		#endregion Public Constructors 

		#region Protected Methods (1) 

        /// <summary>
        /// OnPaint-Event
        /// </summary>
        /// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			
			// A zero-height divider paints nothing.
			if (Height > 0)
			{
				if (asBevel)
				{
					g.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
					if (Height > 1)
					{
						g.DrawLine(SystemPens.ControlLightLight, 0, 1, Width, 1);
					}
				}
				else
				{
					g.Clear(BackColor);
				}
			}
		}

		#endregion Protected Methods 

		#region Public Properties (1) 

        /// <summary>
        /// Get and set whether the bevel is visible or not.
        /// </summary>
		public bool AsBevel
		{
			get
			{
				return asBevel;
			}
			set
			{
				// Takes effect at the next paint.
				asBevel = value;
			}
		}

		#endregion Public Properties 
	}
}
