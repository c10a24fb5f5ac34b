/*
 * HSI demo: opens the HSI device demo dialog (007 DemoDialogClass). Connect it to an HSI sensor,
 * or to the stand-in sensor stubs/HsiSensor, through its connection settings. With the argument
 * "hcsip" it opens the CAN addressing dialog instead (HcsiPExample.cs).
 */
using System;
using System.Windows.Forms;

using MelriNo.Hsi.Device.Forms;

namespace Examples.HsiDemo
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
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
