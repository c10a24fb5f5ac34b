using System;
using System.Windows.Forms;
using MelriNo.Jobs;

namespace MelriNo.Forms
{
    /// <summary>
    /// A managed dialog that runs jobs on an AsyncLauncherClass. Schedule hands the job to the
    /// launcher and starts a progress sequence in the message header; the header's refresh
    /// calls ProgressRefresh, which reports the outcome through OnSuccess, OnError or OnCancel.
    /// After a successful job OnLauncherReady tells the dialog that the next job may follow.
    /// With useTimer the dialog timer calls OnRefresh while no job is running and no close waits.
    /// </summary>
    public class AsyncDialogClass : ManagedDialogClass
    {
        private AsyncLauncherClass launcher;
        private volatile JobClass currentJob;
        private volatile ResultClass jobResult;
        private JobClass scheduledJob;
        private bool busy;
        private bool closeAfterJob;
        private ProgressSequenceEnum pendingSequence;
        private Timer startTimer;

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncDialogClass" /> class.
        /// </summary>
        /// <param name="name">The name under which the dialog manager keeps the dialog.</param>
        /// <param name="useTimer">true to call OnRefresh on every idle tick of the dialog timer.</param>
        protected AsyncDialogClass(string name, bool useTimer)
            : base(name)
        {
            BaseDialog.MessageHeader.ProgressRefresh += MessageHeaderProgressRefresh;
            // A new sequence can only start once the header has finished showing the last one.
            startTimer = new Timer();
            startTimer.Interval = 50;
            startTimer.Tick += StartTimerTick;
            if (useTimer)
            {
                BaseDialog.TimerTick += DialogTimerTick;
                BaseDialog.TimerEnabled = true;
            }
            BaseDialog.Closed += DialogClosed;
            BaseDialog.Form.FormClosing += FormClosing;
        }

        /// <summary>
        /// The launcher the jobs run on. By default the dialog's own launcher, started on first
        /// use and stopped when the dialog closes.
        /// </summary>
        public virtual AsyncLauncherClass Launcher
        {
            get
            {
                if (launcher == null)
                {
                    launcher = new AsyncLauncherClass();
                    launcher.Start();
                }
                return launcher;
            }
        }

        /// <summary>
        /// The job last passed to Schedule.
        /// </summary>
        protected JobClass ScheduledJob
        {
            get { return scheduledJob; }
        }

        /// <summary>
        /// The job the launcher has started; null while the scheduled job still waits.
        /// </summary>
        protected JobClass CurrentJob
        {
            get { return currentJob; }
        }

        /// <summary>
        /// The result of the current job; null while it runs.
        /// </summary>
        protected ResultClass JobResult
        {
            get { return jobResult; }
        }

        /// <summary>
        /// Sets how often OnRefresh is called.
        /// </summary>
        protected void SetRefreshInterval(int milliseconds)
        {
            BaseDialog.TimerInterval = milliseconds;
        }

        /// <summary>
        /// Runs the job on the launcher with the default progress sequence.
        /// </summary>
        protected void Schedule(JobClass job)
        {
            Schedule(job, ProgressSequenceEnum.None);
        }

        /// <summary>
        /// Runs the job on the launcher and shows its progress in the message header.
        /// </summary>
        protected void Schedule(JobClass job, ProgressSequenceEnum sequence)
        {
            scheduledJob = job;
            currentJob = null;
            jobResult = null;
            busy = true;
            pendingSequence = sequence;
            Launcher.Add(job, Run);
            if (BaseDialog.MessageHeader.Active)
            {
                startTimer.Enabled = true;
            }
            else
            {
                BaseDialog.MessageHeader.StartProgress(sequence);
            }
        }

        /// <summary>
        /// Runs on the launcher thread.
        /// </summary>
        private void Run(object task)
        {
            JobClass job = (JobClass)task;
            currentJob = job;
            jobResult = job.Execute();
        }

        private void StartTimerTick(object sender, EventArgs e)
        {
            if (!BaseDialog.MessageHeader.Active)
            {
                startTimer.Enabled = false;
                if (BaseDialog.MessageHeader.CloseRequest)
                {
                    BaseDialog.MessageHeader.CloseRequest = false;
                    // A job the handlers scheduled on the close's abort runs before the dialog closes.
                    closeAfterJob = busy;
                    if (closeAfterJob)
                    {
                        BaseDialog.MessageHeader.StartProgress(pendingSequence);
                    }
                    else
                    {
                        Close();
                    }
                }
                else
                {
                    BaseDialog.MessageHeader.StartProgress(pendingSequence);
                }
            }
        }

        /// <summary>
        /// A close refused while the message header is active has left it the close request, which
        /// reaches the job as an abort; the dialog closes once the header has finished, after a job
        /// the handlers scheduled on that abort.
        /// </summary>
        private void FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.Cancel && BaseDialog.MessageHeader.CloseRequest)
            {
                startTimer.Enabled = true;
            }
        }

        private void MessageHeaderProgressRefresh(object sender, ProgressEventArgs e)
        {
            JobClass job = scheduledJob;
            ProgressRefresh(sender, e);
            // A job scheduled by the handlers keeps the dialog busy.
            if (e.Finished && job == scheduledJob)
            {
                busy = false;
                if (closeAfterJob)
                {
                    BaseDialog.MessageHeader.CloseRequest = true;
                    startTimer.Enabled = true;
                }
                else if (jobResult != null && (bool)jobResult)
                {
                    OnLauncherReady();
                }
            }
        }

        private void DialogTimerTick(DialogClass sender, EventArgs e)
        {
            if (!busy && !BaseDialog.MessageHeader.CloseRequest)
            {
                OnRefresh();
            }
        }

        private void DialogClosed(DialogClass sender, EventArgs e)
        {
            startTimer.Enabled = false;
            if (launcher != null)
            {
                launcher.Stop();
                launcher = null;
            }
        }

        /// <summary>
        /// Called by the message header on each progress step: shows the job's progress, passes
        /// an abort request on, and reports the outcome once the job has ended.
        /// </summary>
        protected virtual void ProgressRefresh(object sender, ProgressEventArgs e)
        {
            if (CurrentJob == null)
            {
                e.ProgressText = Texts.AsyncDialogWaitingForLauncherStart;
                if (e.AbortRequested)
                {
                    if (Launcher.Remove(ScheduledJob))
                    {
                        e.Finished = true;
                        e.ProgressText = Texts.AsyncDialogTaskCanceled;
                        OnCancel();
                    }
                }
            }
            else if (JobResult == null)
            {
                e.ProgressText = CurrentJob.ProgressText;
                e.ProgressValue = CurrentJob.ProgressValue;
                if (e.AbortRequested)
                {
                    CurrentJob.RequestAbort();
                }
            }
            else
            {
                e.Finished = true;
                if (!JobResult && e.AbortRequested)
                {
                    // A job ended by the user's cancel ends as a cancel, without an error message.
                    e.ProgressText = Texts.AsyncDialogTaskCanceled;
                    OnCancel();
                }
                else if (!JobResult)
                {
                    StandardWindows.ShowResultMessage(Texts.AsyncDialogTaskError, JobResult);
                    OnError();
                }
                else
                {
                    OnSuccess();
                }
            }
        }

        /// <summary>
        /// Called when the job has ended successfully.
        /// </summary>
        protected virtual void OnSuccess()
        {
        }

        /// <summary>
        /// Called when the job has ended with an error, after the error was shown.
        /// </summary>
        protected virtual void OnError()
        {
        }

        /// <summary>
        /// Called when a job was taken off the launcher before it started, or ended by the user's
        /// cancel.
        /// </summary>
        protected virtual void OnCancel()
        {
        }

        /// <summary>
        /// Called on each tick of the dialog timer while no job is running.
        /// </summary>
        protected virtual void OnRefresh()
        {
        }

        /// <summary>
        /// Called after a successful job, when the launcher is free for the next one.
        /// </summary>
        protected virtual void OnLauncherReady()
        {
        }
    }
}
