using System;
using System.Linq;
using System.Windows.Forms;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Jobs;
using Xunit;

namespace MelriNo.Tests.Hsi
{
    /// <summary>
    /// Issue 28: 007's measured values dialog as the HSI demo opens it, closed while it polls.
    /// </summary>
    public class MeasuredValuesDialogTests
    {
        [Fact]
        public void ClosingWhilePollingEndsTheRunningReadAndStartsNoOther()
        {
            var port = new DevicePortClass();
            port.Answer = (a, n, d) =>
            {
                if (d.Length == 0) return null;   // the measured values are not answered
                return BitConverter.ToUInt16(d, 0) == 16 ? new byte[] { 64, 0, 0, 0, 3, 0, 0, 0, 3, 0, 0, 0, 3, 0, 0, 0 } : new byte[] { 2 }.Concat(new byte[15]).ToArray();
            };
            DeviceClass device = port.Connect();
            Assert.True(new ReceiveInformationJobClass(device).Execute());
            ((BpConnectionClass)device.Connection).DefaultResponseTimeout = TimeSpan.FromMinutes(1);
            int requests = port.Requests.Count;
            port.Launcher.Start();
            try
            {
                new MeasuredValuesDialogClass("Hsi28.MeasuredValues", device, true).Show();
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
    }
}
