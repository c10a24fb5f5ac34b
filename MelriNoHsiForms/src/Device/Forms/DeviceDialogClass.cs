/*
 * Base for dialogs that run a job on a device and follow it through ProgressRefresh. Jobs are
 * queued on the launcher of the device's connection port. ProgressRefresh moves through three
 * states: waiting, running and finished. When the job is finished it calls the OnSuccess or
 * OnError hook that subclasses override.
 */
using MelriNo.Forms;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Jobs;
using MelriNo.Jobs;


namespace MelriNo.Hsi.Device.Forms
{
    
    public class DeviceDialogClass : AsyncDialogClass
    {
      
        protected DeviceClass device;
        /// <summary>
        /// Subclasses set this to true to skip the generic transmission-error message; OnError is
        /// called either way.
        /// </summary>
        protected bool suppressTransmissionErrors=false;
 
        protected DeviceDialogClass(string name,DeviceClass device,bool useTimer)
            : base(name,useTimer)
        {
            this.device = device;
        }

        public DeviceClass Device
        {
            get { return device; }
        }
  
        public override AsyncLauncherClass Launcher
        {
            get { return device.Connection.Port.Launcher; }
        }

        protected override void ProgressRefresh(object sender, ProgressEventArgs e)
        {
            // Scheduled Job?
            if (CurrentJob == null)
            {
                e.ProgressText = Texts.DeviceDialogWaitingForAllocation;
                if (e.AbortRequested)
                {
                    // The wait is ended and OnCancel called only when Remove succeeds. Otherwise
                    // nothing changes and the next refresh checks again.
                    if (Launcher.Remove(ScheduledJob))
                    {
                        e.Finished = true;
                        e.ProgressText = Texts.DeviceDialogTransmissionCanceled;
                        OnCancel();
                    }
                }
                // no, have Job to handle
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
                if (!JobResult)
                {
                    BaseDialog.Show();
                    // The dialog is shown again before the message. The message is left out when
                    // the message header already has a close request.
                    if (!suppressTransmissionErrors && !BaseDialog.MessageHeader.CloseRequest)
                    {
                        StandardWindows.ShowResultMessage(Texts.DeviceDialogTransmissionError, JobResult);
                    }
                    OnError();
                }
                else
                {
                    OnSuccess();
                }
            }
        }

    }
}
