/*
 * HSI demo, CAN addressing: started with the argument "hcsip", the demo opens the HcsiP dialog
 * (MelriNoHsiForms HcsiPDialog: search devices, set or reset a device test id) on a PEAK CAN port opened with
 * the demo's saved connection settings (an adapter, or the stand-in stubs/PcanBasic that the
 * stand-in sensor stubs/HsiSensor builds).
 */
using MelriNo;
using MelriNo.Forms;
using MelriNo.Hsi.Connection.Forms;
using MelriNo.Hsi.Device;
using MelriNo.Io.Forms;
using MelriNo.Ports;

namespace Examples.HsiDemo
{
    internal static class HcsiPExample
    {
        public static void Run()
        {
            FormsApplicationSettings.LoadFromFile();
            var portSettings = new PortSettingsClass();
            portSettings.ReadFromApplicationSettings("UsedPorts", "P01");

            CanPortClass canPort = PortManager.CreatePort<PeakCanPortClass>();
            ResultClass result = canPort.Open(portSettings);
            if (!result)
            {
                StandardWindows.ShowResultMessage(result);
                return;
            }
            canPort.Launcher.Start();
            try
            {
                new HcsiPDialog("HcsiP", new DeviceClass(), canPort, 0, 0).ShowModal();
            }
            finally
            {
                canPort.Launcher.Stop();
                canPort.Close();
            }
        }
    }
}
