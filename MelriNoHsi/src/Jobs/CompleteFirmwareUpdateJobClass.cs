using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Firmware;


namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// This class executes the jobs of the interface "Firmware update".
    /// </summary>
    public class CompleteFirmwareUpdateJobClass : MultiJobClass
    {
        private BpConnectionClass bpConnection = null;

        private bool withVerify = false;



        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="device">Device on which this job is to be executed.</param>
        /// <param name="withVerify">True, if the transmitted update is to be read back and verified.</param>
        public CompleteFirmwareUpdateJobClass(DeviceClass device, bool withVerify)
            : base(device)
        {
            this.withVerify = withVerify;
        }



        /// <summary>
        /// Fortschritt (0...1) der Ausführung einlesen.
        /// </summary>
        public override float ProgressValue
        {
            get
            {
                if (bpConnection == null)
                {
                    return 0.0f;
                }
                else
                {
                    if (((embeddedJob is ReceiveFwBinaryDataJobClass) == true) || ((embeddedJob is TransmitFwBinaryDataJobClass) == true))
                    {
                        return bpConnection.ProgressValue;
                    }
                    else
                    {
                        return progressValue;
                    }
                }
            }
        }



        /// <summary>
        /// Text (als Hinweis für Benutzer) zur Ausführung einlesen.
        /// </summary>
        public override string ProgressText
        {
            get
            {
                return progressText;
            }
        }



        /// <summary>
        /// Overridden. Executes this job.
        /// </summary>
        /// <param name="connection">Device communication</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            bpConnection = connection;
            
            ResultClass result;


            //**************************************
            // Init communication

            progressText = Texts.PrepareForFirmwareupdateTransmit;

            progressValue = 0.0f;
            embeddedJob = new Transmit0xF0SequenceJobClass(device, 30, 50);
            embeddedJob.ExecuteEmbeddedBp(connection);
                                                
            progressValue = 0.1f;
            embeddedJob = new ReceiveFwIdentificationJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);

            progressValue = 0.2f;
            embeddedJob = new ReceiveStateJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);



            // Some validation checks before update activation
            result = device.FirmwareUpdateManager.UpdateIsPosible(device.State.DeviceMode == DeviceModeEnum.BootLoader);
            if ((bool)result == false)
            {
                throw new UserException(result);
            }



            if ((device.FirmwareUpdateManager.ProcedureId == FirmwareUpdateProcedureIdEnum.ProcedureHial) || (device.FirmwareUpdateManager.ProcedureId == FirmwareUpdateProcedureIdEnum.ProcedureStandard))
            {
                // At this moment we are in boot-mode, and the device is on the way to restart to application mode.
                embeddedJob = new ReceiveStateJobClass(device);
                embeddedJob.ExecuteEmbeddedBp(connection);

                progressValue = 0.3f;
                if (device.State.DeviceMode != DeviceModeEnum.BootLoader)  // AND HI has to disable the bootloader
                {
                    embeddedJob = new TransmitFwEnableJobClass(device);
                    embeddedJob.ExecuteEmbeddedBp(connection);

                    progressValue = 0.5f;
                    if (device.FirmwareUpdateManager.ProcedureId != FirmwareUpdateProcedureIdEnum.ProcedureStandard)  // BH does not have to react on the 0xF0
                    {
                        embeddedJob = new Transmit0xF0SequenceJobClass(device, 30, 50);
                        embeddedJob.ExecuteEmbeddedBp(connection);

                        System.Threading.Thread.Sleep(5000);
                    }
                    
                    progressValue = 0.8f;
                    embeddedJob = new ReceiveFwIdentificationJobClass(device);
                    embeddedJob.ExecuteEmbeddedBp(connection);

                    progressValue = 0.9f;
                    embeddedJob = new ReceiveStateJobClass(device);
                    embeddedJob.ExecuteEmbeddedBp(connection);

                    // Some validation checks before update activation
                    result = device.FirmwareUpdateManager.UpdateIsPosible(device.State.DeviceMode == DeviceModeEnum.BootLoader);
                    if ((bool)result == false)
                    {
                        throw new UserException(result);
                    }
                }
            }



            embeddedJob = new TransmitFwEnableJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);

            progressValue = 1.0f;



            //**************************************
            // Update 
            for (ushort segmentIndex = 0; segmentIndex < device.FirmwareUpdateManager.FirmwareUpdateFile.SegmentCount; segmentIndex++)
            {
                progressText = string.Format(Texts.PrepareForTransmitSegment, segmentIndex + 1, device.FirmwareUpdateManager.FirmwareUpdateFile.SegmentCount);
                embeddedJob = new TransmitFwSelectJobClass(device, segmentIndex, FirmwareUpdateManagerClass.DirectionEnum.Upload);
                embeddedJob.ExecuteEmbeddedBp(connection);


                progressText = string.Format(Texts.TransmittingSegment, segmentIndex + 1, device.FirmwareUpdateManager.FirmwareUpdateFile.SegmentCount);
                embeddedJob = new TransmitFwBinaryDataJobClass(device, segmentIndex);
                embeddedJob.ExecuteEmbeddedBp(connection);
            }

            


            if (withVerify == true)
            {
                progressText = Texts.CheckingTheTransmittedUpdate;
                for (ushort segmentIndex = 0; segmentIndex < device.FirmwareUpdateManager.FirmwareUpdateFile.SegmentCount; segmentIndex++)
                {
                    progressText = string.Format(Texts.CheckingTransmittedSection, segmentIndex + 1, device.FirmwareUpdateManager.FirmwareUpdateFile.SegmentCount);
                    embeddedJob = new TransmitFwSelectJobClass(device, segmentIndex, FirmwareUpdateManagerClass.DirectionEnum.Download);
                    embeddedJob.ExecuteEmbeddedBp(connection);

                    embeddedJob = new ReceiveFwBinaryDataJobClass(device, segmentIndex);
                    embeddedJob.ExecuteEmbeddedBp(connection);

                    result = device.FirmwareUpdateManager.VerifyData(segmentIndex);
                    if ((bool)result == false)
                    {
                        throw new UserException(result);
                    }
                }
            }



            //**************************************
            // Finish communication

            embeddedJob = new TransmitFwActivateJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);



            //**************************************
            // Success!
            progressValue = 1.0f;
            progressText = Texts.FirmwareupdateTransmitionSuccessful;
        }
    }
}
