/*
 * Sends device.SensorConfiguration.AutoUnits to the device and expects a 32-bit boolean
 * acknowledgement. A false reply raises a UserException, which Execute turns into a failed result.
 */
using System;

using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;

namespace MelriNo.Hmg4k.Jobs
{
    public class TransmitAutoUnitsJobClass : JobClass
    {
        public TransmitAutoUnitsJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.TransmittingAutoUnit;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.AutoUnitsToSlave));
            // The auto units serialize themselves into the request buffer after Prepare and before
            // Transfer.
            device.SensorConfiguration.AutoUnits.WriteToBuffer(connection.Writer);

            connection.Transfer(4);
            Boolean result = connection.Reader.ReadBoolean32();
            if (!result)
            {
                // Thrown rather than stored in a Result property, so a composite job running this
                // step stops at this point.
                throw new UserException(Texts.InternalDeviceError);
            }

            progressValue = 1;
            progressText = Texts.TransmittedAutoUnit;
        }
    }
}
