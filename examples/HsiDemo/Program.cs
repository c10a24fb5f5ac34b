/*
 * HSI demo: opens the HSI device demo dialog (MelriNoHsiForms DemoDialogClass). Connect it to an HSI sensor,
 * or to the stand-in sensor stubs/HsiSensor, through its connection settings. With the argument
 * "hcsip" it opens the CAN addressing dialog instead (HcsiPExample.cs); with "production <port>"
 * it runs the production facade on that serial port and prints what it reads to the console
 * (ProductionExample.cs).
 */
using System;
using System.Windows.Forms;

using MelriNo.Hsi.Device.Forms;
using MelriNo.Io;

namespace Examples.HsiDemo
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            if (args.Length > 1 && args[0] == "production")
            {
                // Console only, needs no display.
                ProductionExample.Run(args[1], DirectoryConstants.XmlPath);
                return;
            }
            Application.EnableVisualStyles();
            if (args.Length > 0 && args[0] == "hcsip")
            {
                HcsiPExample.Run();
                return;
            }
            Application.Run(new DemoDialogClass().Show());
        }
    }
}
