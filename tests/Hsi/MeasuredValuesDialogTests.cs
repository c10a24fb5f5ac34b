using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Jobs;
using Xunit;

namespace MelriNo.Tests.Hsi
{
    /// <summary>
    /// MelriNoHsiForms's measured values dialog as the HSI demo opens it, closed while it polls.
    /// </summary>
    public class MeasuredValuesDialogTests
    {
        /// <summary>A device on a port that answers the information requests, not the measured values.</summary>
        private static DevicePortClass SilentPort(DeviceClass device)
        {
            var port = new DevicePortClass();
            port.Answer = (a, n, d) =>
            {
                if (d.Length == 0) return null;   // the measured values are not answered
                return BitConverter.ToUInt16(d, 0) == 16 ? new byte[] { 64, 0, 0, 0, 3, 0, 0, 0, 3, 0, 0, 0, 3, 0, 0, 0 } : new byte[] { 2 }.Concat(new byte[15]).ToArray();
            };
            port.Connect(device);
            Assert.True(new ReceiveInformationJobClass(device).Execute());
            ((BpConnectionClass)device.Connection).DefaultResponseTimeout = TimeSpan.FromMinutes(1);
            return port;
        }

        [Fact]
        public void ClosingWhilePollingEndsTheRunningReadAndStartsNoOther()
        {
            var device = new DeviceClass { Address = 'a', Id = new IdClass() };
            DevicePortClass port = SilentPort(device);
            int requests = port.Requests.Count;
            port.Launcher.Start();
            try
            {
                new MeasuredValuesDialogClass("HsiDemo.MeasuredValues", device, true).Show();
                Form form = Application.OpenForms.Cast<Form>().Last();
                FormsTests.WaitFor(() => port.Requests.Count > requests);   // a read waits for its answer
                requests = port.Requests.Count;

                form.Close();   // as the title bar's close

                FormsTests.WaitFor(() => form.IsDisposed);
                Assert.True(form.IsDisposed);
                Assert.Equal(requests, port.Requests.Count);
            }
            finally
            {
                port.Launcher.Stop();
            }
        }

        /// <summary>
        /// The demo's Disconnect, or its main window's close, while the measured values
        /// dialog polls leaves the connection to the dialog, which closes once its read has ended;
        /// the main window's close then disconnects and ends the demo.
        /// </summary>
        [Fact]
        public void DemoDisconnectWhilePollingWaitsForTheMeasuredValuesDialog()
        {
            var demo = new DemoDialogClass();
            demo.Device.Address = 'a';
            demo.Device.Id = new IdClass();
            DevicePortClass port = SilentPort(demo.Device);
            typeof(DemoDialogClass).GetField("port", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(demo, port);
            port.Launcher.Start();
            Form main = demo.Show();
            int requests = port.Requests.Count;
            HsiDemoServiceTests.Call(demo, "MeasuredValuesClick", null, null);
            Form values = Application.OpenForms.Cast<Form>().Last();
            FormsTests.WaitFor(() => port.Requests.Count > requests);

            HsiDemoServiceTests.Call(demo, "Disconnect");

            Assert.NotNull(demo.Device.Connection);
            main.Close();   // refused as well while the dialog has not closed
            Assert.False(main.IsDisposed);
            FormsTests.WaitFor(() => values.IsDisposed);
            Assert.True(values.IsDisposed);
            main.Close();
            FormsTests.WaitFor(() => main.IsDisposed);
            Assert.True(main.IsDisposed);
            Assert.Null(demo.Device.Connection);
        }
    }
}
