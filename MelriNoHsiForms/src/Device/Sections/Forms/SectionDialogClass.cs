/*
 * Shows one device section at a time on a page named "Section", with a language selector above the
 * section's controls, and moves between sections through link elements. With a connection,
 * LoadSection, send links and language changes schedule device jobs, and the page is rebuilt in
 * OnSuccess once the job finishes. Without a connection, the sections already in the section
 * manager are shown directly. A timer element in a section turns on periodic data receives through
 * OnRefresh.
 */
using System.Collections.Generic;
using MelriNo.Forms;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Jobs;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections.Forms {
  using Forms = MelriNo.Forms;

  public sealed class SectionDialogClass : DeviceDialogClass {
    #region Fields
    private Forms.PageClass page;
    private AdapterClass adapter;
    private int currentSectionId = -1;
    private int linkedId;
    private int nextId;
    private TextManagerClass textManager;
    private bool autoReload;
    #endregion

    /// <summary>
    /// Opening the dialog empties the device's section manager of sections and groups; with a
    /// connection, sections are received again through LoadSection.
    /// </summary>
    public SectionDialogClass(string name, DeviceClass device)
      : base(name, device, true) {
      BaseDialog.Header.Caption = Texts.DeviceDialog;
      textManager = device.TextManager;

      BaseDialog.Form.Text = Texts.DeviceDialog;

      BaseDialog.PageBox.ListVisibility = Forms.PageBoxClass.ListVisibilityEnum.Hide;
      BaseDialog.PageBox.StartRowCount = 12;
      BaseDialog.PageBox.StartWidthInChars = 66;

      device.SectionManager.ClearSections();
      device.SectionManager.ClearGroups();
    }

    /// <summary>
    /// The requested id waits in nextId and becomes current only when the receive job succeeds, so
    /// a failed receive keeps the section that is shown. Without a connection the id is tried
    /// directly and restored if the manager has no such section. For example, with section 5
    /// current and an unknown section 9 requested, the id goes back to 5 and an error message is
    /// shown.
    /// </summary>
    public void LoadSection(int id) {
      nextId = id;
      if (this.Device.Connection != null) {
        Schedule(new ReceiveSectionJobClass(this.Device, id), ProgressSequenceEnum.ShowPropertySheetDialog);
      } else {
        int previousSectionId = currentSectionId;
        currentSectionId = id;
        if (GetCurrentSection() == null) {
          currentSectionId = previousSectionId;
          StandardWindows.ShowMessage(MessageIconEnum.Error, Texts.CanNotOpenDialog, Texts.OpenErrorMessage);
        } else {
          CreatePage();
        }
      }
    }

    private SectionClass GetCurrentSection() {
      return this.Device.SectionManager.GetSectionById(currentSectionId);
    }

    /// <summary>
    /// The job type decides which id becomes current. A section receive uses nextId, a send link
    /// uses linkedId, and a data receive only rewrites the controls. A text receive rebuilds the
    /// page so the controls show the new language.
    /// </summary>
    protected override void OnSuccess() {
      if (CurrentJob is ReceiveSectionJobClass) {
        currentSectionId = nextId;
        CreatePage();
      } else if (CurrentJob is ReceiveSectionDataJobClass) {
        RefreshPage();
      } else if (CurrentJob is PostSectionDialogJobClass) {
        currentSectionId = linkedId;
        CreatePage();
      }
      if (CurrentJob is ReceiveTextJobClass) {
        BaseDialog.PageBox.Remove("Section");
        CreatePage();
      }
    }

    /// <summary>
    /// A send link first validates the controls and copies them into the section, and it stops on
    /// any error. With a connection the values are posted together with the target id, and the
    /// linked section opens on success. Other links, and send links without a connection, just load
    /// the linked section.
    /// </summary>
    private void LinkClicked(Forms.PageClass sender, Forms.PageEventArgs e) {
      if (BaseDialog.MessageHeader.Active) {
        return;
      }
      SectionClass section = GetCurrentSection();
      LinkElementClass linkElement = section.GetElementById(e.Name) as LinkElementClass;
      bool sendError = false;
      if (linkElement is SendLinkElementClass) {
        adapter.ValidateDataFromDialog();
        sendError = page.Box.HasError();
        if (sendError) {
          page.Box.ShowErrorMessages();
          return;
        }
        adapter.ReadDataFromDialog();
        if (this.Device.Connection != null) {
          linkedId = linkElement.LinkedSectionId;
          Schedule(new PostSectionDialogJobClass(this.Device, currentSectionId, linkedId), ProgressSequenceEnum.ShowPropertySheetDialog);
        } else {
          LoadSection(linkElement.LinkedSectionId);
        }
      } else {
        LoadSection(linkElement.LinkedSectionId);
      }
    }

    /// <summary>
    /// Removing the old "Section" page first keeps only one section page in the box. autoReload is
    /// reset on every build and set only by the first timer element, whose milliseconds become the
    /// refresh interval; any later timer elements are ignored.
    /// </summary>
    private void CreatePage() {
      BaseDialog.PageBox.Remove("Section");
      page = new Forms.PageClass("Section", "", 2);
      page.InsertCaptionLabel("", Texts.Language);
      page.InsertComboListBox<object>("LanguageComboBox", textManager.CurrentLanguageIndex, 16, textManager.GetLanguageNames());
      page.AddIndexChangedEvent(new Forms.PageEventHandler(LanguageChanged));

      SectionClass section = GetCurrentSection();
      adapter = new AdapterClass(section, page);
      adapter.InsertControlsIntoDialog(new Forms.PageEventHandler(LinkClicked));

      int elementCount = section.GetElementCount();
      autoReload = false;
      for (int elementIndex = 0; elementIndex < elementCount; elementIndex++) {
        TimerElementClass element = section.GetElement(elementIndex) as TimerElementClass;
        if (element != null) {
          autoReload = true;
          SetRefreshInterval(element.Milliseconds);
          break;
        }
      }

      BaseDialog.PageBox.Add(page);
      BaseDialog.PageBox.Select("Section");
    }

    private void RefreshPage() {
      adapter.WriteDataToDialog();
    }

    /// <summary>
    /// Scheduled without a progress display; the received values reach the controls through
    /// RefreshPage in OnSuccess.
    /// </summary>
    protected override void OnRefresh() {
      if (autoReload) {
        Schedule(new ReceiveSectionDataJobClass(this.Device, currentSectionId), ProgressSequenceEnum.None);
      }
    }

    /// <summary>
    /// With a connection the combo box is disabled while the texts are received. Without one, the
    /// text manager's current texts are pushed to the section manager and the page is rebuilt.
    /// </summary>
    private void LanguageChanged(object sender, PageEventArgs e) {
      textManager.CurrentLanguageIndex = BaseDialog.PageBox[0].GetSelectedIndex("LanguageComboBox");
      if (this.Device.Connection != null) {
        BaseDialog.PageBox[0].SetEnabled("LanguageComboBox", false);
        Schedule(new ReceiveTextJobClass(this.Device, device.SectionManager), ProgressSequenceEnum.ShowPropertySheetDialog);
      } else {
        device.SectionManager.NotifyText(textManager.CurrentTexts);
        BaseDialog.PageBox.Remove("Section");
        CreatePage();
      }
    }

  }
}
