/*
 * Lays out a picture box beside a right-hand vertical bar and a bottom horizontal bar, and exposes
 * all three read-only so the host loads the image and handles scrolling.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MelriNo.Forms {
	public class TableControl : System.Windows.Forms.UserControl {
		private System.Windows.Forms.VScrollBar vScrollBar;
		private System.Windows.Forms.HScrollBar hScrollBar;
		private System.Windows.Forms.PictureBox tablePictureBox;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Docking runs from the last-added child back, so the vertical bar takes the full
		/// 370-pixel right edge, the horizontal bar the remaining 371-pixel bottom, and the picture
		/// the rest.
		/// </summary>
		public TableControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public VScrollBar VerticalScrollBar {
			get {
				return vScrollBar;
			}
		}

		public HScrollBar HorizontalScrollBar {
			get {
				return hScrollBar;
			}
		}

		public PictureBox TablePictureBox {
			get {
				return tablePictureBox;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.vScrollBar = new VScrollBar();
			this.hScrollBar = new HScrollBar();
			this.tablePictureBox = new PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.tablePictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// vScrollBar
			// 
			this.vScrollBar.Dock = DockStyle.Right;
			this.vScrollBar.Location = new System.Drawing.Point(371, 0);
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.Size = new System.Drawing.Size(17, 370);
			this.vScrollBar.TabIndex = 0;
			// 
			// hScrollBar
			// 
			this.hScrollBar.Dock = DockStyle.Bottom;
			this.hScrollBar.Location = new System.Drawing.Point(0, 353);
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.Size = new System.Drawing.Size(371, 17);
			this.hScrollBar.TabIndex = 1;
			// 
			// tablePictureBox
			// 
			this.tablePictureBox.Dock = DockStyle.Fill;
			this.tablePictureBox.Location = new System.Drawing.Point(0, 0);
			this.tablePictureBox.Name = "tablePictureBox";
			this.tablePictureBox.Size = new System.Drawing.Size(371, 353);
			this.tablePictureBox.TabIndex = 2;
			this.tablePictureBox.TabStop = false;
			// 
			// TableControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				tablePictureBox,
				hScrollBar,
				vScrollBar});
			this.Name = "TableControl";
			this.Size = new System.Drawing.Size(388, 370);
			((System.ComponentModel.ISupportInitialize)(this.tablePictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
