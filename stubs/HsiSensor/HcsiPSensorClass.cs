/*
 * The stand-in HSI sensor's CAN side (stubs/HsiSensor) - NOT a real sensor.
 *
 * There is no CAN adapter here: MelriNo PeakCanPortClass calls the stand-in PCANBasic library
 * (stubs/PcanBasic/pcanbasic.c), which carries the frames as 14-byte TPCANMsg records (id, type,
 * length, 8 data bytes) over a second socat pseudo-terminal pair to this class. It answers MelriNoHsi's
 * HcsiP (HcsiPConnectionClass) as a device with one device test id:
 * - transfers addressed to its device test id or to 0: master start, a sync for the request data,
 *   then a start with the reply size and the data frames; DeviceId and DeviceState are known,
 *   anything else is answered with an abort frame;
 * - bulk messages (broadcast or to its id): IdentifyDeviceTestId, SetDeviceTestId (taken only
 *   while the id is reset), ResetDeviceTestId.
 * The id starts as 0x0150000A and is kept while the stand-in runs.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;

using MelriNo.Hsi.Connection;

namespace Stubs.HsiSensor
{
    internal class HcsiPSensorClass
    {
        private const string DeviceId = "HSIDEMO V01.02  ";
        private const uint MasterFlag = 0x10000000;
        private const byte Extended = 0x02;

        private readonly Stream input;
        private readonly Stream output;
        private readonly TextWriter log;
        private uint deviceTestId = 0x0150000A;

        public HcsiPSensorClass(Stream input, Stream output, TextWriter log)
        {
            this.input = input;
            this.output = output;
            this.log = log;
        }

        /// <summary>
        /// Opens the CAN pseudo-terminal pair in the directory, builds the stand-in PCANBasic library
        /// for it and answers on a background thread; Ctrl+C ends its socat.
        /// </summary>
        public static void Start(string directory, TextWriter log)
        {
            string appPort = Path.Combine(directory, "hsisensor-can");
            string devicePort = Path.Combine(directory, "hsisensor-can-dev");
            string library = Path.Combine(directory, "libPCANBasic.so");
            bool built = PseudoTerminalClass.Gcc("pcanbasic.c", "\"-DPCAN_PORT=\\\"" + appPort + "\\\"\" -o " + library);
            PseudoTerminalClass.Pair(appPort, devicePort);
            log.WriteLine(built
                ? "CAN (PEAK stand-in) for the demo: add LD_LIBRARY_PATH=" + directory + " and choose the PCAN-USB adapter."
                : "gcc could not build " + library + "; the demo will find no CAN adapter.");

            var thread = new Thread(() => PseudoTerminalClass.Play(devicePort, (input, output) => new HcsiPSensorClass(input, output, log).Run())) { IsBackground = true };
            thread.Start();
        }

        /// <summary>
        /// Reads frames until the input ends and answers those addressed to this device.
        /// </summary>
        public void Run()
        {
            uint id;
            byte[] data;
            while (Read(out id, out data))
            {
                uint address = id & HcsiPCanIdClass.Missing;
                if ((id & MasterFlag) == 0 || (address != 0 && address != deviceTestId))
                {
                    continue;
                }
                try
                {
                    if (data[0] >= 0x80)
                    {
                        Bulk(data);
                    }
                    else if (data[1] == 0x10)
                    {
                        Transfer(address, data);
                    }
                }
                catch (Exception e)
                {
                    log.WriteLine("CAN: " + e.Message);
                }
            }
        }

        private void Bulk(byte[] data)
        {
            byte status = 0;
            switch ((HcsiPBulkMessageEnum)data[0])
            {
                case HcsiPBulkMessageEnum.IdentifyDeviceTestId:
                    break;
                case HcsiPBulkMessageEnum.SetDeviceTestId:
                    // [bcs, instance, serial (3 bytes, 20 bits), article, 0, 0]: only a device whose id is reset takes it
                    if (deviceTestId != HcsiPCanIdClass.Missing)
                    {
                        return;
                    }
                    deviceTestId = (data[2] | (uint)data[3] << 8 | (uint)(data[4] & 0x0F) << 16) | (uint)data[5] << 20;
                    break;
                case HcsiPBulkMessageEnum.ResetDeviceTestId:
                    deviceTestId = HcsiPCanIdClass.Missing;
                    break;
                default:
                    return;
            }
            log.WriteLine("CAN {0}: device test id now 0x{1:X7}", (HcsiPBulkMessageEnum)data[0], deviceTestId);
            Write(deviceTestId, data[0], status, 0, 0, 0, 0, 0, 0);
        }

        private void Transfer(uint address, byte[] start)
        {
            byte cs = start[0];
            int size = start[4] | (start[5] & 0x7F) << 8;
            var request = new MemoryStream();
            if (size > 0)
            {
                Write(address, cs, 0x11, (byte)size, (byte)(size >> 8), 0, 0, 0, 0);
                uint id;
                byte[] frame;
                while (request.Length < size && Read(out id, out frame) && frame[0] == cs && (frame[1] & 0x1F) < 0x10)
                {
                    request.Write(frame, 2, frame[1] >> 5);
                }
            }
            byte[] reply = Answer((HcsiPTransferMessageEnum)cs);
            log.WriteLine("CAN {0} ({1} bytes) -> {2}", (HcsiPTransferMessageEnum)cs, request.Length, reply == null ? "abort" : reply.Length + " bytes");
            if (reply == null)
            {
                Write(address, (byte)(cs & 0x7F), 0x1F, (byte)HcsiPTransferErrorEnum.UnexpectedCommandError, 0, 0, 0, 0, 0);
                return;
            }
            Write(address, cs, 0x10, start[2], start[3], (byte)reply.Length, (byte)(reply.Length >> 8), 200, 0);
            byte sequence = 0;
            for (int offset = 0; offset < reply.Length; offset += 6)
            {
                int count = Math.Min(6, reply.Length - offset);
                sequence = (byte)((sequence + 1) & 0x0F);
                byte[] frame = new byte[8];
                frame[0] = cs;
                frame[1] = (byte)(sequence | count << 5);
                Array.Copy(reply, offset, frame, 2, count);
                Write(address, frame);
            }
        }

        /// <summary>
        /// The reply data to a transfer, or null for one the sensor does not know.
        /// </summary>
        private static byte[] Answer(HcsiPTransferMessageEnum command)
        {
            var reply = new MemoryStream();
            var writer = new BinaryWriter(reply);
            switch (command)
            {
                case HcsiPTransferMessageEnum.DeviceId:
                    writer.Write(Encoding.ASCII.GetBytes(DeviceId + "\0"));
                    break;
                case HcsiPTransferMessageEnum.DeviceState:
                    writer.Write((ushort)0);     // state code
                    writer.Write(0u);            // state key
                    writer.Write((byte)0);       // firmware mode
                    writer.Write(Encoding.ASCII.GetBytes("Measuring"));
                    break;
                default:
                    return null;
            }
            return reply.ToArray();
        }

        private bool Read(out uint id, out byte[] data)
        {
            byte[] record = new byte[14];
            id = 0;
            data = null;
            for (int read = 0; read < record.Length;)
            {
                int n = input.Read(record, read, record.Length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            id = BitConverter.ToUInt32(record, 0);
            data = new byte[8];
            Array.Copy(record, 6, data, 0, 8);
            return true;
        }

        private void Write(uint id, params byte[] data)
        {
            byte[] record = new byte[14];
            BitConverter.GetBytes(id).CopyTo(record, 0);
            record[4] = Extended;
            record[5] = 8;
            data.CopyTo(record, 6);
            output.Write(record, 0, record.Length);
            output.Flush();
        }
    }
}
