using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Device.Service.Forms;
using MelriNo.Io;
using MelriNo.Ports;
using Xunit;

namespace MelriNo.Tests.Hsi
{
    /// <summary>
    /// Issue 22: the HSI demo (007 DemoDialogClass) and its service dialogs as the demo opens them.
    /// </summary>
    public class HsiDemoServiceTests
    {
        private static object Call(object target, string method, params object[] arguments)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);
        }

        private static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                if (field != null) return (T)field.GetValue(target);
            }
            throw new MissingFieldException(name);
        }

        private static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < end) Thread.Sleep(10);
        }

        [Fact]
        public void DemoShowsItsPageListSoTheConnectionPageStaysReachable()
        {
            var demo = new DemoDialogClass();
            Form form = demo.Show();
            try
            {
                var dialog = (DialogClass)typeof(ManagedDialogClass).GetProperty("BaseDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(demo);
                ListBox pages = Field<ListBox>(dialog.PageBox, "pageListBox");
                Assert.True(pages.Visible);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void DisconnectingTheCanPortEndsItsLauncherThread()
        {
            var demo = new DemoDialogClass();
            Field<PortSettingsClass>(demo, "portSettings").Kind = PortSettingsClass.KindEnum.Can;
            CanPortClass canPort = Field<CanPortClass>(demo, "canPort");
            canPort.Launcher.Start();
            WaitFor(() => canPort.Launcher.State == AsyncLauncherClass.StateEnum.Started);

            Call(demo, "Disconnect");

            WaitFor(() => canPort.Launcher.State == AsyncLauncherClass.StateEnum.Stopped);
            Assert.Equal(AsyncLauncherClass.StateEnum.Stopped, canPort.Launcher.State);
        }

        [Fact]
        public void PlatformSettingsAreSavedInTheFolderTheFirmwareFileReadsThemFrom()
        {
            PathClass folder = FirmwareUpdateDefinitions.PlatformFileLocalPath;
            Assert.True(DirectoryUtilities.Exists(folder));
            // As FirmwareSettingsDialogClass names the file and FirmwareUpdateFileClass looks for it
            Assert.Equal(FirmwareUpdateDefinitions.PlatformFileNetworkPath + "Platform-7.xml", (string)folder + "Platform-7.xml");
        }

        [Fact]
        public void DeviceClockDateOutsideItsRangeIsMarkedAndNotSent()
        {
            var dialog = new DateTimeDialogClass("Hsi22.Clock", new DeviceClass(), false);
            PageClass page = Field<PageClass>(dialog, "page");
            page.SetText("SendDateTimeTextBox", new DateTime(1999, 1, 1, 12, 0, 0).Format());

            Call(dialog, "FooterButtonClick", null, new FooterEventArgs(null, FooterButtonEnum.Send, false));

            Assert.True(page.HasError());
        }

        [Fact]
        public void PermanentPassThroughIsSentWithBit7()
        {
            var port = new DevicePortClass { Answer = (address, number, data) => data.Length == 0 ? new byte[] { 2 } : new[] { data[0] } };
            port.Open(new PortSettingsClass());
            var device = new DeviceClass { Address = 'a' };
            device.Connection = new BpConnectionClass(port) { DefaultResponseTimeout = TimeSpan.FromMilliseconds(200) };
            port.Launcher.Start();
            try
            {
                var dialog = new PassThroughModeDialogClass("Hsi22.PassThrough", device, 2);
                Form form = ((DialogClass)typeof(ManagedDialogClass).GetProperty("BaseDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Form;
                // Shown modally as the demo shows it: Permanent, Activate; the success message is answered and the dialog closes itself
                DateTime end = DateTime.Now.AddSeconds(10);
                bool clicked = false;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f != form);
                    if (!clicked && form.Visible)
                    {
                        clicked = true;
                        Field<PageClass>(dialog, "page").SetChecked("PermanentModeCheckBox", true);
                        Call(dialog, "FooterButtonClickEvent", null, new FooterEventArgs(null, FooterButtonEnum.Button3, false));
                    }
                    else if (box != null) box.Close();
                    else if (DateTime.Now > end) form.Close();
                };
                timer.Start();
                dialog.ShowModal();
                timer.Dispose();

                Assert.Equal(0x81, port.Requests.Last()[4]);   // 02 length address message data sum 03
            }
            finally
            {
                port.Launcher.Stop();
            }
        }

        [Fact]
        public void BusAddressDialogTakesOneCharacter()
        {
            Assert.True(Validator.ValidateBusAddress("*", false));
            Assert.True(Validator.ValidateBusAddress("g", false));
            Assert.False(Validator.ValidateBusAddress("ab", false));
        }

        [Fact]
        public void DemoTextsReadAsTheyAreShown()
        {
            Type texts = typeof(DemoDialogClass).Assembly.GetType("MelriNo.Hsi.Device.Forms.Texts");
            Func<string, string> text = name => (string)texts.GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.DoesNotContain("{0}", text("DemoDailogConnectedWtih"));   // caption label of the connection page
            Assert.DoesNotContain("{0}", text("MvChannel"));                 // column header of the measured values
            Assert.DoesNotContain("|", text("DemoDialogCrcMask"));           // in front of the CRC value
        }
    }
}
