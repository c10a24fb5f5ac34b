/*
 * Makes ListBox's protected RefreshItems public so callers can rebuild item texts.
 */
using System.Windows.Forms;


namespace MelriNo.Forms {
	public class ListBoxClass : ListBox {
		public void InternalRefresh() {
			this.RefreshItems();
		}
	}
}
