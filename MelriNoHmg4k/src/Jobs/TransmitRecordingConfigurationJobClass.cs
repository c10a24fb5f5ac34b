/*
 * Serializes device.RecordingConfiguration into the request, transfers it and requires a true
 * 32-bit boolean acknowledgement. A false acknowledgement throws a UserException, which Execute
 * turns into a failed result.
 */
using System;

using MelriNo.Hmg4k.Device.OnlineRecording;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Connection;

namespace MelriNo.Hmg4k.Jobs
{
    public class TransmitRecordingConfigurationJobClass : JobClass
    {

        public TransmitRecordingConfigurationJobClass(Hmg4k.Device.Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.TransmittingRecordingConfiguration;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.RecordingConfigurationToSlave));

            // The configuration writes itself into the buffer between Prepare and Transfer, so any
            // changes must be made to the device object before this job runs.
            device.RecordingConfiguration.WriteToBuffer(connection.Writer);
            connection.Transfer(4);
            Boolean result = connection.Reader.ReadBoolean32();
            if (!result)
            {
                throw new UserException(Texts.InternalDeviceError);
            }

            progressValue = 1;
            progressText = Texts.TransmittedRecordingConfiguration;
        }      

    }
}
