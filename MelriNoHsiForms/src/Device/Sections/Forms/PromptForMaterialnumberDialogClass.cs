/*
 * Asks for a material number in a small modal dialog whose single text box is prefilled with the
 * number given to the constructor; ShowModal opens the dialog and hands back the accepted value.
 */
#region Using Directives


#endregion

namespace MelriNo.Hsi.Device.Sections.Forms {
  using Forms = MelriNo.Forms;

  public class PromptForMaterialnumberDialogClass {
    private Forms.DialogClass baseDialog;
    private uint materialNumber;

    public PromptForMaterialnumberDialogClass(uint materialNumber) {
      this.materialNumber = materialNumber;
      baseDialog = new Forms.DialogClass();
      this.baseDialog.Header.Caption = Texts.GdLoadFactorySettings;
      this.baseDialog.Form.Text = Texts.GdLoadFactorySettings;
      Forms.PageClass page = new Forms.PageClass("", "", 1);
      page.InsertLabel("", Texts.PfmPleaseEnterMaterialNumber);
      page.InsertTextBox("MaterialNumberTextBox", materialNumber.Format(), 10);
      baseDialog.PageBox.Add(page);
      baseDialog.Footer.InsertStandardButton(Forms.FooterButtonEnum.Ok);
      baseDialog.Footer.InsertStandardButton(Forms.FooterButtonEnum.Cancel);
      baseDialog.Footer.ButtonClick += new Forms.FooterEventHandler(FooterButtonClick);
    }

    /// <summary>
    /// On Ok the text is checked against the range 0 to uint.MaxValue. If there is an error, it is
    /// shown and CloseDialog is set to false so the dialog stays open; otherwise the text is parsed
    /// into materialNumber. Other buttons are not handled here.
    /// </summary>
    private void FooterButtonClick(Forms.FooterClass sender, Forms.FooterEventArgs e) {
      if (e.Button == Forms.FooterButtonEnum.Ok) {
        ValidateData();
        if (!baseDialog.PageBox.HasError()) {
          UpdateData();
        } else {
          baseDialog.PageBox.ShowErrorMessages();
          e.CloseDialog = false;
        }
      }
    }

    private void ValidateData() {
      ResultClass result = Validator.ValidateIntegerInput(baseDialog.PageBox.CurrentPage.GetText("MaterialNumberTextBox"), 0, uint.MaxValue);
      baseDialog.PageBox.CurrentPage.SetError("MaterialNumberTextBox", "", result.ErrorMessage);
    }

    private void UpdateData() {
      materialNumber = baseDialog.PageBox.CurrentPage.GetText("MaterialNumberTextBox").ParseUInt32();
    }

    /// <summary>
    /// The parsed number is returned only when the dialog ended with Ok. On any other result the
    /// out value is 0; for example, Cancel after typing 42 yields 0.
    /// </summary>
    public MessageResultEnum ShowModal(out uint materialNumber) {
      MessageResultEnum result = baseDialog.ShowModal();
      if (result == MessageResultEnum.Ok) {
        materialNumber = this.materialNumber;
      } else {
        materialNumber = 0;
      }
      return result;
    }

  }
}
