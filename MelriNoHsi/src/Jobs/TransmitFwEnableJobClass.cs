using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Firmware;



namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Class that executes the job, which enables the firmware-update in the device.
    /// </summary>
    public class TransmitFwEnableJobClass : JobClass
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="device">The device, on which this job is to be executed.</param>
        public TransmitFwEnableJobClass(DeviceClass device)
            : base(device)
        {
        }
        
        
        
        /// <summary>
        /// Overridden. Executes this job.
        /// </summary>
        /// <param name="connection">Device communication</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressText = Texts.SendingFirmwareUpdateEnableCommand;
            progressValue = 0.0f;

            bool wasApplication = (device.State.DeviceMode != DeviceModeEnum.BootLoader);

            connection.Prepare(device, MessageNumberEnum.FwuEnable);
            device.FirmwareUpdateManager.WriteEnableToBuffer(connection.Writer);

            connection.Transfer(1);
            byte result = connection.Reader.ReadByte();
            if (result != 0)
            {
                ResultClass errorResult = new ResultClass(Texts.FirmwareUpdateEnableCommandError, string.Format(Texts.StateDetailMask, result));
                throw new UserException(errorResult);
            }



            if (device.FirmwareUpdateManager.ProcedureId == FirmwareUpdateProcedureIdEnum.ProcedureStandard && wasApplication)
            {
                // For the BH we have to reconnect the port, after enable command
                connection.Port.Close();
                System.Threading.Thread.Sleep(2000);
                connection.Port.ReOpen();
            }



            progressValue = 1.0f;
            progressText = Texts.FirmwareUpdateEnableCommandSent;
        }
    }
}
