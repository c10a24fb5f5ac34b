using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Firmware;


namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Class that executes the job, which reads the firmware-update identification from the device.
    /// </summary>
    public class ReceiveFwIdentificationJobClass : JobClass
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="device">Device on which this job is to be executed.</param>
        public ReceiveFwIdentificationJobClass(DeviceClass device)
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
            progressText = Texts.ObtainingFirmwarupdateIdentification;

			connection.Prepare(device, MessageNumberEnum.FwuIdentify);

			connection.Transfer(4);
			device.FirmwareUpdateManager.ReadIdentificationFromBuffer(connection.Reader);            

            progressValue = 1.0f;
            progressText = Texts.FirmwareupdateIdentificationObtained;
        }
    }
}
