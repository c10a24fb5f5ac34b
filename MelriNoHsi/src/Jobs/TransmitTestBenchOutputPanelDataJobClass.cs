/*
 * Writes the test bench output panel data to the device when the TestBenchManager has any,
 * following the same pattern as the output and options jobs. Over Bp a status byte is read and
 * checked. Over HcsiP the data goes out with IoToSlave and argument 4, and no status is read.
 */
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    public class TransmitTestBenchOutputPanelDataJobClass : JobClass
    {
        public TransmitTestBenchOutputPanelDataJobClass(DeviceClass device) : base(device)
        {

        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            if (this.device.TestBenchManager.HasOutputPanelData())
            {
                this.progressText = Texts.WritingOutputPanel;
                connection.Prepare(device, MessageNumberEnum.IoOutputPanel);
                // The data is written after Prepare and before Transfer, the same order every Bp
                // send in these jobs uses.
                this.device.TestBenchManager.WriteOutputPanelDataToBuffer(connection.Writer);
                connection.Transfer(1);
                HandleResponse(connection.Reader.ReadByte());
            }
            this.progressValue = 1.0f;
        }

        /// <summary>
        /// Any nonzero byte throws: 1 is a test state error, 2 an invalid data size, and others,
        /// e.g. 3, are shown with their code; 0 returns.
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
            if (this.device.TestBenchManager.HasOutputPanelData())
            {
                this.progressText = Texts.WritingOutputPanel;
                this.device.TestBenchManager.WriteOutputPanelDataToBuffer(connection.Writer);
                connection.Transfer(HcsiPTransferMessageEnum.IoToSlave, 4);
            }
            this.progressValue = 1.0f;
        }
    }
}
