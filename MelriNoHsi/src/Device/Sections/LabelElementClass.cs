/*
 * Data-less element; HtmlWriter turns each visible one into a header row.
 */
using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  public class LabelElementClass : NoDataElementClass
  {
  }
}
