/*
 * A user control wrapping an owner-drawn drop-down-list ComboBox filled with the names of a fixed
 * block of KnownColor values, each drawn as a colour swatch followed by its name. Choosing an item
 * turns the name back into a colour with Color.FromName, stores it and raises
 * SelectedColorChanged. Setting SelectedColor selects the nearest listed colour rather than adding
 * a new item.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MelriNo.Forms
{
	/// <summary>
	/// Summary description for ColorComboBox.
	/// </summary>
	public class ColorComboBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ComboBox colorCombo;
		private static KnownColor[] _knowncolors;
		static ColorComboBox ()
		{
			// Built once for all instances: 140 consecutive KnownColor values starting at 28. The
			// list uses it for its items, and the drawing code uses it again by index.
			_knowncolors = new KnownColor[140]; // colori definiti = 140 colori + 28
			for (int i = 0; i < 140; i++)
			{
				_knowncolors[i] = (KnownColor)(i + 28);
			}
		}

		/// <summary>
		/// Written only by the SelectedIndexChanged handler, so the getter returns the listed
		/// colour, not the exact value that was assigned.
		/// </summary>
		private Color selectedColor;
		/// <summary>
		/// Raised when the selected color changes.
		/// </summary>
		public System.EventHandler SelectedColorChanged;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ColorComboBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// LoadColors selects index 0, which sets selectedColor before the constructor returns.
			LoadColors();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.colorCombo = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// colorCombo
			// 
			this.colorCombo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.colorCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.colorCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.colorCombo.Location = new System.Drawing.Point(0, 0);
			this.colorCombo.Name = "colorCombo";
			this.colorCombo.Size = new System.Drawing.Size(150, 21);
			this.colorCombo.TabIndex = 0;
			this.colorCombo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.colorCombo_DrawItem);
			this.colorCombo.SelectedIndexChanged += new System.EventHandler(this.colorCombo_SelectedIndexChanged);
			// 
			// ColorComboBox
			// 
			this.Controls.Add(this.colorCombo);
			this.Name = "ColorComboBox";
			this.Size = new System.Drawing.Size(150, 22);
			this.ResumeLayout(false);

		}
		#endregion

		public Color SelectedColor
		{
			get
			{
				return selectedColor;
			}
			set
			{
				// Nearest colour by squared RGB distance, with alpha ignored and the first item
				// kept on ties. Example: value (250, 0, 0) against item (255, 0, 0) gives 25.
				double mindist = Double.MaxValue;
				int colidx = 0;

				int gvalue = value.G;
				int rvalue = value.R;
				int bvalue = value.B;

				for (int a = 0; a < colorCombo.Items.Count; a++)
				{
					Color c1 = Color.FromName(colorCombo.Items[a].ToString());
					int gval = c1.G;
					int rval = c1.R;
					int bval = c1.B;

					double dist = Math.Pow(gvalue - gval, 2) +
						Math.Pow(bvalue - bval, 2) +
						Math.Pow(rvalue - rval, 2);

					if (dist < mindist)
					{
						mindist = dist;
						colidx = a;
					}
				}
				colorCombo.SelectedIndex = colidx;
			}
		}

		public int SelectedIndex
		{
			get
			{
				return colorCombo.SelectedIndex;
			}
			set
			{
				colorCombo.SelectedIndex = value;
			}
		}


		public int IndexOfColor(string c)
		{
			// Exact name match; returns -1 when the name is not listed.
			return colorCombo.Items.IndexOf(c);
		}

		private void LoadColors()
		{
			foreach(KnownColor kcol in _knowncolors) 
			{
				colorCombo.Items.Add(kcol.ToString());
			}
			colorCombo.SelectedIndex = 0;
		}

		private void colorCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			selectedColor = Color.FromName(colorCombo.Text);
			OnSelectedColorChanged(this, e);
		}

		private void OnSelectedColorChanged(object sender, System.EventArgs e)
		{
			System.EventHandler selected = SelectedColorChanged;
			if (selected != null)
			{
				selected(this, e);
			}
		}

		private void colorCombo_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Index -1 means there is no item to draw.
			if (e.Index != -1)
			{
				//Add focus info
				if((e.State & DrawItemState.ComboBoxEdit)==DrawItemState.ComboBoxEdit) //In text box item
				{
					DrawHighlight(false,e.Graphics,e.Bounds);
					ColorItem(e.Graphics,e.Bounds,e.Index,_knowncolors,false);
				}
				else if((e.State & DrawItemState.Selected)==DrawItemState.Selected) //In drop down focused item
				{
					DrawHighlight(true,e.Graphics,e.Bounds);
					ColorItem(e.Graphics,e.Bounds,e.Index,_knowncolors,true);
				}
				else
				{
					DrawHighlight(false,e.Graphics,e.Bounds);
					ColorItem(e.Graphics,e.Bounds,e.Index,_knowncolors,false);
				}
			}
		}

		private void DrawHighlight(bool isSelected, System.Drawing.Graphics itemGraphics, System.Drawing.Rectangle itemRectangle)
		{
			if(!isSelected) //Draw normal background
			{
				itemGraphics.FillRectangle(SystemBrushes.Window,itemRectangle);
			}
			else //Draw inverted (selected) background
			{
				Pen borderPen = new Pen(Color.FromKnownColor(KnownColor.Highlight));
				SolidBrush highlightBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Highlight));
				itemGraphics.FillRectangle(highlightBrush,itemRectangle);
				itemGraphics.DrawRectangle(borderPen,itemRectangle.Left,itemRectangle.Top,itemRectangle.Width-1,itemRectangle.Height-1);
				borderPen.Dispose();
				highlightBrush.Dispose();
			}
		}

		private void ColorItem(System.Drawing.Graphics itemGraphics, System.Drawing.Rectangle itemRectangle, int itemIndex, KnownColor[] kcolor,bool hasFocus)
		{
			// Relies on item order matching _knowncolors, as LoadColors fills them.
			string itemText = kcolor[itemIndex].ToString();
			SolidBrush itemForeBrush = new SolidBrush(Color.FromKnownColor(KnownColor.MenuText));
			if(hasFocus)
			{
				itemForeBrush.Dispose();
				itemForeBrush = new SolidBrush(Color.FromKnownColor(KnownColor.HighlightText));
			}

			SolidBrush itemBackBrush = new SolidBrush(Color.FromName(itemText));
			Pen borderPen = new Pen(Color.Black,1);
			// A 20-pixel swatch inside a 1-pixel black frame, with the name starting 28 pixels in
			// and centred vertically.
			itemGraphics.FillRectangle(itemBackBrush,itemRectangle.Left+2,itemRectangle.Top+2,20,itemRectangle.Height-4);
			itemGraphics.DrawRectangle(borderPen,new Rectangle(itemRectangle.Left+1,itemRectangle.Top+1,21,itemRectangle.Height-3));
			itemGraphics.DrawString(itemText,this.colorCombo.Font,itemForeBrush,itemRectangle.Left+28,itemRectangle.Top+(itemRectangle.Height-this.colorCombo.Font.GetHeight())/2);
			itemForeBrush.Dispose();
			itemBackBrush.Dispose();
			borderPen.Dispose();
		}
	}
}
