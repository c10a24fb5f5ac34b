using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads the CAN configuration and then the HCSI sensor informations of its channels.
    /// </summary>
    public class ReceiveExtendedCanConfigurationJobClass : MultiJobClass
    {
        public ReceiveExtendedCanConfigurationJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            embeddedJob = new ReceiveCanConfigurationJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            embeddedJob = new ReceiveHcsiSensorInformationsJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
        }
    }
}
