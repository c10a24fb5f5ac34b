// Test helper: a serial port whose far end is a script. Each request frame the program sends is
// recorded; the reply queued for its content type is framed (SOF, 0, content, size, CRC32 of the
// three Int32, payload, EOF) and handed back on the next reads.
using System;
using System.Collections.Generic;
using System.IO;

using MelriNo;
using MelriNo.Hmg4k.Connection;
using MelriNo.Io;
using MelriNo.Ports;

namespace MelriNo.Tests.Hmg4k
{
    public class ScriptedPeerClass : ComPortClass
    {
        private readonly Dictionary<ContentTypeEnum, Queue<byte[]>> replies = new Dictionary<ContentTypeEnum, Queue<byte[]>>();
        private readonly Queue<byte> incoming = new Queue<byte>();

        public readonly List<byte[]> RequestFrames = new List<byte[]>();

        public bool CorruptNextCrc { get; set; }

        public void Reply(ContentTypeEnum content, Action<BufferWriterClass> write)
        {
            var stream = new MemoryStream();
            write(new BufferWriterClass(stream));
            if (!replies.ContainsKey(content))
            {
                replies[content] = new Queue<byte[]>();
            }
            replies[content].Enqueue(stream.ToArray());
        }

        /// <summary>Queues the channel information reply: channels A1, A2, ... with the given names, 0 to 400 bar.</summary>
        public void ReplyChannels(params string[] names)
        {
            Reply(ContentTypeEnum.MeasurementChannelInformationsToMaster, w =>
            {
                w.WriteStartElement("MeasurementChannelInformations");
                w.WriteInt32(names.Length);
                for (int i = 0; i < names.Length; i++)
                {
                    w.WriteString("A" + (i + 1), StringStreamingEnum.L1SizeTrimNul, 7);
                    w.WriteString(names[i], StringStreamingEnum.L1SizeTrimNul, 31);
                    w.WriteDouble(0);
                    w.WriteDouble(400);
                    w.WriteInt32(1);
                    w.WriteString("bar", StringStreamingEnum.L1SizeTrimNul, 13);
                }
                w.WriteEndElement(true);
            });
        }

        public static byte[] Frame(int content, byte[] payload, bool corruptCrc)
        {
            var stream = new MemoryStream();
            var writer = new BufferWriterClass(stream);
            var crc = new Crc32Class();
            writer.WriteUInt32(0x14131211);
            foreach (int value in new[] { 0, content, payload.Length })
            {
                crc.UpdateInt32(value);
                writer.WriteInt32(value);
            }
            writer.WriteUInt32(corruptCrc ? ~crc.Value : crc.Value);
            writer.WriteData(payload, 0, payload.Length);
            writer.WriteUInt32(0x11121314);
            return stream.ToArray();
        }

        protected override void InternalTransmitData(byte[] data, int offset, int count)
        {
            var frame = new byte[count];
            Array.Copy(data, offset, frame, 0, count);
            RequestFrames.Add(frame);

            var content = (ContentTypeEnum)BitConverter.ToInt32(frame, 8);
            Queue<byte[]> queue;
            if (replies.TryGetValue(content, out queue) && queue.Count > 0)
            {
                foreach (byte b in Frame((int)content, queue.Dequeue(), CorruptNextCrc))
                {
                    incoming.Enqueue(b);
                }
                CorruptNextCrc = false;
            }
        }

        protected override int InternalReceiveData(byte[] data, int offset, int count)
        {
            if (incoming.Count == 0)
            {
                throw new TimeoutException();
            }
            int n = 0;
            while (n < count && incoming.Count > 0)
            {
                data[offset + n++] = incoming.Dequeue();
            }
            return n;
        }

        public override int UnreadBytes => incoming.Count;

        public override double ByteTime => 0;

        public override void DiscardAll()
        {
            incoming.Clear();
        }
    }
}
