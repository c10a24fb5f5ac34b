/*
 * Stand-in HMG 4000 device (stubs/Hmg4kDevice) - NOT the real device.
 *
 * A small console program that a user starts beside HmgWin. It opens a pseudo-terminal pair with
 * socat and plays an HMG 4000 on one end, so that the program's own ComPortClass talks to the
 * other end unchanged. It answers
 *   - the HSI BP identify (004 framing 02 len addr msg data sum 03): DeviceId "HMG4000 ...",
 *     DeviceInfos (signature) and DeviceState;
 *   - then the HMG 4000 frames (006 framing SOF, 0, content, size, CRC32, data, EOF) for every
 *     content type the 006 jobs send, from a small channel setup of its own (ports A and B analog,
 *     port I digital), with computed values (a sine per channel) and online-recording data;
 *   - the HSI firmware update (004's Fwu messages): identify (standard procedure, platform 0),
 *     enable (boot mode), select, data blocks kept per segment and read back for the verify,
 *     activate (firmware mode again). The firmware is only kept in memory.
 * The replies are built with the project's own classes (001 buffers and CRC, 006 configurations).
 *
 * Build:  dotnet build stubs/Hmg4kDevice/Hmg4kDevice.csproj
 * Start:  mono stubs/Hmg4kDevice/bin/Debug/net48/Hmg4kDevice.exe [directory for the port links]
 * It prints the port to give HmgWin (default /tmp/hmg4000-app) and the LD_PRELOAD setting to start
 * HmgWin with: Mono's SerialPort cannot open a pseudo-terminal on Linux without ptyshim.c (see
 * there), which the stand-in builds with gcc at start. Stop it with Ctrl+C.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Stubs.Hmg4kDevice
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string directory = args.Length > 0 ? args[0] : "/tmp";
            string appPort = Path.Combine(directory, "hmg4000-app");
            string devicePort = Path.Combine(directory, "hmg4000-dev");

            string shim = Path.Combine(directory, "hmg4000-ptyshim.so");
            string shimSource = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ptyshim.c");
            var gcc = Process.Start(new ProcessStartInfo("gcc", "-shared -fPIC -o " + shim + " " + shimSource + " -ldl") { UseShellExecute = false });
            gcc.WaitForExit();

            var socat = Process.Start(new ProcessStartInfo("socat",
                "pty,raw,echo=0,link=" + appPort + " pty,raw,echo=0,link=" + devicePort) { UseShellExecute = false });
            try
            {
                for (int i = 0; i < 50 && !(File.Exists(devicePort) && File.Exists(appPort)); i++)
                {
                    Thread.Sleep(100);
                }
                if (!File.Exists(devicePort))
                {
                    Console.Error.WriteLine("socat did not create " + devicePort);
                    return 1;
                }

                Console.CancelKeyPress += (sender, e) => { if (!socat.HasExited) socat.Kill(); };
                Console.WriteLine("HMG 4000 stand-in running. Port for HmgWin: " + appPort);
                Console.WriteLine(gcc.ExitCode == 0
                    ? "Start HmgWin with: LD_PRELOAD=" + shim + " mono HmgWin.exe"
                    : "gcc could not build " + shim + "; Mono will not open the port without it.");
                // One stream per direction: Mono's FileStream on a terminal sends the rest of its
                // read buffer again when the same stream is written after a short read.
                using (var input = new FileStream(devicePort, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
                using (var output = new FileStream(devicePort, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
                {
                    new StandInDeviceClass(input, output, Console.Out).Run();
                }
                return 0;
            }
            finally
            {
                if (!socat.HasExited)
                {
                    socat.Kill();
                }
            }
        }
    }
}
