/*
 * Sends the stored raw sensor configuration block back to the device, wrapped in a named start and
 * end element. It then checks the 32-bit boolean acknowledgement and throws a UserException on
 * false.
 */
using System;

using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device.OnlineRecording;

namespace MelriNo.Hmg4k.Jobs
{
    public class TransmitCompleteConfigurationJobClass : JobClass
    {

        public TransmitCompleteConfigurationJobClass(Hmg4k.Device.Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.TransmittingCompleteConfiguration;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.CompleteConfigurationToSlave));

            connection.Writer.WriteStartElement(@"MelriNo-Hmg4SetupFile");

            // Needs completeRawSensorConfigurationData from an earlier receive on this device
            // object. If it is null, Length throws and Execute returns that exception as the
            // result.
            connection.Writer.WriteData(device.completeRawSensorConfigurationData, 0, device.completeRawSensorConfigurationData.Length);
            connection.Writer.WriteEndElement(false);

            connection.Transfer(4);
            Boolean result = connection.Reader.ReadBoolean32();
            if (!result)
            {
                throw new UserException(Texts.InternalDeviceError);
            }

            progressValue = 1;
            progressText = Texts.TransmittedCompleteConfiguration;
        }

    }
}
