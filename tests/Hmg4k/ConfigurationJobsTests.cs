// The HMG 4000 configuration jobs in the order examples/Hmg4kDemo runs them, against a scripted peer.
using System.IO;

using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.Configurations;
using MelriNo.Hmg4k.Jobs;
using MelriNo.Io;
using Xunit;

namespace MelriNo.Tests.Hmg4k
{
    public class ConfigurationJobsTests
    {
        private static byte[] Payload(byte[] frame)
        {
            var payload = new byte[frame.Length - 24];
            System.Array.Copy(frame, 20, payload, 0, payload.Length);
            return payload;
        }

        [Fact]
        public void RawConfigurationReadIsSentBackUnchangedAfterAutoUnitsAndDisplayFilter()
        {
            var peer = new ScriptedPeerClass();
            var device = new Hmg4kDeviceClass { Connection = new BpConnectionClass(peer) };
            var stream = new MemoryStream();
            var writer = new BufferWriterClass(stream);
            writer.WriteUInt32(Crc32Class.CalculateString16("MelriNo-Hmg4SetupFile"));
            new RecordingConfigurationClass(new Hmg4kDeviceClass()) { FolderName = "Rec", FileName = "Setup" }.WriteToBuffer(writer);
            writer.WriteUInt32(0);
            byte[] setupFile = stream.ToArray();
            peer.Reply(ContentTypeEnum.CompleteConfigurationToMaster, w => w.WriteData(setupFile, 0, setupFile.Length));
            peer.Reply(ContentTypeEnum.AutoUnitsToSlave, w => w.WriteBoolean32(true));
            peer.Reply(ContentTypeEnum.DisplayFilterToSlave, w => w.WriteBoolean32(true));
            peer.Reply(ContentTypeEnum.CompleteConfigurationToSlave, w => w.WriteBoolean32(true));

            Assert.True(new ReceiveCompleteRawSensorConfigurationJobClass(device).Execute());
            byte[] raw = device.completeRawSensorConfigurationData;
            device.SensorConfiguration.AutoUnits.RangeIndex[AutoUnitsConfigurationClass.PressureIndex] = 2;
            Assert.True(new TransmitAutoUnitsJobClass(device).Execute());
            device.ReadoutFilter = ReadoutFilterEnum.Slow;
            Assert.True(new TransmitDisplayFilterJobClass(device).Execute());
            device.completeRawSensorConfigurationData = raw;
            ResultClass result = new TransmitCompleteConfigurationJobClass(device).Execute();

            Assert.True(result, result.ErrorMessage);
            var autoUnits = new AutoUnitsConfigurationClass();
            autoUnits.ReadFromBuffer(new BufferReaderClass(new MemoryStream(Payload(peer.RequestFrames[1]))));
            Assert.Equal(2, autoUnits.RangeIndex[AutoUnitsConfigurationClass.PressureIndex]);
            Assert.Equal((int)ReadoutFilterEnum.Slow, System.BitConverter.ToInt32(Payload(peer.RequestFrames[2]), 0));
            Assert.Equal(setupFile, Payload(peer.RequestFrames[3]));
        }
    }
}
