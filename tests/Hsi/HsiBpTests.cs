using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Jobs;
using Xunit;

namespace MelriNo.Tests.Hsi
{
    public class HsiBpTests
    {
        private static byte[] Ascii(string text) { return Encoding.ASCII.GetBytes(text); }

        [Fact]
        public void FrameIsBuiltAndReplyFromStarAddressIsParsedAfterTheEcho()
        {
            var port = new DevicePortClass { Echo = true, Answer = (a, n, d) => Ascii("HMG4000 V01.02  ") };
            var device = port.Connect();

            ResultClass result = new ReceiveIdJobClass(device).Execute();

            Assert.True(result, result.ErrorMessage);
            byte number = (byte)MessageNumberEnum.DeviceId;
            Assert.Equal(new byte[] { 0x02, 0x02, (byte)'a', number, (byte)~(0x02 + 'a' + number), 0x03 }, port.Requests[0]);
            Assert.Equal("HMG4000", device.Id.Family);
            Assert.Equal(2, device.Id.Release);
        }

        [Fact]
        public void BadChecksumAndMissingReplyAreReportedAsErrors()
        {
            var port = new DevicePortClass { CorruptChecksum = true, Answer = (a, n, d) => Ascii("HMG4000 V01.02  ") };
            ResultClass result = new ReceiveIdJobClass(port.Connect()).Execute();
            Assert.False(result);
            Assert.Contains("ChecksumError", result.ErrorMessage);

            port = new DevicePortClass { Answer = (a, n, d) => null };
            result = new ReceiveIdJobClass(port.Connect()).Execute();
            Assert.False(result);

            var can = new MelriNo.Tests.HcsiP.ScriptedCanPortClass();
            can.Add(0x27FFFFFF, 0x02, 0x04);   // a reply over CAN that breaks off after its size byte
            var serialCan = new MelriNo.Ports.SerialCanPortClass(can);
            serialCan.Open(new MelriNo.Ports.PortSettingsClass());
            serialCan.ReadWriteTimeout = 100;
            var device = new DeviceClass { Address = 'a', Id = new IdClass(), Connection = new BpConnectionClass(serialCan) };
            var job = System.Threading.Tasks.Task.Run(() => new ReceiveIdJobClass(device).Execute());
            Assert.True(job.Wait(10000), "the missing rest of the reply ends in a timeout");
            Assert.False(job.Result);
        }

        [Fact]
        public void MultipacketTransfersGoByOffsetAndEndOnAnEmptyPacket()
        {
            byte[] image = Enumerable.Range(0, 500).Select(i => (byte)i).ToArray();
            var received = new List<byte>();
            var port = new DevicePortClass();
            port.Answer = (a, n, d) =>
            {
                int offset = BitConverter.ToInt32(d, 0);
                if (n == (byte)MessageNumberEnum.FwuDataToSlave)
                {
                    Assert.Equal(received.Count, offset);
                    received.AddRange(d.Skip(4));
                    return new byte[] { 0 };
                }
                return image.Skip(offset).Take(240).ToArray();
            };
            var device = port.Connect();
            var connection = (BpConnectionClass)device.Connection;

            connection.Prepare(device, MessageNumberEnum.FwuDataToSlave);
            connection.Writer.WriteData(image, 0, image.Length);
            connection.TransmitMultipacket();
            Assert.Equal(image, received.ToArray());
            Assert.Equal(4, port.Requests.Last()[1] - 2);

            connection.Prepare(device, MessageNumberEnum.FwuDataToMaster);
            connection.ReceiveMultipacket(image.Length);
            Assert.Equal(image, connection.Reader.ReadData(connection.Reader.UnreadBytes));
        }

        [Fact]
        public void InitializeJobIdentifiesTheDevice()
        {
            var port = new DevicePortClass();
            port.Answer = (a, n, d) =>
            {
                switch ((MessageNumberEnum)n)
                {
                    case MessageNumberEnum.DeviceId:
                        return Ascii("HSI     P03*07  ");
                    case MessageNumberEnum.DeviceInfos:
                        if (BitConverter.ToUInt16(d, 0) == 0)
                            return new byte[] { 2, 5, 0, 0 }.Concat(BitConverter.GetBytes(1234567u)).Concat(BitConverter.GetBytes(42u)).Concat(Ascii("AB  ")).ToArray();
                        // packet size, features low byte (Texts), no channels, features high byte, masks
                        return new byte[] { 64, (byte)FeaturesEnum.Texts, 0, 0 }.Concat(new byte[12]).ToArray();
                    case MessageNumberEnum.Text:
                        ushort id = BitConverter.ToUInt16(d, 0);
                        return Ascii(id == 1 ? "0=en:English,1=de:Deutsch\0" : "Ready");
                    case MessageNumberEnum.DeviceState:
                        return new byte[] { 0, 0x12, 0x00 }.Concat(Ascii("#300")).ToArray();
                }
                return null;
            };
            var device = port.Connect();

            ResultClass result = new InitializeJobClass(device).Execute();

            Assert.True(result, result.ErrorMessage);
            Assert.Equal("HSI", device.Id.Family);
            Assert.True(device.Id.IsPreview);
            Assert.Equal(2, device.ClassNumber);
            Assert.Equal(1234567u, device.MaterialNumber);
            Assert.Equal("AB  ", device.SerialAddition);
            Assert.Equal(64, device.SupportedPacketSize);
            Assert.Equal(new[] { "English", "Deutsch" }, device.TextManager.GetLanguageNames());
            Assert.Equal(DeviceModeEnum.Firmware, device.State.DeviceMode);
            Assert.Equal(0x12, device.State.StateCode);
            Assert.Equal("Ready", device.State.Text);
        }

        [Fact]
        public void MeasuredValuesAreReadForTheReportedChannels()
        {
            byte[] channel = BitConverter.GetBytes(-1000).Concat(BitConverter.GetBytes(1000)).Concat(new byte[4])
                .Concat(Ascii("Pressure\0\0")).Concat(Ascii("bar\0\0\0\0\0")).Concat(new byte[] { 1, 2 }).ToArray();
            var port = new DevicePortClass();
            port.Answer = (a, n, d) =>
            {
                if (n == (byte)MessageNumberEnum.MeasuredValues)
                    return BitConverter.GetBytes((short)123).Concat(BitConverter.GetBytes((short)-5)).Concat(BitConverter.GetBytes((short)456)).ToArray();
                switch (BitConverter.ToUInt16(d, 0))
                {
                    case 0: return new byte[] { 2, 0, 0, 0 }.Concat(new byte[12]).ToArray();
                    case 16: return new byte[] { 0, 0, 1, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0 };
                    default: return channel.Skip(BitConverter.ToUInt16(d, 0) - 32).Take(16).ToArray();
                }
            };
            var device = port.Connect();

            Assert.True(new ReceiveInformationJobClass(device).Execute());
            ResultClass result = new ReceiveMeasurementJobClass(device).Execute();

            Assert.True(result, result.ErrorMessage);
            Assert.False(device.MeasuredValues.HasSizeError);
            Assert.Equal("Pressure", device.MeasuredValues.GetMetaData(0).Name);
            Assert.Equal(12.3, device.MeasuredValues.GetValue(0), 6);
            Assert.Equal(-0.5, device.MeasuredValues.GetMinimum(0), 6);
            Assert.Equal("45.6", device.MeasuredValues.GetFormattedMaximum(0));
        }

        [Theory]
        [InlineData("HMG4000 V01.02  ", true)]
        [InlineData("HMG4000 V1.2    ", false)]
        public void IdIsParsedOnlyInItsFormat(string text, bool valid)
        {
            var id = new IdClass();
            Assert.Equal(valid, (bool)id.Parse(text));
            Assert.Equal(valid ? "HMG4000" : "", id.Family);
        }
    }
}
