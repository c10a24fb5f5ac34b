using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MelriNo.Forms
{
    /// <summary>
    /// Extra data a footer keeps with each of its buttons.
    /// </summary>
    public class ButtonExtensionClass
    {
        /// <summary>
        /// The footer button this button stands for.
        /// </summary>
        public FooterButtonEnum ButtonType { get; set; }
    }

    /// <summary>
    /// Attaches extra data to controls without subclassing them. The data lives as long as the
    /// control and is created on first access.
    /// </summary>
    public static class ControlExtensions
    {
        private static readonly ConditionalWeakTable<Button, ButtonExtensionClass> buttonExtensions = new ConditionalWeakTable<Button, ButtonExtensionClass>();
        private static readonly ConditionalWeakTable<Control, LayoutDataClass> layoutData = new ConditionalWeakTable<Control, LayoutDataClass>();

        /// <summary>
        /// Returns the footer data of the button.
        /// </summary>
        public static ButtonExtensionClass GetExtensions(this Button button)
        {
            return buttonExtensions.GetOrCreateValue(button);
        }

        /// <summary>
        /// Returns the grid placement of the control in a LayoutPanelClass.
        /// </summary>
        public static LayoutDataClass GetLayoutData(this Control control)
        {
            return layoutData.GetOrCreateValue(control);
        }
    }
}
