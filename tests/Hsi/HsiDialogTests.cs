using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Firmware.Forms;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Forms;
using MelriNo.Hsi.Jobs;
using MelriNo.Io;
using MelriNo.Tests.HmgWin;
using MelriNo.Tests.Recording;
using Xunit;
using static MelriNo.Tests.RecordingForms.ViewDialogTests;

namespace MelriNo.Tests.Hsi
{
    /// <summary>
    /// MelriNoHsiForms's sensor information, frame trace and CRC dialogs as the HSI demo dialog opens them, under Xvfb.
    /// </summary>
    public class HsiDialogTests
    {
        [Fact]
        public void SensorInformationShowsALineForEachChannelTheDeviceReports()
        {
            byte[] channel = BitConverter.GetBytes(-1000).Concat(BitConverter.GetBytes(1000)).Concat(new byte[4])
                .Concat(Encoding.ASCII.GetBytes("Pressure\0\0bar\0\0\0\0\0")).Concat(new byte[] { 1, 2 }).ToArray();
            var port = new DevicePortClass();
            port.Answer = (a, n, d) =>
            {
                ushort block = BitConverter.ToUInt16(d, 0);
                if (block == 0) return new byte[] { 2, 0, 0, 0 }.Concat(new byte[12]).ToArray();
                if (block == 16) return new byte[] { 64, 0, 2, 0, 3, 0, 0, 0, 3, 0, 0, 0, 3, 0, 0, 0 };   // packet size, no features, 2 channels
                return channel.Concat(channel).Skip(block - 32).Take(16).ToArray();
            };
            DeviceClass device = port.Connect();
            Assert.True(new ReceiveInformationJobClass(device).Execute());

            var dialog = new SensorInformationDialogClass("SensorInformationDialog", device);
            dialog.Show();
            try
            {
                PictureBox box = Find<PictureBox>(Application.OpenForms.Cast<Form>().Last(), "SensorInformationPicutreBox");
                using (Bitmap image = new Bitmap(box.Width, box.Height))
                {
                    box.DrawToBitmap(image, new Rectangle(Point.Empty, box.Size));
                    string[] rows = Enumerable.Range(0, image.Height).Select(y => new string(Enumerable.Range(0, image.Width).Select(x => image.GetPixel(x, y).GetBrightness() < 0.5f ? '#' : ' ').ToArray())).ToArray();
                    int[] lines = Enumerable.Range(0, rows.Length).Where(y => rows[y].Contains('#') && (y == 0 || !rows[y - 1].Contains('#'))).ToArray();
                    Assert.Equal(8 + 2, lines.Length);   // general (4), channel count, packet size, features, "Channels", one line a channel
                    // Both channels report alike, so only their numbered captions ("Ch. 1", "Ch. 2") tell the two lines apart.
                    Func<int, string> line = top => string.Concat(rows.Skip(top).Take(lines[9] - lines[8]));
                    Assert.NotEqual(line(lines[8]), line(lines[9]));
                }
            }
            finally
            {
                dialog.Close();
            }
        }

        [Fact]
        public void TraceDialogListsTheFramesAndDecodesTheSelectedOne()
        {
            var port = new DevicePortClass { Answer = (a, n, d) => Encoding.ASCII.GetBytes("HSI     V01.02  ") };
            DeviceClass device = port.Connect();
            var dialog = new TraceDialogClass("Trace");
            dialog.Show();
            try
            {
                dialog.Device = device;   // as the demo dialog's UpdateTraceDialog
                Assert.True(new ReceiveIdJobClass(device).Execute());
                Form form = Application.OpenForms.Cast<Form>().Last();
                ListBox frames = Find<ListBox>(form, "TraceListBox");
                FormsTests.WaitFor(() => frames.Items.Count >= 3);
                frames.SelectedIndex = 2;   // after "TraceEnabled" and the request: the reply
                ListBox decode = Find<ListBox>(form, "DecodeListBox");
                decode.SelectedIndex = 4;
                Assert.Equal("Adr \"*\" Nr 1 DeviceId\r\n|Adr Hex Ch|==========|  0: 48  H|  1: 53  S|i8:  72|u8:  72|i16: 21320|u16: 21320|i32: 541676360|u32: 541676360",
                    string.Join("|", decode.Items.Cast<object>().Skip(1).Take(5).Concat(Find<ListBox>(form, "DetailListBox").Items.Cast<object>().Take(6))));   // data from byte 0 ("HSI ")
            }
            finally
            {
                dialog.Close();
            }
        }

        [Fact]
        public void CrcDialogVerifiesTheCrcStoredInABinaryFile()
        {
            byte[] data = Enumerable.Range(1, 8).Select(i => (byte)i).ToArray();
            var crc = new Crc16Class();
            foreach (byte b in data) crc.UpdateByte(b);
            PathClass path = Path.Combine(RecordingTests.NewDirectory(), "image.bin");
            File.WriteAllBytes(path, data.Concat(BitConverter.GetBytes(crc.Value)).Concat(new byte[6]).ToArray());
            var binaryData = new BinaryDataClass();
            Assert.True(binaryData.LoadFromBin(path, 0));   // as the demo dialog loads the chosen file

            new CrcDialogClass(binaryData).Show();
            Form form = Application.OpenForms.Cast<Form>().Last();
            Find<TextBox>(form, "AddressTextBox").Text = "8";
            Find<TextBox>(form, "StartAddressTextBox").Text = "0";
            Find<TextBox>(form, "EndAddressTextBox").Text = "7";
            string message = null;
            RunModal(() => { Find<Button>(form, "VerifyCrcButton").PerformClick(); return MessageResultEnum.Ok; }, shown =>
            {
                message = string.Join("|", HmgWinStartTests.AllControls(shown).Where(c => c is Label || c is TextBox).Select(c => c.Text));
                shown.Close();
            });
            Assert.Equal("Note|No error.|Details", message);
            Assert.Equal(crc.Value.ToString("X4"), Find<TextBox>(form, "CrcTextBox").Text);
            form.Close();
        }
    }
}
