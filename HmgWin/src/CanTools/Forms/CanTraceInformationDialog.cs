/*
 * Shows a dialog that sums up one CAN trace: its start and stop times, how long it ran, and how
 * many received, sent and status messages it holds. The constructor builds a single page with a
 * picture box and hooks PagePaintEvent to it. On each paint, CreateInfos builds the summary as
 * wiki markup. A wiki drawer lays the markup out at the picture box width, and the height it
 * reports becomes the page's minimum height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Graphic;
using MelriNo.Wiki.Forms;

namespace MelriNo.HmgWin.CanTools.Forms {
  public class CanTraceInformationDialog {

    DialogClass baseDialog;
    CanTraceClass canTrace;
    PictureBox pictureBox;
    PageClass page;

    public CanTraceInformationDialog (CanTraceClass canTrace)
    {

      this.canTrace = canTrace;
      baseDialog = new DialogClass ();
      baseDialog.StartSize = new Size (400, 250);
      baseDialog.Form.Text = Texts.CtvfCanTraceInformation;
      baseDialog.Header.Caption = Texts.CtvfCanTraceInformation;
      baseDialog.Header.Icon = Icons.Info_24;
      page = new PageClass ("Page", "", 1);

      // The 350 by 150 box is only the start size, because the page stretches and its minimum
      // height follows the drawn text.
      pictureBox = page.InsertPictureBox ("CanTraceInfoPictureBox", 350, 150);
      page.Stretch ();
      page.AnchorVertical ();
      page.AddPaintEvent (PagePaintEvent);
      baseDialog.PageBox.Add (page);
    }

    public void PagePaintEvent (PageClass sender, PagePaintEventArgs e)
    {

      CanvasClass canvas = e.Canvas;
      // The text is rebuilt on every paint, so it shows the trace's times and counts as they are
      // at that moment.
      WikiDrawerClass wikiDrawer = new WikiDrawerClass (CreateInfos (), pictureBox.Width);
      PageHeight = wikiDrawer.DrawWikiText (canvas);
    }

    int PageHeight {
      set {
        // Writes the minimum height only when the drawn height differs, so repainting the same
        // text leaves the page layout untouched.
        if (page.MinHeight != value) {
          page.MinHeight = value;
        }
      }
    }

    string CreateInfos ()
    {
      string dialogText = "";
      dialogText += ConvertToH1 (Texts.CtvfCanTraceGeneralRemarks);
      dialogText += "  *" + string.Format (Texts.CtvfCanTraceStartedOn, canTrace.StartTime.ToDateTime ()) + ".\r\n";
      // The second format argument is the run time, which is the stop time minus the start time.
      dialogText += "  *" + string.Format (Texts.CtvfCanTraceEndsOn, canTrace.StopTime.ToDateTime (), canTrace.StopTime.ToDateTime () - canTrace.StartTime.ToDateTime ()) + ".\r\n";
      // A count line is left out when the count is zero, and uses the singular text when the count
      // is exactly 1. For example, 3 received messages give "  *3 " plus the plural text and a
      // full stop.
      if (canTrace.CanTimeList.ReceiveMessageCount != 0) {
        if (canTrace.CanTimeList.ReceiveMessageCount > 1) {
          dialogText += "  *" + Convert.ToString (canTrace.CanTimeList.ReceiveMessageCount) + " " + Texts.CtvfCanTraceMessagesReceived + ".\r\n";
        }
        else {
          dialogText += "  *" + Convert.ToString (canTrace.CanTimeList.ReceiveMessageCount) + " " + Texts.CtvfCanTraceMessageReceived + ".\r\n";
        }
      }
      if (canTrace.CanTimeList.TransmitMessageCount != 0) {
        if (canTrace.CanTimeList.TransmitMessageCount > 1) {
          dialogText += "  *" + Convert.ToString (canTrace.CanTimeList.TransmitMessageCount) + " " + Texts.CtvfCanTraceSentMessages + ".\r\n";
        }
        else {
          dialogText += "  *" + Convert.ToString (canTrace.CanTimeList.TransmitMessageCount) + " " + Texts.CtvfCanTraceSentMessage + ".\r\n";
        }
      }
      if (canTrace.CanTimeList.StateMessageCount != 0) {
        if (canTrace.CanTimeList.StateMessageCount > 1) {
          dialogText += "  *" + Convert.ToString (canTrace.CanTimeList.StateMessageCount) + " " + Texts.CtvfCanTraceStatusMessagesReceived + ".\r\n";
        }
        else {
          dialogText += "  *" + Convert.ToString (canTrace.CanTimeList.StateMessageCount) + " " + Texts.CtvfCanTraceStatusMessageReceived + ".\r\n";
        }
      }
      return dialogText;
    }

    string ConvertToH1 (string h1Text)
    {
      // Wraps the text in === markers so the wiki drawer renders it as a heading line.
      return "===" + h1Text + "===" + "\r\n";
    }

    public void Show ()
    {
      baseDialog.Show ();
    }

    public MessageResultEnum ShowModal ()
    {
      return baseDialog.ShowModal ();
    }
  }

}
