/*
 * Lists the device's section groups as link labels, plus one entry for all sections, and opens a
 * GroupDialogClass for the link that is clicked. With a connection, a click may first read the
 * device's test state and offer to set it; it then receives the group's sections, and only a
 * successful receive opens the group dialog. Without a connection the dialog opens at once. Jobs
 * pass through QueueSchedule, which runs one at a time and holds the rest in jobQueue until
 * OnLauncherReady. The language combo box is disabled while text or section jobs run and is
 * enabled again after each success, error or cancel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MelriNo.Forms;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Jobs;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections.Forms {
  using Forms = MelriNo.Forms;

  public class SectionManagerDialogClass : DeviceDialogClass {
    private struct QueueJobStruct {
      public Jobs.JobClass Job;
      public Forms.ProgressSequenceEnum ProgressSequence;

      public QueueJobStruct(Jobs.JobClass job, Forms.ProgressSequenceEnum progressSequence) {
        Job = job;
        ProgressSequence = progressSequence;
      }
    }

    private SectionManagerClass sectionManager;
    private TextManagerClass textManager;
    private IList<GroupClass> groups;
    private string clickedLink;
    private bool checkTestState;
    private GroupClass allSectionsGroup;
    private List<QueueJobStruct> jobQueue = new List<QueueJobStruct>();
    private bool transmitterIsReady = true;

    /// <summary>
    /// Group links are named by their list index ("0", "1", ...), which LinkClicked stores and
    /// OpenDialog parses back to find the group; the all-sections link is named "AllSections". A
    /// label with the loaded file name is added below a divider only when a file name is given.
    /// </summary>
    public SectionManagerDialogClass(string name, DeviceClass device, PathClass loadedFileName, bool checkTestState)
      : base(name, device, false) {
      this.checkTestState = checkTestState;
      sectionManager = device.SectionManager;
      allSectionsGroup = GroupClass.GetAllSectionsGroup(sectionManager);
      textManager = device.TextManager;

      groups = sectionManager.GetGroups();

      BaseDialog.Header.Caption = Texts.GroupDialogCaption;
      BaseDialog.Form.Text = Texts.GroupDialogCaption;

      Forms.PageClass page = new Forms.PageClass("", "", 2);
      page.InsertCaptionLabel("", Texts.Language);
      page.InsertComboListBox<object>("LanguageComboBox", textManager.CurrentLanguageIndex, 16, textManager.GetLanguageNames());
      page.AddIndexChangedEvent(new Forms.PageEventHandler(LanguageChanged));
      for (int index = 0; index < groups.Count; index++) {
        string linkName = index.ToString();
        page.InsertLinkLabel(linkName, groups[index].Id + " - " + groups[index].Text);
        page.AddClickEvent(new Forms.PageEventHandler(LinkClicked));
        page.Span(2);
        page.Fit();
      }

      page.InsertLinkLabel("AllSections", Texts.AllSectionsCaption);
      page.AddClickEvent(new Forms.PageEventHandler(LinkClicked));
      page.Span(2);
      page.Fit();

      if (!PathClass.IsNullOrEmpty(loadedFileName)) {
        page.InsertDivider("", 20);
        page.Span(2);
        page.Fit();
        page.NextRow();

        page.InsertLabel("LoadedFileLabel", loadedFileName);
      }
      BaseDialog.PageBox.Add(page);
    }

    protected override void OnCancel() {
      BaseDialog.PageBox[0].SetEnabled("LanguageComboBox", true);
    }

    /// <summary>
    /// A text receive relabels the group links with the new texts. A section receive creates a
    /// dialog for the group tagged on the job, but only when DialogManager.Show returns false for
    /// its name. A test state of true opens the clicked group at once; otherwise the user is asked.
    /// Yes queues setting the test state and opens the group once that job succeeds, No opens it
    /// anyway, and Cancel does nothing.
    /// </summary>
    protected override void OnSuccess() {
      if (CurrentJob is ReceiveTextJobClass) {
        for (int index = 0; index < groups.Count; index++) {
          string name = index.ToString();
          BaseDialog.PageBox[0].SetText(name, groups[index].Id + " - " + groups[index].Text);
        }
      } else if (CurrentJob is ReceiveSectionJobClass) {
        GroupClass group = CurrentJob.Tag as GroupClass;
        string dialogName = Name + "." + group.Id;
        if (!DialogManager.Show(dialogName)) {
          GroupDialogClass dialog = new GroupDialogClass(dialogName, this.Device, group, false);
          dialog.Show();
        }
      } else if (CurrentJob is ReceiveTestStateJobClass) {
        ReceiveTestStateJobClass job = CurrentJob as ReceiveTestStateJobClass;
        if (job.TestState) {
          OpenDialog();
        } else {
          MessageResultEnum result = StandardWindows.ShowMessage(MessageIconEnum.Warning, Texts.TestState, Texts.SetTestState, MessageButtonsEnum.YesNoCancel);
          if (result == MessageResultEnum.Yes) {
            QueueSchedule(new TransmitTestStateJobClass(device, true), ProgressSequenceEnum.None);
          } else if (result == MessageResultEnum.No) {
            OpenDialog();
          }
        }
      } else if (CurrentJob is TransmitTestStateJobClass) {
        OpenDialog();
      }
      BaseDialog.PageBox[0].SetEnabled("LanguageComboBox", true);
    }

    /// <summary>
    /// While a connection exists, the oldest queued job is scheduled, and the transmitter stays
    /// busy until a ready notice arrives with an empty queue. Without a connection the queue and
    /// the busy flag are left as they are.
    /// </summary>
    protected override void OnLauncherReady() {
      if (jobQueue.Count > 0) {
        if (device.Connection != null) {
          Schedule(jobQueue[0].Job, jobQueue[0].ProgressSequence);
          jobQueue.RemoveAt(0);
        }
      } else {
        transmitterIsReady = true;
      }
    }

    /// <summary>
    /// A section receive that failed with a list index error still opens the dialog for the group
    /// tagged on the job; other errors open nothing.
    /// </summary>
    protected override void OnError() {
      if (CurrentJob is ReceiveSectionJobClass) {
        ReceiveSectionJobClass job = CurrentJob as ReceiveSectionJobClass;
        if (job.HasListIndexError) {
          GroupClass group = CurrentJob.Tag as GroupClass;
          string dialogName = Name + "." + group.Id;
          if (!DialogManager.Show(dialogName)) {
            GroupDialogClass dialog = new GroupDialogClass(dialogName, this.Device, group, false);
            dialog.Show();
          }
        }
      }
      BaseDialog.PageBox[0].SetEnabled("LanguageComboBox", true);
    }

    /// <summary>
    /// Maps the stored link name to a group: "AllSections" means the group of all sections, and any
    /// other name is parsed as an index into groups. With a connection the sections are received
    /// first and the dialog opens in OnSuccess. Without one, a dialog named with ".GroupDialog."
    /// and the group id is created only when DialogManager.Show returns false.
    /// </summary>
    private void OpenDialog() {
      if (clickedLink == "AllSections") {
        if (this.Device.Connection != null) {
          ScheduleReceiveSectionJob(allSectionsGroup);
        } else {
          string dialogName = Name + ".GroupDialog." + allSectionsGroup.Id.Format();
          if (!DialogManager.Show(dialogName)) {
            GroupDialogClass dialog = new GroupDialogClass(dialogName, this.Device, allSectionsGroup, false);
            dialog.Show();
          }
        }
      } else {
        int index = int.Parse(clickedLink);
        if (this.Device.Connection != null) {
          ScheduleReceiveSectionJob(groups[index]);
        } else {
          string dialogName = Name + ".GroupDialog." + groups[index].Id.Format();
          if (!DialogManager.Show(dialogName)) {
            GroupDialogClass dialog = new GroupDialogClass(dialogName, this.Device, groups[index], false);
            dialog.Show();
          }
        }
      }
    }

    private void QueueSchedule(Jobs.JobClass job, Forms.ProgressSequenceEnum progressSequence) {
      if (transmitterIsReady) {
        transmitterIsReady = false;
        Schedule(job, progressSequence);
      } else {
        jobQueue.Add(new QueueJobStruct(job, progressSequence));
      }
    }

    /// <summary>
    /// The group is stored as the job's Tag so that OnSuccess and OnError know which dialog to
    /// open. The language combo box stays disabled until the job ends.
    /// </summary>
    private void ScheduleReceiveSectionJob(GroupClass group) {
      IList<int> sectionIds = group.GetSectionIds();
      Jobs.JobClass job = new Jobs.ReceiveSectionJobClass(this.Device, sectionIds);
      job.Tag = group;
      BaseDialog.PageBox[0].SetEnabled("LanguageComboBox", false);
      QueueSchedule(job, ProgressSequenceEnum.ShowPropertySheetDialog);
    }

    /// <summary>
    /// The test state is checked only when a connection exists and the constructor was asked to
    /// check it; otherwise the group opens directly.
    /// </summary>
    private void LinkClicked(object sender, Forms.PageEventArgs e) {
      clickedLink = e.Name;
      if (this.Device.Connection != null) {
        if (checkTestState) {
          QueueSchedule(new ReceiveTestStateJobClass(device), ProgressSequenceEnum.None);
        } else {
          OpenDialog();
        }
      } else {
        OpenDialog();
      }
    }

    /// <summary>
    /// Link texts have the form "Id - Text"; for example, group 3 with the text Pumps reads "3 -
    /// Pumps". Without a connection, the current texts are passed to the section manager and every
    /// link is relabelled here. With a connection, the relabelling happens in OnSuccess after the
    /// text job.
    /// </summary>
    private void LanguageChanged(object sender, Forms.PageEventArgs e) {
      textManager.CurrentLanguageIndex = BaseDialog.PageBox[0].GetSelectedIndex("LanguageComboBox");
      if (this.Device.Connection != null) {
        BaseDialog.PageBox[0].SetEnabled("LanguageComboBox", false);
        QueueSchedule(new ReceiveTextJobClass(this.Device, sectionManager), ProgressSequenceEnum.ShowPropertySheetDialog);
      } else {
        sectionManager.NotifyText(textManager.CurrentTexts);
        for (int index = 0; index < groups.Count; index++) {
          string name = index.ToString();
          StringBuilder sb = new StringBuilder();
          sb.Append(groups[index].Id);
          sb.Append(" - ");
          sb.Append(groups[index].Text);
          BaseDialog.PageBox[0].SetText(name, sb.ToString());
        }
      }
    }

  }
}
