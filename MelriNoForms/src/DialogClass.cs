/*
 * Wraps a Windows Forms Form with three stacked panels (header, page box and footer) and an
 * optional message header that is created on demand. Nothing is laid out until the first Show or
 * ShowModal calls Fix. Fix sizes the panels, stacks them vertically, derives a minimum window size
 * and places the window over the active form, then sets isFixed, which decides whether the timer
 * and the message header are applied at once. Every close request from the window passes through
 * FormClosing into CanClose. CanClose weighs internal button closes, DisableUnwantedClosing, an
 * active message header, HideOnClose and finally the Closing subscribers. Load, Closed and timer
 * ticks are raised again as DialogClass events with the dialog as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelriNo.Forms
{
	/// <summary>
	/// This class provides an windows form with standard header and footer.
	/// </summary>
	public class DialogClass
	{

		#region Private Fields (8) 

		/// <summary>
		/// Last window state without minimizes state set.
		/// </summary>
		private FormWindowState lastNonMinnimizedState;
        /// <summary>
        /// Windows Forms FormsClass
        /// </summary>
		private Form form;
        /// <summary>
        /// This dialogs HeaderClass.
        /// </summary>
		private HeaderClass header;
        /// <summary>
        /// This dialogs PageBoxClass
        /// </summary>
		private PageBoxClass pageBox;
        /// <summary>
        /// This dialogs FooterClass
        /// </summary>
		private FooterClass footer;
        /// <summary>
        /// This dialogs internal timer for control loops. Not available if dialog not fixed.
        /// </summary>
		private Timer timer;
        /// <summary>
        /// This dialogs tick flag.
        /// </summary>
		private bool timerEnabled;
        /// <summary>
        /// Created on first use.
        /// </summary>
		private MessageHeaderClass messageHeader;
        /// <summary>
        /// This flag shows whether the dialogs size is fixed or not.
        /// </summary>
		private bool isFixed;

		#endregion Private Fields 

		#region Public Constructors (1) 

		/// <summary>
		/// The Constructor.
		/// </summary>
		public DialogClass()
		{
			// Layout stays suspended from here until the ResumeLayout(true) at the end of Fix, so
			// panels and buttons added before the first Show or ShowModal cause no layout passes.
			form = new Form();
			form.SuspendLayout();

			form.Text = Application.ProductName;
			form.Load += new EventHandler(FormLoad);
			form.FormClosed += new FormClosedEventHandler(FormClosed);
			form.FormClosing += new FormClosingEventHandler(FormClosing);
			form.Shown += new EventHandler(FormShown);
			form.Resize += new EventHandler(FormResize);

			// The icon is copied from the first open form, so dialogs share the application's main
			// window icon; with no form open the default icon stays.
			if (Application.OpenForms.Count > 0)
			{
				form.Icon = Application.OpenForms[0].Icon;
			}

			// Each part gets this dialog and is parented to the form here; positions and sizes are
			// only assigned later in Fix.
			this.header = new HeaderClass(this);
			this.header.Panel.Parent = this.form;

			this.pageBox = new PageBoxClass(this);
			this.pageBox.Panel.Parent = this.form;

			this.footer = new FooterClass(this);
			this.footer.Panel.Parent = this.form;

			// This is the Windows Forms timer, so Tick runs on the UI thread; it stays off until
			// FormShown or a TimerEnabled set after Fix switches it on.
			this.timer = new Timer();
			this.timer.Tick += new EventHandler(InternalTimerTick);
			this.timer.Enabled = false;
		}

		#endregion Public Constructors 

		#region Public Properties (7) 

        /// <summary>
        /// The MinimumSize Property
        /// </summary>
		public Size MinimumSize
		{
			get
			{
				return form.MinimumSize;
			}
			set
			{
				form.MinimumSize = value;
			}
		}

        /// <summary>
        /// Flag for an internal close
        /// </summary>
        public bool InternalButtonCloseReason
        {
            // The footer sets this just before it closes the dialog itself; CanClose reads it and
            // clears it on the next closing attempt, so it only applies once.
            get;
            set;
        }

        /// <summary>
        /// Saves the lastResize state.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		void FormResize(object sender, EventArgs e)
		{
			// Minimized is never recorded, so Show can restore a minimized dialog to Normal or
			// Maximized, whichever it had before.
			if (form.WindowState != FormWindowState.Minimized)
			{
				this.lastNonMinnimizedState = form.WindowState;
			}
		}

		/// <summary>
		/// Creates the MessageHeader if not exist
		/// </summary>
		void CreateMessageHeaderIfNotExist()
		{
			// Creation is lazy. If Fix has already run, the new header is laid out at once;
			// otherwise Fix lays it out later because the field is then non-null.
			if (messageHeader == null)
			{
				messageHeader = new MessageHeaderClass(this);
				messageHeader.Panel.Parent = form;
				if (isFixed)
				{
					FixMessageHeader();
				}
			}
		}

        /// <summary>
        /// Form
        /// </summary>
        public Form Form
        {
            get
            {
                return form;
            }
        }

        /// <summary>
        /// Header
        /// </summary>
        public HeaderClass Header
        {
            get
            {
                return header;
            }
        }

        /// <summary>
        /// PageBox
        /// </summary>
        public PageBoxClass PageBox
        {
            get
            {
                return pageBox;
            }
        }

        /// <summary>
        /// Footer
        /// </summary>
        public FooterClass Footer
        {
            get
            {
                return footer;
            }
        }

        /// <summary>
        /// Ticks Event
        /// </summary>
        public event DialogEventHandler TimerTick;
        /// <summary>
        /// Virtual Ticks Event Handler
        /// </summary>
        protected virtual void OnTick()
        {
            // A local copy is used so that a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            DialogEventHandler timerTick = TimerTick;
            if (timerTick != null) timerTick(this, EventArgs.Empty);
        }
        /// <summary>
        /// Internal ticks event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void InternalTimerTick(object sender, EventArgs e)
		{
			OnTick();
		}

        /// <summary>
        /// Timer Interval
        /// </summary>
		public int TimerInterval
		{
			get
			{
				return timer.Interval;
			}
			set
			{
				// Passed straight to the Windows Forms timer, which rejects values below 1 with
				// ArgumentOutOfRangeException.
				timer.Interval = value;
			}
		}
        /// <summary>
        /// Timer State, only available if dialog fixed.
        /// </summary>
		public bool TimerEnabled
		{
			get
			{
				return timerEnabled;
			}
			set
			{
				// Before Fix the flag is only stored and FormShown applies it; after Fix it
				// switches the timer directly.
				timerEnabled = value;
				if (isFixed)
				{
					timer.Enabled = timerEnabled;
				}
			}
		}
        /// <summary>
        /// MessageHeader, created on first call.
        /// </summary>
        public MessageHeaderClass MessageHeader
        {
            get
            {
                CreateMessageHeaderIfNotExist();
                return messageHeader;
            }
        }

        #endregion Public Properties 

        #region Public Methods (8) 

		/// <summary>
		/// Lock all controls
		/// </summary>
		public void Lock()
		{
			// Disabling a panel disables all its child controls; the header and message header
			// stay usable.
			PageBox.Panel.Enabled = false;
			Footer.Panel.Enabled = false;
		}
		/// <summary>
		/// Unlock all controls
		/// </summary>
		public void Unlock()
		{
			PageBox.Panel.Enabled = true;
			Footer.Panel.Enabled = true;
		}

        /// <summary>
        /// Load Event
        /// </summary>
        public event DialogEventHandler Load;
		/// <summary>
		/// FormClos Event.
		/// </summary>
		public event DialogEventHandler Closed;
        /// <summary>
        /// FromClosing Cancel Event.
        /// </summary>
        public event DialogCancelEventHandler Closing;
        /// <summary>
        /// Virtual Load Event Handler.
        /// </summary>
        protected virtual void OnLoad()
        {
            // Event aufrufen
            DialogEventHandler loading = Load;

            // Gibt es eine Subroutine?
            if (loading != null)
            {
                // Aufrufparameter füllen
                EventArgs e = new EventArgs();

                // Subroutine aufrufen
                loading(this, e);
            }
        }
        /// <summary>
        /// Virtual Form_Closed Event Handler
        /// </summary>
        protected virtual void OnClosed()
        {
            DialogEventHandler closed = Closed;

            if (closed != null)
            {
                EventArgs e = new EventArgs();
                closed(this, e);
            }
        }
        /// <summary>
        /// Virtual Form_Closing Event Handler
        /// </summary>
        /// <returns></returns>
        protected virtual bool OnClosing()
        {
            // With no subscriber the close is allowed. All handlers share one args object, so the
            // Cancel value left by the last handler decides.
            bool canClose = true;
            DialogCancelEventHandler closing = Closing;

            if (closing != null)
            {
                DialogCancelEventArgs e = new DialogCancelEventArgs();
                closing(this, e);
                canClose = !e.Cancel;
            }
            return canClose;
        }

        /// <summary>
        /// Hides a non-modal dialog instead of closing it.
        /// </summary>
        public bool HideOnClose
        {
            get;
            set;
        }
        /// <summary>
        /// Prevents the user from closing the dialog.
        /// </summary>
		public bool DisableUnwantedClosing
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets whether the dialog stays on top.
        /// </summary>
        public bool TopMost
        {
            get
            {
                return form.TopMost;
            }
            set
            {
                form.TopMost = value;
            }
        }

        /// <summary>
        /// Finalize dialog.
        /// </summary>
        /// <param name="asModal"></param>
        private void Fix(bool asModal)
        {
            // Modal dialogs get a sizable tool-window border without minimize or maximize boxes;
            // modeless ones get a normal sizable border with both boxes.
            if (asModal == true)
            {
                form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
            }
            else
            {
                form.FormBorderStyle = FormBorderStyle.Sizable;
                form.MinimizeBox = true;
                form.MaximizeBox = true;
            }

            form.ShowInTaskbar = true;

            // Each part's Fix sizes its panel, so its Size is read only after its Fix has run; the
            // footer, for example, computes its width from its buttons.
            this.header.Fix();

            System.Drawing.Size headerSize = header.Panel.Size;

            pageBox.Fix();
            System.Drawing.Size pageBoxSize = pageBox.Panel.Size;

            this.footer.Fix();
            System.Drawing.Size footerSize = footer.Panel.Size;

            // Example: header 300x50, page box 400x200, footer 250x40 give lastSize 300x90, a
            // client width of 400 and a client height of 290, with panel tops at 0, 50 and 250.
            System.Drawing.Size lastSize = new System.Drawing.Size(
                Math.Max(headerSize.Width, footerSize.Width),
                headerSize.Height + footerSize.Height);

            int clientWidth = Math.Max(pageBoxSize.Width, lastSize.Width);
            int clientSize = lastSize.Height + pageBoxSize.Height;

            header.Panel.Left = 0;
            header.Panel.Top = 0;
            header.Panel.Width = clientWidth;
            pageBox.Panel.Left = 0;
            pageBox.Panel.Top = header.Panel.Bottom;
            pageBox.Panel.Width = clientWidth;
            footer.Panel.Left = 0;
            footer.Panel.Top = pageBox.Panel.Bottom;
            footer.Panel.Width = clientWidth;
            form.ClientSize = new System.Drawing.Size(clientWidth, clientSize);

            // Anchors are set only after ClientSize has changed; set earlier, the jump from the
            // default form size would have stretched or shifted the panels.
            header.Panel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pageBox.Panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            footer.Panel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            if (messageHeader != null)
            {
                FixMessageHeader();
            }

            // Border sizes are the difference between outer and client size, which is valid only
            // after ClientSize has been assigned.
            int borderWidth = form.Width - form.ClientSize.Width;
            int borderHeight = form.Height - form.ClientSize.Height;

            // The minimum width is capped at 320 unless the page box minimum or the wider of
            // header and footer (plus border) needs more. Example: client width 400, border 16 and
            // lastSize width 300 give max(320, 316) = 320.
            int minWidth = Math.Min(clientWidth, 320);
            minWidth = Math.Max(minWidth, pageBox.Panel.MinimumSize.Width + borderWidth);
            minWidth = Math.Max(minWidth, lastSize.Width + borderWidth);

            // The same rule applies to height with a cap of 240: the minimum is raised to the page
            // box minimum height plus header and footer heights plus the border.
            int minHeight = Math.Min(form.Height, 240);
            minHeight = Math.Max(minHeight, pageBox.Panel.MinimumSize.Height + lastSize.Height + borderHeight);

            form.MinimumSize = new System.Drawing.Size(minWidth, minHeight);

		    // Position runs after MinimumSize is set, so a StartSize below the minimum is raised
		    // by the form.
		    Position();

            form.ResumeLayout(true);
            // Set last, so the message header laid out above came from the explicit call in Fix
            // and not from the lazy path.
            isFixed = true;
        }

        /// <summary>
        /// Fix MessageHeader 
        /// </summary>
        private void FixMessageHeader()
        {
            // The message header is sized to the header's width and 2 pixels less than its height,
            // kept hidden and brought in front of the other panels.
            messageHeader.Fix(Header.Panel.Width, Header.Panel.Height - 2);
            messageHeader.Panel.Visible = false;
            messageHeader.Panel.BringToFront();
        }

        /// <summary>
        /// How big should this object be when first shown?
        /// </summary>
		public Size StartSize
        {
            get;
            set;
        }

        /// <summary>
        /// Positions this form.
        /// </summary>
        private void Position()
        {
            Form activeForm;
            // Form.ActiveForm is the application's currently active form; it is only used when it
            // is visible.
            activeForm = Form.ActiveForm;

            Rectangle screenArea;
            bool activeFormIsSuitable = false;
            if (activeForm != null)
            {
                if (activeForm.Visible)
                {
                    activeFormIsSuitable = true;
                }
            }

            // find out where to show the dialog at
            if (activeFormIsSuitable)
            {
                form.StartPosition = FormStartPosition.Manual;
                screenArea = Screen.GetWorkingArea(activeForm.Bounds);
            }
            else
            {
                form.StartPosition = FormStartPosition.CenterScreen;
                // Without a usable active form, the dialog is centred by Windows Forms and clamped
                // to the working area of the screen that contains point (10, 10).
                screenArea = Screen.GetWorkingArea(new Point(10, 10));
            }

            // try to fit the set size in the visible area
            // when the form is maximized still use the start size
            if (StartSize.Width > 0)
            {
                form.Width = StartSize.Width;
            }

            if (StartSize.Height > 0)
            {
                form.Height = StartSize.Height;
            }

            if (form.Width > screenArea.Width)
            {
                form.Width = screenArea.Width;
            }

            if (form.Height > screenArea.Height)
            {
                form.Height = screenArea.Height;
            }

            if (activeFormIsSuitable)
            {
                // Centres over the active form. Example: active form at (100, 100) sized 800x600
                // with a 400x300 dialog gives left 300 and top 250, already past the 116 and 132
                // floors below.
                int newLeft = activeForm.Left + (activeForm.Width / 2) - (form.Width / 2);
                int newTop = activeForm.Top + (activeForm.Height / 2) - (form.Height / 2);

                // try not to hide the caption of the parent dialog
                newTop = Math.Max(newTop, activeForm.Top + 32);

                // try not to hide the safety symbol of the parent dialog
                newLeft = Math.Max(newLeft, activeForm.Left + 16);

                // fit into the visible screen area
                if (newTop > screenArea.Bottom - form.Height)
                {
                    newTop = screenArea.Bottom - form.Height;
                }

                if (newLeft > screenArea.Right - form.Width)
                {
                    newLeft = screenArea.Right - form.Width;
                }

                // go back from the 16 and 32 tries when there is not enough space on the screen
                if (newTop < screenArea.Top)
                {
                    newTop = screenArea.Top;
                }

                if (newLeft < screenArea.Left)
                {
                    newLeft = screenArea.Left;
                }

                form.Left = newLeft;
                form.Top = newTop;
            }

            // Reset so that a later restore from minimized returns to Normal.
            lastNonMinnimizedState = FormWindowState.Normal;
        }

        #region eventhanterar (4)

        /// <summary>
        /// Starts internal timer on Shown Event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void FormShown(object sender, EventArgs e)
		{
			// The flag stored by TimerEnabled is applied only once the window is actually shown.
			timer.Enabled = timerEnabled;
		}
		// Set by CloseModal until the form's close is handled.
		private bool modalCloseRequested;

        /// <summary>
        /// Manages closing events.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
		private bool CanClose(FormClosingEventArgs e)
		{
			// The flag is read and cleared first, so it never carries over into a later close
			// attempt, even when this one is cancelled.
			bool internalClose = InternalButtonCloseReason;
			InternalButtonCloseReason = false;

			// A close by CloseModal is allowed at once, as .NET does for it (CloseReason.None);
			// Mono raises it as UserClosing. A footer button close is checked as any footer close.
			if (modalCloseRequested)
			{
				modalCloseRequested = false;
				if (!internalClose)
				{
					return true;
				}
			}

			if (!internalClose)
			{
				// Closes not started by the user (application exit, system shutdown, owner closing
				// and the like) are always allowed and skip the Closing event.
				if (e.CloseReason != CloseReason.UserClosing)
				{
					return true;
				}
				// Only user closes such as the title bar button are blocked here; footer button
				// closes skip this check through the internal flag.
				if (DisableUnwantedClosing)
				{
					return false;
				}
			}
			if (messageHeader != null)
			{
				if (messageHeader.Active)
				{
					// While a message header is active it receives the close request, and the
					// window stays open.
					messageHeader.CloseRequest = true;
					return false;
				}
			}
			// HideOnClose applies only to modeless dialogs: the window is hidden and the close is
			// cancelled, so Closed is not raised.
			if (HideOnClose && !form.Modal)
			{
				form.Hide();
				return false;
			}
			return OnClosing();
		}
        /// <summary>
        /// Handles Closing Event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		void FormClosing(object sender, FormClosingEventArgs e)
		{
			if (CanClose(e))
			{
				timer.Stop();
			}
			else
			{
				// Clearing DialogResult keeps a modal dialog from carrying the rejected result
				// after the close is cancelled.
				e.Cancel = true;
				form.DialogResult = DialogResult.None;
			}
		}
        /// <summary>
        /// Handles Closed-Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		void FormClosed(object sender, FormClosedEventArgs e)
		{
			OnClosed();
		}
        /// <summary>
        /// Handles Load-Event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		void FormLoad(object sender, EventArgs e)
		{
			OnLoad();
		}

        #endregion (5)

        /// <summary>
        /// Shows non-modal dialog
        /// </summary>
		public void Show()
		{
            // The first Show fixes the dialog as modeless; a later ShowModal does not fix it
            // again, so the border chosen first remains.
            if (!isFixed)
			{
				Fix(false);
			}
			if (form.WindowState == FormWindowState.Minimized)
			{
				form.WindowState = lastNonMinnimizedState;
			}
			form.Show();
			form.BringToFront();
			form.Activate();
		}

        /// <summary>
        /// Hides non-modal dialog.
        /// ArgumentException if dialog show modal.
        /// </summary>
        public void Hide()
        {
            if (form.Modal)
            {
                throw new InvalidOperationException("Dialog is modal.");
            }
            form.Hide();
        }
        /// <summary>
        /// Closes non-modal dialog.
        /// ArgumentException if dialog show modal.
        /// </summary>
		public void Close()
		{
			bool prevState = DisableUnwantedClosing;
			// Form.Close raises FormClosing synchronously with CloseReason.UserClosing, so the
			// block is lifted for this call and the previous value is restored afterwards.
			DisableUnwantedClosing = false;
			if (form.Modal)
			{
				throw new InvalidOperationException("Dialog is modal.");
			}
			form.Close();
			DisableUnwantedClosing = prevState;
		}
        /// <summary>
        /// Shows modal dialog.
        /// </summary>
        /// <returns></returns>
		public MessageResultEnum ShowModal()
		{
            if (!isFixed)
			{
				Fix(true);
			}

			// The DialogResult is cast to MessageResultEnum, which relies on both enums using the
			// same numeric values; the active form becomes the owner.
			return (MessageResultEnum)form.ShowDialog(Form.ActiveForm);
		}
        /// <summary>
        /// Closes modal dialog.
        /// </summary>
        /// <param name="messageResult"></param>
		public void CloseModal(MessageResultEnum messageResult)
		{
			if (!form.Modal)
			{
				throw new InvalidOperationException("Dialog is not modal.");
			}
			// Mono closes a modal form the moment DialogResult is set, .NET once the current
			// message is handled; queued, a close from a progress step comes after the message
			// header has finished, as on .NET.
			form.BeginInvoke(new MethodInvoker(() =>
			{
				bool prevState = DisableUnwantedClosing;
				DisableUnwantedClosing = false;
            // Assigning DialogResult to a modal form makes ShowDialog close it, passing through
            // FormClosing and CanClose; the value must map onto a DialogResult number.
            modalCloseRequested = true;
            form.DialogResult = (DialogResult)messageResult;
				DisableUnwantedClosing = prevState;
			}));
		}

        #endregion Public Methods
	}
}
