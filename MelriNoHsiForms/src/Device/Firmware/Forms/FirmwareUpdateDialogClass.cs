/*
 * Drives a device firmware update from a dialog. The user loads a firmware file, then either
 * starts one complete-update job (standard mode) or runs individual steps by hand (expert mode):
 * identify, enable, select and transmit, select and verify, activate, and read bootloader
 * information. Every job goes through QueueSchedule. It starts a job at once only when
 * transmitterIsReady is true; otherwise it appends the job to jobQueue, and OnLauncherReady later
 * starts queued jobs one at a time. OnSuccess acts according to the type of the finished job, and
 * OnSuccess, OnError and OnCancel all unlock the dialog that several click handlers lock.
 */
using System.Collections.Generic;

using MelriNo;
using MelriNo.Forms;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Jobs;
using MelriNo.Jobs;

using FirmwareUpdateClass = MelriNo.Firmware.FirmwareUpdateClass;
using JobClass = MelriNo.Hsi.Jobs.JobClass;


namespace MelriNo.Hsi.Device.Firmware.Forms
{
    //================================================================================
    // FirmwareUpdateDialogClass:
    //
    public class FirmwareUpdateDialogClass : DeviceDialogClass
    {
        //================================================================================
        // private structures:
        //
        private struct QueueJobStruct
        {
            /// <summary>
            /// The job to hand to Schedule once it reaches the head of jobQueue.
            /// </summary>
            public JobClass Job;

            /// <summary>
            /// Kept with the job so that a deferred Schedule call gets the same progress mode the
            /// caller asked for.
            /// </summary>
            public ProgressSequenceEnum ProgressSequence;


            public QueueJobStruct(JobClass job, ProgressSequenceEnum progressSequence)
            {
                Job              = job;

                ProgressSequence = progressSequence;
            }
        }


        //================================================================================
        // private fields:
        //
        private PageClass page;

        /// <summary>
        /// True while this dialog has no job in flight. It starts true, so the first request runs
        /// at once; QueueSchedule sets it false and only OnLauncherReady sets it back to true.
        /// </summary>
        private          bool                     transmitterIsReady = true;
        /// <summary>
        /// First-in, first-out list: index 0 is always the oldest pending request, so jobs start in
        /// the order the user triggered them.
        /// </summary>
        private readonly List<QueueJobStruct> jobQueue           = new List<QueueJobStruct>();


        //================================================================================
        // protected methods:
        //
        protected void QueueSchedule(JobClass job, ProgressSequenceEnum progressSequence)
        {
            // Example: clicking Identify while idle clears the flag and schedules at once;
            // clicking Enable before that job ends takes the else branch and waits in jobQueue.
            if (transmitterIsReady)
            {
                transmitterIsReady = false;
                Schedule(job,progressSequence);
            }
            else
            {
                // Deferred jobs keep their order here until OnLauncherReady removes them from the
                // front.
                jobQueue.Add(new QueueJobStruct(job,progressSequence));
            }
        }


        //================================================================================
        // protected methods:
        //
        protected override void OnLauncherReady()
        {
            // While entries remain, the flag is left false, so new requests keep queuing behind
            // the existing ones instead of jumping ahead.
            if (jobQueue.Count > 0)
            {
                // Without a connection nothing is started or removed: the head entry stays queued
                // and transmitterIsReady stays false.
                if (device.Connection != null)
                {
                    // The head entry is read before RemoveAt(0). Reversing the two calls would
                    // schedule the second-oldest job and lose the oldest.
                    Schedule(jobQueue[0].Job,jobQueue[0].ProgressSequence);

                    jobQueue.RemoveAt(0);
                }
            }

            else
            {
                // Only an empty queue marks the transmitter ready again, so the next QueueSchedule
                // call runs its job directly.
                transmitterIsReady = true;
            }
        }


        //================================================================================
        // public methods:
        //
        public FirmwareUpdateDialogClass(string name,DeviceClass device) : base(name,device,true)
        {
            // The form title and the header caption both use the same firmware-update caption
            // text.
            BaseDialog.Form.Text        = Texts.FudCaption;

            BaseDialog.Header.Caption   = Texts.FudCaption;
            BaseDialog.Header.Icon      = Icons.Settings_32;

            page                        = new PageClass("FirmwareUpdatePage",Texts.FudCaption,1);

            // The top subpanel holds the option check boxes, the load button and the read-only box
            // that shows the loaded file's DeviceId.
            page.BeginSubpanel("first",1,2);

            page.BeginSubpanel("CheckBoxPanel",2,1);

            page.InsertCheckBox("ExpertModeCheckBox",Texts.FudExpertMode,false);

            // Registered directly after the expert-mode check box, so toggling that box swaps
            // between the expert and standard subpanels.
            page.AddCheckedChangedEvent(ExpertModeCheckBoxCheckedChanged);

            page.InsertCheckBox("IgnoreApplicationPlatformIdCheckBox",Texts.FudIgnoreApplicationPlatformId,false);

            page.InsertCheckBox("IgnoreBootloaderPlatformIdCheckBox",Texts.FudIgnoreBootloaderPlatformId,false);

            page.Stretch();

            page.EndSubPanel();

            // Loading a file is the only way to enable the gated action buttons; see
            // UpdateControls.
            page.InsertButton("LoadFromFileButton",Texts.FudLoad,50);

            page.AddClickEvent(LoadFromFileButtonClick);

            page.SetWidthGroup("StdButtons");

            page.Stretch();

            // Filled with the loaded file's DeviceId by LoadFromFileButtonClick after a successful
            // load.
            page.InsertReadOnlyTextBox("FirmwareUpdateInfoTextBox","",50);

            page.Stretch();

            page.SetWidthGroup("StdButtons");

            page.EndSubPanel();

            // Expert-mode controls for running each update step separately.
            // ExpertModeCheckBoxCheckedChanged shows this panel exactly when StandardModeSubPanel
            // is hidden.
            page.BeginCoveredSubpanel("ExpertModeSubPanel",1,2);

            page.InsertButton("IdentifyButton",Texts.FudIdentify,25);

            page.AddClickEvent(IdentifyButtonClick);

            page.InsertButton("EnableButton",Texts.FudEnable,24);

            page.AddClickEvent(EnableButtonClick);

            page.Stretch();

            page.NextRow();

            page.InsertButton("0x55SequenceButton",Texts.Fud0x55Sequence,25);

            page.AddClickEvent(Sequence0x55ButtonClick);

            page.NextRow();

            // Select and transmit are separate buttons: the select step sets which segment the
            // following transmit job uses.
            page.InsertButton("SelectForTransmitButton",Texts.FudSelectForTransmit,25);

            page.AddClickEvent(SelectForTransmitButtonClick);

            page.InsertButton("TransmitButton",Texts.FudTransmit,24);

            page.AddClickEvent(TransmitButtonClick);

            page.Stretch();

            page.NextRow();

            // Likewise, this select step precedes VerifyButton, which reads back the selected
            // segment.
            page.InsertButton("SelectForVerifyButton",Texts.FudSelectForVerify,25);

            page.AddClickEvent(SelectForVerifyButtonClick);

            page.InsertButton("VerifyButton",Texts.FudVerify,24);

            page.AddClickEvent(VerifyButtonClick);

            page.Stretch();

            page.NextRow();

            // Activation is the last manual step; its success message comes from OnSuccess.
            page.InsertButton("ActivateButton",Texts.FudActivate,25);

            page.AddClickEvent(ActivateButtonClick);

            page.NextRow();

            page.InsertDivider("",50);

            page.Stretch();

            // Not gated by UpdateControls, so bootloader information can be read before any file
            // is loaded.
            page.InsertButton("BootloaderInfosButton",Texts.FudReadBootloaderInformation);

            page.AddClickEvent(BootloaderInfosButtonClick);

            page.Stretch();

            page.EndSubPanel();

            // Standard-mode panel, shown while expert mode is unchecked: one button runs the whole
            // update.
            page.BeginSubpanel("StandardModeSubPanel",1,1);

            page.InsertButton("CompleteFirmwareUpdateButton",Texts.FudUpdate,50);

            page.AddClickEvent(CompleteFirmwareUpdateButtonClick);

            page.Stretch();

            page.SetWidthGroup("StdButtons");

            // Starts checked; its state is passed to CompleteFirmwareUpdateJobClass when the
            // update starts.
            page.InsertCheckBox("VerifyCheckBox",Texts.FudRunVerify,true);

            page.Stretch();

            page.SetWidthGroup("StdButtons");

            page.EndSubPanel();

            BaseDialog.PageBox.Add(page);

            // Runs before any file is loaded, so it needs device.FirmwareUpdateManager and its
            // FirmwareUpdateFile to be non-null already; the action buttons start enabled only if
            // that file's DeviceId is already non-empty.
            UpdateControls();
        }


        //==============================================================================
        // event: CompleteFirmwareUpdateButtonClick
        //
        private void CompleteFirmwareUpdateButtonClick(PageClass sender,PageEventArgs e)
        {
            // This local holds the bootloader flag, despite its generic name; the application flag
            // is read separately below.
            bool ignorePlatformId = page.GetChecked("IgnoreBootloaderPlatformIdCheckBox");

            bool ignoreApplicationPlatformId = page.GetChecked("IgnoreApplicationPlatformIdCheckBox");

            // Only the bootloader override asks for confirmation. Answering No returns before the
            // manager's flags change and before any job is scheduled.
            if (ignorePlatformId)
            {
                MessageResultEnum result = StandardWindows.ShowMessage(MessageIconEnum.Error,Texts.Attention,Texts.FudIgnorePlatformIdWarning,MessageButtonsEnum.YesNo);

                if (result == MessageResultEnum.No)
                {
                    return;
                }
            }

            // Both flags are written to the device's manager before the job is created, so the job
            // built from this device works with the current choices.
            device.FirmwareUpdateManager.IgnoreApplicationPlatformId = ignoreApplicationPlatformId;

            device.FirmwareUpdateManager.IgnoreBootloaderPlatformId  = ignorePlatformId;

            QueueSchedule(new CompleteFirmwareUpdateJobClass(device,page.GetChecked("VerifyCheckBox")),ProgressSequenceEnum.Repeated);

            // Stays locked until OnSuccess, OnError or OnCancel calls Unlock.
            BaseDialog.Lock();
        }


        //==============================================================================
        // event: VerifyButtonClick
        //
        private void VerifyButtonClick(PageClass sender,PageEventArgs e)
        {
            // Reads the selected segment back from the device; on success OnSuccess compares it
            // through VerifyData.
            QueueSchedule(new ReceiveFwBinaryDataJobClass(device,device.FirmwareUpdateManager.SelectedSegment),ProgressSequenceEnum.Repeated);

            BaseDialog.Lock();
        }


        //==============================================================================
        // event: SelectForVerifyButtonClick
        //
        private void SelectForVerifyButtonClick(PageClass sender,PageEventArgs e)
        {
            // With more than one segment the user picks one first, and cancelling that dialog
            // schedules nothing. With a single segment the current SelectedSegment is used
            // directly.
            if (device.FirmwareUpdateManager.FirmwareUpdateFile.SegmentCount > 1)
            {
                SelectSegmentDialogClass selectSegmentDialog = new SelectSegmentDialogClass(device.FirmwareUpdateManager);

                MessageResultEnum        messageResult       = selectSegmentDialog.ShowModal();

                if (messageResult == MessageResultEnum.Ok)
                {
                    // SelectSegmentDialogClass receives the manager, and its result is read back
                    // from SelectedSegment when the job is built.
                    QueueSchedule(new TransmitFwSelectJobClass(device,device.FirmwareUpdateManager.SelectedSegment,FirmwareUpdateManagerClass.DirectionEnum.Transmit),ProgressSequenceEnum.Sequential);
                }
            }
            else
            {
                QueueSchedule(new TransmitFwSelectJobClass(device,device.FirmwareUpdateManager.SelectedSegment,FirmwareUpdateManagerClass.DirectionEnum.Transmit),ProgressSequenceEnum.Sequential);
            }
        }


        //==============================================================================
        // event: TransmitButtonClick
        //
        private void TransmitButtonClick(PageClass sender,PageEventArgs e)
        {
            // Sends the segment chosen by the last select step; OnSuccess reports the transmit
            // result.
            QueueSchedule(new TransmitFwBinaryDataJobClass(device,device.FirmwareUpdateManager.SelectedSegment),ProgressSequenceEnum.Repeated);

            BaseDialog.Lock();
        }


        //==============================================================================
        // event: SelectForTransmitButtonClick:
        //
        private void SelectForTransmitButtonClick(PageClass sender,PageEventArgs e)
        {
            // Same segment choice as in SelectForVerifyButtonClick; a cancelled choice leaves the
            // queue unchanged.
            if (device.FirmwareUpdateManager.FirmwareUpdateFile.SegmentCount > 1)
            {
                SelectSegmentDialogClass selectSegmentDialog = new SelectSegmentDialogClass(device.FirmwareUpdateManager);

                MessageResultEnum        messageResult       = selectSegmentDialog.ShowModal();

                if (messageResult == MessageResultEnum.Ok)
                {
                    QueueSchedule(new TransmitFwSelectJobClass(device,device.FirmwareUpdateManager.SelectedSegment,FirmwareUpdateManagerClass.DirectionEnum.Receive),ProgressSequenceEnum.Sequential);
                }
            }
            else
            {
                QueueSchedule(new TransmitFwSelectJobClass(device,device.FirmwareUpdateManager.SelectedSegment,FirmwareUpdateManagerClass.DirectionEnum.Receive),ProgressSequenceEnum.Sequential);
            }

            BaseDialog.Lock();
        }


        //==============================================================================
        // event: BootloaderInfosButtonClick:(sender,e)
        //
        private void BootloaderInfosButtonClick(PageClass sender,PageEventArgs e)
        {
            // On success, OnSuccess formats the bootloader id, the validation tag and the extra
            // information into a memo message.
            QueueSchedule(new ReceiveBootloaderInformationJobClass(device),ProgressSequenceEnum.Sequential);
        }


        //==============================================================================
        // event: ExpertModeCheckBoxCheckedChanged:
        //
        //
        private void ExpertModeCheckBoxCheckedChanged(PageClass sender,PageEventArgs e)
        {
            // Both visibilities come from one flag, so exactly one of the two subpanels is shown.
            bool checkState = page.GetChecked("ExpertModeCheckBox");

            page.SetVisibility("ExpertModeSubPanel",  checkState);

            page.SetVisibility("StandardModeSubPanel",!checkState);
        }


        //==============================================================================
        // event: LoadFromFileButtonClick:
        //
        private void LoadFromFileButtonClick(PageClass sender,PageEventArgs e)
        {
            // A null or empty path stands for a cancelled prompt; everything inside the if is
            // skipped and the current manager stays as it is.
            Io.PathClass path = StandardWindows.PromptForSingleOpen("hefwf",FirmwareUpdateDefinitions.Filter);

            if (!Io.PathClass.IsNullOrEmpty(path))
            {
                //================================================================================
                // check file type
                //
                ResultClass result;

                // The file type decides which file object backs the new manager. Either branch
                // replaces the device's whole manager, dropping the earlier segment choice and
                // platform-id flags.
                if (FirmwareUpdateManagerClass.IsBinaryFile(path))
                {
                    device.FirmwareUpdateManager = new FirmwareUpdateManagerClass(new FirmwareUpdateClass());

                    result = device.FirmwareUpdateManager.FirmwareUpdateFile.LoadFromFile(path);
                }
                else
                {
                    device.FirmwareUpdateManager = new FirmwareUpdateManagerClass(new FirmwareUpdateFileClass());

                    result = device.FirmwareUpdateManager.FirmwareUpdateFile.LoadFromFile(path);
                }

                // ResultClass is tested as a boolean. On failure the new manager stays in place
                // and only the message is shown.
                if (!result)
                {
                    StandardWindows.ShowResultMessage(result);
                }
                else
                {
                    // Shows the loaded file's DeviceId, the same value UpdateControls tests to
                    // enable the actions.
                    page.SetText("FirmwareUpdateInfoTextBox",device.FirmwareUpdateManager.FirmwareUpdateFile.DeviceId);
                }

                // Runs after success and failure alike, so the button states always match the
                // manager that is now in place.
                UpdateControls();
            }
        }


        //==============================================================================
        // method: UpdateControls:
        //
        //
        private void UpdateControls()
        {
            // All nine step buttons depend on this one test. The Load and bootloader-information
            // buttons and the check boxes are not touched.
            bool enableControls = device.FirmwareUpdateManager.FirmwareUpdateFile.DeviceId != "";

            page.SetEnabled("IdentifyButton",                        enableControls);

            page.SetEnabled("EnableButton",                          enableControls);

            page.SetEnabled("0x55SequenceButton",                    enableControls);

            page.SetEnabled("SelectForTransmitButton",               enableControls);

            page.SetEnabled("TransmitButton",                        enableControls);

            page.SetEnabled("SelectForVerifyButton",                 enableControls);

            page.SetEnabled("VerifyButton",                          enableControls);

            page.SetEnabled("ActivateButton",                        enableControls);

            page.SetEnabled("CompleteFirmwareUpdateButton",          enableControls);
        }


        //==============================================================================
        // event: IdentifyButtonClick:
        //
        private void IdentifyButtonClick(PageClass sender,PageEventArgs e)
        {
            // Unlike the complete update, identify copies both override flags without asking for
            // confirmation.
            device.FirmwareUpdateManager.IgnoreApplicationPlatformId = page.GetChecked("IgnoreApplicationPlatformIdCheckBox");

            device.FirmwareUpdateManager.IgnoreBootloaderPlatformId  = page.GetChecked("IgnoreBootloaderPlatformIdCheckBox");

            // First step of identification; OnSuccess follows it with
            // ReceiveFwIdentificationJobClass and then checks whether the update is possible.
            QueueSchedule(new ReceiveStateJobClass(device),ProgressSequenceEnum.Sequential);
        }


        //==============================================================================
        // event: Sequence0x55ButtonClick:
        //
        private void Sequence0x55ButtonClick(PageClass sender,PageEventArgs e)
        {
            // The two numbers are passed to the job unchanged; the dialog locks until the job
            // ends.
            QueueSchedule(new Transmit0xF0SequenceJobClass(device,30,50),ProgressSequenceEnum.Sequential);

            BaseDialog.Lock();
        }


        //==============================================================================
        // event: EnableButtonClick:
        //
        private void EnableButtonClick(PageClass sender,PageEventArgs e)
        {
            QueueSchedule(new TransmitFwEnableJobClass(device),ProgressSequenceEnum.Sequential);
        }


        //==============================================================================
        // event: ActivateButtonClick:
        //
        private void ActivateButtonClick(PageClass sender,PageEventArgs e)
        {
            QueueSchedule(new TransmitFwActivateJobClass(device),ProgressSequenceEnum.Sequential);
        }


        //==============================================================================
        // event: OnSuccess:
        //
        protected override void OnSuccess()
        {
            //================================================================================
            // handling depends on current job
            //
            if (CurrentJob is ReceiveStateJobClass)
            {
                //================================================================================
                // after ReceiveStateJobClass, start ReceiveFwIdentificationJobClass
                //
                QueueSchedule(new ReceiveFwIdentificationJobClass(device),ProgressSequenceEnum.Sequential);
            }
            else if (CurrentJob is ReceiveFwIdentificationJobClass)
            {
                //================================================================================
                // check whether the firmware update is possible
                //
                ResultClass result = device.FirmwareUpdateManager.UpdateIsPosible(device.State.DeviceMode == DeviceModeEnum.Firmware);

                // UpdateIsPosible is told whether the device reported firmware mode in the state
                // read by the earlier ReceiveStateJobClass.
                if (!result)
                {
                    StandardWindows.ShowResultMessage(result);
                }

                // Refreshes the buttons after the identification check, whether or not the check
                // passed.
                UpdateControls();
            }
            else if (CurrentJob is ReceiveFwBinaryDataJobClass)
            {
                //================================================================================
                // after ReceiveFwBinaryDataJobClass, the received data has to be verified
                //
                ResultClass result = device.FirmwareUpdateManager.VerifyData(device.FirmwareUpdateManager.SelectedSegment);

                // Reports a mismatch as a result message; a match shows a confirmation owned by
                // the dialog's form.
                if (!result)
                {
                    StandardWindows.ShowResultMessage(result);
                }
                else
                {
                    StandardWindows.ShowMessage(MessageIconEnum.Information,Texts.FudVerify,Texts.FudVerifySuccessful,MessageButtonsEnum.Ok,BaseDialog.Form);
                }
            }
            else if (CurrentJob is TransmitFwActivateJobClass)
            {
                //================================================================================
                // final activate
                //
                StandardWindows.ShowMessage(MessageIconEnum.Information,Texts.FudActivationSuccessfulCaption,Texts.FudActivationSuccessfulText,MessageButtonsEnum.Ok);
            }
            else if (CurrentJob is ReceiveBootloaderInformationJobClass)
            {
                //================================================================================
                // read bootloader informations successfully
                //
                string bootloaderInformation = string.Format(Texts.FudBootloeaderDetailMask,
                                                      device.BootloaderId.Value,
                                                      device.FirmwareUpdateManager.ValidatonTag.Format(true),
                                                      device.FirmwareUpdateManager.AdditionalBootloaderInformations);

                // A memo message is used because the formatted text combines several values into
                // one longer text.
                StandardWindows.ShowMemoMessage(MessageIconEnum.Information,Texts.FudBootloaderInformation,bootloaderInformation,MessageButtonsEnum.Ok);
            }
            else if (CurrentJob is CompleteFirmwareUpdateJobClass)
            {
                StandardWindows.ShowMessage(MessageIconEnum.Information,Texts.FudCompleteFwUpdateSuccessCaption,Texts.FudCompleteFwUpdateSuccess,MessageButtonsEnum.Ok,BaseDialog.Form);
            }
            else if (CurrentJob is TransmitFwBinaryDataJobClass)
            {
                StandardWindows.ShowMessage(MessageIconEnum.Information,Texts.FudCompleteFwUpdateSuccessCaption,Texts.FudTransmitFwUpdateSuccess,MessageButtonsEnum.Ok,BaseDialog.Form);
            }

            // Runs for every job type, including those with no branch above such as enable or
            // select, so the dialog never stays locked after a success.
            BaseDialog.Unlock();
        }


        //==============================================================================
        // event: OnError:
        //
        protected override void OnError()
        {
            // Failed jobs show nothing here; the dialog is only unlocked so the user can try
            // again.
            BaseDialog.Unlock();
        }


        //==============================================================================
        // event: OnCancel:
        //
        protected override void OnCancel()
        {
            // A cancelled job also unlocks, matching the success and error paths.
            BaseDialog.Unlock();
        }
    }
}
