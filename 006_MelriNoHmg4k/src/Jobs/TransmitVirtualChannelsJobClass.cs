using System;

using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Sends the virtual channels.
    /// </summary>
    public class TransmitVirtualChannelsJobClass : JobClass
    {
        public TransmitVirtualChannelsJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.TransmittingVirtualChannels;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.VirtualChannelConfigurationToSlave));
            device.SensorConfiguration.WriteVirtualChannelsToBuffer(connection.Writer);

            connection.Transfer(4);
            Boolean result = connection.Reader.ReadBoolean32();
            if (!result)
            {
                throw new UserException(Texts.InternalDeviceError);
            }

            progressValue = 1;
            progressText = Texts.TransmittedVirtualChannels;
        }
    }
}
