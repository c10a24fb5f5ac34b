/*
 * Connects a CAN trace to a table drawn in a picture box with its scroll bars, and moves the view
 * to a given entry or time. GoToIndex highlights the entry and scrolls the table to it, and
 * GoToTime finds an index and hands it to GoToIndex.
 */
using System.Windows.Forms;
using MelriNo.Forms;

namespace MelriNo.HmgWin.CanTools.Forms {
  public class FormsCanTraceClass {

    FormsTableDrawerClass tableDrawer;
    private CanTraceClass canTrace;

    public FormsCanTraceClass (PictureBox pictureBox, VScrollBar vScrollBar, HScrollBar hScrollBar, CanTraceClass canTrace)
    {
      this.canTrace = canTrace;
      tableDrawer = new FormsTableDrawerClass (pictureBox, vScrollBar, hScrollBar, canTrace);
    }

    public void Refresh ()
    {
      tableDrawer.Refresh ();
    }

    public void SetData (CanTraceClass canTrace)
    {
      this.canTrace = canTrace;
      tableDrawer.SetData (canTrace);
      Refresh ();
    }

    public void GoToIndex (int index)
    {
      // -1 and -2 are not entry indexes. Each one shows a message and leaves the highlight and
      // scroll position unchanged.
      if (index == -1) {
        StandardWindows.ShowMessage (MessageIconEnum.Question, Texts.CtsdSearch, Texts.CtSearchingNoEntryFound, MessageButtonsEnum.Ok);
        return;
      }
      if (index == -2) {
        StandardWindows.ShowMessage (MessageIconEnum.Question, Texts.CtsdSearch, Texts.CtSearchingMoreEntryNotAvailable, MessageButtonsEnum.Ok);
        return;
      }
      canTrace.CanTimeList.HighlightedIndex = index;
      tableDrawer.ScrollToIndex (index);
    }

    public void GoToTime (float time)
    {
      // Outside time list mode this does nothing. The index it finds goes to GoToIndex, so the -1
      // and -2 markers are reported there.
      if (canTrace.ListMode == ListModeEnum.Time) {
        int correctIndex = canTrace.CanTimeList.SearchEntryByTime (time, canTrace.SortMode);
        GoToIndex (correctIndex);
      }
    }
  }
}
