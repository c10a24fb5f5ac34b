using System;
using System.Windows.Forms;

namespace MelriNo.HmgWin
{
    /// <summary>
    /// Entry point: the context opens the first main window, gets the command-line files, and
    /// keeps the message loop running until its last window is closed.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            HmgWinContextClass context = new HmgWinContextClass();
            context.SetNewArgs(args);
            Application.Run(context);
        }
    }
}
