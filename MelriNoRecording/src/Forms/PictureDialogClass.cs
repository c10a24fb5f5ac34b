using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Io;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// Shows a picture of the graph and saves it as a PNG, JPEG or bitmap file.
    /// </summary>
    public class PictureDialogClass : ManagedDialogClass
    {
        private Image image;

        public PictureDialogClass(string name, Image image)
            : base(name)
        {
            this.image = image;

            BaseDialog.Header.Caption = Texts.PdCaption;
            BaseDialog.Header.Icon = Icons.Picture_32;

            PageClass page = new PageClass("PicturePage", "", 1);
            PictureBox pictureBox = page.InsertPictureBox("PicturePictureBox", image.Width, image.Height);
            pictureBox.Image = image;
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Save);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Save)
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.Filter = Texts.PdFilter;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        ResultClass result = SaveToFile(dialog.FileName);
                        if (!result)
                        {
                            StandardWindows.ShowResultMessage(result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the picture; the format follows the extension (.jpg/.jpeg, .bmp, else PNG).
        /// </summary>
        public ResultClass SaveToFile(PathClass path)
        {
            ImageFormat format = ImageFormat.Png;
            string extension = Path.GetExtension(path.ToString()).ToLowerInvariant();
            if (extension == ".jpg" || extension == ".jpeg")
            {
                format = ImageFormat.Jpeg;
            }
            else if (extension == ".bmp")
            {
                format = ImageFormat.Bmp;
            }
            try
            {
                image.Save(path.ToString(), format);
            }
            catch (System.Exception ex)
            {
                return new ResultClass(ex);
            }
            return new ResultClass(true);
        }

        public override void Show()
        {
            BaseDialog.Show();
        }
    }
}
