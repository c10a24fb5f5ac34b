/*
 * The stand-in HSI sensor's service side (see Program.cs and SensorClass.cs): firmware update,
 * test bench, internal values, text commands and passwords, I2C tunnel, device tables,
 * pass-through, bus address, device clock, the recording directory and the quality check, as far
 * as MelriNoHsiForms's dialogs and MelriNoHsi's production facade send them. Not a real sensor: it keeps what is
 * written while it runs and answers from that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using MelriNo.Hsi.Connection;

namespace Stubs.HsiSensor
{
    internal partial class SensorClass
    {
        // Firmware: procedure 3 on platform 7, memory areas by number, the selected area.
        private readonly FirmwareMemoryClass flash = new FirmwareMemoryClass();
        private bool updateEnabled;

        // Test bench I/O group 1 (Xml/IoGroup-1.xml): outputs as written, inputs computed from them.
        private byte[] ioOutput = new byte[2];
        private string password = "1234";
        private bool loggedOn;
        private bool locked;
        private byte passThroughPort;
        private long clockOffset;   // seconds the clock was set ahead of the PC's

        // Internal values: caption, type (DialogElementEnum), decimals, value.
        private readonly object[][] readValues = { new object[] { "Supply [V]", (byte)9, (sbyte)2, 2410 }, new object[] { "Cycles", (byte)9, (sbyte)0, 0 } };
        private readonly object[][] writeValues = { new object[] { "Gain", (byte)9, (sbyte)3, 1000 } };

        // Tables: columns (caption, type, decimals) and rows of Int16 values.
        private static readonly string[] tableNames = { "Linearisation", "Temperature" };
        private readonly List<short[]>[] tableRows = { new List<short[]> { new short[] { 0, 0 }, new short[] { 500, 498 }, new short[] { 1000, 1003 } }, new List<short[]> { new short[] { -200, 5 }, new short[] { 800, -3 } } };
        private readonly List<byte> tableUpload = new List<byte>();
        private int selectedTable;

        // Recording directory: one recording of the pressure channel, sent as an HSI log.
        private byte[] requestedFile = new byte[0];

        /// <summary>
        /// The reply to a service message, or null when the message is not a service message.
        /// </summary>
        private byte[] AnswerService(byte number, byte[] data)
        {
            var reply = new MemoryStream();
            var writer = new BinaryWriter(reply);
            switch ((MessageNumberEnum)number)
            {
                case MessageNumberEnum.DeviceId:
                    if (data.Length == 0 || data[0] != 0x63)
                    {
                        return null;
                    }
                    writer.Write(Crc16(flash.Area(0)));
                    break;

                case MessageNumberEnum.FwuIdentify:
                    writer.Write((ushort)3);
                    writer.Write((ushort)7);
                    break;
                case MessageNumberEnum.FwuBootloaderInfo:
                    writer.Write(Encoding.ASCII.GetBytes(BitConverter.ToUInt16(data, 0) == 0 ? "BOOT    V01.00  " : "HSBLstand-in"));
                    break;
                case MessageNumberEnum.FwuEnable:
                    updateEnabled = true;
                    writer.Write((byte)0);
                    break;
                case MessageNumberEnum.FwuSelect:
                    flash.Select(data);
                    writer.Write((byte)(updateEnabled ? 0 : 1));
                    break;
                case MessageNumberEnum.FwuDataToSlave:
                    flash.Write(data);
                    writer.Write((byte)0);
                    break;
                case MessageNumberEnum.FwuDataToMaster:
                    writer.Write(flash.Read(data, 64));
                    break;
                case MessageNumberEnum.FwuActivate:
                    log.WriteLine("firmware activated: " + flash);
                    updateEnabled = false;
                    writer.Write((byte)0);
                    break;

                case MessageNumberEnum.IoGroupIds:
                    // The I/O group, then the configuration groups (see SensorClass.groups).
                    writer.Write((ushort)1);
                    foreach (ushort[] group in groups)
                    {
                        writer.Write(group[0]);
                    }
                    break;
                case MessageNumberEnum.IoOutput:
                    ioOutput = data;
                    writer.Write((byte)(testState ? 0 : 1));
                    break;
                case MessageNumberEnum.IoInput:
                    // Input "Feedback" (Int16, 1 decimal) follows output "Setpoint" (UInt16, 2 decimals).
                    writer.Write((short)(BitConverter.ToUInt16(ioOutput, 0) / 10 + (int)(DateTime.Now - start).TotalSeconds % 3));
                    break;
                case MessageNumberEnum.IoInputPanel:
                case MessageNumberEnum.IoOutputPanel:
                case MessageNumberEnum.IoOptions:
                    writer.Write((byte)0);
                    break;
                case MessageNumberEnum.TestFunction:
                    writer.Write(Encoding.ASCII.GetBytes(data[0] == 1 ? "Self test passed\0" : "Done\0"));
                    break;

                case MessageNumberEnum.QsMeasuredValues:
                    // The channels' current values as Single, scaled by their decimals.
                    int[] measured = MeasureValues();
                    for (int i = 0; i < measured.Length; i++)
                    {
                        writer.Write((float)(measured[i] / Math.Pow(10, (byte)channels[i][2])));
                    }
                    break;
                case MessageNumberEnum.QsRestoreDeliveryStatus:
                    RestoreDefaults();
                    writer.Write((byte)0);
                    break;

                case MessageNumberEnum.InternalValues:
                    object[][] values = data[0] == 0 ? readValues : writeValues;
                    if (data[1] == 0 && data.Length == 2)
                    {
                        writer.Write((byte)values.Length);
                    }
                    else if (data[1] == 0)
                    {
                        object[] value = values[data[2]];
                        writer.Write(Encoding.ASCII.GetBytes(((string)value[0]).PadRight(14, '\0')));
                        writer.Write((byte)value[1]);
                        writer.Write((sbyte)value[2]);
                    }
                    else if (data[0] == 1 && data[1] == 1)
                    {
                        for (int i = 0; i < writeValues.Length; i++)
                        {
                            writeValues[i][3] = (int)BitConverter.ToUInt16(data, 2 + 2 * i);
                        }
                        writer.Write((byte)0);
                    }
                    else
                    {
                        readValues[1][3] = (int)readValues[1][3] + 1;
                        foreach (object[] value in values)
                        {
                            writer.Write((ushort)(int)value[3]);
                        }
                    }
                    break;

                case MessageNumberEnum.Command:
                    writer.Write(Encoding.ASCII.GetBytes(Command(Encoding.ASCII.GetString(data).Split(' '))));
                    break;
                case MessageNumberEnum.I2cTunnel:
                    // Status 0, then as many bytes as asked: the transmitted bytes, repeated.
                    writer.Write((byte)0);
                    for (int i = 0; i < data[1]; i++)
                    {
                        writer.Write(data.Length > 4 ? data[4 + i % (data.Length - 4)] : (byte)i);
                    }
                    break;

                case MessageNumberEnum.TableList:
                    writer.Write(Encoding.ASCII.GetBytes(string.Join(";", tableNames)));
                    break;
                case MessageNumberEnum.SelectTable:
                    selectedTable = data[0];
                    tableUpload.Clear();
                    foreach (string caption in selectedTable == 0 ? new[] { "Input", "Output" } : new[] { "Temperature", "Correction" })
                    {
                        writer.Write(Encoding.ASCII.GetBytes(caption.PadRight(14, '\0')));
                        writer.Write((byte)6);   // Int16
                        writer.Write((byte)1);   // one decimal
                    }
                    break;
                case MessageNumberEnum.InternalTableToMaster:
                    writer.Write(BpFramingClass.Chunk(tableRows[selectedTable].SelectMany(r => r.SelectMany(v => BitConverter.GetBytes(v))).ToArray(), data, 64));
                    break;
                case MessageNumberEnum.InternalTableToSlave:
                    tableUpload.AddRange(data.Skip(4));
                    if (data.Length == 4)
                    {
                        tableRows[selectedTable] = Enumerable.Range(0, tableUpload.Count / 4)
                            .Select(r => new[] { BitConverter.ToInt16(tableUpload.ToArray(), 4 * r), BitConverter.ToInt16(tableUpload.ToArray(), 4 * r + 2) }).ToList();
                        tableUpload.Clear();
                    }
                    writer.Write((byte)0);
                    break;

                case MessageNumberEnum.PassThrough:
                    if (data.Length == 0)
                    {
                        writer.Write((byte)2);   // two ports to pass through to
                    }
                    else
                    {
                        passThroughPort = data[0];
                        log.WriteLine("pass-through to port {0}{1}", passThroughPort & 0x7F, (passThroughPort & 0x80) != 0 ? ", permanent" : "");
                        writer.Write(passThroughPort);
                    }
                    break;
                case MessageNumberEnum.Busaddress:
                    if (data.Length > 0)
                    {
                        busAddress = data[0];
                        log.WriteLine("bus address now '{0}'", (char)busAddress);
                    }
                    writer.Write(busAddress);
                    break;
                case MessageNumberEnum.DateTime:
                    if (data.Length >= 4)
                    {
                        clockOffset = BitConverter.ToUInt32(data, 0) - (long)Seconds(DateTime.Now);
                    }
                    writer.Write((uint)(Seconds(DateTime.Now) + clockOffset));
                    break;

                case MessageNumberEnum.CreateDirectory:
                    writer.Write((ushort)1);
                    break;
                case MessageNumberEnum.DirectoryEntry:
                    var entry = new MemoryStream();
                    var entryWriter = new BinaryWriter(entry);
                    entryWriter.Write((short)1);
                    entryWriter.Write((short)0);
                    entryWriter.Write(Encoding.ASCII.GetBytes("Pressure".PadRight(32, '\0')));
                    entryWriter.Write(1);
                    entryWriter.Write(Seconds(start));
                    writer.Write(BpFramingClass.Chunk(entry.ToArray(), data, 64));
                    break;
                case MessageNumberEnum.RequestFile:
                    requestedFile = BitConverter.ToInt16(data, 2) == 0 ? RecordingHeader() : RecordingData();
                    writer.Write((byte)0);
                    break;
                case MessageNumberEnum.FileToMaster:
                    writer.Write(BpFramingClass.Chunk(requestedFile, data, 64));
                    break;

                default:
                    return null;
            }
            return reply.ToArray();
        }

        /// <summary>
        /// Text commands: the password commands answer "Ok" or "Error" and "PwState" answers "Lock"
        /// while the protection is on, as the password dialogs read them; anything else is echoed.
        /// </summary>
        private string Command(string[] words)
        {
            bool right = words.Length > 1 && words[1] == password;
            switch (words[0])
            {
                case "Logon":
                    loggedOn = right;
                    return right ? "Ok" : "Error";
                case "Logoff":
                    loggedOn = false;
                    return "Ok";
                case "NewPw":
                    if (right && words.Length > 2)
                    {
                        password = words[2];
                        return "Ok";
                    }
                    return "Error";
                case "Lock":
                case "Free":
                    if (right)
                    {
                        locked = words[0] == "Lock";
                        loggedOn = false;
                    }
                    return right ? "Ok" : "Error";
                case "PwState":
                    return locked ? "Lock" : "Free";
                default:
                    return "OK: " + string.Join(" ", words);
            }
        }

        private static uint Seconds(DateTime time)
        {
            return (uint)(time - new DateTime(2000, 1, 1)).TotalSeconds;   // HSI time: seconds since 2000
        }

        private static ushort Crc16(IList<byte> data)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
                }
            }
            return crc;
        }

        // HSI log header: one 16-bit channel, no time stamps, states or min/max, 50 records at 10 Hz.
        private static byte[] RecordingHeader()
        {
            var header = new MemoryStream();
            var writer = new BinaryWriter(header);
            writer.Write(new byte[] { 1, 0, 0, 0 });
            writer.Write(50u);
            writer.Write(1000);   // 10 Hz: ticks (100 us) per sample
            writer.Write(0u);
            writer.Write(0u);
            writer.Write(0);
            writer.Write(10000);
            writer.Write((short)0);
            writer.Write((short)10000);
            writer.Write(Encoding.ASCII.GetBytes("Pressure".PadRight(10, '\0') + "bar".PadRight(8, '\0')));
            writer.Write(new byte[] { 2, 2, 0 });
            return header.ToArray();
        }

        private static byte[] RecordingData()
        {
            return Enumerable.Range(0, 50).SelectMany(i => BitConverter.GetBytes((short)(5000 + 3000 * Math.Sin(i / 8.0)))).ToArray();
        }
    }
}
