/*
 * Stand-in HSI sensor (stubs/HsiSensor) - NOT a real sensor.
 *
 * A small console program that a user starts beside the HSI demo (examples/HsiDemo). It opens a
 * pseudo-terminal pair with socat and plays an HSI sensor on one end, so that the demo's own
 * ComPortClass talks to the other end unchanged. It answers the BP messages (MelriNoHsi framing
 * 02 len addr msg data sum 03, replies from address '*') that MelriNoHsi's jobs send, from a small sensor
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

namespace Stubs.HsiSensor
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string directory = args.Length > 0 ? args[0] : "/tmp";
            return PseudoTerminalClass.Run(directory, "hsisensor",
                "HSI sensor stand-in running. Port for the demo: ", "Start the demo with: LD_PRELOAD={0} mono HsiDemo.exe",
                () => HcsiPSensorClass.Start(directory, Console.Out),
                (input, output) => new SensorClass(input, output, Console.Out).Run());
        }
    }
}
