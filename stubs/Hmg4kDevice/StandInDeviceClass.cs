/*
 * The HMG 4000 played by the stand-in (see Program.cs): reads frames from the stream and answers
 * them. Not the real device; values are computed (a sine per channel).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using MelriNo;
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.Configurations;
using MelriNo.Hsi.Connection;
using MelriNo.Io;

namespace Stubs.Hmg4kDevice
{
    internal class StandInDeviceClass
    {
        private const string DeviceId = "HMG4000 V01.00  ";
        private const uint StatusKeyLog = 0x01030000;

        private readonly Stream stream;
        private readonly Stream output;
        private readonly TextWriter log;
        private readonly Hmg4kDeviceClass setup = new Hmg4kDeviceClass();
        private readonly DateTime powerOn = DateTime.Now;
        private int readoutFilter;

        // online recording
        private DateTime recordingStart;
        private int ticksPerSample = 1000;
        private int maxRecordCount = 1000;
        private long sentRecords;
        private int recordingState;
        private bool logMode;

        // firmware update: boot mode after enable, the segments sent (0xFF where nothing was sent)
        private byte deviceMode;
        private readonly FirmwareMemoryClass firmware = new FirmwareMemoryClass();

        public StandInDeviceClass(Stream stream, Stream output, TextWriter log)
        {
            this.stream = stream;
            this.output = output;
            this.log = log;
            CreateSetup();
        }

        /// <summary>
        /// Ports A and B analog (4-20 mA and 0-100 %), port I digital; everything else off.
        /// </summary>
        private void CreateSetup()
        {
            SensorConfigurationClass sc = setup.SensorConfiguration;
            foreach (var port in sc.AnalogSmartPorts) { port.MeasuringRange.Unit = ""; }
            foreach (var port in sc.DigitalPorts) { port.Name = ""; port.MeasuringRange.Unit = ""; port.PortMode = DigitalPortConfigurationClass.PmExtended; }
            foreach (var channel in sc.CanChannels) { channel.Name = ""; channel.MeasuringRange.Unit = ""; }
            foreach (var channel in sc.HcsiChannels) { channel.Name = ""; }
            foreach (var channel in sc.VirtualChannels) { channel.Name = ""; channel.Formula = ""; channel.MeasuringRange.Unit = ""; }

            SetAnalogPort(0, "Pressure", AnalogSmartPortConfigurationClass.PmCurrent, 0, 400, 1, "bar");
            SetAnalogPort(1, "Temperature", AnalogSmartPortConfigurationClass.PmPercent, -50, 150, 1, "°C");
            var digital = sc.DigitalPorts[0];
            digital.Active = true;
            digital.Name = "Speed";
            digital.MeasuringRange = new MeasuringRangeClass { LowerValue = 0, UpperValue = 3000, Decimals = 0, Unit = "rpm" };

            foreach (string unit in new[] { "bar", "°C", "rpm", "l/min" })
            {
                sc.UnitList.Units.Add(new UnitClass(unit));
            }
            sc.AnalogSignalList.AnalogSignals.Add(new AnalogSignalClass(AnalogSignalClass.StCustom, AnalogSignalClass.UqCurrent, 4000, 20000));
            sc.AnalogSignalList.AnalogSignals.Add(new AnalogSignalClass(AnalogSignalClass.StCustom, AnalogSignalClass.UqVoltage, 0, 10000));
            sc.UpdateCurrentChannelList();

            RecordingConfigurationClass rc = setup.RecordingConfiguration;
            rc.FolderName = "Recordings";
            rc.FileName = "Recording";
            rc.RecordingMode = RecordingConfigurationClass.RmSingleCurve;
            rc.CurveSampleRate = RecordingConfigurationClass.CsrDefault;
            rc.MaxDuration = RecordingConfigurationClass.MdDefault;
            rc.ZoomRange = RecordingConfigurationClass.ZrDefault;
            rc.LogEntryTime = RecordingConfigurationClass.LetDefault;
        }

        /// <summary>
        /// The complete configuration (setup file), written from and read into the stand-in's own
        /// setup: ports, CAN, virtual channels, auto units and the recording configuration.
        /// </summary>
        private void WriteCompleteConfiguration(BufferWriterClass w)
        {
            SensorConfigurationClass sc = setup.SensorConfiguration;
            sc.WriteAnalogSmartPortsToBuffer(w);
            sc.WriteDigitalPortsToBuffer(w);
            sc.WriteCanConfigurationToBuffer(w);
            sc.WriteVirtualChannelsToBuffer(w);
            sc.AutoUnits.WriteToBuffer(w);
            setup.RecordingConfiguration.WriteToBuffer(w);
        }

        private void ReadCompleteConfiguration(BufferReaderClass r)
        {
            SensorConfigurationClass sc = setup.SensorConfiguration;
            sc.ReadAnalogSmartPortFromBuffer(r);
            sc.ReadDigitalPortsFromBuffer(r);
            sc.ReadCanConfigurationFromBuffer(r);
            sc.ReadVirtualChannelsFromBuffer(r);
            sc.AutoUnits.ReadFromBuffer(r);
            setup.RecordingConfiguration.ReadFromBuffer(r);
        }

        private void SetAnalogPort(int index, string name, int portMode, double lower, double upper, int decimals, string unit)
        {
            var port = setup.SensorConfiguration.AnalogSmartPorts[index];
            port.Active = true;
            port.Name = name;
            port.PortMode = portMode;
            port.AnalogSignal = new AnalogSignalClass(AnalogSignalClass.StCustom, AnalogSignalClass.UqCurrent, 4000, 20000);
            port.MeasuringRange = new MeasuringRangeClass { LowerValue = lower, UpperValue = upper, Decimals = decimals, Unit = unit };
        }

        private IList<HmgChannelClass> Channels
        {
            get { return setup.SensorConfiguration.CurrentChannelList; }
        }

        /// <summary>
        /// Value of a channel at a time: a sine through the middle of its range.
        /// </summary>
        private float Value(int channel, double seconds)
        {
            RangeStruct range = Channels[channel].Range;
            double middle = (range.LowerValue + range.UpperValue) / 2;
            double amplitude = (range.UpperValue - range.LowerValue) * 0.4;
            return (float)(middle + amplitude * Math.Sin(2 * Math.PI * seconds / (5.0 + 3 * channel)));
        }

        public void Run()
        {
            while (true)
            {
                int first = stream.ReadByte();
                if (first < 0)
                {
                    return;
                }
                if (first == 0x02)
                {
                    HandleBpFrame();
                }
                else if (first == 0x11)
                {
                    HandleHmg4kFrame();
                }
            }
        }

        private byte[] ReadBytes(int count)
        {
            var data = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(data, read, count - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return data;
        }

        private void Send(byte[] data)
        {
            output.Write(data, 0, data.Length);
            output.Flush();
        }

        private static byte[] Build(Action<BufferWriterClass> write)
        {
            var memory = new MemoryStream();
            write(new BufferWriterClass(memory));
            return memory.ToArray();
        }

        #region HSI BP protocol (MelriNoHsi)

        private void HandleBpFrame()
        {
            byte[] frame = BpFramingClass.ReadFrame(stream);
            if (frame == null)
            {
                return;
            }
            byte message = frame[1];
            byte[] reply = AnswerBp((MessageNumberEnum)message, frame.Skip(2).ToArray());
            log.WriteLine("BP message " + (MessageNumberEnum)message);
            Send(BpFramingClass.Frame(message, reply));
        }

        private byte[] AnswerBp(MessageNumberEnum message, byte[] data)
        {
            switch (message)
            {
                case MessageNumberEnum.DeviceId:
                    return Encoding.ASCII.GetBytes(DeviceId);
                case MessageNumberEnum.DeviceInfos:
                    return Build(w =>
                    {
                        w.WriteByte(0);         // class
                        w.WriteByte(0);         // sensor type
                        w.WriteByte(0);         // test state
                        w.WriteByte(0);         // adjust
                        w.WriteUInt32(4000001); // material number
                        w.WriteUInt32(1234);    // serial number
                        w.WriteString("SD", StringStreamingEnum.Ascii, 4);
                    });
                case MessageNumberEnum.DeviceState:
                    return new byte[] { deviceMode, 0, 0 };  // firmware (0) or boot (1) mode, state code 0
                case MessageNumberEnum.FwuIdentify:
                    return new byte[] { 3, 0, 0, 0 };   // standard procedure, platform 0 (any file)
                case MessageNumberEnum.FwuEnable:
                    deviceMode = 1;
                    return new byte[] { 0 };
                case MessageNumberEnum.FwuSelect:
                    firmware.Select(data);
                    return new byte[] { 0 };
                case MessageNumberEnum.FwuDataToSlave:
                    log.WriteLine(firmware.Write(data));
                    return new byte[] { 0 };
                case MessageNumberEnum.FwuDataToMaster:
                    return firmware.Read(data, 240);
                case MessageNumberEnum.FwuActivate:
                    deviceMode = 0;
                    log.WriteLine("firmware update activated");
                    return new byte[] { 0 };
                default:
                    return new byte[0];
            }
        }

        #endregion

        #region HMG 4000 protocol (MelriNoHmg4k)

        private void HandleHmg4kFrame()
        {
            byte[] sof = ReadBytes(3);
            if (sof[0] != 0x12 || sof[1] != 0x13 || sof[2] != 0x14)
            {
                return;
            }
            byte[] header = ReadBytes(16);
            int content = BitConverter.ToInt32(header, 4) & 0xFFFF;
            int size = BitConverter.ToInt32(header, 8);
            byte[] payload = ReadBytes(size);
            ReadBytes(4);   // EOF

            byte[] reply;
            try
            {
                reply = Answer((ContentTypeEnum)content, new BufferReaderClass(new MemoryStream(payload)), payload);
            }
            catch (Exception ex)
            {
                log.WriteLine("Content " + (ContentTypeEnum)content + " failed: " + ex.Message);
                reply = Build(w => w.WriteBoolean32(false));
            }

            var crc = new Crc32Class();
            Send(Build(w =>
            {
                w.WriteUInt32(0x14131211);
                foreach (int value in new[] { 0, content, reply.Length })
                {
                    crc.UpdateInt32(value);
                    w.WriteInt32(value);
                }
                w.WriteUInt32(crc.Value);
                w.WriteData(reply, 0, reply.Length);
                w.WriteUInt32(0x11121314);
            }));
        }

        private byte[] Accepted(Action read)
        {
            read();
            setup.SensorConfiguration.UpdateCurrentChannelList();
            return Build(w => w.WriteBoolean32(true));
        }

        private byte[] Answer(ContentTypeEnum content, BufferReaderClass r, byte[] payload)
        {
            SensorConfigurationClass sc = setup.SensorConfiguration;
            RecordingConfigurationClass rc = setup.RecordingConfiguration;
            if (content != ContentTypeEnum.OnlineRecording && content != ContentTypeEnum.MeasurmentValuesToMaster)
            {
                log.WriteLine("HMG 4000 content " + content);
            }

            switch (content)
            {
                case ContentTypeEnum.DeviceInformationsToMaster:
                    return Build(w =>
                    {
                        w.WriteStartElement("DeviceInformation");
                        w.WriteUInt32(4000001);
                        w.WriteUInt32(1234);
                        w.WriteString("SD", StringStreamingEnum.L1SizeTrimNul, 5);
                        w.WriteString("V01.00.0", StringStreamingEnum.L1SizeTrimNul, 15);
                        w.WriteEndElement(true);
                    });
                case ContentTypeEnum.MeasurementChannelInformationsToMaster:
                    return Build(w =>
                    {
                        w.WriteStartElement("MeasurementChannelInformations");
                        w.WriteInt32(Channels.Count);
                        foreach (HmgChannelClass channel in Channels)
                        {
                            string[] parts = channel.Caption.Split(new[] { ": " }, 2, StringSplitOptions.None);
                            w.WriteString(parts[0], StringStreamingEnum.L1SizeTrimNul, 7);
                            w.WriteString(parts.Length > 1 ? parts[1] : parts[0], StringStreamingEnum.L1SizeTrimNul, 31);
                            w.WriteDouble(channel.Range.LowerValue);
                            w.WriteDouble(channel.Range.UpperValue);
                            w.WriteInt32(channel.Decimals);
                            w.WriteString(channel.Unit ?? "", StringStreamingEnum.L1SizeTrimNul, 13);
                        }
                        w.WriteEndElement(true);
                    });
                case ContentTypeEnum.MeasurmentValuesToMaster:
                    return Build(w =>
                    {
                        double seconds = (DateTime.Now - powerOn).TotalSeconds;
                        w.WriteInt32(Channels.Count);
                        w.WriteInt32(1);    // with min/max
                        for (int i = 0; i < Channels.Count; i++)
                        {
                            RangeStruct range = Channels[i].Range;
                            double middle = (range.LowerValue + range.UpperValue) / 2;
                            double amplitude = (range.UpperValue - range.LowerValue) * 0.4;
                            w.WriteUInt32(1);   // available
                            w.WriteSingle(Value(i, seconds));
                            w.WriteSingle(Value(i, seconds));
                            w.WriteSingle((float)(middle - amplitude));
                            w.WriteSingle((float)(middle + amplitude));
                        }
                    });
                case ContentTypeEnum.AnalogSmartPortsToMaster: return Build(sc.WriteAnalogSmartPortsToBuffer);
                case ContentTypeEnum.AnalogSmartPortsToSlave: return Accepted(() => sc.ReadAnalogSmartPortFromBuffer(r));
                case ContentTypeEnum.DigitalPortsToMaster: return Build(sc.WriteDigitalPortsToBuffer);
                case ContentTypeEnum.DigitalPortsToSlave: return Accepted(() => sc.ReadDigitalPortsFromBuffer(r));
                case ContentTypeEnum.CanConfigurationToMaster: return Build(sc.WriteCanConfigurationToBuffer);
                case ContentTypeEnum.CanConfigurationToSlave: return Accepted(() => sc.ReadCanConfigurationFromBuffer(r));
                case ContentTypeEnum.VirtualChannelConfigurationToMaster: return Build(sc.WriteVirtualChannelsToBuffer);
                case ContentTypeEnum.VirtualChannelConfigurationToSlave: return Accepted(() => sc.ReadVirtualChannelsFromBuffer(r));
                case ContentTypeEnum.UnitListToMaster: return Build(sc.UnitList.WriteToBuffer);
                case ContentTypeEnum.UnitListToSlave: return Accepted(() => sc.UnitList.ReadFromBuffer(r));
                case ContentTypeEnum.AnalogSignalListToMaster: return Build(sc.AnalogSignalList.WriteToBuffer);
                case ContentTypeEnum.AnalogSignalListToSlave: return Accepted(() => sc.AnalogSignalList.ReadFromBuffer(r));
                case ContentTypeEnum.AutoUnitsToMaster: return Build(sc.AutoUnits.WriteToBuffer);
                case ContentTypeEnum.AutoUnitsToSlave: return Accepted(() => sc.AutoUnits.ReadFromBuffer(r));
                case ContentTypeEnum.AnalogSmartPortsSmartSensorInfosToMaster:
                    return Build(w =>
                    {
                        w.WriteStartElement("HsiSensorInformations");
                        for (int i = 0; i < SensorConfigurationClass.AnalogSmartPortCount; i++)
                        {
                            w.WriteInt32(0);    // no smart sensor on the port
                        }
                        w.WriteEndElement(true);
                    });
                case ContentTypeEnum.HcsiSensorInformationsToMaster:
                    return Build(w =>
                    {
                        w.WriteStartElement("HcsiSensorInformations");
                        for (int i = 0; i < SensorConfigurationClass.CanChannelsPerPort; i++)
                        {
                            w.WriteBoolean32(false);
                        }
                        w.WriteEndElement(true);
                    });
                case ContentTypeEnum.RecordingConfigurationToMaster: return Build(rc.WriteToBuffer);
                case ContentTypeEnum.RecordingConfigurationToSlave: return Accepted(() => rc.ReadFromBuffer(r));
                case ContentTypeEnum.CompleteConfigurationToMaster:
                    return Build(w =>
                    {
                        w.WriteUInt32(Crc32Class.CalculateString16("MelriNo-Hmg4SetupFile"));
                        WriteCompleteConfiguration(w);
                        w.WriteUInt32(0);
                    });
                case ContentTypeEnum.CompleteConfigurationToSlave:
                    r.ReadUInt32();     // the setup file's tag
                    return Accepted(() => ReadCompleteConfiguration(r));
                case ContentTypeEnum.DisplayFilterToMaster: return Build(w => w.WriteInt32(readoutFilter));
                case ContentTypeEnum.DisplayFilterToSlave:
                    readoutFilter = r.ReadInt32();
                    return Build(w => w.WriteBoolean32(true));
                case ContentTypeEnum.StartOnlineRecording: return StartOnlineRecording(r.ReadInt32());
                case ContentTypeEnum.OnlineRecording: return OnlineRecordingData(r.ReadInt32());
                default:
                    return Build(w => w.WriteBoolean32(false));
            }
        }

        #endregion

        #region Online recording

        private byte[] StartOnlineRecording(int command)
        {
            RecordingConfigurationClass rc = setup.RecordingConfiguration;
            if (command == 1)
            {
                ticksPerSample = (int)Math.Max(1, TimeListClass.GetTicks(Math.Max(1, rc.CurveSampleRate)));
                logMode = rc.RecordingMode == RecordingConfigurationClass.RmEventLog;
                maxRecordCount = rc.RecordingMode == RecordingConfigurationClass.RmInfiniteCurve
                    ? 1000
                    : (int)Math.Max(RecordingConfigurationClass.MinSettingsRecordCount, Math.Min(100000, TimeListClass.GetTicks(Math.Max(1, rc.MaxDuration)) / ticksPerSample));
                recordingStart = DateTime.Now;
                sentRecords = 0;
                recordingState = 3;     // recording until the end
                return Build(w =>
                {
                    w.WriteUInt32(logMode ? StatusKeyLog : 0);
                    w.WriteInt32(ticksPerSample);
                    w.WriteInt32(maxRecordCount);
                });
            }
            if (command == 2)
            {
                recordingStart = DateTime.Now;
                sentRecords = 0;
                recordingState = 3;
            }
            return Build(w => w.WriteInt32(1));
        }

        private byte[] OnlineRecordingData(int command)
        {
            RecordingConfigurationClass rc = setup.RecordingConfiguration;
            bool infinite = rc.RecordingMode == RecordingConfigurationClass.RmInfiniteCurve;
            bool withMinMax = logMode && rc.LogDataMode == RecordingConfigurationClass.LdmWithMinMax;

            long due = (DateTime.Now - recordingStart).Ticks / 1000 / ticksPerSample;
            if (!infinite)
            {
                due = Math.Min(due, maxRecordCount);
            }
            int newRecords = recordingState == 3 ? (int)Math.Min(1000, Math.Max(0, due - sentRecords)) : 0;
            long first = sentRecords;
            sentRecords += newRecords;
            if (command == 2 || (!infinite && sentRecords >= maxRecordCount))
            {
                recordingState = 4;     // finished
            }

            return Build(w =>
            {
                w.WriteUInt32((uint)recordingState);
                w.WriteDouble(sentRecords * ticksPerSample / 10000.0);
                w.WriteInt32(newRecords);
                if (!logMode && newRecords > 0)
                {
                    w.WriteInt32(sentRecords > maxRecordCount ? (int)(sentRecords % maxRecordCount) : 0);
                    w.WriteInt32((int)Math.Min(sentRecords, maxRecordCount));
                    w.WriteInt32(0);
                }
                for (long record = first; record < sentRecords; record++)
                {
                    double seconds = record * ticksPerSample / 10000.0;
                    if (logMode)
                    {
                        w.WriteInt32((int)record);   // time stamp in samples
                        w.WriteInt32(0);             // state
                    }
                    for (int i = 0; i < Channels.Count; i++)
                    {
                        WriteValue(w, Value(i, seconds), withMinMax);
                    }
                }
                if (newRecords == 0)
                {
                    double seconds = (DateTime.Now - recordingStart).TotalSeconds;
                    for (int i = 0; i < Channels.Count; i++)
                    {
                        WriteValue(w, Value(i, seconds), withMinMax);
                    }
                }
            });
        }

        private static void WriteValue(BufferWriterClass w, float value, bool withMinMax)
        {
            w.WriteSingle(value);
            if (withMinMax)
            {
                w.WriteSingle(value);
                w.WriteSingle(value);
            }
        }

        #endregion
    }
}
