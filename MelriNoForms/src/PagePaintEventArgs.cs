using System.Drawing;
using System.Windows.Forms;
using MelriNo.Graphic.Forms;

namespace MelriNo.Forms
{
	/// <summary>
	/// Provides data for a Page Paint event of a user interface Page.
	/// </summary>
	public class PagePaintEventArgs:PageEventArgs
		{
			/// <summary>
			/// Initializes a new instance of the PagePaintEventArgs class.
			/// </summary>
			/// <param name="name">The name of the Page where the paint event occured.</param>
			/// <param name="graphics">The graphics to output.</param>
			/// <param name="font">The font to use.</param>
			/// <param name="size">The size which must be output.</param>
			public PagePaintEventArgs(string name, System.Drawing.Graphics graphics, Font font, Size size):base(name)
			{
				// Wraps the given graphics, font and size in a FormsCanvasClass once, so every
				// read of Canvas returns the same instance.
				canvas=new FormsCanvasClass(graphics,font, size);
			}


		/// <summary>
		/// Gets the Canvas to draw on.
		/// </summary>
		public Graphic.CanvasClass Canvas
		{
			// Exposed as the base CanvasClass so handlers only depend on the generic canvas type.
			get{return canvas;}
		}


		FormsCanvasClass canvas;
	}
}
