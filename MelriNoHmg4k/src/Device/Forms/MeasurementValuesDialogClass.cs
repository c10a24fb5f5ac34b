using System;
using System.Collections.Generic;
using MelriNo.Document;
using MelriNo.Forms;
using MelriNo.Hmg4k.Device.OnlineRecording;
using MelriNo.Hmg4k.Jobs;
using MelriNo.Recording.Reference;

namespace MelriNo.Hmg4k.Device.Forms
{
    /// <summary>
    /// Shows the live values of the connected HMG 4000's measurement channels and records online:
    /// prepare, read the recording settings and channels, start, then poll the data until the
    /// recording ends (manual trigger and stop are passed to the running poll). The finished
    /// recording is handed to the document manager.
    /// </summary>
    public class MeasurementValuesDialogClass : AsyncDialogClass
    {
        #region members
        private readonly Hmg4kDeviceClass device;
        private readonly DocumentManagerClass documentManager;
        /// <summary>
        /// The reference recording manager of the main window; the main window applies the
        /// reference to the recording handed to its document manager.
        /// </summary>
        private readonly ReferenceRecordingManagerClass referenceRecordingManager;
        private readonly PageClass page;
        private readonly Queue<JobClass> recordingSteps = new Queue<JobClass>();
        private OnlineRecordingClass onlineRecording;
        private OnlineRecordingJobClass recordingJob;
        #endregion

        #region construction
        /// <summary>
        /// Builds the dialog for the channels the device reported (InitializeMeasurementValuesJobClass
        /// has run before); closed is called when the dialog closes.
        /// </summary>
        public MeasurementValuesDialogClass(string caption, string name, Hmg4kDeviceClass device, DialogEventHandler closed, DocumentManagerClass documentManager, ReferenceRecordingManagerClass referenceRecordingManager)
            : base(name, true)
        {
            this.device = device;
            this.documentManager = documentManager;
            this.referenceRecordingManager = referenceRecordingManager;
            BaseDialog.Form.Text = caption;
            BaseDialog.Header.Caption = Texts.MvdCaption;

            page = new PageClass("MeasurementValuesPage", Texts.MvdCaption, 3);
            for (int i = 0; i < device.MeasurementChannelCount; i++)
            {
                page.InsertCaptionLabel("Name" + i, device.GetMeasurementChannelInformation(i).Name, 20);
                page.InsertReadOnlyTextBox("Value" + i, "", 12);
                page.InsertLabel("Unit" + i, device.GetMeasurementChannelInformation(i).Unit);
                page.NextRow();
            }
            page.InsertDivider("", 40);
            page.NextRow();
            page.InsertCaptionLabel("", Texts.MvdRecordingState, 20);
            page.InsertReadOnlyTextBox("StateTextBox", "", 24);
            page.NextRow();
            page.InsertButton("StartButton", Texts.MvdStartRecording, 14);
            page.AddClickEvent((s, e) => StartRecording());
            page.InsertButton("TriggerButton", Texts.MvdManualTrigger, 14);
            page.AddClickEvent((s, e) => ManualTrigger());
            page.InsertButton("StopButton", Texts.MvdStopRecording, 14);
            page.AddClickEvent((s, e) => StopRecording());
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);
            SetRefreshInterval(500);
            BaseDialog.TimerTick += (s, e) => ShowValues();
            if (closed != null)
            {
                BaseDialog.Closed += closed;
            }
            ShowValues();
        }
        #endregion

        #region properties
        /// <summary>
        /// The jobs run on the launcher of the device's port.
        /// </summary>
        public override AsyncLauncherClass Launcher
        {
            get { return device.Connection.Port.Launcher; }
        }

        /// <summary>
        /// The recording being recorded or last recorded; null before the first start.
        /// </summary>
        public OnlineRecordingClass OnlineRecording
        {
            get { return onlineRecording; }
        }
        #endregion

        #region recording
        /// <summary>
        /// Starts an online recording: prepare, receive the recording settings and channels, start,
        /// then poll the data until the device reports the end. The first step runs as soon as the
        /// launcher is free (next refresh).
        /// </summary>
        public void StartRecording()
        {
            if (recordingJob != null || recordingSteps.Count > 0)
            {
                return;
            }
            onlineRecording = new OnlineRecordingClass();
            recordingSteps.Enqueue(new PrepareOnlineRecordingJobClass(device));
            recordingSteps.Enqueue(new ReceiveRecordingConfigurationJobClass(device));
            recordingSteps.Enqueue(new ReceiveMeasurementChannelInformationJobClass(device));
            recordingSteps.Enqueue(new StartOnlineRecordingJobClass(device, onlineRecording));
        }

        /// <summary>
        /// Sends a manual trigger with the next poll of the running recording.
        /// </summary>
        public void ManualTrigger()
        {
            if (recordingJob != null)
            {
                recordingJob.Command = RecordingCommandEnum.ManualTrigger;
            }
        }

        /// <summary>
        /// Asks the device to stop the running recording with the next poll.
        /// </summary>
        public void StopRecording()
        {
            if (recordingJob != null)
            {
                recordingJob.Command = RecordingCommandEnum.Stop;
            }
        }

        private void ScheduleNext()
        {
            Schedule(new DeviceJobClass(recordingSteps.Dequeue()), ProgressSequenceEnum.DirectProgress);
        }

        private void ShowValues()
        {
            MeasurementValuesClass values = device.MeasurementValues;
            for (int i = 0; values != null && i < device.MeasurementChannelCount && i < values.Count; i++)
            {
                page.SetText("Value" + i, values.GetFormattedFilteredValue(i));
            }
            page.SetText("StateTextBox", onlineRecording == null ? "" : onlineRecording.GetStateText());
            page.SetEnabled("StartButton", recordingJob == null && recordingSteps.Count == 0);
            page.SetEnabled("TriggerButton", recordingJob != null);
            page.SetEnabled("StopButton", recordingJob != null);
        }
        #endregion

        #region events
        /// <summary>
        /// Called while no job runs: starts a requested recording, else reads the values anew.
        /// </summary>
        protected override void OnRefresh()
        {
            if (recordingSteps.Count > 0)
            {
                ScheduleNext();
            }
            else if (recordingJob == null)
            {
                Schedule(new DeviceJobClass(new ReceiveMeasurementValuesJobClass(device)), ProgressSequenceEnum.None);
            }
        }

        protected override void OnSuccess()
        {
            JobClass job = ((DeviceJobClass)CurrentJob).Job;
            ResultClass result = (job as PrepareOnlineRecordingJobClass)?.Result ?? (job as StartOnlineRecordingJobClass)?.Result ?? (ResultClass)true;
            if (!result)
            {
                recordingSteps.Clear();
                StandardWindows.ShowResultMessage(result);
            }
            else if (job is StartOnlineRecordingJobClass)
            {
                recordingJob = new OnlineRecordingJobClass(device, onlineRecording, RecordingCommandEnum.Data);
                recordingSteps.Enqueue(recordingJob);
            }
            else if (job == recordingJob)
            {
                recordingJob = null;
                onlineRecording.Finish(onlineRecording.State == RecordingStateEnum.Error);
                // A new recording that was never saved: named by its end time, it is listed and
                // saved like any other.
                onlineRecording.FilePath = (MelriNo.Io.PathClass)string.Format("{0:yyyy-MM-dd_HH-mm-ss}.herf4", DateTime.Now);
                documentManager.AddDocument(onlineRecording);
            }
            ShowValues();
        }

        protected override void OnLauncherReady()
        {
            if (recordingSteps.Count > 0)
            {
                ScheduleNext();
            }
        }

        protected override void OnError()
        {
            recordingSteps.Clear();
            recordingJob = null;
            ShowValues();
        }

        protected override void OnCancel()
        {
            if (recordingJob == null)
            {
                OnError();
                return;
            }
            // A cancelled recording is stopped as by Stop: the stop poll runs at once, before a
            // close that waits for it.
            recordingJob = new OnlineRecordingJobClass(device, onlineRecording, RecordingCommandEnum.Stop);
            recordingSteps.Enqueue(recordingJob);
            ScheduleNext();
            ShowValues();
        }
        #endregion

        #region nested types
        /// <summary>
        /// Runs an HMG 4000 job on the dialog's launcher.
        /// </summary>
        private sealed class DeviceJobClass : MelriNo.Jobs.JobClass
        {
            public readonly JobClass Job;

            public DeviceJobClass(JobClass job)
            {
                Job = job;
            }

            public override float ProgressValue
            {
                get { return Job.ProgressValue; }
            }

            public override string ProgressText
            {
                get { return Job.ProgressText; }
            }

            public override void RequestAbort()
            {
                Job.RequestAbort();
            }

            protected override void InternalExecute()
            {
                ResultClass result = Job.Execute();
                if (!result)
                {
                    throw new UserException(result);
                }
            }
        }
        #endregion
    }
}
