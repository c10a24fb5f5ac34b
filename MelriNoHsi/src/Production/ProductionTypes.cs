using System.Collections.Generic;
using MelriNo.Ports;

namespace MelriNo.Hsi.Production
{
    /// <summary>
    /// Protocol a device under test is reached with; ProtocolHelper gives the display order.
    /// </summary>
    public enum ProtocolEnum
    {
        Hsi,
        Hart,
        IoLink,
        CanOpen,
        J1939,
        Hcsi,
    }

    /// <summary>
    /// CAN protocol a sensor speaks before it is switched to HSI.
    /// </summary>
    public enum CanProtocolEnum : byte
    {
        None = 0,
        CanOpen = 1,
        J1939 = 2,
        Hcsi = 3,
    }

    /// <summary>
    /// Kinds of test bench I/O elements; the Bit kinds address a single bit.
    /// </summary>
    public enum IoElementEnum
    {
        InputPortsBit,
        OutputPortsBit,
        ButtonBit,
        LedBit,
        FlagsBit,
    }

    /// <summary>
    /// Opens and closes the connection to a device under test.
    /// </summary>
    public interface IConnection
    {
        ProtocolEnum Protocol { get; set; }
        string Port { get; set; }
        PeakDeviceStruct PcanDevice { get; set; }
        int Baudrate { get; set; }
        byte Identifier { get; set; }
        int Variant { get; set; }
        int PreambleByteCount { get; set; }
        ResultClass Connect();
        void Disconnect();
        ResultClass ValidateProperties();
    }

    /// <summary>
    /// Quality check values of a device.
    /// </summary>
    public interface IQs
    {
        uint MaterialNumber { get; }
        uint SerialNumber { get; }
        string SerialAddition { get; }
        string SoftwareVersion { get; }
        string DeviceMode { get; }
        ushort StateCode { get; }
        void ReceiveDeviceInformation();
        List<float> GetMeasurementValues();
        byte RestoreDeliveryStatus();
    }

    /// <summary>
    /// I2C write-then-read through the device.
    /// </summary>
    public interface II2cTunnel
    {
        IList<byte> Transfer(byte address, IList<byte> transmitData, byte receiveDataCount, int delay);
        ResultClass I2cTransferResult { get; }
    }
}
