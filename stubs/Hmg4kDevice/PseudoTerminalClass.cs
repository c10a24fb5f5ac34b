/*
 * Part of the stand-in devices (stubs/Hmg4kDevice, stubs/HsiSensor) - not the program's code.
 *
 * Opens the pseudo-terminal pair a stand-in plays its device on: builds ptyshim.c (Mono's
 * SerialPort cannot open a pseudo-terminal without it), starts socat with the links
 * <directory>/<name>-app (the program's port) and <directory>/<name>-dev (the stand-in's end),
 * and hands the stand-in one stream per direction until it ends. Stop it with Ctrl+C.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Stubs
{
    internal static class PseudoTerminalClass
    {
        /// <summary>
        /// Runs <paramref name="play"/> on the stand-in's end of a new pair; returns the exit code.
        /// <paramref name="runningText"/> is followed by the program's port, <paramref name="startText"/>
        /// has {0} for the shim; <paramref name="ready"/>, if given, runs once the pair exists.
        /// </summary>
        public static int Run(string directory, string name, string runningText, string startText, Action ready, Action<Stream, Stream> play)
        {
            string appPort = Path.Combine(directory, name + "-app");
            string devicePort = Path.Combine(directory, name + "-dev");

            string shim = Path.Combine(directory, name + "-ptyshim.so");
            bool built = Gcc("ptyshim.c", "-o " + shim + " -ldl");
            var socat = Pair(appPort, devicePort);
            try
            {
                if (!File.Exists(devicePort))
                {
                    Console.Error.WriteLine("socat did not create " + devicePort);
                    return 1;
                }

                ready?.Invoke();
                Console.WriteLine(runningText + appPort);
                Console.WriteLine(built
                    ? string.Format(startText, shim)
                    : "gcc could not build " + shim + "; Mono will not open the port without it.");
                Play(devicePort, play);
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

        /// <summary>Builds a shared library from a C file beside the stand-in; true when gcc succeeded.</summary>
        public static bool Gcc(string source, string arguments)
        {
            var gcc = Process.Start(new ProcessStartInfo("gcc",
                "-shared -fPIC " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, source) + " " + arguments) { UseShellExecute = false });
            gcc.WaitForExit();
            return gcc.ExitCode == 0;
        }

        /// <summary>Starts socat with the two links and waits for them; Ctrl+C ends it.</summary>
        public static Process Pair(string appPort, string devicePort)
        {
            var socat = Process.Start(new ProcessStartInfo("socat",
                "pty,raw,echo=0,link=" + appPort + " pty,raw,echo=0,link=" + devicePort) { UseShellExecute = false });
            Console.CancelKeyPress += (sender, e) => { if (!socat.HasExited) socat.Kill(); };
            for (int i = 0; i < 50 && !(File.Exists(devicePort) && File.Exists(appPort)); i++)
            {
                Thread.Sleep(100);
            }
            return socat;
        }

        /// <summary>Runs <paramref name="play"/> on the stand-in's end of a pair until it ends.</summary>
        public static void Play(string devicePort, Action<Stream, Stream> play)
        {
            // One stream per direction: Mono's FileStream on a terminal sends the rest of its
            // read buffer again when the same stream is written after a short read.
            using (var input = new FileStream(devicePort, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
            using (var output = new FileStream(devicePort, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
            {
                play(input, output);
            }
        }
    }
}
