using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace MelriNo.Io
{
    /// <summary>
    /// Converts between Intel HEX text (records ":LLAAAATT..CC") and a byte array.
    /// </summary>
    public static class IntelHexConverter
    {
        /// <summary>
        /// Reads the records into an array of size bytes for the addresses startAddress to
        /// startAddress + size - 1; addresses without data keep emptyState, data outside that
        /// range is skipped. Extended segment (02) and linear (04) address records are followed.
        /// </summary>
        /// <exception cref="FormatException">A line is no valid record or its checksum is wrong.</exception>
        public static byte[] ToByteArray(TextReader reader, uint startAddress, int size, byte emptyState)
        {
            byte[] result = new byte[size];
            for (int i = 0; i < size; i++)
            {
                result[i] = emptyState;
            }
            uint baseAddress = 0;
            int lineNumber = 0;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                lineNumber++;
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line[0] != ':' || line.Length < 11 || (line.Length - 1) % 2 != 0)
                {
                    throw new FormatException("Invalid Intel HEX record in line " + lineNumber);
                }
                byte[] record = new byte[(line.Length - 1) / 2];
                byte sum = 0;
                for (int i = 0; i < record.Length; i++)
                {
                    record[i] = byte.Parse(line.Substring(1 + i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                    sum += record[i];
                }
                int count = record[0];
                if (sum != 0 || record.Length != count + 5)
                {
                    throw new FormatException("Invalid Intel HEX checksum in line " + lineNumber);
                }
                uint address = (uint)(record[1] << 8 | record[2]);
                switch (record[3])
                {
                    case 0x00:
                        for (int i = 0; i < count; i++)
                        {
                            long index = (long)baseAddress + address + i - startAddress;
                            if (index >= 0 && index < size)
                            {
                                result[index] = record[4 + i];
                            }
                        }
                        break;
                    case 0x01:
                        return result;
                    case 0x02:
                        baseAddress = (uint)(record[4] << 8 | record[5]) << 4;
                        break;
                    case 0x04:
                        baseAddress = (uint)(record[4] << 8 | record[5]) << 16;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the data as 16 byte data records from startAddress, with extended linear address
        /// records where the upper 16 address bits change, and an end record.
        /// </summary>
        public static void FromByteArray(byte[] data, uint startAddress, TextWriter writer)
        {
            uint upper = 0;
            int offset = 0;
            while (offset < data.Length)
            {
                uint address = startAddress + (uint)offset;
                if ((address >> 16) != upper)
                {
                    upper = address >> 16;
                    WriteRecord(writer, 0, 0x04, new byte[] { (byte)(upper >> 8), (byte)upper }, 0, 2);
                }
                // A record must not cross a 64 KB boundary.
                int count = (int)Math.Min(Math.Min(16, data.Length - offset), 0x10000 - (address & 0xFFFF));
                WriteRecord(writer, (ushort)address, 0x00, data, offset, count);
                offset += count;
            }
            WriteRecord(writer, 0, 0x01, data, 0, 0);
        }

        private static void WriteRecord(TextWriter writer, ushort address, byte type, byte[] data, int offset, int count)
        {
            StringBuilder line = new StringBuilder(":");
            byte sum = (byte)(count + (address >> 8) + address + type);
            line.Append(count.ToString("X2")).Append(address.ToString("X4")).Append(type.ToString("X2"));
            for (int i = 0; i < count; i++)
            {
                line.Append(data[offset + i].ToString("X2"));
                sum += data[offset + i];
            }
            line.Append(((byte)(-sum)).ToString("X2"));
            writer.WriteLine(line.ToString());
        }
    }

    /// <summary>
    /// Writes a byte array as Motorola S-records (S0 header, S3 data records with 32 bit
    /// addresses, S7 end record).
    /// </summary>
    public static class MotorolaSRecordConverter
    {
        public static void FromByteArray(byte[] data, uint startAddress, TextWriter writer)
        {
            WriteRecord(writer, '0', new byte[] { 0, 0 }, data, 0, 0);
            for (int offset = 0; offset < data.Length; offset += 16)
            {
                uint address = startAddress + (uint)offset;
                byte[] addressBytes = new byte[] { (byte)(address >> 24), (byte)(address >> 16), (byte)(address >> 8), (byte)address };
                WriteRecord(writer, '3', addressBytes, data, offset, Math.Min(16, data.Length - offset));
            }
            byte[] start = new byte[] { (byte)(startAddress >> 24), (byte)(startAddress >> 16), (byte)(startAddress >> 8), (byte)startAddress };
            WriteRecord(writer, '7', start, data, 0, 0);
        }

        private static void WriteRecord(TextWriter writer, char type, byte[] address, byte[] data, int offset, int count)
        {
            StringBuilder line = new StringBuilder("S");
            line.Append(type);
            int length = address.Length + count + 1;
            byte sum = (byte)length;
            line.Append(length.ToString("X2"));
            foreach (byte b in address)
            {
                line.Append(b.ToString("X2"));
                sum += b;
            }
            for (int i = 0; i < count; i++)
            {
                line.Append(data[offset + i].ToString("X2"));
                sum += data[offset + i];
            }
            line.Append(((byte)~sum).ToString("X2"));
            writer.WriteLine(line.ToString());
        }
    }
}
