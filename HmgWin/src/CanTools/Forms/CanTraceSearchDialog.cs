/*
 * Asks for a frame type and a message ID, checks the ID against the range for that type, and then
 * searches the trace's time list for it. The search button stores the index it found and the ID it
 * looked for, then closes with Yes. Cancel stores -1 and closes with No. Callers read
 * FoundEntryIndex and SearchedId after ShowModal returns.
 */
using MelriNo.Forms;
using MelriNo.HmgWin.Properties;

namespace MelriNo.HmgWin.CanTools.Forms {
  class CanTraceSearchDialog : ManagedDialogClass {

    CanTraceClass canTrace;
    PageClass page;

    public CanTraceSearchDialog (string name, CanTraceClass canTrace)
      : base (name)
    {
      this.canTrace = canTrace;
      BaseDialog.Header.Caption = Texts.CtvfSearchCanTrace;
      BaseDialog.Header.Icon = Resources.Search_32;

      page = new PageClass ("Page", "", 2);

      page.InsertLabel ("FrametypeCaptionLabel", Texts.CtsdFrametype);
      page.SetWidthGroup ("CaptionLabels");
      page.InsertComboListBox<string> ("FrametypeComboBox", 0, 25, new string[] { Texts.CtsdStandardFrame, Texts.CtsdExtendedFrame });
      page.Anchor ();

      page.InsertLabel ("MessageIdCaptionLabel", Texts.CtsdMessageId);
      page.SetWidthGroup ("CaptionLabels");
      page.InsertTextBox ("MessageIdTextBox", "", 25);
      page.Anchor ();

      BaseDialog.PageBox.Add (page);
      BaseDialog.Footer.InsertApplicationSpecificButton (Texts.CtsdSearch, FooterButtonEnum.Application1);
      BaseDialog.Footer.InsertStandardButton (FooterButtonEnum.Cancel);
      BaseDialog.Footer.ButtonClick += FooterButtonClick;
    }

    void FooterButtonClick (FooterClass sender, FooterEventArgs e)
    {
      if (e.Button == FooterButtonEnum.Cancel) {
        FoundEntryIndex = -1;
        BaseDialog.CloseModal (MessageResultEnum.No);
      }
      else if (e.Button == FooterButtonEnum.Application1) {
        // When validation fails, the dialog stays open and the error is shown on the text box.
        if (ValidateData ()) {
          // For an extended frame, bit 29 is set on top of the ID. Valid IDs end at bit 28, so
          // 0x123 becomes 0x20000123 and can't clash with a standard frame ID.
          SearchedId = page.GetText ("MessageIdTextBox").ParseUInt32 (true);
          if (page.GetSelectedIndex ("FrametypeComboBox") == 1) {
            SearchedId |= FrameTypeMask;
          }
          FoundEntryIndex = canTrace.CanTimeList.SearchEntryById (SearchedId);
          BaseDialog.CloseModal (MessageResultEnum.Yes);
        }
      }
    }

    /// <summary>
    /// These are the 29-bit and 11-bit ID limits, and FrameTypeMask is the bit just above the
    /// extended range.
    /// </summary>
    const uint MaxExtendedMessageId = 0x1FFFFFFF;
    const uint MaxStandardMessageId = 0x7FF;
    const uint FrameTypeMask = 0x20000000;

    bool ValidateData ()
    {
      bool canTraceIsExtended = page.GetSelectedIndex ("FrametypeComboBox") == 1;
      uint minId = 0x0;
      uint maxId = MaxStandardMessageId;
      if (canTraceIsExtended) {
        maxId = MaxExtendedMessageId;
      }
      // Standard frames accept 0 to 0x7FF, and extended frames accept 0 to 0x1FFFFFFF.
      ResultClass messageIdResult = Validator.ValidateHexInput (BaseDialog.PageBox.CurrentPage.GetText ("MessageIdTextBox"), minId, maxId);
      BaseDialog.PageBox.CurrentPage.SetError ("MessageIdTextBox", "", messageIdResult.ErrorMessage);
      // The result is read from the whole page box, so an error on any of its pages blocks the
      // search.
      return !BaseDialog.PageBox.HasError ();
    }

    public int FoundEntryIndex {
      get;
      private set;
    }

    public uint SearchedId {
      get;
      private set;
    }

    

    public MessageResultEnum ShowModal ()
    {
      return BaseDialog.ShowModal ();
    }
  }

}
