// Tests of HmgWin's device jobs through the dialogs' own code against a scripted byte peer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using MelriNo.Document.Forms;
using MelriNo.Firmware;
using MelriNo.Forms;
using MelriNo.Hsi.Connection;
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.Forms;
using MelriNo.Hmg4k.Device.OnlineRecording;
using MelriNo.Hmg4k.Jobs;
using MelriNo.Io;
using MelriNo.Ports;
using MelriNo.Recording;
using MelriNo.Tests.Hsi;
using Xunit;

namespace MelriNo.Tests.Hmg4k
{
    public class DeviceJobsTests
    {
        /// <summary>
        /// Answers by request: two channels, their values, the recording settings, prepare/start,
        /// and polls that deliver one record each for the first five polls (A1 = n, A2 = 10 n) and
        /// finish on the stop command.
        /// </summary>
        internal class RecordingPeer : ScriptedPeerClass
        {
            public Hmg4kDeviceClass Device;
            private int sent;

            /// <summary>A device on a new peer, with single-curve recording settings and its channels read.</summary>
            internal static RecordingPeer Connect()
            {
                var peer = new RecordingPeer { Device = new Hmg4kDeviceClass() };
                peer.Device.Connection = new MelriNo.Hmg4k.Connection.BpConnectionClass(peer);
                peer.Device.RecordingConfiguration.RecordingMode = MelriNo.Hmg4k.Device.Configurations.RecordingConfigurationClass.RmSingleCurve;
                peer.Device.RecordingConfiguration.CurveSampleRate = 1;
                peer.Device.RecordingConfiguration.FolderName = "Rec";
                peer.Device.RecordingConfiguration.FileName = "Test";
                Assert.True(new ReceiveExtendedMeasurementValuesJobClass(peer.Device).Execute());
                peer.Launcher.Start();
                return peer;
            }

            protected override void InternalTransmitData(byte[] data, int offset, int count)
            {
                var content = (ContentTypeEnum)BitConverter.ToInt32(data, offset + 8);
                int argument = count >= 28 ? BitConverter.ToInt32(data, offset + 20) : 0;
                switch (content)
                {
                    case ContentTypeEnum.MeasurementChannelInformationsToMaster:
                        ReplyChannels("Pressure", "Flow");
                        break;
                    case ContentTypeEnum.MeasurmentValuesToMaster:
                        Reply(content, w =>
                        {
                            w.WriteInt32(2);
                            w.WriteInt32(0);
                            for (int i = 0; i < 2; i++) { w.WriteUInt32(0); w.WriteSingle(7); w.WriteSingle(7); }
                        });
                        break;
                    case ContentTypeEnum.RecordingConfigurationToMaster:
                        Reply(content, Device.RecordingConfiguration.WriteToBuffer);
                        break;
                    case ContentTypeEnum.StartOnlineRecording:
                        Reply(content, w =>
                        {
                            if (argument == 0) { w.WriteInt32(1); return; }
                            w.WriteUInt32(0);       // state key
                            w.WriteInt32(100);      // ticks per sample: 10 ms
                            w.WriteInt32(1000);     // max record count
                        });
                        break;
                    case ContentTypeEnum.OnlineRecording:
                        bool stop = argument == (int)RecordingCommandEnum.Stop;
                        bool record = !stop && sent < 5;
                        if (record) sent++;
                        int n = sent;
                        Reply(content, w =>
                        {
                            w.WriteUInt32(stop ? 4u : 3u);
                            w.WriteDouble(n * 0.01);
                            w.WriteInt32(record ? 1 : 0);
                            if (record) { w.WriteInt32(0); w.WriteInt32(n); w.WriteInt32(0); }
                            w.WriteSingle(n);
                            w.WriteSingle(10 * n);
                        });
                        break;
                }
                base.InternalTransmitData(data, offset, count);
            }
        }

        [Fact]
        public void OnlineRecordingStartedAndStoppedFromTheDialogReachesTheDocumentManager()
        {
            var peer = RecordingPeer.Connect();
            var device = peer.Device;
            var documents = new FormsDocumentManagerClass((path, mode) => null, true);
            var dialog = new MeasurementValuesDialogClass("HmgWin", "DeviceJobs.MeasurementValues", device, null, documents, null);
            try
            {
                dialog.Show();
                dialog.StartRecording();
                FormsTests.WaitFor(() => dialog.OnlineRecording?.MetaData?.Common?.RecordCount == 5);
                dialog.StopRecording();
                FormsTests.WaitFor(() => documents.OpenDocuments.Count == 1);

                var recording = Assert.IsAssignableFrom<RecordingClass>(Assert.Single(documents.OpenDocuments));
                Assert.Equal(RecordingStateEnum.Finished, ((OnlineRecordingClass)recording).State);
                Assert.Equal(2, recording.MetaData.Common.ChannelCount);
                Assert.Equal(5, recording.MetaData.Common.RecordCount);
                for (int i = 0; i < 5; i++)
                {
                    Assert.Equal(i + 1.0, recording.Data.GetChannel(0).Values.GetValue(i));
                    Assert.Equal(10 * (i + 1.0), recording.Data.GetChannel(1).Values.GetValue(i));
                }
            }
            finally
            {
                dialog.Close();
                peer.Launcher.Stop();
            }
        }
        /// <summary>
        /// A bootloader behind an HSI port: identifies as procedure 3 (platform 0), goes to boot
        /// mode on enable, keeps the blocks it is sent (refusing the one at RefuseOffset) and sends
        /// them back for the verify.
        /// </summary>
        private class BootloaderPort : DevicePortClass
        {
            public readonly byte[] Memory = Enumerable.Repeat((byte)0xFF, 64).ToArray();
            public int RefuseOffset = -1;
            public bool Activated;
            private byte mode;

            public BootloaderPort()
            {
                Answer = (address, number, data) =>
                {
                    switch ((MessageNumberEnum)number)
                    {
                        case MessageNumberEnum.FwuIdentify: return new byte[] { 3, 0, 0, 0 };
                        case MessageNumberEnum.DeviceState: return new byte[] { mode, 0, 0 };
                        case MessageNumberEnum.FwuEnable: mode = 1; return new byte[] { 0 };
                        case MessageNumberEnum.FwuActivate: Activated = true; mode = 0; return new byte[] { 0 };
                        case MessageNumberEnum.FwuDataToSlave:
                            int offset = BitConverter.ToInt32(data, 0);
                            if (offset == RefuseOffset) return new byte[] { 1 };
                            Array.Copy(data, 4, Memory, offset, data.Length - 4);
                            return new byte[] { 0 };
                        case MessageNumberEnum.FwuDataToMaster:
                            int from = BitConverter.ToInt32(data, 0);
                            return Memory.Skip(from).Take(16).ToArray();
                        default: return new byte[] { 0 };
                    }
                };
            }

            protected override void InternalTransmitData(byte[] data, int offset, int count)
            {
                if (count != 1 || data[offset] != 0xF0)
                {
                    base.InternalTransmitData(data, offset, count);
                }
            }
        }

        private static string FirmwareFile(string dir, byte[] image)
        {
            string hex = Path.Combine(dir, "app.hex");
            var lines = new List<string>();
            for (int address = 0; address < image.Length; address += 16)
            {
                byte[] record = new byte[] { (byte)Math.Min(16, image.Length - address), (byte)(address >> 8), (byte)address, 0 }.Concat(image.Skip(address).Take(16)).ToArray();
                byte sum = (byte)(-record.Sum(b => b));
                lines.Add(":" + string.Concat(record.Concat(new[] { sum }).Select(b => b.ToString("X2"))));
            }
            lines.Add(":00000001FF");
            File.WriteAllLines(hex, lines);
            var platform = PlatformSettingsClass.GetInstance();
            platform.Clear();
            platform.SegmentCount = 1;
            platform.SetStartAddress(0, 0);
            platform.SetEndAddress(0, 63);
            platform.SetEmtyState(0, 0xFF);
            platform.ProcedureId = 3;
            platform.PacketSize = 16;
            platform.BootloaderPlatformId = 12;
            Assert.True(platform.SaveToFile(Path.Combine(dir, "Platform-12.xml")));
            var settings = FirmwareSettingsClass.GetInstance();
            settings.FirmwareName = "HMG4000";
            settings.FirmwareVersion = 1;
            settings.FirmwareRelease = 1;
            settings.ApplicationPlatformId = 21;
            settings.SegmentCount = 1;
            settings.SetSegmentHexFilePath(0, hex);
            var update = new FirmwareUpdateClass();
            ResultClass result = update.LoadFromConfiguration(settings, Path.Combine(dir, "x.xml"), 12);
            Assert.True(result, result.ErrorMessage);
            string file = Path.Combine(dir, "fw.hefwf");
            Assert.True(update.SaveToFile(file));
            return file;
        }

        /// <summary>
        /// Runs the update from the dialog and returns the text of the message it ends with.
        /// </summary>
        private static string RunUpdate(BootloaderPort port, string file)
        {
            var device = new Hmg4kDeviceClass { Connection = new MelriNo.Hmg4k.Connection.BpConnectionClass(port) };
            port.Open(PortSettingsClass.CreateComportSettings("COM1", 460800));
            port.Launcher.Start();
            var dialog = new DeviceUpdateDialogClass("DeviceJobs.DeviceUpdate", device);
            string message = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (form == null) return;
                timer.Stop();
                message = string.Join("\n", Controls(form).OfType<Control>().Where(c => c is Label || c is TextBox).Select(c => c.Text));
                form.Close();
            };
            try
            {
                dialog.Show();
                dialog.LoadFromFile(new PathClass(file));
                timer.Start();
                dialog.StartUpdate();
                FormsTests.WaitFor(() => message != null);
                return message;
            }
            finally
            {
                timer.Stop();
                dialog.Close();
                port.Launcher.Stop();
            }
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in Controls(control)) yield return child;
            }
        }

        [Fact]
        public void FirmwareUpdateSendsTheWholeFileAndAReFusedBlockIsReported()
        {
            string dir = Path.Combine(Path.GetTempPath(), "hmgwin-fwu-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                byte[] image = Enumerable.Range(1, 40).Select(i => (byte)i).ToArray();
                string file = FirmwareFile(dir, image);

                var port = new BootloaderPort();
Assert.Contains("successfully", RunUpdate(port, file));
                Assert.Equal(image, port.Memory.Take(40).ToArray());
                Assert.True(port.Activated);

                port = new BootloaderPort { RefuseOffset = 16 };
                string message = RunUpdate(port, file);
                Assert.DoesNotContain("successfully", message);
                Assert.Contains("NotAcknowledged", message);
                Assert.False(port.Activated);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
