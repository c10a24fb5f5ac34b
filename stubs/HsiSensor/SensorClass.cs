/*
 * The HSI sensor played by the stand-in (see Program.cs): reads BP frames from the stream and
 * answers them. Not a real sensor; its measured values are computed (a sine, a ramp, a counter).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using MelriNo.Hsi.Connection;

namespace Stubs.HsiSensor
{
    internal partial class SensorClass
    {
        private const string DeviceId = "HSIDEMO V01.02  ";

        // Texts by id (id 1 is the language list the device sends for text id 1, parameter 0).
        private static readonly Dictionary<ushort, string> texts = new Dictionary<ushort, string>
        {
            { 10, "Measuring" }, { 20, "Main menu" }, { 21, "Measurement" }, { 22, "Limits" }, { 23, "Display" }, { 24, "Save and back" },
            { 30, "Filter time [s]" }, { 31, "Sample rate [Hz]" }, { 32, "Zero offset" }, { 33, "Pressure unit" },
            { 34, "bar" }, { 35, "psi" }, { 36, "MPa" },
            { 40, "Upper limit" }, { 41, "Lower limit" }, { 42, "Hysteresis [%]" },
            { 50, "Tag name" }, { 51, "Brightness" }, { 52, "Inverted" },
            { 60, "Measurement settings" }, { 61, "Display settings" },
        };

        // Sections: elements as (text id, kind, additional info); kinds as ElementClass.ElementTypes.
        // The data sections end with a send link (16) back to the main menu, through which the section dialog writes.
        private static readonly Dictionary<byte, ushort[][]> sections = new Dictionary<byte, ushort[][]>
        {
            { 0, new[] { E(20, 0, 0), E(21, 1, 1), E(22, 1, 2), E(23, 1, 3) } },
            { 1, new[] { E(30, 6, 1), E(31, 9, 0), E(32, 13, 0), E(33, 14, 3), E(34, 15, 0), E(35, 15, 0), E(36, 15, 0), E(24, 16, 0) } },
            { 2, new[] { E(40, 7, 2), E(41, 7, 2), E(42, 8, 0), E(24, 16, 0) } },
            { 3, new[] { E(50, 3, 16), E(51, 8, 0), E(52, 13, 0), E(24, 16, 0) } },
        };

        // Groups: id, text id, section ids.
        private static readonly ushort[][] groups = { new ushort[] { 1, 60, 1, 2 }, new ushort[] { 2, 61, 3 } };

        // Channels: name, unit, decimals, data size.
        private static readonly object[][] channels =
        {
            new object[] { "Pressure", "bar", (byte)2, (byte)2 },
            new object[] { "Temp", "C", (byte)1, (byte)2 },
            new object[] { "Counter", "", (byte)0, (byte)4 },
        };

        private readonly Stream input;
        private readonly Stream output;
        private readonly TextWriter log;
        private readonly Dictionary<byte, byte[]> sectionData = new Dictionary<byte, byte[]>();
        private readonly DateTime start = DateTime.Now;
        private readonly int[] minimums = new int[3];
        private readonly int[] maximums = new int[3];
        private bool minMaxValid;
        private int counter;
        private bool testState = true;
        private byte busAddress = (byte)'a';   // set by the Busaddress message (SensorServiceClass.cs)

        public SensorClass(Stream input, Stream output, TextWriter log)
        {
            this.input = input;
            this.output = output;
            this.log = log;
            foreach (KeyValuePair<byte, ushort[][]> section in sections)
            {
                int size = 0;
                foreach (ushort[] element in section.Value)
                {
                    size += DataSize(element);
                }
                sectionData[section.Key] = new byte[size];
            }
            RestoreDefaults();
        }

        /// <summary>
        /// Sets the parameters to their delivery values (at start and on QsRestoreDeliveryStatus).
        /// </summary>
        private void RestoreDefaults()
        {
            foreach (byte[] values in sectionData.Values)
            {
                Array.Clear(values, 0, values.Length);
            }
            // Defaults: filter time 1.0 s, sample rate 100 Hz, upper limit 250.00, lower limit 0, tag name, brightness 80.
            BitConverter.GetBytes((short)10).CopyTo(sectionData[1], 0);
            BitConverter.GetBytes((ushort)100).CopyTo(sectionData[1], 2);
            BitConverter.GetBytes(25000).CopyTo(sectionData[2], 0);
            sectionData[2][8] = 5;
            Encoding.ASCII.GetBytes("HSI-DEMO").CopyTo(sectionData[3], 0);
            sectionData[3][16] = 80;
        }

        private static ushort[] E(ushort textId, ushort kind, ushort additionalInfo)
        {
            return new[] { textId, kind, additionalInfo };
        }

        private static int DataSize(ushort[] element)
        {
            switch (element[1])
            {
                case 3: return element[2];
                case 6: case 9: return 2;
                case 7: return 4;
                case 8: case 13: case 14: return 1;
                default: return 0;
            }
        }

        /// <summary>
        /// Reads frames until the input ends and answers each one.
        /// </summary>
        public void Run()
        {
            while (true)
            {
                int b = input.ReadByte();
                if (b < 0)
                {
                    return;
                }
                if (b != 0x02)
                {
                    continue; // wake-up sequences (0x1B, 0xF0) and noise
                }
                byte[] rest;
                try
                {
                    rest = BpFramingClass.ReadFrame(input);
                }
                catch (EndOfStreamException)
                {
                    return;
                }
                if (rest == null)
                {
                    log.WriteLine("frame with bad checksum dropped");
                    continue;
                }
                if (rest[0] != busAddress && rest[0] != '*')
                {
                    log.WriteLine("frame to address '{0}' ignored", (char)rest[0]);
                    continue;
                }
                byte number = rest[1];
                byte[] data = new byte[rest.Length - 2];
                Array.Copy(rest, 2, data, 0, data.Length);
                byte[] reply;
                try
                {
                    reply = Answer(number, data);
                }
                catch (Exception e)
                {
                    log.WriteLine("message " + number + ": " + e.Message);
                    reply = null;
                }
                log.WriteLine("{0} ({1} bytes) -> {2}", (MessageNumberEnum)number, data.Length, reply == null ? "no reply" : reply.Length + " bytes");
                if (reply != null)
                {
                    byte[] frame = BpFramingClass.Frame(number, reply);
                    output.Write(frame, 0, frame.Length);
                    output.Flush();
                }
            }
        }

        /// <summary>
        /// The reply data to one request, or null for a message the sensor does not know.
        /// </summary>
        public byte[] Answer(byte number, byte[] data)
        {
            byte[] service = AnswerService(number, data);   // SensorServiceClass.cs
            if (service != null)
            {
                return service;
            }
            var reply = new MemoryStream();
            var writer = new BinaryWriter(reply);
            switch ((MessageNumberEnum)number)
            {
                case MessageNumberEnum.DeviceId:
                    writer.Write(Encoding.ASCII.GetBytes(DeviceId));
                    break;

                case MessageNumberEnum.DeviceInfos:
                    WriteInformation(writer, BitConverter.ToUInt16(data, 0));
                    break;

                case MessageNumberEnum.DeviceState:
                    writer.Write((byte)0);       // firmware mode
                    writer.Write((ushort)0);     // state code
                    writer.Write(Encoding.ASCII.GetBytes("#10"));
                    break;

                case MessageNumberEnum.Text:
                    ushort id = BitConverter.ToUInt16(data, 0);
                    string text;
                    if (id == 1 && data.Length > 2 && data[2] == 0)
                    {
                        text = "0";             // languages: English only
                    }
                    else if (!texts.TryGetValue(id, out text))
                    {
                        text = "";
                    }
                    writer.Write(Encoding.ASCII.GetBytes(text));
                    writer.Write((byte)0);
                    break;

                case MessageNumberEnum.MeasuredValues:
                    WriteMeasuredValues(writer, data.Length > 0 && data[0] == 1);
                    break;

                case MessageNumberEnum.GroupLists:
                    if (data.Length == 0)
                    {
                        writer.Write((byte)groups.Length);
                    }
                    else
                    {
                        ushort[] group = groups[data[0]];
                        writer.Write(group[0]);
                        writer.Write(group[1]);
                        for (int i = 2; i < group.Length; i++)
                        {
                            writer.Write((byte)group[i]);
                        }
                    }
                    break;

                case MessageNumberEnum.SectionElements:
                    foreach (ushort[] element in sections[data[0]])
                    {
                        writer.Write(element[0]);
                        writer.Write((byte)element[1]);
                        writer.Write((byte)element[2]);
                    }
                    break;

                case MessageNumberEnum.SectionOptions:
                    int optionBytes = (sections[data[0]].Length - 1) / 8 + 1;
                    writer.Write(new byte[2 * optionBytes]); // nothing hidden, nothing read-only
                    break;

                case MessageNumberEnum.SectionDataToMaster:
                    writer.Write(sectionData[data[0]]);
                    break;

                case MessageNumberEnum.SectionDataToSlave:
                    byte[] values = sectionData[data[0]];
                    Array.Copy(data, 1, values, 0, Math.Min(values.Length, data.Length - 1));
                    writer.Write((ushort)0);     // result: no text, written
                    break;

                case MessageNumberEnum.TestState:
                    if (data.Length > 0)
                    {
                        testState = data[0] != 0;
                    }
                    writer.Write(testState);
                    break;

                default:
                    return null;
            }
            return reply.ToArray();
        }

        private void WriteInformation(BinaryWriter writer, ushort address)
        {
            if (address == 0)
            {
                // Signature: class 2 (bus), sensor type 1, test state, adjust, material and serial number, addition.
                writer.Write((byte)2);
                writer.Write((byte)1);
                writer.Write((byte)(testState ? 1 : 0));
                writer.Write((byte)0);
                writer.Write(4711001u);
                writer.Write(123456u);
                writer.Write(Encoding.ASCII.GetBytes("A001"));
            }
            else if (address == 16)
            {
                // Packet size, features low byte (Sections, Texts, Command, HasMinMax), channel count,
                // features high byte, activity/minimum/maximum masks.
                writer.Write((byte)240);
                writer.Write((byte)0x17);
                writer.Write((byte)channels.Length);
                writer.Write((byte)0);
                writer.Write(0x7u);
                writer.Write(0x3u);
                writer.Write(0x3u);
            }
            else
            {
                // Two blocks of 16 bytes per channel from address 32.
                int channel = (address - 32) / 32;
                var block = new MemoryStream();
                var w = new BinaryWriter(block);
                object[] c = channels[channel];
                w.Write(channel == 0 ? -100000 : channel == 1 ? -400 : 0);
                w.Write(channel == 0 ? 100000 : channel == 1 ? 1500 : int.MaxValue);
                w.Write((short)0);
                w.Write((short)0);
                w.Write(Fixed((string)c[0], 10));
                w.Write(Fixed((string)c[1], 8));
                w.Write((byte)c[2]);
                w.Write((byte)c[3]);
                writer.Write(block.ToArray(), (address - 32) % 32, 16);
            }
        }

        private static byte[] Fixed(string text, int length)
        {
            byte[] bytes = new byte[length];
            Encoding.ASCII.GetBytes(text).CopyTo(bytes, 0);
            return bytes;
        }

        /// <summary>
        /// The current values of the channels as integers with the channels' decimals.
        /// </summary>
        private int[] MeasureValues()
        {
            double seconds = (DateTime.Now - start).TotalSeconds;
            return new[]
            {
                (int)(Math.Sin(seconds / 2) * 30000),          // pressure, 2 decimals
                (int)(200 + (seconds * 10) % 300),             // temperature, 1 decimal
                counter++,
            };
        }

        private void WriteMeasuredValues(BinaryWriter writer, bool resetMinMax)
        {
            int[] values = MeasureValues();
            for (int i = 0; i < values.Length; i++)
            {
                if (!minMaxValid || resetMinMax)
                {
                    minimums[i] = maximums[i] = values[i];
                }
                minimums[i] = Math.Min(minimums[i], values[i]);
                maximums[i] = Math.Max(maximums[i], values[i]);
            }
            minMaxValid = true;
            for (int i = 0; i < values.Length; i++)
            {
                if ((byte)channels[i][3] == 2)
                {
                    writer.Write((short)values[i]);
                    if (i < 2)
                    {
                        writer.Write((short)minimums[i]);
                        writer.Write((short)maximums[i]);
                    }
                }
                else
                {
                    writer.Write(values[i]);
                }
            }
        }
    }
}
