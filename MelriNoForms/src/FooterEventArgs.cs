/*
 * Carries a footer click to ButtonClick subscribers. Dialog and button type are fixed at
 * construction, while CloseDialog is writable so a handler can stop or force the close.
 */
using System;

namespace MelriNo.Forms
{
    /// <summary>
    /// This class implements the FooterEventArgs for use with FooterEvent.
    /// </summary>
	public class FooterEventArgs: EventArgs
	{
        /// <summary>
        /// This property holds the pressed dialog.
        /// </summary>
		public DialogClass Dialog
		{
			get;
			private set;
		}
        /// <summary>
        /// This property holds the pressed button's type.
        /// </summary>
		public FooterButtonEnum Button
		{
			get;
			private set;
		}
        /// <summary>
        /// This property holds if dialog closes because of this button's press
        /// </summary>
		public bool CloseDialog
		{
			// Starts with the footer's default decision, and the footer reads it back once all
			// handlers have run.
			get;
			set;
		}

        /// <summary>
        /// The constructor to construct footer args with the a full set of information.
        /// </summary>
        /// <param name="dialog"></param>
        /// <param name="button"></param>
        /// <param name="closeDialog"></param>
		public FooterEventArgs(DialogClass dialog, FooterButtonEnum button, bool closeDialog)
		{
			Dialog = dialog;
			Button = button;
			CloseDialog = closeDialog;
		}
    }
}
