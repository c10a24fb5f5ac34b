using System;
using System.IO;
using MelriNo.Io;

namespace MelriNo.Io
{
    /// <summary>
    /// Class for handling binary data.
    /// </summary>
    /// <remarks>
    /// The binary data can be imported/exported from/to an intelhex file or
    /// an motorola s-record file.
    /// </remarks>
    public class BinaryDataClass
    {
        #region Private Membervariablen

        private uint startAddress;
        private byte[] data;
        private Base64Class base64 = new Base64Class(Base64Enum.MinusUnderscore);

        #endregion Private Membervariablen

        #region Konstruktoren und Destruktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryDataClass"/> class.
        /// </summary>
        public BinaryDataClass()
        {
        }
        #endregion Konstruktoren und Destruktoren

        #region Properties

        /// <summary>
        /// Startaddress of the data.
        /// </summary>
        /// <value>The start address.</value>
        public uint StartAddress
        {
            get { return startAddress; }
            set { startAddress = value; }
        }

        /// <summary>
        /// Endaddress of the data.
        /// </summary>
        /// <value>The end address.</value>
        public uint EndAddress
        {
            // Exclusive end: start 0x1000 with 0x10 bytes gives 0x1010. The sum is done in ulong
            // and then cast, so it wraps to a small value when it passes uint.MaxValue.
            get { return (uint)((ulong)StartAddress + (ulong)Size); }
        }

        /// <summary>
        /// Size of the data.
        /// </summary>
        /// <value>The size.</value>
        public int Size
        {
            get { return GetSize(); }
        }

        /// <summary>
        /// Read the Size of the internal buffer.
        /// </summary>
        /// <returns>Size of the internal buffer</returns>
        private int GetSize()
        {
            // With no data loaded the size is 0, which also makes EndAddress equal StartAddress.
            int size = 0;
            if (data != null)
                size = data.Length;

            return size;
        }
        #endregion Properties

        #region Public Methoden

        #region Load Save

        /// <summary>
        /// Loads from intel hex.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public ResultClass LoadFromIntelHex(PathClass filePath, uint startAddress, int size, byte emptyState)
        {
            // Starts as success; setting ErrorMessage is how every failure below is reported
            // instead of throwing.
            ResultClass result = true;

            if (FileUtilities.Exists(filePath))
            {
                StreamReader s = new StreamReader(filePath, System.Text.Encoding.ASCII);
                try
                {
                    // The start address is set before converting, so it changes even when the
                    // conversion fails and data keeps its old content.
                    this.startAddress = startAddress;
                    try
                    {
                        // The range start..start+size is filled with emptyState wherever the file
                        // has no bytes, going by the parameters passed.
                        data = IntelHexConverter.ToByteArray(s, startAddress, size, emptyState);
                    }
                    catch (FormatException fe)
                    {
                        // Only FormatException becomes an error result; any other exception from
                        // the converter still propagates after the reader is closed.
                        result.ErrorMessage = fe.Message;
                        if (fe.InnerException != null)
                            result.Details = fe.InnerException.Message;
                    }
                }
                finally
                {
                    s.Close();
                }
            }
            else
            {
                result.ErrorMessage = string.Format(Texts.BinaryDataFileNotFound, filePath);
            }

            return result;
        }


        /// <summary>
        /// Loads from bin.
        /// </summary>
        /// <param name="filePath">The file path with binary data.</param>
        /// <param name="startAddress">The start address.</param>
        /// <returns></returns>
        public ResultClass LoadFromBin(PathClass filePath, uint startAddress)
        {
            ResultClass result = true;

            if (FileUtilities.Exists(filePath))
            {
                // FileMode.Open with the default access opens the file for read and write, so a
                // read-only file throws here.
                FileStream s = new FileStream(filePath, FileMode.Open);
                try
                {
                    this.startAddress = startAddress;
                    BinaryReader reader = new BinaryReader(s);
                    // The whole file is loaded in one array; a file over int.MaxValue bytes cannot
                    // be held.
                    long size = reader.BaseStream.Length;
                    data = new byte[size];
                    int index = 0;
                    while (index < size)
                    {
                        data[index] = reader.ReadByte();
                        index++;
                    }
                }
                finally
                {
                    s.Close();
                }
            }
            else
            {
                result.ErrorMessage = string.Format(Texts.BinaryDataFileNotFound, filePath);
            }

            return result;
        }

        /// <summary>
        /// Saves to bin.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public ResultClass SaveToBin(PathClass filePath)
        {
            // Empty data or data running past the 32-bit address space is rejected before the file
            // is created, so no partial file is left.
            ResultClass result = CheckData();
            if (result)
            {
                // FileMode.Create truncates an existing file.
                Stream s = new FileStream(filePath, FileMode.Create);
                BinaryWriter writer = new BinaryWriter(s);
                try
                {
                    writer.Write(data);
                }
                finally
                {
                    writer.Close();
                }
            }

            return result;
        }


        /// <summary>
        /// Saves to intel hex.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public ResultClass SaveToIntelHex(PathClass filePath)
        {
            ResultClass result = CheckData();
            if (result)
            {
                StreamWriter writer = new StreamWriter(filePath, false, System.Text.Encoding.ASCII);
                try
                {
                    IntelHexConverter.FromByteArray(data, startAddress, writer);
                }
                finally
                {
                    writer.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Saves to Motorola S-Record.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public ResultClass SaveToSRecord(PathClass filePath)
        {
            ResultClass result = CheckData();
            if (result)
            {
                StreamWriter writer = new StreamWriter(filePath, false, System.Text.Encoding.ASCII);
                try
                {
                    MotorolaSRecordConverter.FromByteArray(data, startAddress, writer);
                }
                finally
                {
                    writer.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Encodes the data to a base64 string.
        /// </summary>
        /// <returns>The base64 string</returns>
        public string ToBase64()
        {
            // With no data Size is 0, so the encoder receives a null array with length 0.
            return base64.Encode(data, 0, Size);
        }

        /// <summary>
        /// Decodes the given base64 string to the internal buffer.
        /// </summary>
        /// <param name="base64str">The base64 string.</param>
        public void FromBase64(string base64str)
        {
            FromBase64(base64str, 0);
        }
        /// <summary>
        /// Decodes the given base64 string to the internal buffer.
        /// </summary>
        /// <param name="base64str">The base64 string.</param>
        public void FromBase64(string base64str, uint startAddress)
        {
            this.startAddress = startAddress;
            // The buffer is replaced by the decoded bytes; its size follows the string, not any
            // earlier size.
            data = base64.Decode(base64str);
        }
        #endregion Load Save

        #region IO

        /// <summary>
        /// Gets the CRC16 at the specified Address.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <returns>CRC16 value</returns>
        public ushort GetCrc16(uint address)
        {
            // Only one byte is checked to be in range, but two bytes are read, so a value starting
            // at the last byte fails inside BitConverter instead.
            if (address < StartAddress ||
                address+1 > EndAddress)
            {
                 throw new ArgumentOutOfRangeException("address","address out of range");
            }

            // The address maps to an offset from StartAddress, for example 0x1004 with start
            // 0x1000 gives index 4.
            int index = (int)(address - StartAddress);

            // BitConverter uses the machine byte order, little-endian on the usual .NET Framework
            // platforms.
            return BitConverter.ToUInt16(data, index);
        }
        
        /// <summary>
        /// Gets the CRC32 at the specified Address.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <returns>CRC32 value</returns>
        public uint GetCrc32(uint address)
        {
            // As in GetCrc16, only the first of the four bytes read is checked.
            if (address < StartAddress ||
                address+1 > EndAddress)
            {
                 throw new ArgumentOutOfRangeException("address","address out of range");
            }

            int index = (int)(address - StartAddress);

            return BitConverter.ToUInt32(data, index);
        }

        #endregion IO

        #region Calculation

        /// <summary>
        /// Calculates the CRC16 for the specified address range.
        /// </summary>
        /// <param name="startAddress">The start address.</param>
        /// <param name="endAddress">The end address.</param>
        /// <returns>CRC-16 value</returns>
        public ushort CalcCrc16(uint startAddress, uint endAddress)
        {
            // Both bounds may equal EndAddress, which is one past the last byte.
            if (startAddress < StartAddress ||
                startAddress > EndAddress)
            {
                 throw new ArgumentOutOfRangeException("startAddress","start address out of range");
            }

            if (endAddress < StartAddress ||
                endAddress > EndAddress)
            {
                 throw new ArgumentOutOfRangeException("endAddress","end address out of range");
            }

            if (startAddress >= endAddress)
            {
                throw new ArgumentException("start address greater equal then end address");
            }
            // The loop runs up to and including startIndex + length, so endAddress itself is
            // processed: start 0x1000 and end 0x1003 gives 4 bytes.
            int startIndex = (int)(startAddress - StartAddress);
            int processedDataLength = (int)(endAddress - startAddress);
            Crc16Class crc16 = new Crc16Class();
            for (int byteIndex = startIndex; byteIndex <= startIndex + processedDataLength; byteIndex++)
            {
                crc16.UpdateByte(data[byteIndex]);
            }

            return crc16.Value;
        }

        /// <summary>
        /// Calculates the CRC32 for the specified address range.
        /// </summary>
        /// <param name="startAddress">The start address.</param>
        /// <param name="endAddress">The end address.</param>
        /// <returns>CRC-32 value</returns>
        public uint CalcCrc32(uint startAddress, uint endAddress)
        {
            if (startAddress < StartAddress ||
                startAddress > EndAddress)
            {
                 throw new ArgumentOutOfRangeException("startAddress","start address out of range");
            }

            if (endAddress < StartAddress ||
                endAddress > EndAddress)
            {
                 throw new ArgumentOutOfRangeException("endAddress","end address out of range");
            }

            if (startAddress >= endAddress)
            {
                throw new ArgumentException("start address greater equal then end address");
            }

            // Same inclusive range as CalcCrc16: endAddress - startAddress + 1 bytes are fed into
            // the CRC.
            int startIndex = (int)(startAddress - StartAddress);
            int processedDataLength = (int)(endAddress - startAddress);
            Crc32Class crc32 = new Crc32Class();
            for (int byteIndex = startIndex; byteIndex <= startIndex + processedDataLength; byteIndex++)
            {
                crc32.UpdateByte(data[byteIndex]);
            }

            return crc32.Value;
        }

        #endregion Calculation

        #region Indexer

        /// <summary>
        /// Gets or sets the <see cref="System.Byte"/> at the specified index.
        /// </summary>
        /// <value></value>
        public byte this[int index]
        {
            get
            {
                // Only the upper bound is checked; a negative index reaches the array, which
                // throws IndexOutOfRangeException.
                if (index >= Size)
                {
                    throw new ArgumentOutOfRangeException("index", "index out of range");
                }

                return data[index];
            }
            set
            {
                if (index >= Size)
                {
                    throw new ArgumentOutOfRangeException("index", "index out of range");
                }
                data[index] = value;
            }
        }
        #endregion Indexer

        #region Object
        /// <summary>
        /// Determines whether the specified object is equal to the <see>
        ///     <cref>System.Object</cref>
        /// </see>
        /// .
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// 	<c>true</c> if the specified object is equal to the <see>
        ///         <cref>System.Object</cref>
        ///     </see>
        /// ; otherwise, <c>false</c>.
        /// </returns>
        public bool IsContentEqual(object obj)
        {
            bool isEqual = true;

            // Any non-BinaryDataClass object, including null, compares unequal.
            if (obj as BinaryDataClass == null)
            {
                isEqual = false;
            }


            BinaryDataClass cmpBinary = obj as BinaryDataClass;

            if (isEqual)
            {
                if (cmpBinary == null)
                {
                    isEqual = false;
                }
            }

            if (isEqual)
            {
                // Content equality also needs the same start address, not just the same bytes.
                if (startAddress != cmpBinary.startAddress)
                {
                    isEqual = false;
                }
            }

            if (isEqual)
            {
                if (Size != cmpBinary.Size)
                {
                    isEqual = false;
                }
            }
            if (isEqual)
            {
                // Sizes are already equal here, so the indexer cannot go out of range.
                for (int i = 0; i < Size; i++)
                {
                    if (this[i] != cmpBinary[i])
                    {
                        isEqual = false;
                        break;
                    }
                }
            }
            return isEqual;
        }
        #endregion Object
        #endregion Methoden

        #region Private Methoden
        /// <summary>
        /// Check the internal data
        /// </summary>
        /// <returns>ResultClass</returns>
        private ResultClass CheckData()
        {
            ResultClass result = true;

            if (data == null)
            {
                result.ErrorMessage = Texts.BinaryDataErrorNoData;
            }
            else if (data.Length == 0)
            {
                result.ErrorMessage = Texts.BinaryDataErrorNoData;
            }
            else
            {
                // The sum is made in ulong so that start + length can pass uint.MaxValue without
                // wrapping: start 0xFFFFFFF0 with 0x20 bytes gives 0x100000010.
                ulong add = startAddress + (ulong)data.Length;
                if (add > uint.MaxValue)
                {
                    result.ErrorMessage = Texts.BinaryDataErrorTooMuchData;
                    result.Details = string.Format(Texts.BinaryDataStartaddress + ": 0x{0:X08} " + Texts.BinaryDataDataCount + ": 0x{1:X08}", startAddress, data.Length);
                }
            }

            return result;
        }
        #endregion Private Methoden

        #region Serializer
        /// <summary>
        /// Writes to buffer.
        /// </summary>
        /// <param name="writer">The buffer writer object.</param>
        public void WriteToBuffer(BufferWriterClass writer)
        {
            // Only the bytes are written; the start address is not part of the buffer format.
            writer.WriteData(data, 0, Size);    
        }
        /// <summary>
        /// Reads from buffer.
        /// </summary>
        /// <param name="reader">The buffer reader object.</param>
        public void ReadFromBuffer(BufferReaderClass reader)
        {
            // Takes everything left in the stream, so the data must be the last item in the
            // buffer.
            data = reader.ReadData(reader.UnreadBytes);
        }
        #endregion Serializer

        #region XML-Serializer

        /// <summary>
        /// Writes to XML file.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        /// <param name="name">The name of the element to write.</param>
        /// <remarks><para>The base64 encoded data was written to XML file</para></remarks>
        public void WriteToXml(XmlWriterClass writer, string name)
        {
            writer.WriteByteArrayElement(name, data);
        }
        /// <summary>
        /// Creates instance from XML file.
        /// </summary>
        /// <param name="reader">The XML Reader.</param>
        /// <param name="name">The name of the element to read.</param>
        /// <returns>New BinaryDataClass object</returns>
        /// <remarks><para>The base64 encoded data will be read from XML file.</para></remarks>
        public static BinaryDataClass CreateFromXml(XmlReaderClass reader, string name, uint startAddress, int size)
        {
            BinaryDataClass binary = new BinaryDataClass();
            binary.StartAddress = startAddress;
            // The array has the given size before reading; the element content is read into that
            // buffer.
            binary.data = new byte[size];
            reader.ReadByteArrayElement(name, binary.data);

            return binary;
        }
        #endregion XML-Serializer
    }
}
