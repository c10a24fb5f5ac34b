/*
 * Models the 16-byte SOME/IP header. Fields are held in their wire widths and exposed as wider
 * numbers with range-checked setters, and Set and Get convert them from and to a byte array in
 * big-endian order. Length counts the bytes after the Length field, so PayloadLength derives from
 * it by removing the 8 header bytes that follow that field.
 */
using System;

namespace MelriNo.Ports;

/// <summary>
/// Struktura:
/// Message ID				4 Bytes
///         Service ID		2 Bytes
///         Method ID		2 Bytes
/// Length					4 Bytes
/// Request ID				4 Bytes
///         Client ID		2 Bytes
///         Session ID		2 Bytes
/// Protocol Version		1 Byte
/// Interface Version		1 Byte
/// Message Types			1 Byte
/// Return Code				1 Byte
/// </summary>
internal class SomeIpHeader
{
    private ushort serviceId;

    private ushort methodId;

    private ushort clientId;

    private ushort sessionId;

    private byte protocolVersion;

    private byte interfaceVersion;

    private byte messageType;

    private byte returnCode;

    /// Length to the end of message. So, it describes length of payload plus MinLength bytes.
    private uint length = MinLength;

    public SomeIpHeader()
    {
    }

    public SomeIpHeader(byte[] bytes)
    {
        if (bytes.Length < Size)
        {
            throw new ArgumentOutOfRangeException("bytes", $"Too few bytes for SOME/IP header. {Size} bytes or more expected, but was {bytes.Length} bytes.");
        }
        Set(bytes);
    }

    /// <summary>
    /// Convert.ToUInt16 throws OverflowException above 65535 instead of truncating; the byte-wide
    /// setters below likewise reject values above 255.
    /// </summary>
    public uint ServiceId { get => serviceId; set => serviceId = Convert.ToUInt16(value); }

    public uint MethodId { get => methodId; set => methodId = Convert.ToUInt16(value); }

    public int Length { get => (int)length; set => length = Convert.ToUInt32(value); }

    public int PayloadLength
    {
        // Length 28 gives a payload of 20; any Length at or below 8 gives 0.
        get => Length > MinLength ? Length - MinLength : 0;
        // Setting 20 stores Length 28; Convert.ToUInt32 throws OverflowException for a negative
        // payload.
        set => Length = MinLength + (int)Convert.ToUInt32(value);
    }

    public uint ClientId { get => clientId; set => clientId = Convert.ToUInt16(value); }

    public uint SessionId { get => sessionId; set => sessionId = Convert.ToUInt16(value); }

    public uint ProtocolVersion { get => protocolVersion; set => protocolVersion = Convert.ToByte(value); }

    public uint InterfaceVersion { get => interfaceVersion; set => interfaceVersion = Convert.ToByte(value); }

    public uint MessageType { get => messageType; set => messageType = Convert.ToByte(value); }

    public uint ReturnCode { get => returnCode; set => returnCode = Convert.ToByte(value); }

    /// <summary>
    /// Endianess -> big endian.
    /// </summary>
    public void Set(byte[] bytes)
    {
        if (bytes.Length < Size)
        {
            throw new ArgumentOutOfRangeException("bytes", $"Too few bytes. SOME/IP header expected {Size} bytes, but was {bytes.Length} bytes.");
        }
        // Offsets follow the layout: the IDs at 0 and 2, Length at 4, client and session at 8 and
        // 10, then one byte each at 12 to 15.
        serviceId = ReadUint16BigEndianFromArray(bytes, 0);
        methodId = ReadUint16BigEndianFromArray(bytes, 2);
        length = ReadUint32BigEndianFromArray(bytes, 4);
        clientId = ReadUint16BigEndianFromArray(bytes, 8);
        sessionId = ReadUint16BigEndianFromArray(bytes, 10);
        protocolVersion = bytes[12];
        interfaceVersion = bytes[13];
        messageType = bytes[14];
        returnCode = bytes[15];
    }

    private ushort ReadUint16BigEndianFromArray(byte[] bytes, int startIndex)
    {
        // Two bytes are needed from startIndex, so a 16-byte array accepts indexes up to 14.
        if (startIndex > bytes.Length - 2)
        {
            throw new ArgumentException("The startIndex is out of Range bytes.Length - 2");
        }
        // High byte first: bytes 0x12, 0x34 give 0x1234.
        uint retval = bytes[startIndex];
        retval <<= 8;
        retval += bytes[startIndex + 1];
        return (ushort)retval;
    }

    private uint ReadUint32BigEndianFromArray(byte[] bytes, int startIndex)
    {
        if (startIndex > bytes.Length - 4)
        {
            throw new ArgumentException("The startIndex is out of Range bytes.Length - 4");
        }
        // Each step shifts the value left one byte and adds the next byte, so 01 02 03 04 gives
        // 0x01020304.
        uint retval = bytes[startIndex];
        for (int i = 1; i < 4; i++)
        {
            retval <<= 8;
            retval += bytes[startIndex + i];
        }
        return retval;
    }

    private void WriteUint16BigEndianToArray(ushort value, byte[] bytes, int startIndex)
    {
        if (startIndex > bytes.Length - 2)
        {
            throw new ArgumentException("The startIndex is out of Range bytes.Length - 2");
        }
        bytes[startIndex] = (byte)(value >> 8);
        bytes[startIndex + 1] = (byte)value;
    }

    private void WriteUint32BigEndianToArray(uint value, byte[] bytes, int startIndex)
    {
        if (startIndex > bytes.Length - 4)
        {
            throw new ArgumentException("The startIndex is out of Range bytes.Length - 4");
        }
        for (int i = 0; i < 4; i++)
        {
            // Byte i receives the bits from 8(3-i) upward, so 0x01020304 is written as 01 02 03
            // 04.
            bytes[startIndex + i] = (byte)(value >> (8 * (3 - i)));
        }
    }

    /// <summary>
    /// Endianess -> big endian.
    /// </summary>
    public void Get(byte[] bytes)
    {
        // Bytes past the first 16 are left untouched, so a larger message buffer can take the
        // header in its first 16 bytes.
        if (bytes.Length < Size)
        {
            throw new ArgumentOutOfRangeException("bytes", $"Too few bytes. SOME/IP header expected {Size} bytes, but was {bytes.Length} bytes.");
        }

        WriteUint16BigEndianToArray(serviceId, bytes, startIndex: 0);
        WriteUint16BigEndianToArray(methodId, bytes, startIndex: 2);
        WriteUint32BigEndianToArray(length, bytes, startIndex: 4);
        WriteUint16BigEndianToArray(clientId, bytes, startIndex: 8);
        WriteUint16BigEndianToArray(sessionId, bytes, startIndex: 10);
        bytes[12] = protocolVersion;
        bytes[13] = interfaceVersion;
        bytes[14] = messageType;
        bytes[15] = returnCode;
    }
    /// <summary>
    /// Size of SomeIp header in bytes.
    /// </summary>
    public const int Size = 16;
    /// <summary>
    /// The 8 bytes after the Length field: the Request ID plus the four one-byte fields.
    /// </summary>
    public const int MinLength = Size - 8;
}
