#region Using directives

using MelriNo.Io;
using System;

#endregion

namespace MelriNo.Document {

	/// <summary>
	/// The class RecentFileEventArgs
	/// </summary>
	public class RecentFileEventArgs : EventArgs {

		/// <summary>
		/// Carries the path that was added, removed or moved in the recent list.
		/// </summary>
		public RecentFileEventArgs(PathClass filePath) {
			this.FilePath = filePath;
		}

		public PathClass FilePath { get; private set; }

	} // end of class RecentFileEventArgs

} // end of RecentFileEventArgs
