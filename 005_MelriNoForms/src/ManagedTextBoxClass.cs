using System.Windows.Forms;

namespace MelriNo.Forms
{
    /// <summary>
    /// A text box as placed on pages.
    /// </summary>
    public class ManagedTextBoxClass : TextBox
    {
    }
}
