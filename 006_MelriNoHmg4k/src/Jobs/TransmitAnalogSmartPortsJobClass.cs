using System;

using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Sends the configuration of the analog smart ports.
    /// </summary>
    public class TransmitAnalogSmartPortsJobClass : JobClass
    {
        public TransmitAnalogSmartPortsJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.TransmittingAnalogSmartPorts;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.AnalogSmartPortsToSlave));
            device.SensorConfiguration.WriteAnalogSmartPortsToBuffer(connection.Writer);

            connection.Transfer(4);
            Boolean result = connection.Reader.ReadBoolean32();
            if (!result)
            {
                throw new UserException(Texts.InternalDeviceError);
            }

            progressValue = 1;
            progressText = Texts.TransmittedAnalogSmartPorts;
        }
    }
}
