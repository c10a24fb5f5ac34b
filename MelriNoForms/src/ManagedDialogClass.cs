namespace MelriNo.Forms {
    /// <summary>
    /// Wraps a DialogClass; a non-empty name registers the dialog with DialogManager, an empty or
    /// null name leaves it unregistered.
    /// </summary>
    public class ManagedDialogClass {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagedDialogClass" /> class.
        /// </summary>
        public ManagedDialogClass(string name) {
            BaseDialog = new DialogClass();
            Name = name;
            if (!string.IsNullOrEmpty(name)) {
                DialogManager.Add(this);
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name {
            get; private set;
        }

        /// <summary>
        /// Gets the base dialog.
        /// </summary>
        /// <value>The base dialog.</value>
        protected internal DialogClass BaseDialog {
            get; private set;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public virtual void Close() {
            // A modal dialog must end with a result, so it is closed as cancel; a modeless one is
            // simply closed.
            if (BaseDialog.Form.Modal) {
                BaseDialog.CloseModal(MessageResultEnum.cancel);
            }else {
                BaseDialog.Close();
            }
		}

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public virtual void Show() {
            BaseDialog.Show();
        }
    }
}
