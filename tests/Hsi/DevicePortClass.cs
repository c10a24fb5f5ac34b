using System;
using System.Collections.Generic;
using MelriNo;
using MelriNo.Ports;

namespace MelriNo.Tests.Hsi
{
    /// <summary>
    /// Test helper: an in-memory serial port with an HSI device behind it. Each complete BP frame
    /// the master sends is passed to Answer (address, message number, data); the returned data
    /// goes back as a frame from address '*', or nothing when Answer returns null. With Echo the
    /// request comes back first, as on a half-duplex line.
    /// </summary>
    public class DevicePortClass : SerialPortClass
    {
        private readonly List<byte> request = new List<byte>();
        private readonly Queue<byte> output = new Queue<byte>();

        public Func<char, byte, byte[], byte[]> Answer;
        public bool Echo;
        public bool CorruptChecksum;
        public readonly List<byte[]> Requests = new List<byte[]>();
        /// <summary>Bytes sent outside a frame (such as the 0xF0 sequence).</summary>
        public readonly List<byte> Stray = new List<byte>();

        /// <summary>Opens the port and connects a device (by default a new one at address 'a') over BP through it.</summary>
        public MelriNo.Hsi.Device.DeviceClass Connect(MelriNo.Hsi.Device.DeviceClass device = null)
        {
            Open(new PortSettingsClass());
            device = device ?? new MelriNo.Hsi.Device.DeviceClass { Address = 'a', Id = new MelriNo.Hsi.Device.IdClass() };
            device.Connection = new MelriNo.Hsi.Connection.BpConnectionClass(this) { DefaultResponseTimeout = TimeSpan.FromMilliseconds(200) };
            return device;
        }

        public static byte[] Frame(char address, byte number, byte[] data)
        {
            byte[] frame = new byte[data.Length + 6];
            frame[0] = 0x02;
            frame[1] = (byte)(data.Length + 2);
            frame[2] = (byte)address;
            frame[3] = number;
            Array.Copy(data, 0, frame, 4, data.Length);
            byte sum = 0;
            for (int i = 1; i < frame.Length - 2; i++) sum += frame[i];
            frame[frame.Length - 2] = (byte)~sum;
            frame[frame.Length - 1] = 0x03;
            return frame;
        }

        protected override void InternalTransmitData(byte[] data, int offset, int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (request.Count == 0 && data[offset + i] != 0x02) Stray.Add(data[offset + i]);
                else request.Add(data[offset + i]);
            }
            if (request.Count < 2 || request.Count < request[1] + 4) return;
            byte[] frame = request.ToArray();
            request.Clear();
            Requests.Add(frame);
            if (Echo) foreach (byte b in frame) output.Enqueue(b);
            byte[] body = new byte[frame[1] - 2];
            Array.Copy(frame, 4, body, 0, body.Length);
            byte[] reply = Answer((char)frame[2], frame[3], body);
            if (reply == null) return;
            byte[] answer = Frame('*', frame[3], reply);
            if (CorruptChecksum) answer[answer.Length - 2] ^= 0x55;
            foreach (byte b in answer) output.Enqueue(b);
        }

        protected override int InternalReceiveData(byte[] data, int offset, int count)
        {
            if (output.Count == 0) throw new TimeoutException();
            int n = Math.Min(count, output.Count);
            for (int i = 0; i < n; i++) data[offset + i] = output.Dequeue();
            return n;
        }

        public override double ByteTime { get { return 0; } }
        public override int UnreadBytes { get { return output.Count; } }
        public override void DiscardAll() { output.Clear(); }
        public override int ReadWriteTimeout { get; set; }
        protected override ResultClass InternalOpen(PortSettingsClass settings) { return true; }
        protected override void InternalClose() { }
        protected override void InternalReOpen() { }
    }
}
