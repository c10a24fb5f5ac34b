/*
 * HSI demo: opens the HSI device demo dialog (007 DemoDialogClass). Connect it to an HSI sensor,
 * or to the stand-in sensor stubs/HsiSensor, through its connection settings.
 */
using System;
using System.Windows.Forms;

using MelriNo.Hsi.Device.Forms;

namespace Examples.HsiDemo
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new DemoDialogClass().Show());
        }
    }
}
