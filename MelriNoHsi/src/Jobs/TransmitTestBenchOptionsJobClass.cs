/*
 * Sends the test bench option data prepared by the device's TestBenchManager, and skips the
 * transfer when there is none. Over Bp the device answers with one status byte, which
 * HandleResponse turns into an error. Over HcsiP no reply byte is read.
 */
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    public class TransmitTestBenchOptionsJobClass : JobClass
    {
        public TransmitTestBenchOptionsJobClass(DeviceClass device) : base(device)
        {

        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            if (this.device.TestBenchManager.HasOptionsData())
            {
                this.progressText = Texts.WritingIoOptionData;
                connection.Prepare(device, MessageNumberEnum.IoOptions);
                device.TestBenchManager.WriteOptionsDataToBuffer(connection.Writer);
                connection.Transfer(1);
                HandleResponse(connection.Reader.ReadByte());
            }
            this.progressValue = 1.0f;
            this.progressText = Texts.TransmitedTestBenchOptions;
        }

        /// <summary>
        /// 0 means success; 1 and 2 map to specific errors, and any other nonzero code, e.g. 7,
        /// gives a generic message with the code appended.
        /// </summary>
        void HandleResponse(byte response)
        {
            if (response == 1)
                throw new UserException(Texts.TestStateError);
            if (response == 2)
                throw new UserException(Texts.ErrorInvalidDataSize);
            if (response > 0)
                throw new UserException(Texts.ErrorDeviceSendUnknownErrorCode + response.Format() + ".");
        }

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
            this.progressValue = 0.0f;
            if (device.TestBenchManager.HasOptionsData())
            {
                this.progressText = Texts.WritingIoOptionData;
                device.TestBenchManager.WriteOptionsDataToBuffer(connection.Writer);
                // IoToSlave with argument 1 carries option data, while the output and output panel
                // jobs use 2 and 4.
                connection.Transfer(HcsiPTransferMessageEnum.IoToSlave, 1);
            }
            this.progressValue = 1.0f;
        }
    }
}
