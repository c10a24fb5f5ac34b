/*
 * Downloads the device's complete sensor configuration as an opaque byte block into
 * device.completeRawSensorConfigurationData. The four-byte words at the start and end of the reply
 * are removed. TransmitCompleteConfigurationJobClass later sends this block back.
 */
using System;

using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device.OnlineRecording;

using md;

namespace MelriNo.Hmg4k.Jobs
{
    public class ReceiveCompleteRawSensorConfigurationJobClass : JobClass
    {

        public ReceiveCompleteRawSensorConfigurationJobClass(Hmg4k.Device.Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingCompleteSensorConfiguration;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.CompleteConfigurationToMaster));

            connection.Transfer(0);
            UInt32 dummy1 = connection.Reader.ReadUInt32();
            // Takes every byte between the leading and trailing words. For example, 108 unread
            // bytes leave 104 after the first read, so 100 bytes are stored and 4 are left for the
            // final read. The reply must hold at least those two words.
            device.completeRawSensorConfigurationData = connection.Reader.ReadData(connection.Reader.UnreadBytes - 4);
            UInt32 dummy2 = connection.Reader.ReadUInt32();
            progressValue = 1;
            progressText = Texts.ReceivedCompleteSensorConfiguration;
        }

    }
}
