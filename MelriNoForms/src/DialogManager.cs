/*
 * Keeps one process-wide list of ManagedDialogClass entries keyed by Name, so no two open dialogs
 * share a name. Add registers a dialog and subscribes to its base dialog's Closed event. When that
 * event fires, DialogClosed removes the entry, and that removal is what IsOpen, Close,
 * CloseByNamePath and CloseAll later check. Exact-name lookups scan the list in order, while the
 * NamePath methods match by prefix. Bulk operations loop over array snapshots because closing
 * removes entries from the list during the loop.
 */
using System;
using System.Collections.Generic;

namespace MelriNo.Forms
{
    /// <summary>
    /// This class manages all adn everyone ManagedDialogClass.
    /// </summary>
	public static class DialogManager
	{
		#region Private Fields (1) 

        /// <summary>
        /// This dialog contains all created ManagedDialogClass.
        /// </summary>
		static List<ManagedDialogClass> dialogs = new List<ManagedDialogClass>();

		#endregion Private Fields 

		#region Internal Methods (1) 

        /// <summary>
        /// Adds the ManagedDialogClass to the DialogManager.
        /// </summary>
        /// <param name="dialog"></param>
		internal static void Add(ManagedDialogClass dialog)
		{
			// Checks run in order: null argument, then a duplicate name, then a missing base
			// dialog; nothing is added unless all three pass.
			if (dialog == null)
			{
				throw new ArgumentNullException("dialog");
			}
			if (IsOpen(dialog.Name))
			{
				throw new ArgumentException("Dialog " + dialog.Name + " already exists");
			}
			if (dialog.BaseDialog == null)
			{
				throw new ArgumentNullException("dialog.BaseDialog is null");
			}
			dialogs.Add(dialog);
			// This subscription is the only way an entry leaves the list, so a dialog that is
			// hidden rather than closed stays registered.
			dialog.BaseDialog.Closed += new DialogEventHandler(DialogClosed);
		}
        /// <summary>
        /// Delegates the closing to the appropriate dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private static void DialogClosed(DialogClass sender, EventArgs e)
		{
			foreach (ManagedDialogClass dialog in dialogs)
			{
				if (dialog.BaseDialog == sender)
				{
					// Removing inside foreach is allowed here only because the loop breaks at
					// once; another MoveNext would throw InvalidOperationException.
					dialogs.Remove(dialog);
					break;
				}
			}
		}

		#endregion Internal Methods 

		#region Public Methods (6) 

        /// <summary>
        /// Returns the ManagedDialogClass with the asked name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
		public static ManagedDialogClass Get(string name)
		{
			ManagedDialogClass result = null;
			foreach (ManagedDialogClass dialog in dialogs)
			{
				// Exact string equality; the first match in insertion order wins.
				if (dialog.Name == name)
				{
					result = dialog;
					break;
				}
			}
			return result;
		}
        /// <summary>
        /// Returns whether the dialog with the name is open or not.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
		public static bool IsOpen(string name)
		{
			ManagedDialogClass dialog = Get(name);
			bool result = dialog != null;

			return result;
		}

        /// <summary>
        /// Checks if any dialog of given type is open
        /// </summary>
        /// <param name="namePath">dialog type name</param>
        /// <returns>true if a dialog of the given type is open, otherwise false</returns>
		public static bool IsAnyDialogOpen(string namePath)
		{
			ManagedDialogClass[] dialogCopy = new ManagedDialogClass[DialogManager.dialogs.Count];
            DialogManager.dialogs.CopyTo(dialogCopy, 0);

			foreach (ManagedDialogClass dialog in dialogCopy)
			{
				// StartsWith uses the current culture and is a plain prefix test, so "Edit" also
				// matches "Editor.Main".
				if (dialog.Name.StartsWith(namePath))
				{
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Activates the dialog with the name and returns whether the
        /// dialog is still open or closed.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
		public static bool Show(string name)
		{
			ManagedDialogClass dialog = Get(name);
			bool result = dialog != null;
			if (result)
			{
				// Returns true whenever the name is registered, whatever showing it does.
				dialog.Show();
			}
			return result;
		}

        /// <summary>
        /// Closes the dialog with the name (asked, if needed) 
        /// and returns whether the dialog is closed.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool Close(string name)
        {
            ManagedDialogClass dialog = Get(name);
            if (dialog != null)
            {
                dialog.Close();
            }
            // Checks the list again afterwards, so a close that was vetoed or turned into a hide
            // returns false.
            return !IsOpen(name);
        }

        /// <summary>
        /// Closes dialogs by type
        /// </summary>
        /// <param name="namePath">dialog type to be closed</param>
        /// <returns>true if no dialog of the given type remains open, otherwise false</returns>
		public static bool CloseByNamePath(string namePath)
		{
            // A snapshot is needed because each close can remove entries from the list while it is
            // being walked.
            ManagedDialogClass[] dialogCopy = new ManagedDialogClass[DialogManager.dialogs.Count];
            DialogManager.dialogs.CopyTo(dialogCopy, 0);
			foreach (ManagedDialogClass dialog in dialogCopy)
			{
				if (dialog.Name.StartsWith(namePath))
				{
					dialog.Close();
				}
			}
            // all detected have been closed, but new ons could have been opened
            dialogCopy = new ManagedDialogClass[DialogManager.dialogs.Count];
            DialogManager.dialogs.CopyTo(dialogCopy, 0);
            bool result = true;

            // Any entry with the prefix, whether it survived or was newly added, makes the result
            // false.
            foreach (ManagedDialogClass dialog in dialogCopy)
			{
                if (dialog.Name.StartsWith(namePath))
                {
                    result = false;
                }
			}

            return result;
		}
        /// <summary>
        /// Closes all at runtime opened dialogs (asked, if needed) and 
        /// returns whether all dialogs are closed or not.
        /// </summary>
        /// <returns></returns>
		public static bool CloseAll()
		{
			ManagedDialogClass[] dialogCopy = new ManagedDialogClass[DialogManager.dialogs.Count];
            DialogManager.dialogs.CopyTo(dialogCopy, 0);

			foreach (ManagedDialogClass dialog in dialogCopy)
			{
				dialog.Close();
			}
			// True only when every dialog's Closed event fired and removed its entry.
			return dialogs.Count == 0;
		}

		#endregion Public Methods 

	}
}
