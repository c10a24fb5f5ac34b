/*
 * Reads the test bench input panel state from a device and hands the reply to the device's
 * TestBenchManager for parsing. Nothing is transferred when the manager reports a data size of 0,
 * yet progress still ends at 1.
 */
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    public class ReceiveTestBenchInputPanelDataJobClass : JobClass
    {
        public ReceiveTestBenchInputPanelDataJobClass(DeviceClass device) : base(device)
        {
            
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            if (this.device.TestBenchManager.GetInputPanelDataSize() > 0)
            {
                this.progressText = Texts.ReadingInputPanel;
                connection.Prepare(device, MessageNumberEnum.IoInputPanel);
                // The manager's size is passed to Transfer, which ties the transfer length to the
                // amount that ReadInputPanelDataFromBuffer consumes.
                connection.Transfer(this.device.TestBenchManager.GetInputPanelDataSize());
                this.device.TestBenchManager.ReadInputPanelDataFromBuffer(connection.Reader);
            }
            this.progressValue = 1.0f;   
        }

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
            this.progressValue = 0.0f;
            if (this.device.TestBenchManager.GetInputPanelDataSize() > 0)
            {
                this.progressText = Texts.ReadingInputPanel;
                // HcsiP uses the IoToMaster message with argument 4 in place of a message number
                // and an explicit size.
                connection.Transfer(HcsiPTransferMessageEnum.IoToMaster, 4);
                this.device.TestBenchManager.ReadInputPanelDataFromBuffer(connection.Reader);
            }
            this.progressValue = 1.0f;
        }
    }
}
