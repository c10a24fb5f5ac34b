/*
 * Event data carrying a page name, set at construction and read-only afterwards.
 */
using System;

namespace MelriNo.Forms {
	public class PageEventArgs : EventArgs {
		private string name;

		public PageEventArgs(string name) {
			this.name = name;
		}

		public string Name {
			get {
				return name;
			}
		}
	}
}
