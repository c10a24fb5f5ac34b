/*
 * Shows every section of one group on a single two-column page and moves values between the
 * controls and the section objects through short-lived AdapterClass instances. WriteDataToDialog
 * fills the controls, ValidateDataFromDialog marks errors on the page box, and ReadDataFromDialog
 * copies control values back into the sections. The footer buttons load and save HTML
 * configuration files, load a factory file chosen by material number, and receive or transmit the
 * group's section data as device jobs. Those jobs go through QueueSchedule, which runs one at a
 * time and holds the rest in jobQueue until OnLauncherReady takes the next. The modal flag given
 * to the constructor decides both the footer layout and which of Show or ShowModal may be called.
 */
using System;
using System.Collections.Generic;

namespace MelriNo.Hsi.Device.Sections.Forms {
  using Forms = MelriNo.Forms;

  public sealed class GroupDialogClass : Hsi.Device.Forms.DeviceDialogClass {
    private struct QueueJobStruct {
      public Jobs.JobClass Job;
      public Forms.ProgressSequenceEnum ProgressSequence;

      public QueueJobStruct(Jobs.JobClass job, Forms.ProgressSequenceEnum progressSequence) {
        Job = job;
        ProgressSequence = progressSequence;
      }
    }

    private Forms.PageClass page;
    private SectionManagerClass sectionManager;
    private GroupClass group;
    private IList<SectionClass> sections;
    private List<QueueJobStruct> jobQueue = new List<QueueJobStruct>();
    private bool modal;
    /// <summary>
    /// True while no job from QueueSchedule is running; QueueSchedule clears it, and
    /// OnLauncherReady sets it again when the queue is empty or the connection is gone.
    /// </summary>
    private bool transmitterIsReady = true;
    private uint lastMaterialNumber;

    public GroupDialogClass(string name, DeviceClass device, GroupClass group, bool modal)
      : base(name, device, false) {
      this.sectionManager = device.SectionManager;
      this.group = group;
      this.modal = modal;
      BaseDialog.Header.Caption = group.Text;
      BaseDialog.Form.Text = group.Text;
      page = new Forms.PageClass("", "", 2);

      // Each section adds its controls to the same page. A divider and a stretch go before every
      // section except the first, so three sections get two dividers.
      sections = sectionManager.GetSectionsByGroupId(group.Id);
      bool first = true;
      foreach(SectionClass section in sections) {
        if (!first) {
          page.InsertDivider("", 16);
          page.Stretch();
        }
        first = false;
        AdapterClass adapter = new AdapterClass(section, page);
        adapter.InsertGroupControlsIntoDialog();
      }
      BaseDialog.PageBox.Add(page);

      // A modal dialog gets only an Ok button. Without a connection the Receive and Transmit
      // buttons are left out, because both schedule device jobs.
      if (modal) {
        BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
      } else {
        if (sectionManager.Device.Connection != null) {
          BaseDialog.Footer.InsertStandardButton(Forms.FooterButtonEnum.Load);
          BaseDialog.Footer.InsertStandardButton(Forms.FooterButtonEnum.Receive);
          BaseDialog.Footer.InsertApplicationSpecificButton(Texts.GdLoadFactorySettings, Forms.FooterButtonEnum.Factory);
          BaseDialog.Footer.NextRow();
          BaseDialog.Footer.InsertStandardButton(Forms.FooterButtonEnum.Save);
          BaseDialog.Footer.InsertStandardButton(Forms.FooterButtonEnum.Transmit);
        } else {
          BaseDialog.Footer.InsertStandardButton(Forms.FooterButtonEnum.Load);
          BaseDialog.Footer.InsertStandardButton(Forms.FooterButtonEnum.Save);
          BaseDialog.Footer.NextRow();
          BaseDialog.Footer.InsertApplicationSpecificButton(Texts.GdLoadFactorySettings, Forms.FooterButtonEnum.Factory);
        }
        BaseDialog.Footer.InsertStandardButton(Forms.FooterButtonEnum.Close);
      }
      BaseDialog.Footer.ButtonClick += new Forms.FooterEventHandler(FooterButtonClick);
    }

    /// <summary>
    /// Starts the job at once when nothing is running and marks the transmitter busy; otherwise the
    /// job is appended, so jobs run in request order. For example, a Receive clicked twice runs the
    /// second receive after the first reports ready.
    /// </summary>
    private void QueueSchedule(Jobs.JobClass job, Forms.ProgressSequenceEnum progressSequence) {
      if (transmitterIsReady) {
        transmitterIsReady = false;
        Schedule(job, progressSequence);
      } else {
        jobQueue.Add(new QueueJobStruct(job, progressSequence));
      }
    }

    private void OnCrcFailed(object sender, EventArgs e) {
    }

    /// <summary>
    /// The controls are rewritten from the sections only after a ReceiveSectionDataJobClass job.
    /// Other successful jobs, such as a transmit, leave the controls unchanged.
    /// </summary>
    protected override void OnSuccess() {
      if (CurrentJob is Jobs.ReceiveSectionDataJobClass) {
        RefreshDialog();
      }
    }

    private void UpdateData() {
      foreach (SectionClass section in sections) {
        AdapterClass adapter = new AdapterClass(section, page);
        adapter.ReadDataFromDialog();
      }
    }

    /// <summary>
    /// Runs every section's validation first, so all errors are marked on the page box, and then
    /// checks the box once. The silent flag only suppresses the error messages; the result is the
    /// same. Returns true when no control has an error.
    /// </summary>
    private bool ValidateData(bool silent) {
      bool hasError;

      foreach (SectionClass section in sections) {
        AdapterClass adapter = new AdapterClass(section, page);
        adapter.ValidateDataFromDialog();
      }
      hasError = page.Box.HasError();
      if (hasError && !silent) {
        page.Box.ShowErrorMessages();
      }
      return !hasError;
    }

    private void FooterButtonClick(Forms.FooterClass sender, Forms.FooterEventArgs e) {
      if (BaseDialog.MessageHeader.Active) {
        return;
      }
      switch (e.Button) {
      case Forms.FooterButtonEnum.Details:
        return;
      case Forms.FooterButtonEnum.Help:
        return;
      case Forms.FooterButtonEnum.Apply:
        return;
      // Values are stored only when they are valid. On failure CloseDialog is set to false, so the
      // modal dialog stays open with its errors shown.
      case Forms.FooterButtonEnum.Ok:
        if (ValidateData(false)) {
          UpdateData();
        } else {
          e.CloseDialog = false;
        }
        return;
      case Forms.FooterButtonEnum.Load:
        Load();
        return;
      case Forms.FooterButtonEnum.Save:
        Save();
        return;
      case Forms.FooterButtonEnum.Transmit:
        Transmit();
        return;
      case Forms.FooterButtonEnum.Receive:
        Receive();
        return;
      case Forms.FooterButtonEnum.Factory:
        LoadFactorySettings();
        return;
      }
    }

    /// <summary>
    /// An empty path means the file prompt was cancelled. On success the loaded values are written
    /// into the controls; on failure the result is shown as a message and the controls are not
    /// touched.
    /// </summary>
    private void Load() {
      Io.PathClass filename = Forms.StandardWindows.PromptForSingleOpen("html", string.Format(Texts.GdHtmlFilterMask, Texts.ConfigurationFileFilterName));
      if (filename.IsEmpty) {
        return;
      }
      ResultClass result = HtmlReader.LoadFromFile(filename, sectionManager, group);
      if (result) {
        RefreshDialog();
      } else {
        Forms.StandardWindows.ShowResultMessage(result);
      }
    }

    /// <summary>
    /// Factory settings come from a file in the HTML directory whose name is built from the entered
    /// material number and the group id. The number is remembered only when the prompt ends with
    /// Ok. If that file does not exist and the error message is confirmed with Ok, the ordinary
    /// file prompt of Load opens instead.
    /// </summary>
    private void LoadFactorySettings() {
      uint materialNumber;
      PromptForMaterialnumberDialogClass dialog = new PromptForMaterialnumberDialogClass(lastMaterialNumber);
      if (dialog.ShowModal(out materialNumber) == MessageResultEnum.Ok) {
        lastMaterialNumber = materialNumber;
        Io.PathClass filename = Io.DirectoryConstants.HtmlPath;
        filename = filename.ReplaceFileName(string.Format(Texts.GdExtendenHtmlMask, materialNumber, group.Id));
        if (Io.FileUtilities.Exists(filename)) {
          ResultClass result = HtmlReader.LoadFromFile(filename, sectionManager, group);
          if (result) {
            RefreshDialog();
          } else {
            Forms.StandardWindows.ShowResultMessage(result);
          }
        } else {
          MessageResultEnum loadResult = Forms.StandardWindows.ShowMessage(MessageIconEnum.Error, Texts.GdFileNotFound, Texts.GdFileNotFoundErrorMessage, MessageButtonsEnum.Ok);
          if (loadResult == MessageResultEnum.Ok) {
            Load();
          }
        }
      }
    }

    private void RefreshDialog() {
      foreach (SectionClass section in sections) {
        AdapterClass adapter = new AdapterClass(section, page);
        adapter.WriteDataToDialog();
      }
    }

    /// <summary>
    /// Values are validated and copied into the sections before the file prompt, so the file holds
    /// what the controls show; an invalid page stops before any prompt appears. The device serial
    /// number is written only while a connection exists; otherwise an empty string is passed.
    /// </summary>
    private void Save() {
      if (ValidateData(false)) {
        UpdateData();
        Io.PathClass filename = Forms.StandardWindows.PromptForSave((Io.PathClass)"\\", "html", string.Format(Texts.GdHtmlFilterMask, Texts.ConfigurationFileFilterName));
        if (filename.IsEmpty) {
          return;
        }
        string serialNumber = "";
        if (device.Connection != null) {
          serialNumber = device.Id.Value;
        }
        ResultClass result = HtmlWriter.SaveToFile(filename, sectionManager, group, serialNumber);
        if (!result) {
          Forms.StandardWindows.ShowResultMessage(result);
        }
      }
    }

    private void Receive() {
      QueueSchedule(new Jobs.ReceiveSectionDataJobClass(this.Device, group.GetSectionIds()), Forms.ProgressSequenceEnum.ShowPropertySheetDialog);
    }

    /// <summary>
    /// Transmit sends what the controls show, so the values are validated and copied into the
    /// sections first. If there are errors, nothing is queued.
    /// </summary>
    private void Transmit() {
      if (ValidateData(false)) {
        UpdateData();
        QueueSchedule(new Jobs.TransmitSectionDataJobClass(this.Device, group.GetSectionIds()), Forms.ProgressSequenceEnum.ShowPropertySheetDialog);
      }
    }

    public override void Show() {
      if (modal) {
        throw new InvalidOperationException("Try to show an modal Dialog as nonmodal.");
      }
      base.Show();
    }

    public MessageResultEnum ShowModal() {
      if (!modal) {
        throw new InvalidOperationException("Try to show a nonmodal Dialog as modal.");
      }
      MessageResultEnum result = BaseDialog.ShowModal();
      return result;
    }

    /// <summary>
    /// The oldest queued job is scheduled and removed, and the transmitter stays busy while it
    /// runs. Without a connection all remaining jobs are dropped. With an empty queue the
    /// transmitter is marked ready, so the next QueueSchedule starts its job at once.
    /// </summary>
    protected override void OnLauncherReady() {
      if (jobQueue.Count > 0) {
        if (device.Connection != null) {
          Schedule(jobQueue[0].Job, jobQueue[0].ProgressSequence);
          jobQueue.RemoveAt(0);
        } else {
          jobQueue.Clear();
          transmitterIsReady = true;
        }
      } else {
        transmitterIsReady = true;
      }
    }

  }
}
