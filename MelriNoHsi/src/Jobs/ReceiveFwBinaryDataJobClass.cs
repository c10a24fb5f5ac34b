using MelriNo.Io;

using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Firmware;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Job-ausführende Klasse, die Binärdaten eines emfbangenen Dateiabschnitts aus dem Gerät einlesen soll.
    /// </summary>
    public class ReceiveFwBinaryDataJobClass : JobClass
    {
        private ushort memoryAreaNumber;



        private BpConnectionClass bpConnection = null;



        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="device">Gerät</param>
        /// <param name="memoryAreaNumber">Beschreibt 'memoryAreaNumber'.</param>
        public ReceiveFwBinaryDataJobClass(DeviceClass device, ushort memoryAreaNumber)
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
            progressText = Texts.ReadingFirmwareupdateData;
            
            bpConnection = connection;
			            
			connection.Prepare(device, MessageNumberEnum.FwuDataToMaster);

            BinaryDataClass binaryData = device.FirmwareUpdateManager.FirmwareUpdateFile.GetData((int)this.memoryAreaNumber);
            device.FirmwareUpdateManager.BinaryDataForVerify.StartAddress = binaryData.StartAddress;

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

            connection.ReceiveMultipacket(binaryData.Size);

			device.FirmwareUpdateManager.BinaryDataForVerify.ReadFromBuffer(connection.Reader);
			
            progressText = Texts.FirmwareupdateDataRead;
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
