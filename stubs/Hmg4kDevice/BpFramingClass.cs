/*
 * Part of the stand-in devices (stubs/Hmg4kDevice, stubs/HsiSensor) - not the program's code.
 *
 * What both stand-ins answer alike: the HSI BP framing (MelriNoHsi: 02 len addr msg data sum 03, replies
 * from address '*') and the memory a firmware update (MelriNoHsi's Fwu messages) writes and reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Stubs
{
    internal static class BpFramingClass
    {
        /// <summary>
        /// Reads the rest of a frame whose 02 was read: address, message number and data, or null for
        /// a frame too short or with a bad checksum. Throws EndOfStreamException when the input ends.
        /// </summary>
        public static byte[] ReadFrame(Stream input)
        {
            int length = input.ReadByte();
            if (length < 0)
            {
                throw new EndOfStreamException();
            }
            if (length < 2)
            {
                return null;
            }
            byte[] rest = new byte[length + 2];
            int read = 0;
            while (read < rest.Length)
            {
                int n = input.Read(rest, read, rest.Length - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            byte sum = (byte)length;
            for (int i = 0; i < length; i++)
            {
                sum += rest[i];
            }
            return (byte)~sum == rest[length] && rest[length + 1] == 0x03 ? rest.Take(length).ToArray() : null;
        }

        /// <summary>
        /// The packet of a multipacket transfer at the offset the request starts with.
        /// </summary>
        public static byte[] Chunk(byte[] all, byte[] request, int size)
        {
            return all.Skip(BitConverter.ToInt32(request, 0)).Take(size).ToArray();
        }

        /// <summary>The reply frame from address '*' to message <paramref name="number"/>.</summary>
        public static byte[] Frame(byte number, byte[] data)
        {
            byte[] frame = new byte[data.Length + 6];
            frame[0] = 0x02;
            frame[1] = (byte)(data.Length + 2);
            frame[2] = (byte)'*';
            frame[3] = number;
            Array.Copy(data, 0, frame, 4, data.Length);
            byte sum = 0;
            for (int i = 1; i < frame.Length - 2; i++)
            {
                sum += frame[i];
            }
            frame[frame.Length - 2] = (byte)~sum;
            frame[frame.Length - 1] = 0x03;
            return frame;
        }
    }

    /// <summary>
    /// The firmware memory a firmware update writes: areas by number, selected, written and read back.
    /// </summary>
    internal class FirmwareMemoryClass
    {
        private readonly Dictionary<ushort, byte[]> areas = new Dictionary<ushort, byte[]>();
        private ushort selected;

        /// <summary>The bytes of an area, none before it was written.</summary>
        public byte[] Area(ushort number)
        {
            byte[] area;
            return areas.TryGetValue(number, out area) ? area : new byte[0];
        }

        /// <summary>FwuSelect: the area, then 1 for an upload with the area's size, which erases it (0xFF).</summary>
        public void Select(byte[] data)
        {
            selected = BitConverter.ToUInt16(data, 0);
            if (BitConverter.ToUInt16(data, 2) == 1)
            {
                areas[selected] = Enumerable.Repeat((byte)0xFF, (int)BitConverter.ToUInt32(data, 4)).ToArray();
            }
        }

        /// <summary>FwuDataToSlave: the offset, then the bytes written there; returns a line for the log.</summary>
        public string Write(byte[] data)
        {
            int offset = BitConverter.ToInt32(data, 0);
            byte[] area = areas[selected];
            Array.Copy(data, 4, area, offset, Math.Max(0, Math.Min(data.Length - 4, area.Length - offset)));
            return "firmware area " + selected + ": " + (offset + data.Length - 4) + " of " + area.Length + " bytes";
        }

        /// <summary>FwuDataToMaster: up to <paramref name="size"/> bytes of the selected area from the offset the request starts with.</summary>
        public byte[] Read(byte[] data, int size)
        {
            return BpFramingClass.Chunk(Area(selected), data, size);
        }

        public override string ToString()
        {
            return string.Join(", ", areas.Select(a => "area " + a.Key + " " + a.Value.Length + " bytes"));
        }
    }
}
