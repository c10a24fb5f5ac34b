using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads the list of the analog signals.
    /// </summary>
    public class ReceiveAnalogSignalListJobClass : JobClass
    {
        public ReceiveAnalogSignalListJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingAnalogSignalList;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.AnalogSignalListToMaster));
            connection.Transfer(0);
            device.SensorConfiguration.AnalogSignalList.ReadFromBuffer(connection.Reader);

            progressValue = 1;
            progressText = Texts.ReceivedAnalogSignalList;
        }
    }
}
