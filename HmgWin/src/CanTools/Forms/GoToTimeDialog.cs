/*
 * Asks for a time and, on OK, moves the CAN trace table to the entry found for that time and
 * redraws it. The time is first checked as a float, and the search and refresh run only when that
 * check passes. GoToTime may report that nothing matched with its own message box while this
 * dialog is still open.
 */
using MelriNo.Forms;
using MelriNo.HmgWin.Properties;

namespace MelriNo.HmgWin.CanTools.Forms {

  public class GoToTimeDialog : ManagedDialogClass {

    FormsCanTraceClass formsCanTrace;

    public GoToTimeDialog (string name, FormsCanTraceClass formsCanTrace)
      : base (name)
    {
      this.formsCanTrace = formsCanTrace;
      BaseDialog.Header.Caption = Texts.CtvfSearchCanTrace;
      BaseDialog.Header.Icon = Resources.Search_32;

      PageClass page = new PageClass ("Page", "", 2);

      page.InsertLabel ("TimeCaptionLabel", Texts.GtldTime);
      page.InsertTextBox ("TimeTextBox", "", 25);

      BaseDialog.PageBox.Add (page);

      BaseDialog.Footer.InsertMessageButtons (MessageButtonsEnum.OkCancel);
      BaseDialog.Footer.ButtonClick += FooterButtonClick;
    }

    void FooterButtonClick (FooterClass sender, FooterEventArgs e)
    {
      if (e.Button == FooterButtonEnum.Ok) {
        if (ValidateData ()) {
          formsCanTrace.GoToTime (BaseDialog.PageBox.CurrentPage.GetText ("TimeTextBox").ParseSingle ());
          // Redraws the table so the new highlight and scroll position appear.
          formsCanTrace.Refresh ();
        }
      }
      // The dialog stays open on OK when validation failed, so the error is shown
      // and the entry can be corrected.
      e.CloseDialog = e.Button != FooterButtonEnum.Ok || !BaseDialog.PageBox.HasError ();
    }

    public MessageResultEnum ShowModal ()
    {
      return BaseDialog.ShowModal ();
    }

    bool ValidateData ()
    {
      // The bounds span the whole float range, so the time entered isn't tied to the trace's start
      // and stop times.
      ResultClass timeResult = Validator.ValidateFloatInput (BaseDialog.PageBox.CurrentPage.GetText ("TimeTextBox"), float.MinValue, float.MaxValue);
      BaseDialog.PageBox.CurrentPage.SetError ("TimeTextBox", "", timeResult.ErrorMessage);
      return !BaseDialog.PageBox.HasError ();
      
    }
  }

}
