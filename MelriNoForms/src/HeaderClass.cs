/*
 * Builds a dialog header: a panel holding a 32x32 centred icon and a bold caption label, with a
 * bevelled divider added underneath when Fix is called. Both constructors create the controls and
 * suspend the panel's layout. Fix is the call that resumes it, so Fix should run once, after the
 * caption and icon are set. Icon keeps the lasting image, while TemporaryIcon swaps only the
 * displayed picture and falls back to Icon when given null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelriNo.Forms
{
    public class HeaderClass
    {
        private Panel panel;
        /// <summary>
        /// Null when the public constructor is used; the internal constructor rejects null.
        /// </summary>
        private DialogClass dialog;
        private Image icon;
        private Label label;
        private PictureBox picture;

        internal HeaderClass(DialogClass dialog) {
            if (dialog == null) {
                throw new ArgumentNullException("dialog");
            }
            this.dialog = dialog;
            panel = new Panel();
            panel.SuspendLayout();
            picture = new PictureBox();
            picture.Parent = panel;
            picture.SizeMode = PictureBoxSizeMode.CenterImage;
            picture.Size = new Size(32, 32);
            label = new Label();
            // The caption is bold at 1.2 times the label's starting font size, so 10 pt becomes 12
            // pt.
            label.Font = new Font(label.Font.FontFamily, label.Font.Size * 1.2f, FontStyle.Bold);
            label.Parent = panel;
        }

        public HeaderClass() {
            dialog = null;
            panel = new Panel();
            panel.SuspendLayout();
            picture = new PictureBox();
            picture.Parent = panel;
            picture.SizeMode = PictureBoxSizeMode.CenterImage;
            picture.Size = new Size(32, 32);
            label = new Label();
            label.Font = new Font(label.Font.FontFamily, label.Font.Size * 1.2f, FontStyle.Bold);
            label.Parent = panel;
        }

        public Panel Panel {
            get {
                return panel;
            }
        }

        public DialogClass Dialog {
            get {
                return dialog;
            }
        }

        public string Caption {
            get {
                return label.Text;
            }
            set {
                label.Text = value;
            }
        }

        public Image Icon {
            get {
                return icon;
            }
            set {
                icon = value;
                picture.Image = value;
            }
        }

        /// <summary>
        /// Changes only the displayed image. Assigning null shows Icon again, so a temporary image
        /// can be cleared without losing the stored one.
        /// </summary>
        public Image TemporaryIcon {
            get {
                return picture.Image;
            }
            set {
                if (value == null) {
                    picture.Image = icon;
                }
                else {
                    picture.Image = value;
                }
            }
        }

        public Label CaptionLabel {
            get {
                return label;
            }
        }

        public PictureBox Picture {
            get {
                return picture;
            }
        }

        /// <summary>
        /// Enum values outside the four cases leave bitmap null, so the current Icon stays as it
        /// was.
        /// </summary>
        public void SetMessageIcon(MessageIconEnum messageType) {
            Bitmap bitmap = null;
            switch (messageType)
            {
                case MessageIconEnum.Error:
                    bitmap = Icons.Error_32;
                    break;
                case MessageIconEnum.Warning:
                    bitmap = Icons.Warning_32;
                    break;
                case MessageIconEnum.Information:
                    bitmap = Icons.info_32;
                    break;
                case MessageIconEnum.Question:
                    bitmap = Icons.Question_32;
                    break;
            }
            if (bitmap != null) {
                Icon = bitmap;
            }
        }

        /// <summary>
        /// With a null or empty caption the panel collapses to zero size and is hidden. Otherwise a
        /// missing icon is replaced by the system logo before the layout runs.
        /// </summary>
        public void Fix() {
            if (string.IsNullOrEmpty(Caption)) {
                panel.Width = 0;
                panel.Height = 0;
                panel.Visible = false;
            }
            else {
                if (Icon == null) {
                    Icon = SystemIcons.WinLogo.ToBitmap();
                }
                // The margin is half the font height plus one. A 13 px font gives 7, which puts
                // the picture at 7..39, the label at left 46 and the divider top at 46, so the
                // panel is 48 high.
                int spacing = panel.Font.Height / 2 + 1;
                picture.Left = spacing;
                picture.Top = spacing;
                label.Width = label.PreferredWidth;
                // The label takes the picture's height so that MiddleLeft alignment centres the
                // text against the icon.
                label.Height = picture.Height;
                label.Left = picture.Right + spacing;
                label.Top = spacing;
                label.TextAlign = ContentAlignment.MiddleLeft;
                DividerClass divider = new DividerClass();
                divider.Parent = panel;
                divider.BackColor = SystemColors.ControlDark;
                divider.AsBevel = true;
                divider.Left = 2;
                divider.Top = picture.Bottom + spacing;
                divider.Width = label.Right + spacing;
                divider.Height = 2;
                panel.Height = divider.Bottom;
                panel.Width = divider.Right + 2;
                // Anchors are set after the sizes are computed, so a later widening of the panel
                // stretches the divider and label with it.
                divider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                panel.Height = divider.Bottom;
                panel.Width = divider.Right + 2;
            }
            panel.ResumeLayout();
        }
    }
}
