// Tests of the HMG 4000 jobs (MelriNoHmg4k) through their own code against a scripted byte peer.
using System;
using System.IO;

using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.Configurations;
using MelriNo.Hmg4k.Jobs;
using MelriNo.Io;
using Xunit;

namespace MelriNo.Tests.Hmg4k
{
    public class Hmg4kJobTests
    {
        private readonly ScriptedPeerClass peer = new ScriptedPeerClass();
        private readonly Hmg4kDeviceClass device = new Hmg4kDeviceClass();

        public Hmg4kJobTests()
        {
            device.Connection = new BpConnectionClass(peer);
        }

        [Fact]
        public void FrameCarriesHeaderCrcAndReplyIsParsed()
        {
            peer.Reply(ContentTypeEnum.DisplayFilterToMaster, w => w.WriteInt32((int)ReadoutFilterEnum.Lazy));

            Assert.True(new ReceiveDisplayFilterJobClass(device).Execute());

            byte[] frame = peer.RequestFrames[0];
            Assert.Equal(24, frame.Length);
            Assert.Equal(ScriptedPeerClass.Frame((int)ContentTypeEnum.DisplayFilterToMaster, new byte[0], false), frame);
            Assert.Equal(ReadoutFilterEnum.Lazy, device.ReadoutFilter);
        }

        [Fact]
        public void ReplyWithBadCrcIsReportedAsError()
        {
            peer.Reply(ContentTypeEnum.DisplayFilterToMaster, w => w.WriteInt32(1));
            peer.CorruptNextCrc = true;

            ResultClass result = new ReceiveDisplayFilterJobClass(device).Execute();

            Assert.False(result);
            Assert.Contains("ChecksumError", result.ErrorMessage);
        }

        [Fact]
        public void InitializeReadsDeviceAndChannelInformation()
        {
            peer.Reply(ContentTypeEnum.DeviceInformationsToMaster, w =>
            {
                w.WriteStartElement("DeviceInformation");
                w.WriteUInt32(3100001);
                w.WriteUInt32(1234);
                w.WriteString("W", StringStreamingEnum.L1SizeTrimNul, 5);
                w.WriteString("V01.02", StringStreamingEnum.L1SizeTrimNul, 15);
                w.WriteEndElement(true);
            });
            peer.ReplyChannels("Pressure", "Flow");

            Assert.True(new InitializeJobClass(device).Execute());

            Assert.Equal(1234u, device.SerialNumber);
            Assert.Equal("V01.02", device.FirmwareVersion);
            Assert.Equal(2, device.MeasurementChannelCount);
            Assert.Equal("Flow", device.GetMeasurementChannelInformation(1).Name);
            Assert.Equal("bar", device.GetMeasurementChannelInformation(1).Unit);
            Assert.Equal(400, device.GetMeasurementChannelInformation(1).Range.UpperValue);
        }

        [Fact]
        public void ReceiveCompleteSensorConfigurationListsTheActiveChannels()
        {
            var source = new SensorConfigurationClass();
            source.AnalogSmartPorts[2].Active = true;
            source.AnalogSmartPorts[2].PortMode = AnalogSmartPortConfigurationClass.PmCurrent;
            source.AnalogSmartPorts[2].AnalogSignal = new AnalogSignalClass(AnalogSignalClass.StCustom, AnalogSignalClass.UqCurrent, 4000, 20000);
            source.AnalogSmartPorts[2].Name = "Tank";
            source.AnalogSmartPorts[2].MeasuringRange = new MeasuringRangeClass { LowerValue = 0, UpperValue = 250, Decimals = 1, Unit = "bar" };
            source.UnitList.Units.Add(new UnitClass("bar"));
            source.AnalogSignalList.AnalogSignals.Add(new AnalogSignalClass(AnalogSignalClass.StPt100));
            foreach (var port in source.DigitalPorts) { port.Name = ""; port.MeasuringRange.Unit = ""; port.PortMode = DigitalPortConfigurationClass.PmExtended; }
            foreach (var channel in source.CanChannels) { channel.Name = ""; channel.MeasuringRange.Unit = ""; }
            foreach (var channel in source.HcsiChannels) { channel.Name = ""; }
            foreach (var channel in source.VirtualChannels) { channel.Name = ""; channel.Formula = ""; channel.MeasuringRange.Unit = ""; }
            foreach (var port in source.AnalogSmartPorts) { if (port.MeasuringRange.Unit == null) port.MeasuringRange.Unit = ""; }

            peer.Reply(ContentTypeEnum.AnalogSmartPortsToMaster, source.WriteAnalogSmartPortsToBuffer);
            peer.Reply(ContentTypeEnum.DigitalPortsToMaster, source.WriteDigitalPortsToBuffer);
            peer.Reply(ContentTypeEnum.CanConfigurationToMaster, source.WriteCanConfigurationToBuffer);
            peer.Reply(ContentTypeEnum.HcsiSensorInformationsToMaster, w =>
            {
                w.WriteStartElement("HcsiSensorInformations");
                for (int i = 0; i < 28; i++) w.WriteBoolean32(false);
                w.WriteEndElement(true);
            });
            peer.Reply(ContentTypeEnum.VirtualChannelConfigurationToMaster, source.WriteVirtualChannelsToBuffer);
            peer.Reply(ContentTypeEnum.UnitListToMaster, source.UnitList.WriteToBuffer);
            peer.Reply(ContentTypeEnum.AnalogSignalListToMaster, source.AnalogSignalList.WriteToBuffer);
            peer.Reply(ContentTypeEnum.AnalogSmartPortsSmartSensorInfosToMaster, w =>
            {
                w.WriteStartElement("HsiSensorInformations");
                for (int i = 0; i < 8; i++) w.WriteInt32(0);
                w.WriteEndElement(true);
            });

            ResultClass result = new ReceiveCompleteSensorConfigurationJobClass(device).Execute();

            Assert.True(result, result.ErrorMessage);
            var list = device.SensorConfiguration.CurrentChannelList;
            Assert.Single(list);
            Assert.Equal(64, list[0].EncodedIndex);
            Assert.Equal("C: Tank", list[0].Caption);
            Assert.Equal(250, list[0].Range.UpperValue);
            Assert.Equal("bar", device.SensorConfiguration.UnitList.Units[0].Text);
            Assert.Equal(AnalogSignalClass.StPt100, device.SensorConfiguration.AnalogSignalList.AnalogSignals[0].SignalType);
        }

        [Fact]
        public void TransmitRecordingConfigurationSendsTheSettings()
        {
            var configuration = device.RecordingConfiguration;
            configuration.FolderName = "Rec";
            configuration.FileName = "Test";
            configuration.RecordingMode = RecordingConfigurationClass.RmSingleCurve;
            configuration.CurveSampleRate = 7;
            peer.Reply(ContentTypeEnum.RecordingConfigurationToSlave, w => w.WriteBoolean32(true));

            Assert.True(new TransmitRecordingConfigurationJobClass(device).Execute());

            byte[] frame = peer.RequestFrames[0];
            Assert.Equal((int)ContentTypeEnum.RecordingConfigurationToSlave, BitConverter.ToInt32(frame, 8));
            var received = new RecordingConfigurationClass(new Hmg4kDeviceClass());
            received.ReadFromBuffer(new BufferReaderClass(new MemoryStream(frame, 20, frame.Length - 24)));
            Assert.Equal("Test", received.FileName);
            Assert.Equal(RecordingConfigurationClass.RmSingleCurve, received.RecordingMode);
            Assert.Equal(7, received.CurveSampleRate);
        }
    }
}
