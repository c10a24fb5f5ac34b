using System.Windows.Forms;

namespace MelriNo.Forms
{
    /// <summary>
    /// A PictureBox that paints through a back buffer, so frequent redraws do not flicker.
    /// </summary>
    public class DoubleBufferedPictureBox : PictureBox
    {
        public DoubleBufferedPictureBox()
        {
            DoubleBuffered = true;
        }
    }
}
