using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Firmware;


namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Class that executes the jobs, which ends the firmware-update in the device.
    /// </summary>
    public class TransmitFwActivateJobClass : JobClass
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="device">Device on which this job is to be executed.</param>
        public TransmitFwActivateJobClass(DeviceClass device)
            : base(device)
        {
        }
        
        
        
        /// <summary>
        /// Overridden. Executes this job.
        /// </summary>
        /// <param name="connection">Device communication</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.SendingFirmwareUpdateActivationCommand;

            connection.Prepare(device, MessageNumberEnum.FwuActivate);
			device.FirmwareUpdateManager.WriteActivationToBuffer(connection.Writer);
			
			connection.Transfer(1);  // result
			byte result = connection.Reader.ReadByte();
			if (result != 0)
			{
				ResultClass errorResult = new ResultClass(Texts.FirmwareUpdateActivationCommandError, string.Format(Texts.StateDetailMask, result));
				throw new UserException(errorResult);
			}



            if (device.FirmwareUpdateManager.ProcedureId == FirmwareUpdateProcedureIdEnum.ProcedureStandard)
            {
                // For the BH we have to reconnect the port, after activation command
                connection.Port.Close();
                System.Threading.Thread.Sleep(2000);
                connection.Port.ReOpen();
            }


            
            progressValue = 1.0f;
            progressText = Texts.FirmwareUpdateActivationCommandSent;
        }
    }
}
