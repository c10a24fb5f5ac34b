/*
 * Stand-in HMG 4000 device (stubs/Hmg4kDevice) - NOT the real device.
 *
 * A small console program that a user starts beside HmgWin. It opens a pseudo-terminal pair with
 * socat and plays an HMG 4000 on one end, so that the program's own ComPortClass talks to the
 * other end unchanged. It answers
 *   - the HSI BP identify (MelriNoHsi framing 02 len addr msg data sum 03): DeviceId "HMG4000 ...",
 *     DeviceInfos (signature) and DeviceState;
 *   - then the HMG 4000 frames (MelriNoHmg4k framing SOF, 0, content, size, CRC32, data, EOF) for every
 *     content type the MelriNoHmg4k jobs send, from a small channel setup of its own (ports A and B analog,
 *     port I digital), with computed values (a sine per channel) and online-recording data; what
 *     is transmitted (configurations, auto units, display filter, the complete configuration) is
 *     kept in that setup and read back from it;
 *   - the HSI firmware update (MelriNoHsi's Fwu messages): identify (standard procedure, platform 0),
 *     enable (boot mode), select, data blocks kept per segment and read back for the verify,
 *     activate (firmware mode again). The firmware is only kept in memory.
 * The replies are built with the project's own classes (MelriNo buffers and CRC, MelriNoHmg4k configurations).
 *
 * Build:  dotnet build stubs/Hmg4kDevice/Hmg4kDevice.csproj
 * Start:  mono stubs/Hmg4kDevice/bin/Debug/net48/Hmg4kDevice.exe [directory for the port links]
 * It prints the port to give HmgWin (default /tmp/hmg4000-app) and the LD_PRELOAD setting to start
 * HmgWin with: Mono's SerialPort cannot open a pseudo-terminal on Linux without ptyshim.c (see
 * there), which the stand-in builds with gcc at start. Stop it with Ctrl+C.
 */
using System;

namespace Stubs.Hmg4kDevice
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            return PseudoTerminalClass.Run(args.Length > 0 ? args[0] : "/tmp", "hmg4000",
                "HMG 4000 stand-in running. Port for HmgWin: ", "Start HmgWin with: LD_PRELOAD={0} mono HmgWin.exe", null,
                (input, output) => new StandInDeviceClass(input, output, Console.Out).Run());
        }
    }
}
