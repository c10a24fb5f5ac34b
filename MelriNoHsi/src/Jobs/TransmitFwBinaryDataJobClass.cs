using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Firmware;


namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Class that executes the job, which sends the binary data of a memory area to the device.
    /// </summary>
    public class TransmitFwBinaryDataJobClass : JobClass
    {
        private ushort memoryAreaNumber;

        

        private BpConnectionClass bpConnection = null;

        
        
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="device">Device on which this job is to be executed.</param>
        /// <param name="memoryAreaNumber">The memory area number, to which the binary-date should be sent.</param>
        public TransmitFwBinaryDataJobClass(DeviceClass device, ushort memoryAreaNumber)
            : base(device)
        {
            this.memoryAreaNumber = memoryAreaNumber;
        }
        
        
        
        /// <summary>
        /// Overridden. Executes this job.
        /// </summary>
        /// <param name="connection">Device communication</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressText = Texts.SendingFirmwareUpdateData;

            bpConnection = connection;
			connection.Prepare(device, MessageNumberEnum.FwuDataToSlave);

            if (device.FirmwareUpdateManager.ProcedureId == FirmwareUpdateProcedureIdEnum.ProcedureHial || device.FirmwareUpdateManager.ProcedureId == FirmwareUpdateProcedureIdEnum.ProcedureStandard)
            {
                connection.SupportedPacketSize = device.FirmwareUpdateManager.FirmwareUpdateFile.PacketSize;
            }

			device.FirmwareUpdateManager.FirmwareUpdateFile.GetData((int)this.memoryAreaNumber).WriteToBuffer(connection.Writer);

            if (device.FirmwareUpdateManager.ProcedureId == FirmwareUpdateProcedureIdEnum.ProcedureStandard)
            {
                connection.TransferEmptyData = false;

                FirmwareUpdateFileClass oldFile = device.FirmwareUpdateManager.FirmwareUpdateFile as FirmwareUpdateFileClass;
                if (oldFile != null)
                {
                    connection.EmptyState = oldFile.EmptyState;
                }
                else
                {
                    FirmwareUpdateClass newFile = device.FirmwareUpdateManager.FirmwareUpdateFile as FirmwareUpdateClass;
                    if (newFile != null)
                    {
                        connection.EmptyState = (byte)newFile.GetSegment((int)this.memoryAreaNumber).EmptyState;
                    }
                }
            }


			connection.TransmitMultipacket();

            progressText = Texts.FirmwareUpdateDataSent;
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
                    return bpConnection.ProgressValue;
                }
            }
        }
    }
}
