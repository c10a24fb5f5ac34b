namespace MelriNo.HmgWin.Recording.Forms
{
    /// <summary>
    /// Implements the calculate channel help dialog
    /// </summary>
    public class CalculateChannelHelpDialogClass
        : MelriNo.Forms.ManagedDialogClass
    {
        /// <summary>
        /// Initializes a new instance of the <c>CalculateChannelHelpDialogClass</c>
        /// </summary>
        public CalculateChannelHelpDialogClass(string name)
            : base(name)
        {
            this.BaseDialog.Header.Caption = Texts.CalcChannelCaption;
            this.BaseDialog.Header.Icon = global::MelriNo.HmgWin.Properties.Resources.Help_32;
            this.BaseDialog.PageBox.Add(this.CreatePage());
            this.BaseDialog.Footer.InsertApplicationSpecificButton(Texts.CalcChannelOk, MelriNo.Forms.FooterButtonEnum.Custom02);
            this.BaseDialog.Footer.ButtonClick += this.FooterButtonClick;

            this.BaseDialog.StartSize = new System.Drawing.Size(430, 450);
        }

        /// <summary>
        /// Occurs when a button of the dialog is clicked.
        /// </summary>
        private void FooterButtonClick(
            MelriNo.Forms.FooterClass sender,
            MelriNo.Forms.FooterEventArgs e
        )
        {
            this.BaseDialog.Close();
        }

        /// <summary>
        /// Creates the calculate channel help dialog page
        /// </summary>
        private MelriNo.Forms.PageClass CreatePage()
        {
            MelriNo.Forms.PageClass page = new MelriNo.Forms.PageClass(
                "CalculateChannelHelpDialog",
                string.Empty,
                1
            );

            page.InsertReadOnlyMultilineTextBox("HelpTextBox", Texts.CalcChannelHelpText, 20, 21);
            page.Stretch();
            return page;
        }
    }
}
