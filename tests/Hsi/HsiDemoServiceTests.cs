using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Device.Service.Forms;
using MelriNo.Ports;
using Xunit;

namespace MelriNo.Tests.Hsi
{
    /// <summary>
    /// The HSI demo (MelriNoHsiForms DemoDialogClass) and its service dialogs as the demo opens them.
    /// </summary>
    public class HsiDemoServiceTests
    {
        internal static object Call(object target, string method, params object[] arguments)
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
            FormsTests.WaitFor(() => canPort.Launcher.State == AsyncLauncherClass.StateEnum.Started);

            Call(demo, "Disconnect");

            FormsTests.WaitFor(() => canPort.Launcher.State == AsyncLauncherClass.StateEnum.Stopped);
            Assert.Equal(AsyncLauncherClass.StateEnum.Stopped, canPort.Launcher.State);
        }

        [Fact]
        public void DeviceClockDateOutsideItsRangeIsMarkedAndNotSent()
        {
            var dialog = new DateTimeDialogClass("HsiDemo.Clock", new DeviceClass(), false);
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
                var dialog = new PassThroughModeDialogClass("HsiDemo.PassThrough", device, 2);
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
        public void BusAddressDialogSendsTheOneCharacterAddress()
        {
            var port = new DevicePortClass { Answer = (address, number, data) => data };
            DeviceClass device = port.Connect();
            port.Launcher.Start();
            try
            {
                var dialog = new AddressDialogClass("HsiDemo.Address", device, 'a');
                dialog.Show();
                Field<PageClass>(dialog, "page").SetText("AddressTextBox", "g");

                Call(dialog, "ApplyButtonClick", null, new FooterEventArgs(null, FooterButtonEnum.Apply, false));

                FormsTests.WaitFor(() => device.Address == 'g');
                Assert.Equal('g', device.Address);
                dialog.Close();
            }
            finally
            {
                port.Launcher.Stop();
            }
        }
    }
}
