
namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// A divider is a  - you guess it - line between two elements. The divider itself
    /// gets no data, and isn't editable by the user. It just visualizes something.
    /// </summary>
    public sealed class DividerElementClass : NoDataElementClass
    {
        public override bool HiddenInGroup
        {
            get
            {
                // Dividers are always hidden inside a group.
                return true;
            }
        }
    }
}
