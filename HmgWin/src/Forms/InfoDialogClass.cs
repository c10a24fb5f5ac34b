using System.Diagnostics;
using System.Reflection;
using MelriNo.Forms;
using MelriNo.HmgWin.Properties;

namespace MelriNo.HmgWin.Forms
{
    /// <summary>
    /// About dialog: shows the product name and version from the program's version resource, the
    /// same values the main window shows in its caption.
    /// </summary>
    public class InfoDialogClass : ManagedDialogClass
    {
        public InfoDialogClass(string name)
            : base(name)
        {
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

            BaseDialog.Header.Caption = Texts.IdCaption;
            BaseDialog.Header.Icon = Resources.Help_32;

            PageClass page = new PageClass("InfoPage", "", 2);
            page.InsertCaptionLabel("ProductLabel", Texts.IdProduct);
            page.SetWidthGroup("CaptionLabels");
            page.InsertLabel("ProductValueLabel", versionInfo.ProductName);
            page.InsertCaptionLabel("VersionLabel", Texts.IdVersion);
            page.SetWidthGroup("CaptionLabels");
            page.InsertLabel("VersionValueLabel", versionInfo.ProductVersion);
            page.Stretch();
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
        }
    }
}
