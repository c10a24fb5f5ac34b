using System;

using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Sends the list of the analog signals.
    /// </summary>
    public class TransmitAnalogSignalListJobClass : JobClass
    {
        public TransmitAnalogSignalListJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.TransmittingAnalogSignalList;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.AnalogSignalListToSlave));
            device.SensorConfiguration.AnalogSignalList.WriteToBuffer(connection.Writer);

            connection.Transfer(4);
            Boolean result = connection.Reader.ReadBoolean32();
            if (!result)
            {
                throw new UserException(Texts.InternalDeviceError);
            }

            progressValue = 1;
            progressText = Texts.TransmittedAnalogSignalList;
        }
    }
}
