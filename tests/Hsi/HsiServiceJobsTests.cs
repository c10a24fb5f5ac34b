using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Hsi.Jobs;
using MelriNo.Io;
using Xunit;

namespace MelriNo.Tests.Hsi
{
    public class HsiServiceJobsTests
    {
        private static byte[] Ascii(string text) { return Encoding.ASCII.GetBytes(text); }

        private static string NewDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "hsi-service-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static void Ok(ResultClass result) { Assert.True(result, result.ErrorMessage + " " + result.Details); }

        [Fact]
        public void FirmwareFileFromHexAndPlatformIsTransmittedVerifiedAndActivated()
        {
            string dir = NewDirectory();
            byte[] image = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
            var hex = new StringBuilder();
            for (int a = 0; a < 32; a += 16)
            {
                byte[] record = new byte[] { 16, 0, (byte)a, 0 }.Concat(image.Skip(a).Take(16)).ToArray();
                hex.AppendLine(":" + BitConverter.ToString(record).Replace("-", "") + ((byte)-record.Sum(b => b)).ToString("X2"));
            }
            hex.AppendLine(":00000001FF");
            File.WriteAllText(Path.Combine(dir, "fw.hex"), hex.ToString());
            PlatformSettingsClass platform = PlatformSettingsClass.GetInstance();
            platform.Clear();
            platform.ProcedureId = FirmwareUpdateProcedureIdEnum.ProcedureStandard;
            platform.PlatformId = 7;
            platform.PacketSize = 16;
            platform.SetSize(0, 32);
            Ok(platform.SaveToFile(Path.Combine(dir, "Platform-7.xml")));
            var settings = new FirmwareSettingsClass { FirmwareName = "HSI", Version = 1, Release = 2, PlatformId = 7, HexFileCount = 1 };
            settings.SetHexFile(0, Path.Combine(dir, "fw.hex"));
            settings.OutputPath = Path.Combine(dir, "out.hefwf");
            var made = new FirmwareUpdateFileClass();
            Ok(made.LoadFromConfiguration(settings, Path.Combine(dir, "Platform.xml")));
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");   // saved where dates read day first
            Ok(made.SaveToFile());
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");   // loaded where they read month first
            var file = new FirmwareUpdateFileClass();
            try
            {
                Ok(file.LoadFromFile(Path.Combine(dir, "HSI_V01_R02.hefwf")));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal(made.Date.ToString("s"), file.Date.ToString("s"));

            var flash = new byte[32];
            var messages = new List<MessageNumberEnum>();
            var port = new DevicePortClass();
            port.Answer = (a, n, d) =>
            {
                messages.Add((MessageNumberEnum)n);
                switch ((MessageNumberEnum)n)
                {
                    case MessageNumberEnum.FwuIdentify: return new byte[] { 3, 0, 7, 0 };
                    case MessageNumberEnum.DeviceState: return new byte[] { (byte)DeviceModeEnum.BootLoader, 0, 0 };
                    case MessageNumberEnum.FwuDataToSlave:
                        Array.Copy(d, 4, flash, BitConverter.ToInt32(d, 0), d.Length - 4);
                        return new byte[] { 0 };
                    case MessageNumberEnum.FwuDataToMaster:
                        return flash.Skip(BitConverter.ToInt32(d, 0)).Take(16).ToArray();
                    default: return new byte[] { 0 };
                }
            };
            var device = port.Connect();
            device.FirmwareUpdateManager = new FirmwareUpdateManagerClass(file);

            Ok(new CompleteFirmwareUpdateJobClass(device, true).Execute());

            Assert.Equal(image, flash);
            Assert.Equal(MessageNumberEnum.FwuActivate, messages.Last());
            Assert.NotEmpty(port.Stray);   // the 0xF0 sequence before the bootloader is addressed
            Assert.All(port.Stray, b => Assert.Equal(0xF0, b));
        }

        [Fact]
        public void ManualEntryWithABadNumberIsRefusedAndSavedEntriesLoadAgain()
        {
            var entries = new ManualEntryHandlerClass();
            Assert.False(entries.AddListItem('a', "x1", "01 02", true, ""));
            Assert.False(entries.AddListItem('a', "300", "01 02", true, ""));
            Assert.True(entries.AddListItem('a', "12", "01 02", true, ""));
            var stream = new MemoryStream();
            Ok(XmlWriterClass.SaveToBinaryStream(stream, entries.WriteToXml));
            stream.Position = 0;
            var loaded = new ManualEntryHandlerClass();
            Ok(XmlReaderClass.LoadFromBinaryStream(stream, loaded.ReadFromXml));
            Assert.Equal(12, loaded.CommandListEntries.Single().Number);
        }

        [Fact]
        public void TestBenchOutputIsWrittenAndInputRead()
        {
            string dir = NewDirectory();
            File.WriteAllText(Path.Combine(dir, "IoGroup-5.xml"),
                "<?xml version=\"1.0\"?>\r\n<HsiIoStructure Id=\"5\" Version=\"2\">\r\n" +
                "<InputChannels><Channel Type=\"int16\" Name=\"In\" Caption=\"Input\" Decimals=\"1\" LowerValue=\"-100\" UpperValue=\"100\" /></InputChannels>\r\n" +
                "<OutputChannels><Channel Type=\"uint16\" Name=\"Out\" Caption=\"Output\" Decimals=\"2\" LowerValue=\"0\" UpperValue=\"10\" /></OutputChannels>\r\n" +
                "</HsiIoStructure>\r\n");
            byte[] written = null;
            var port = new DevicePortClass();
            port.Answer = (a, n, d) =>
            {
                switch ((MessageNumberEnum)n)
                {
                    case MessageNumberEnum.IoGroupIds: return new byte[] { 5, 0 };
                    case MessageNumberEnum.IoOutput: written = d; return new byte[] { 0 };
                    case MessageNumberEnum.IoInput: return BitConverter.GetBytes((short)-123);
                    case MessageNumberEnum.TestState: return d;
                    default: return new byte[] { 0 };
                }
            };
            var device = port.Connect();
            var prepare = new PrepareTestBenchDialogJobClass(device, true);
            Ok(prepare.Execute());
            Ok(device.TestBenchManager.LoadFromXmlFile(prepare.IoGroupId, dir));
            device.TestBenchManager.GetOutputChannel("Out").Data = "1.5";

            Ok(new TransferTestBenchDataJobClass(device).Execute());

            Assert.Equal(BitConverter.GetBytes((ushort)150), written);
            Assert.Equal(-12.3, device.TestBenchManager.GetInputChannelValue("In"), 6);
        }

        [Fact]
        public void TableIsReadExportedToCsvImportedAndWrittenBack()
        {
            byte[] rows = new byte[] { 10, 0, 1, 0, 20, 0, 2, 0, 30, 0, 3, 0 };
            byte[] written = null;
            var port = new DevicePortClass();
            port.Answer = (a, n, d) =>
            {
                switch ((MessageNumberEnum)n)
                {
                    case MessageNumberEnum.IoGroupIds: return new byte[] { 5, 0 };
                    case MessageNumberEnum.TableList: return Ascii("Curve;Limits");
                    case MessageNumberEnum.SelectTable:
                        return Ascii("Pressure".PadRight(14, '\0')).Concat(new byte[] { (byte)DialogElementEnum.Int16, 1 })
                            .Concat(Ascii("Step".PadRight(14, '\0'))).Concat(new byte[] { (byte)DialogElementEnum.Uint16, 0 }).ToArray();
                    case MessageNumberEnum.InternalTableToMaster: return rows.Skip(BitConverter.ToInt32(d, 0)).Take(8).ToArray();
                    case MessageNumberEnum.InternalTableToSlave:
                        if (d.Length > 4) written = (written ?? new byte[0]).Concat(d.Skip(4)).ToArray();
                        return new byte[] { 0 };
                }
                return null;
            };
            var device = port.Connect();
            Ok(new InitializeTableJobClass(device).Execute());
            Assert.Equal(new[] { "Curve", "Limits" }, device.TableManager.TableList);
            device.TableManager.CurrentSelectedTableIndex = 0;
            Ok(new ReceiveCompleteTableJobClass(device).Execute());
            Assert.Equal(2.0, device.TableManager.GetValue(0, 1), 6);

            PathClass csv = Path.Combine(NewDirectory(), "table.csv");
            Ok(device.TableManager.SaveDataToFile(csv));
            device.TableManager.SetValue(9, 1, 2);
            Ok(device.TableManager.LoadDataFromFile(csv));
            Ok(new TransmitTableDataJobClass(device).Execute());

            Assert.Equal(rows, written);
        }

        [Fact]
        public void PasswordLogonIsRefusedThenAccepted()
        {
            var port = new DevicePortClass();
            port.Answer = (a, n, d) => Ascii(Encoding.ASCII.GetString(d) == "Logon secret" ? "Logged on" : "Wrong password");
            var device = port.Connect();
            device.PasswordManager.Mode = MelriNo.Hsi.Device.Service.PasswordModeEnum.Logon;

            device.PasswordManager.SetCommand("guess");
            Ok(new TransmitCommandJobClass(device, device.PasswordManager.CommandData).Execute());
            Assert.Equal("Wrong password", device.PasswordManager.CommandData.ResultText);

            device.PasswordManager.SetCommand("secret");
            Ok(new TransmitCommandJobClass(device, device.PasswordManager.CommandData).Execute());
            Assert.Equal("Logged on", device.PasswordManager.CommandData.ResultText);
        }

        [Fact]
        public void DeviceRecordingIsSavedAsRecordingWithItsSamples()
        {
            var header = new MemoryStream();
            var w = new BinaryWriter(header);
            w.Write(new byte[] { 1, 0, 0, 0 });
            w.Write(3u); w.Write(0); w.Write(0u); w.Write(0u);
            w.Write(0); w.Write(1000); w.Write((short)0); w.Write((short)1000);
            w.Write(Ascii("T1".PadRight(10, '\0') + "bar".PadRight(8, '\0')));
            w.Write(new byte[] { 1, 2 });
            byte[] samples = new short[] { 10, 20, 30 }.SelectMany(v => BitConverter.GetBytes(v)).ToArray();
            byte[] entry = BitConverter.GetBytes((short)4).Concat(new byte[2]).Concat(Ascii("Log".PadRight(32, '\0')))
                .Concat(BitConverter.GetBytes(42)).Concat(BitConverter.GetBytes(0u)).ToArray();
            byte[] file = null;
            var port = new DevicePortClass();
            port.Answer = (a, n, d) =>
            {
                switch ((MessageNumberEnum)n)
                {
                    case MessageNumberEnum.CreateDirectory: return new byte[] { 1, 0 };
                    case MessageNumberEnum.DirectoryEntry: return entry.Skip(BitConverter.ToInt32(d, 0)).ToArray();
                    case MessageNumberEnum.RequestFile:
                        Assert.Equal(4, BitConverter.ToInt16(d, 0));
                        file = BitConverter.ToInt16(d, 2) == 0 ? header.ToArray() : samples;
                        return new byte[] { 0 };
                    case MessageNumberEnum.FileToMaster: return file.Skip(BitConverter.ToInt32(d, 0)).Take(32).ToArray();
                }
                return null;
            };
            var device = port.Connect();
            device.Id.Parse("HSI     V01.02  ");
            Ok(new ReceiveRecordingDirectoryJobClass(device).Execute());
            Assert.Equal(42, device.RecordingDirectoryEntries.Single().Number);
            var manager = new SaveToFileManagerClass { FileEntries = device.RecordingDirectoryEntries, Extension = "herf4" };
            manager.DestinationFolder = NewDirectory() + Path.DirectorySeparatorChar;
            manager.UpdateNewFileNames();

            Ok(new ReceiveRecordingsFromDirectoryJobClass(device, manager).Execute());

            var recording = new MelriNo.Recording.RecordingClass { FilePath = manager.NewFileNames[0] };
            Ok(recording.LoadFromFile());
            Assert.EndsWith("Log-00042.herf4", (string)manager.NewFileNames[0]);
            Assert.Equal("T1", recording.MetaData.GetChannel(0).Name);
            Assert.Equal(3.0, recording.Data.GetChannel(0).Values.GetValue(2), 6);
        }

        [Fact]
        public void ProductionFacadeIdentifiesSetsTestStateAndTunnelsI2c()
        {
            bool testState = false;
            var port = new DevicePortClass();
            port.Answer = (a, n, d) =>
            {
                Assert.Equal('b', a);
                switch ((MessageNumberEnum)n)
                {
                    case MessageNumberEnum.DeviceId: return Ascii(d[0] == 0x69 ? "HSI-INT V02.03  " : "HSI     V01.02  ");
                    case MessageNumberEnum.TestState:
                        if (d.Length > 0) testState = d[0] != 0;
                        return new[] { (byte)(testState ? 1 : 0) };
                    case MessageNumberEnum.I2cTunnel: return new byte[] { 0, (byte)(d[4] + 1), (byte)(d[5] + 1) };
                }
                return null;
            };
            port.Open(new MelriNo.Ports.PortSettingsClass());
            var dut = new MelriNo.Hsi.Production.DeviceUnderTestClass(new BpConnectionClass(port) { DefaultResponseTimeout = TimeSpan.FromMilliseconds(200) });
            dut.SetDeviceAddress('b');

            dut.Id.Receive();
            dut.TestState.Transmit(true);
            IList<byte> received = dut.I2cTunnel.Transfer(0x50, new byte[] { 1, 2 }, 2, 0);

            Assert.Equal("HSI-INT V02.03", dut.Id.Text);
            Assert.True(dut.TestState.Receive());
            Assert.Equal(new byte[] { 2, 3 }, received);
        }

        [Fact]
        public void ProductionConfigurationSavesAGroupWithItsCrcAndLoadsItBack()
        {
            string dir = NewDirectory();
            File.WriteAllText(Path.Combine(dir, "ConfigGroup-5.xml"), "<HsiConfigStructureFile><TextSection><TextList IsoCode=\"en\" Id=\"0\" Caption=\"English\">"
                + "<TextItem Id=\"1\">Gain</TextItem><TextItem Id=\"2\">Settings</TextItem></TextList></TextSection><ConfigSectionList>"
                + "<ConfigSection Id=\"1\" Name=\"S\"><Element TextId=\"1\" Type=\"9\" Name=\"Gain\" /></ConfigSection></ConfigSectionList>"
                + "<GroupList><Group TextId=\"2\" Id=\"5\" Name=\"G\" SectionCount=\"1\">1</Group></GroupList></HsiConfigStructureFile>");
            var configuration = new MelriNo.Hsi.Production.DeviceUnderTestClass(null).Configuration;
            configuration.LoadXml(5, dir);
            configuration.SetNumber("S", "Gain", 7);
            string file = Path.Combine(dir, "group.html");

            configuration.SaveGroup("G", file, "test");
            configuration.SetNumber("S", "Gain", 0);
            string crc = configuration.LoadGroup("G", file);

            Assert.Equal(7, configuration.GetNumber("S", "Gain"));
            string html = File.ReadAllText(file, Encoding.GetEncoding("ISO-8859-1"));
            int body = html.IndexOf("<body>") + 6;
            var bodyCrc = new Crc32Class();
            foreach (char c in html.Substring(body, html.IndexOf("</body>") - body).Where(c => c != '\r' && c != '\n')) bodyCrc.UpdateByte((byte)c);
            Assert.Equal(bodyCrc.Value, uint.Parse(crc, System.Globalization.NumberStyles.HexNumber));
        }
    }
}
