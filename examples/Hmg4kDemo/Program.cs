/*
 * HMG 4000 demo: runs the HMG 4000 library's (MelriNoHmg4k) configuration jobs that HmgWin itself does not
 * start, against an HMG 4000 on a serial port (or the stand-in stubs/Hmg4kDevice), and prints what
 * each read and sent. It connects as HmgWin does (HmgWin MultiConnectionDialogClass and MainForm: the
 * HSI identify on the port, then the HMG 4000 connection on the same port and
 * InitializeMeasurementValuesJobClass). Console only: Hmg4kDemo.exe <port>.
 *   - complete sensor configuration, extended analog signal and unit lists, HCSI sensor
 *       informations, the raw configuration read and copied back;
 *   - recording configuration read, sent and read back (also the extended read), auto units,
 *       display filter sent and read back;
 *   - an online recording stopped and restarted (HmgWin's measured-values dialog always
 *       prepares a new recording, so the restart is run here).
 */
using System;
using System.Linq;
using System.Threading;

using MelriNo;
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.Configurations;
using MelriNo.Hmg4k.Device.OnlineRecording;
using MelriNo.Hmg4k.Jobs;
using MelriNo.Hsi.Device;
using MelriNo.Ports;

namespace Examples.Hmg4kDemo
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Hmg4kDemo <port>");
                return 1;
            }
            // As MultiConnectionDialogClass: a serial port at the HMG 4000's 460800 baud, the HSI
            // initialize job on it, an id with "HMG4000".
            var settings = new PortSettingsClass { Kind = PortSettingsClass.KindEnum.Serial, PortName = args[0], BaudRate = 460800 };
            var port = PortManager.CreatePort(settings) as SerialPortClass;
            var hsiDevice = new DeviceClass();
            hsiDevice.Connection = new MelriNo.Hsi.Connection.BpConnectionClass(port);
            ResultClass result = port.Open(settings);
            if (result)
            {
                result = new MelriNo.Hsi.Jobs.InitializeJobClass(hsiDevice).Execute();
            }
            if (result && !hsiDevice.Id.Value.Contains("HMG4000"))
            {
                result = new ResultClass("Not an HMG 4000: " + hsiDevice.Id.Value);
            }
            try
            {
                if (!result)
                {
                    Console.WriteLine(result.ErrorMessage);
                    return 1;
                }
                // As MainForm: the HMG 4000 connection on the same port, then its first reads.
                var device = new Hmg4kDeviceClass { Connection = new BpConnectionClass(port), DeviceId = hsiDevice.Id };
                Run(new InitializeMeasurementValuesJobClass(device));
                Console.WriteLine("Connected: {0}, serial {1}{2}, firmware {3}, {4} channels, display filter {5}",
                    device.DeviceId.Value.Trim(), device.SerialAddition, device.SerialNumber, device.FirmwareVersion, device.MeasurementChannelCount, device.ReadoutFilter);
                Configuration(device);
                Recording(device);
                return 0;
            }
            catch (UserException ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
            finally
            {
                port.Close();
            }
        }

        /// <summary>
        /// Runs a job; a failed one ends the demo with its message.
        /// </summary>
        private static void Run(JobClass job)
        {
            ResultClass result = job.Execute();
            if (!result)
            {
                throw new UserException(job.GetType().Name + ": " + result.ErrorMessage);
            }
        }

        private static void Configuration(Hmg4kDeviceClass device)
        {
            SensorConfigurationClass sc = device.SensorConfiguration;
            RecordingConfigurationClass rc = device.RecordingConfiguration;

            Run(new ReceiveCompleteSensorConfigurationJobClass(device));
            Console.WriteLine("Sensor configuration: channels " + string.Join(", ", sc.CurrentChannelList.Select(c =>
                string.Format("{0} {1}..{2} {3}", c.Caption, c.Range.LowerValue, c.Range.UpperValue, c.Unit))));
            Console.WriteLine("  analog ports active {0} (port 1 signal {1}), digital ports active {2}, CAN channels active {3}, virtual channels active {4}, smart sensors {5}",
                sc.AnalogSmartPorts.Count(p => p.Active), sc.AnalogSmartPorts[0].AnalogSignal, sc.DigitalPorts.Count(p => p.Active),
                sc.CanChannels.Count(c => c.Active), sc.VirtualChannels.Count(c => c.Active), sc.HsiSensorInformations.Count(s => s.PortState > 0));
            Run(new ReceiveExtendedAnalogSignalListJobClass(device));
            Console.WriteLine("Analog signals: " + string.Join("; ", sc.AnalogSignalList.AnalogSignals));
            Run(new ReceiveExtendedUnitListJobClass(device));
            Console.WriteLine("Units: " + string.Join(", ", sc.UnitList.Units));
            Run(new ReceiveHcsiSensorInformationsJobClass(device));
            Console.WriteLine("HCSI sensors: {0} of {1} CAN slots", sc.HcsiChannels.Count(c => c.HcsiSensorInformation.Exists), sc.HcsiChannels.Length);

            Run(new ReceiveCompleteRawSensorConfigurationJobClass(device));
            byte[] raw = device.completeRawSensorConfigurationData;
            Console.WriteLine("Raw configuration: {0} bytes", raw.Length);

            Run(new ReceiveRecordingConfigurationJobClass(device));
            Console.WriteLine("Recording configuration: " + Describe(rc));
            rc.FileName = "Demo";
            rc.CurveSampleRate = rc.CurveSampleRate == RecordingConfigurationClass.CsrMin ? RecordingConfigurationClass.CsrDefault : RecordingConfigurationClass.CsrMin;
            Run(new TransmitRecordingConfigurationJobClass(device));
            Console.WriteLine("  sent: file {0}, sample rate {1}", rc.FileName, rc.CurveSampleRate);
            sc.AutoUnits.RangeIndex[AutoUnitsConfigurationClass.PressureIndex]++;
            Run(new TransmitAutoUnitsJobClass(device));
            Console.WriteLine("Auto units sent: " + string.Join(" ", sc.AutoUnits.RangeIndex));
            Run(new ReceiveExtendedRecordingConfigurationJobClass(device));
            Console.WriteLine("  read back (extended, {0} channels): {1}", sc.CurrentChannelList.Count, Describe(rc));
            Run(new ReceiveCompleteRawSensorConfigurationJobClass(device));
            byte[] changed = device.completeRawSensorConfigurationData;
            Console.WriteLine("  raw configuration now: {0} bytes, {1} differ from the first read", changed.Length, raw.Zip(changed, (a, b) => a != b).Count(d => d));

            var readFilter = new ReceiveDisplayFilterJobClass(device);
            Run(readFilter);
            Console.WriteLine("Display filter: {0} (read {1})", device.ReadoutFilter, (bool)readFilter.Result);
            device.ReadoutFilter = (ReadoutFilterEnum)(((int)device.ReadoutFilter + 1) % 5);
            Run(new TransmitDisplayFilterJobClass(device));
            Console.WriteLine("  sent: " + device.ReadoutFilter);
            Run(readFilter = new ReceiveDisplayFilterJobClass(device));
            Console.WriteLine("  read back: {0} (read {1})", device.ReadoutFilter, (bool)readFilter.Result);

            // Copy the raw configuration read first back to the device.
            device.completeRawSensorConfigurationData = raw;
            Run(new TransmitCompleteConfigurationJobClass(device));
            Console.WriteLine("Raw configuration sent back: {0} bytes", raw.Length);
            Run(new ReceiveRecordingConfigurationJobClass(device));
            Console.WriteLine("  recording configuration read back: " + Describe(rc));
            Run(new ReceiveCompleteRawSensorConfigurationJobClass(device));
            changed = device.completeRawSensorConfigurationData;
            Console.WriteLine("  raw configuration read back: {0} bytes, {1} differ from the first read", changed.Length, raw.Zip(changed, (a, b) => a != b).Count(d => d));
        }

        private static string Describe(RecordingConfigurationClass rc)
        {
            return string.Format("folder {0}, file {1}, mode {2}, sample rate {3}, max duration {4}", rc.FolderName, rc.FileName, rc.RecordingMode, rc.CurveSampleRate, rc.MaxDuration);
        }

        /// <summary>
        /// An online recording as the measured-values dialog records it (prepare, settings,
        /// channels, start, poll), stopped after a second, then restarted and stopped again.
        /// </summary>
        private static void Recording(Hmg4kDeviceClass device)
        {
            var recording = new OnlineRecordingClass();
            var prepare = new PrepareOnlineRecordingJobClass(device);
            Run(prepare);
            Run(new ReceiveRecordingConfigurationJobClass(device));
            Run(new ReceiveMeasurementChannelInformationJobClass(device));
            var start = new StartOnlineRecordingJobClass(device, recording);
            Run(start);
            Console.WriteLine("Online recording: prepared ({0}), started ({1})", (bool)prepare.Result, (bool)start.Result);
            Thread.Sleep(1000);
            Run(new OnlineRecordingJobClass(device, recording, RecordingCommandEnum.Stop));
            Console.WriteLine("  stopped: {0}, {1} records, {2:F1} s", recording.State, recording.MetaData.Common.RecordCount, recording.Duration);

            // The host's part of a new start (as StartOnlineRecordingJobClass): the recording
            // anew with the settings of the start.
            recording.ReInit();
            recording.StartOnlineRecording();
            var restart = new RestartOnlineRecordingJobClass(device, recording);
            Run(restart);
            Console.WriteLine("  restarted ({0})", (bool)restart.Result);
            Thread.Sleep(500);
            Run(new OnlineRecordingJobClass(device, recording, RecordingCommandEnum.Stop));
            Console.WriteLine("  stopped: {0}, {1} records, {2:F1} s", recording.State, recording.MetaData.Common.RecordCount, recording.Duration);
        }
    }
}
