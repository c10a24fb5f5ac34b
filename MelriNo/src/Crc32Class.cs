using System;

namespace MelriNo
{
    /// <summary>
    /// CRC-32 as used by zlib, PNG and Ethernet (reflected polynomial 0xEDB88320, start value
    /// 0xFFFFFFFF, final XOR 0xFFFFFFFF). Multi-byte values are fed least significant byte first,
    /// the order BufferWriterClass writes them. Element tags of the binary XML format are
    /// CalculateString16 of the element name, e.g. "MetaData" gives 0x2C5CB6B2.
    /// </summary>
    public class Crc32Class
    {
        private static readonly uint[] table = CreateTable();
        private uint crc;

        public Crc32Class()
        {
            this.Reset();
        }

        private static uint[] CreateTable()
        {
            uint[] result = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                result[i] = c;
            }
            return result;
        }

        /// <summary>
        /// Starts a new calculation.
        /// </summary>
        public void Reset()
        {
            this.crc = 0xFFFFFFFFu;
        }

        /// <summary>
        /// The CRC of all bytes since the last Reset.
        /// </summary>
        public uint Value
        {
            get { return this.crc ^ 0xFFFFFFFFu; }
        }

        public void UpdateByte(byte value)
        {
            this.crc = table[(this.crc ^ value) & 0xFF] ^ (this.crc >> 8);
        }

        public void UpdateInt16(Int16 value)
        {
            this.UpdateByte((byte)value);
            this.UpdateByte((byte)(value >> 8));
        }

        public void UpdateUint32(UInt32 value)
        {
            this.UpdateByte((byte)value);
            this.UpdateByte((byte)(value >> 8));
            this.UpdateByte((byte)(value >> 16));
            this.UpdateByte((byte)(value >> 24));
        }

        public void UpdateInt32(Int32 value)
        {
            this.UpdateUint32((UInt32)value);
        }

        /// <summary>
        /// The value as 8 hex digits, as HtmlWriter writes it and HtmlReader parses it.
        /// </summary>
        public override string ToString()
        {
            return this.Value.ToString("X8");
        }

        /// <summary>
        /// CRC of count bytes of data from offset.
        /// </summary>
        public static uint CalculateData(byte[] data, int offset, int count)
        {
            Crc32Class crc = new Crc32Class();
            for (int i = 0; i < count; i++)
            {
                crc.UpdateByte(data[offset + i]);
            }
            return crc.Value;
        }

        /// <summary>
        /// CRC of the text's UTF-16 code units, each low byte first.
        /// </summary>
        public static uint CalculateString16(string text)
        {
            Crc32Class crc = new Crc32Class();
            foreach (char c in text)
            {
                crc.UpdateInt16((Int16)c);
            }
            return crc.Value;
        }
    }

    /// <summary>
    /// CRC-16/CCITT-FALSE (polynomial 0x1021, start value 0xFFFF, not reflected, no final XOR).
    /// Multi-byte values are fed least significant byte first.
    /// </summary>
    public class Crc16Class
    {
        private ushort crc;

        public Crc16Class()
        {
            this.Reset();
        }

        /// <summary>
        /// Starts a new calculation.
        /// </summary>
        public void Reset()
        {
            this.crc = 0xFFFF;
        }

        /// <summary>
        /// The CRC of all bytes since the last Reset.
        /// </summary>
        public ushort Value
        {
            get { return this.crc; }
        }

        public void UpdateByte(byte value)
        {
            int c = this.crc ^ (value << 8);
            for (int k = 0; k < 8; k++)
            {
                c = (c & 0x8000) != 0 ? (c << 1) ^ 0x1021 : c << 1;
            }
            this.crc = (ushort)c;
        }

        public void UpdateInt16(Int16 value)
        {
            this.UpdateByte((byte)value);
            this.UpdateByte((byte)(value >> 8));
        }

        public void UpdateUint32(UInt32 value)
        {
            this.UpdateByte((byte)value);
            this.UpdateByte((byte)(value >> 8));
            this.UpdateByte((byte)(value >> 16));
            this.UpdateByte((byte)(value >> 24));
        }

        /// <summary>
        /// CRC of count bytes of data from offset.
        /// </summary>
        public static ushort CalculateData(byte[] data, int offset, int count)
        {
            Crc16Class crc = new Crc16Class();
            for (int i = 0; i < count; i++)
            {
                crc.UpdateByte(data[offset + i]);
            }
            return crc.Value;
        }
    }

    /// <summary>
    /// MD5 digest over System.Security.Cryptography.MD5. Strings are fed as 8 bit characters
    /// (low byte of each char); CodedValue is the digest in Base64 after Final.
    /// </summary>
    public class Md5Class
    {
        private System.Security.Cryptography.MD5 md5;

        public Md5Class()
        {
            this.Reset();
        }

        /// <summary>
        /// Starts a new digest.
        /// </summary>
        public void Reset()
        {
            this.md5 = System.Security.Cryptography.MD5.Create();
            this.CodedValue = string.Empty;
        }

        public void UpdateString8(string value)
        {
            byte[] data = new byte[value.Length];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)value[i];
            }
            this.md5.TransformBlock(data, 0, data.Length, null, 0);
        }

        /// <summary>
        /// Ends the digest and sets CodedValue.
        /// </summary>
        public void Final()
        {
            this.md5.TransformFinalBlock(new byte[0], 0, 0);
            this.CodedValue = Convert.ToBase64String(this.md5.Hash);
        }

        /// <summary>
        /// The digest as Base64 text; empty before Final.
        /// </summary>
        public string CodedValue { get; private set; }
    }
}
