using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads the auto units.
    /// </summary>
    public class ReceiveAutoUnitsJobClass : JobClass
    {
        public ReceiveAutoUnitsJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingAutoUnit;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.AutoUnitsToMaster));
            connection.Transfer(0);
            device.SensorConfiguration.AutoUnits.ReadFromBuffer(connection.Reader);

            progressValue = 1;
            progressText = Texts.ReveicedAutoUnit;
        }
    }
}
