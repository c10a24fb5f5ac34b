using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads the list of the units.
    /// </summary>
    public class ReceiveUnitListJobClass : JobClass
    {
        public ReceiveUnitListJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingUnitList;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.UnitListToMaster));
            connection.Transfer(0);
            device.SensorConfiguration.UnitList.ReadFromBuffer(connection.Reader);

            progressValue = 1;
            progressText = Texts.ReceivedUnitList;
        }
    }
}
