using System;

using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Sends the CAN port with its CAN and HCSI channels.
    /// </summary>
    public class TransmitCanConfigurationJobClass : JobClass
    {
        public TransmitCanConfigurationJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.TransmittingCanConfiguration;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.CanConfigurationToSlave));
            device.SensorConfiguration.WriteCanConfigurationToBuffer(connection.Writer);

            connection.Transfer(4);
            Boolean result = connection.Reader.ReadBoolean32();
            if (!result)
            {
                throw new UserException(Texts.InternalDeviceError);
            }

            progressValue = 1;
            progressText = Texts.TransmittedCanConfiguration;
        }
    }
}
