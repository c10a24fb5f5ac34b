/*
 * Writes the test bench output data from the device's TestBenchManager to the device when there is
 * any. The Bp path checks a one-byte status reply through HandleResponse. The HcsiP path sends
 * with IoToSlave and argument 2 and reads nothing back.
 */
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    public class TransmitTestBenchOutputDataJobClass : JobClass
    {
        public TransmitTestBenchOutputDataJobClass(DeviceClass device) : base(device)
        {

        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            if (this.device.TestBenchManager.HasOutputData())
            {
                // progressText changes only when data is sent; unlike the options job, no closing
                // text is set.
                this.progressText = Texts.WritingOuputData;
                connection.Prepare(device, MessageNumberEnum.IoOutput);
                this.device.TestBenchManager.WriteOutputDataToBuffer(connection.Writer);
                connection.Transfer(1);
                HandleResponse(connection.Reader.ReadByte());
            }
            this.progressValue = 1.0f;
        }

        /// <summary>
        /// Codes 1 and 2 are known errors, larger codes are reported with their value, and 0
        /// returns without error.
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
            if (this.device.TestBenchManager.HasOutputData())
            {
                this.progressText = Texts.WritingOuputData;
                this.device.TestBenchManager.WriteOutputDataToBuffer(connection.Writer);
                connection.Transfer(HcsiPTransferMessageEnum.IoToSlave, 2);
            }
            this.progressValue = 1.0f;
        }
    }
}
