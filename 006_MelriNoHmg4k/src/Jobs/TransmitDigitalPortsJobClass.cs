using System;

using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Sends the configuration of the digital ports.
    /// </summary>
    public class TransmitDigitalPortsJobClass : JobClass
    {
        public TransmitDigitalPortsJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.TransmittingDigitalPorts;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.DigitalPortsToSlave));
            device.SensorConfiguration.WriteDigitalPortsToBuffer(connection.Writer);

            connection.Transfer(4);
            Boolean result = connection.Reader.ReadBoolean32();
            if (!result)
            {
                throw new UserException(Texts.InternalDeviceError);
            }

            progressValue = 1;
            progressText = Texts.TransmittedDigitalPorts;
        }
    }
}
