/*
 * Sends device.ReadoutFilter to the device as a 32-bit integer and requires a true 32-bit boolean
 * reply. Otherwise it throws a UserException.
 */
using System;

using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Connection;

namespace MelriNo.Hmg4k.Jobs
{
    public class TransmitDisplayFilterJobClass : JobClass
    {
        public TransmitDisplayFilterJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.TransmittingDisplayFilter;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.DisplayFilterToSlave));
            // Sends the enum's numeric value, which mirrors the cast used when the display filter
            // job reads the filter.
            int buffer = (int)device.ReadoutFilter;
            connection.Writer.WriteInt32(buffer);

            connection.Transfer(4);
            Boolean result = connection.Reader.ReadBoolean32();
            if (!result)
            {
                throw new UserException(Texts.InternalDeviceError);
            }

            progressValue = 1;
            progressText = Texts.TransmittedDisplayFilter;
        }
                
    }
}
