/*
 * Builds the footer button panel. Buttons are added in rows through the Insert methods and
 * NextRow, each insert counting into controlsPerRowTable, and Fix lays them out in a grid once the
 * dialog is fixed. Every button carries its FooterButtonEnum through GetExtensions; SetEnabled,
 * Focus, SetText and the click handler use it to find or interpret the button. A click raises
 * ButtonClick and, unless a subscriber clears CloseDialog, closes the owning dialog, modally with
 * a result or modelessly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MelriNo.Forms
{
    /// <summary>
    /// This class provides the footer of a standard form with adaable and resizeable buttons.
    /// </summary>
	public class FooterClass
	{
		#region Private Fields (4) 

        /// <summary>
        /// The footer's panel.
        /// </summary>
		private Panel panel;
        /// <summary>
        /// How much rows are at the moment.
        /// </summary>
		private int rowRount;
        /// <summary>
        /// The underlying dialog.
        /// </summary>
		private DialogClass dialog;
        /// <summary>
        /// This arry contains the count of controls pro row.
        /// </summary>
		private List<int> controlsPerRowTable = new List<int>();

		#endregion Private Fields 

		#region Internal Constructors (1) 

        /// <summary>
        /// Internal constructor to construct the footer with the inforamtion of th dialog it belongs to.
        /// </summary>
        /// <param name="dialog"></param>
		internal FooterClass(DialogClass dialog)
		{
			if (dialog == null)
			{
				throw new ArgumentNullException("dialog");
			}
			this.dialog = dialog;
			panel = new Panel();
            // Left suspended until the ResumeLayout at the end of Fix.
            panel.SuspendLayout();
			rowRount = 1;
			// The footer always starts with one empty row.
			controlsPerRowTable.Add(0);
		}

		#endregion Internal Constructors 

		#region Public Constructors (1) 

        /// <summary>
        /// Constructor without dialog should not be called.
        /// </summary>
		public FooterClass()
		{
			// With no dialog, clicks never close anything, and InsertMessageButtons cases that set
			// DisableUnwantedClosing need a dialog to write to.
			dialog = null;
			panel = new Panel();
            panel.SuspendLayout();
			rowRount = 1;
			controlsPerRowTable.Add(0);
		}

        #endregion Public Constructors 

		#region Public Properties (2) 

        /// <summary>
        /// The footer's panel
        /// </summary>
        public Panel Panel
        {
            get 
            {
                return panel;
            }
        }

        /// <summary>
        /// The dialog this footer belongs to.
        /// </summary>
        public DialogClass Dialog
        {
            get
            {
                return dialog;
            }
        }

		#endregion Public Properties 

		#region Public Methods (8) 

        /// <summary>
        /// Finalizes the layout
        /// </summary>
		public void Fix()
		{
			if (panel.Controls.Count == 0)
			{
				// An empty footer takes no space, so DialogClass.Fix stacks the page box directly
				// onto the window bottom.
				panel.Height = 0;
				panel.Width = 0;
                panel.Visible = false;
			}
			else
            {
                // Spacing follows the font. Example: font height 13 gives space 7, a default
                // button width of 70 and a first row offset of 4.
                int space = panel.Font.Height / 2 + 1;

                int buttonWidth = space * 10;

                int maxButtonsPerRow = 0;
                int rowTop = (space + 1) / 2;
                int buttonHeight = 0;

                int rowButtonSlots = 0;
                int controlsPerRowTableIndex = 0;
                int controlsPerRow = controlsPerRowTable[controlsPerRowTableIndex];

                // The first pass finds the widest preferred width, which is then used for every
                // button, and the largest number of buttons in any row; maxButtonsPerRow holds
                // that count. Button height is taken from the last button.
                foreach (Control control in panel.Controls)
                {
                    if (control is Button)
                    {
                        int widthChosen = control.PreferredSize.Width;
                        if (widthChosen > buttonWidth)
                        {
                            buttonWidth = widthChosen;
                        }
                        buttonHeight = control.Height;
                        rowButtonSlots++;
                        if (maxButtonsPerRow < rowButtonSlots)
                        {
                            maxButtonsPerRow = rowButtonSlots;
                        }

                        if (controlsPerRow == rowButtonSlots)
                        {
                            rowButtonSlots = 0;
                            controlsPerRowTableIndex++;
                            // The index is guarded so the last row does not read past the table.
                            if (controlsPerRowTableIndex < controlsPerRowTable.Count)
                            {
                                controlsPerRow = controlsPerRowTable[controlsPerRowTableIndex];
                            }
                        }
                    }
                }

                // Example: 3 buttons in the widest row, width 75 and space 7 give 3*(75+7)+7 =
                // 253. With height 23 and rowTop 4 each row takes 2+23+8 = 33 pixels.
                panel.Width = maxButtonsPerRow * (buttonWidth + space) + space;
                panel.Height = (2 + buttonHeight + 2 * rowTop) * controlsPerRowTable.Count;

                int currentWidth = space;
                bool firstButton = true;
                int tabIndex = 0;
                controlsPerRowTableIndex = 0;
                controlsPerRow = controlsPerRowTable[controlsPerRowTableIndex];
                rowButtonSlots = 0;
                // The second pass gives every control a tab index in collection order and places
                // buttons left to right, starting a new row when the row's count is reached.
                foreach (Control control in panel.Controls)
                {
                    tabIndex++;
                    control.TabIndex = tabIndex;
                    if (control is Button)
                    {
                        if (firstButton)
                        {
                            control.Focus();
                            firstButton = false;
                        }
                        // Anchored right, so buttons move with the right edge when the footer is
                        // widened by the dialog.
                        control.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                        control.Left = currentWidth;
                        // The 2-pixel offset leaves room for the divider at the top of the panel.
                        control.Top = 2 + rowTop;
                        control.Width = buttonWidth;
                        currentWidth += buttonWidth + space;
                        rowButtonSlots++;
                        if (rowButtonSlots == controlsPerRowTable[controlsPerRowTableIndex])
                        {
                            rowTop += buttonHeight + space;
                            currentWidth = space;
                            rowButtonSlots = 0;
                            controlsPerRowTableIndex++;
                        }
                    }
                }
                // The divider is added after both passes, so it is not counted or positioned as a
                // button; it spans the width with a 2-pixel margin each side.
                DividerClass divider = new DividerClass
                {
                    Parent = panel,
                    BackColor = System.Drawing.SystemColors.ControlDark,
                    AsBevel = true,
                    Left = 2,
                    Top = 0,
                    Height = 2,
                    Width = panel.Width - 4,
                    Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right),
                    Visible = true
                };
            }
            panel.ResumeLayout();
		}
        /// <summary>
        /// Inserts a standard button at the footer.
        /// </summary>
        /// <param name="button"></param>
        /// <returns></returns>
        public Button InsertStandardButton(FooterButtonEnum button)
		{
			// Format supplies the display text; an empty result marks a value that is not a
			// standard button.
			string name = button.Format();
			if (name == "")
			{
				throw new ArgumentException("button is no standard button");
			}

			Button buttonNew = new Button();
			buttonNew.Parent = panel;
			buttonNew.Text = name;
			buttonNew.AutoSize = false;
			buttonNew.GetExtensions().ButtonType = button;
			buttonNew.Click += new EventHandler(InternalButtonClick);
			// Ok and Cancel become the form's AcceptButton and CancelButton, so Enter and Escape
			// press them; this requires the panel to be parented to a Form already.
			if (button == FooterButtonEnum.Ok)
			{
				((Form)panel.Parent).AcceptButton = buttonNew;
			}

			if (button == FooterButtonEnum.Cancel)
			{
                ((Form)panel.Parent).CancelButton = buttonNew;
			}
			// Counted into the current last row.
			controlsPerRowTable[rowRount - 1]++;
			return buttonNew;
		}

        /// <summary>
        /// Inserts an application specific button at the footer. Must have a number of 22 or higher.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="button"></param>
        /// <returns></returns>
        public Button InsertApplicationSpecificButton(string text, FooterButtonEnum button)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}
			// Numbers below 22 are reserved for standard buttons.
			if ((int)button < 22)
			{
				throw new ArgumentOutOfRangeException("button", "button has a reserved number, not application specific");
			}
			
			Button buttonNew = new Button();
			buttonNew.Parent = panel;
			buttonNew.Text = text;
			buttonNew.AutoSize = false;
			buttonNew.GetExtensions().ButtonType = button;
			buttonNew.Click += new EventHandler(InternalButtonClick);
			controlsPerRowTable[rowRount - 1]++;
			return buttonNew;
		}

        /// <summary>
        /// Inserts the standard footer buttons for the given MessageButtonsEnum. 
        /// </summary>
        /// <param name="messageButtons"></param>
		public void InsertMessageButtons(MessageButtonsEnum messageButtons)
		{
			// Abort, AbortRetry, AbortRetryIgnore and YesNo also block user closing, so only a
			// footer button ends those dialogs; values not listed insert nothing.
			switch (messageButtons)
			{
				case MessageButtonsEnum.Ok:
					InsertStandardButton(FooterButtonEnum.Ok);
					break;
				case MessageButtonsEnum.OkCancel:
					InsertStandardButton(FooterButtonEnum.Ok);
					InsertStandardButton(FooterButtonEnum.Cancel);
					break;
				case MessageButtonsEnum.Abort:
					InsertStandardButton(FooterButtonEnum.Abort);
					dialog.DisableUnwantedClosing = true;
					break;
				case MessageButtonsEnum.AbortRetry:
					InsertStandardButton(FooterButtonEnum.Abort);
					InsertStandardButton(FooterButtonEnum.Retry);
					dialog.DisableUnwantedClosing = true;
					break;
				case MessageButtonsEnum.AbortRetryIgnore:
					InsertStandardButton(FooterButtonEnum.Abort);
					InsertStandardButton(FooterButtonEnum.Retry);
					InsertStandardButton(FooterButtonEnum.Ignore);
					dialog.DisableUnwantedClosing = true;
					break;
				case MessageButtonsEnum.YesNoCancel:
					InsertStandardButton(FooterButtonEnum.Yes);
					InsertStandardButton(FooterButtonEnum.No);
					InsertStandardButton(FooterButtonEnum.Cancel);
					break;
				case MessageButtonsEnum.YesNo:
					InsertStandardButton(FooterButtonEnum.Yes);
					InsertStandardButton(FooterButtonEnum.No);
					dialog.DisableUnwantedClosing = true;
					break;
				case MessageButtonsEnum.RetryCancel:
					InsertStandardButton(FooterButtonEnum.Retry);
					InsertStandardButton(FooterButtonEnum.Cancel);
					break;
			}
		}

        /// <summary>
        /// Inserts a button row without any button.
        /// </summary>
		public void NextRow()
		{
			rowRount++;
			// Both row counters advance together, so later inserts go into the new row.
			controlsPerRowTable.Add(0);
		}
        /// <summary>
        /// Enables or disables the defined button.
        /// </summary>
        /// <param name="button"></param>
        /// <param name="state"></param>
		public void SetEnabled(FooterButtonEnum button, bool state)
		{
			// Every button of the given type is affected; when none matches nothing happens.
			foreach (Control control in panel.Controls)
			{
				Button currentButton = control as Button;
				if (currentButton != null)
				{
					if (currentButton.GetExtensions().ButtonType == button)
					{
                        currentButton.Enabled = state;
					}
				}
			}
		}

        /// <summary>
        /// Focuses the defined button.
        /// </summary>
        /// <param name="button"></param>
        public void Focus(FooterButtonEnum button)
        {
            foreach (Control control in panel.Controls)
            {
                Button currentButton = control as Button;
                if (currentButton != null)
                {
                    if (currentButton.GetExtensions().ButtonType == button)
                    {
                        // If several buttons match, the last one ends up focused.
                        currentButton.Focus();
                    }
                }
            }
        }



		/// <summary>
		/// Replaces the text of every matching button. Widths are taken from PreferredSize only
		/// during Fix, so text changed afterwards does not resize the buttons.
		/// </summary>
		public void SetText(FooterButtonEnum button, string text)
		{
			foreach (Control control in panel.Controls)
			{
				Button currentButton = control as Button;
				if (currentButton != null)
				{
					if (currentButton.GetExtensions().ButtonType == button)
					{
						currentButton.Text = text;
					}
				}
			}
		}

        #endregion Public Methods 

		#region Public Events (1) 

        /// <summary>
        /// This event gets called when a button from the footer is pressed.
        /// </summary>
        public event FooterEventHandler ButtonClick;

		#endregion Public Events 

        #region eventhanterare (1)

        /// <summary>
        /// Reraises the  buttonclicked-event and close the dialog if no subscriber wants different.<br/>
        /// No args check is neccessary, button type can not be negative.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void InternalButtonClick(object sender, EventArgs e)
		{
			Button button = sender as Button;
			FooterButtonEnum buttonType = button.GetExtensions().ButtonType;

			FooterEventHandler buttonClick = ButtonClick;
			// The default is to close for the Close button or any button that maps to a non-zero
			// message result.
			bool closeDialog = buttonType == FooterButtonEnum.Close || buttonType.GetMessageResult() != 0;

            // Every button raises ButtonClick, so subscribers can keep any press from closing
            // the dialog.
            if (buttonClick != null)
			{
				FooterEventArgs args = new FooterEventArgs(this.dialog, buttonType, closeDialog); 
				buttonClick(this, args);
				closeDialog = args.CloseDialog;
			}
			if (closeDialog)
			{
                if (dialog != null)
                {
                    // Marks the close as internal so CanClose skips the DisableUnwantedClosing
                    // check.
                    dialog.InternalButtonCloseReason = true;
                    if (dialog.Form.Modal)
                    {
                        MessageResultEnum messageResult = buttonType.GetMessageResult();
                        // A button without a result still closes a modal dialog, as Cancel; for
                        // example, a Close button whose result is None yields Cancel.
                        if (messageResult == MessageResultEnum.None)
                        {
                            messageResult = MessageResultEnum.Cancel;
                        }
                        dialog.CloseModal(messageResult);
                    }
                    else
                    {
                        dialog.Close();
                    }
                }
			}
		}

        #endregion (1)
    }
}
