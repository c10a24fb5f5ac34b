/*
 * Stand-in HSI sensor (stubs/HsiSensor) - NOT a real sensor.
 *
 * A small console program that a user starts beside the HSI demo (examples/HsiDemo). It opens a
 * pseudo-terminal pair with socat and plays an HSI sensor on one end, so that the demo's own
 * ComPortClass talks to the other end unchanged. It answers the BP messages (004 framing
 * 02 len addr msg data sum 03, replies from address '*') that 004's jobs send, from a small sensor
 * of its own (see SensorClass.cs): id, information with three channels, state, texts, four
 * parameter sections in two groups, measured values it computes with minimum and maximum, and the
 * test state. What is written to it (section data, test state) is kept while it runs.
 * It also answers HcsiP over CAN for the demo's PEAK CAN connection (see HcsiPSensorClass.cs).
 *
 * Build:  dotnet build stubs/HsiSensor/HsiSensor.csproj
 * Start:  mono stubs/HsiSensor/bin/Debug/net48/HsiSensor.exe [directory for the port links]
 * It prints the port to enter in the demo's connection settings (default /tmp/hsisensor-app) and
 * the LD_PRELOAD setting to start the demo with (Mono's SerialPort needs stubs/Hmg4kDevice/ptyshim.c
 * to open a pseudo-terminal; the stand-in builds it with gcc at start). Stop it with Ctrl+C.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Stubs.HsiSensor
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string directory = args.Length > 0 ? args[0] : "/tmp";
            string appPort = Path.Combine(directory, "hsisensor-app");
            string devicePort = Path.Combine(directory, "hsisensor-dev");

            string shim = Path.Combine(directory, "hsisensor-ptyshim.so");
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

                HcsiPSensorClass.Start(directory, Console.Out);
                Console.CancelKeyPress += (sender, e) => { if (!socat.HasExited) socat.Kill(); };
                Console.WriteLine("HSI sensor stand-in running. Port for the demo: " + appPort);
                Console.WriteLine(gcc.ExitCode == 0
                    ? "Start the demo with: LD_PRELOAD=" + shim + " mono HsiDemo.exe"
                    : "gcc could not build " + shim + "; Mono will not open the port without it.");
                // Separate streams for reading and writing: Mono's FileStream sends bytes it has read
                // back out with the next short write when one stream does both.
                using (var input = new FileStream(devicePort, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
                using (var output = new FileStream(devicePort, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
                {
                    new SensorClass(input, output, Console.Out).Run();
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
