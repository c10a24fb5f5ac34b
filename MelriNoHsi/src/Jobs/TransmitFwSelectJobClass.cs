using System;

using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Firmware;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Class that executes the job, which selects a memory area in the device for the firmware-update.
    /// </summary>
    public class TransmitFwSelectJobClass : JobClass
    {
        private ushort memoryAreaNumber;

        private FirmwareUpdateManagerClass.DirectionEnum direction;
        
        
        
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="device">Device on which this job is to be executed.</param>
        /// <param name="memoryAreaNumber">The memory area number.</param>
        /// <param name="direction">The transmission direction, download ore upload.</param>
        public TransmitFwSelectJobClass(DeviceClass device, ushort memoryAreaNumber, FirmwareUpdateManagerClass.DirectionEnum direction)
            : base(device)
        {
            this.memoryAreaNumber = memoryAreaNumber;
            this.direction = direction;
        }
        
        
        
        /// <summary>
        /// Overridden. Executes this job.
        /// </summary>
        /// <param name="connection">Device communication</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.SelectingMemoryArea;



            connection.Prepare(device, MessageNumberEnum.FwuSelect, new TimeSpan(0, 0, 0, 10, 0));

            uint binarySize = 0;
            if (direction == FirmwareUpdateManagerClass.DirectionEnum.Upload)
            {
                binarySize = (uint)device.FirmwareUpdateManager.FirmwareUpdateFile.GetData((int)memoryAreaNumber).Size;
            }
			device.FirmwareUpdateManager.WriteMemoryAreaSelectionToBuffer(connection.Writer, (ushort)memoryAreaNumber, direction, (uint)binarySize);

			connection.Transfer(1);
			byte result = connection.Reader.ReadByte();
			if (result != 0)
			{
                ResultClass errorResult = new ResultClass(Texts.MemoryAreaError, string.Format(Texts.StateDetailMask, result));
				throw new UserException(errorResult);
			}



            progressValue = 1.0f;
			progressText = Texts.MemoryAreaSelected;
        }
    }
}
