/*
 * Holds connection settings for several port kinds (serial, HART modem, PCAN, ZBE P1, SerialCan,
 * TCP/IP) in one object, with Kind selecting which fields matter. Settings can be built by factory
 * methods, copied, saved to and restored from an INI section under a key prefix, and shown as a
 * one-line description. The constructor supplies 8N1 framing, five preamble bytes and the loopback
 * address; baud rate and port number start at zero.
 */
using static MelriNo.Io.ApplicationSettings;
using System.Net;
using System.Text;
using System.IO.Ports;
namespace MelriNo.Ports;
public class PortSettingsClass
{
    /// <summary>
    /// The aliases share their base values, so Serial equals Com and Can equals Pcan, and ToString
    /// treats each alias as its base kind.
    /// </summary>
    public enum KindEnum { None = 0, Com, TcpIp, HartModem, Pcan, ZbeP1, SerialCan,
        // Other parts' names for the same kinds.
        Serial = Com, Hart = HartModem, HartSerial = HartModem, Can = Pcan, PcanSerial = Pcan, IoLink = ZbeP1 };

    public PortSettingsClass()
    {
        PreambleByteCount = 5;
        IpAddress = new IPAddress(new byte[] { 127, 0, 0, 1 });
        Parity = Parity.None;
        DataBits = 8;
        StopBits = StopBits.One;
    }

    public KindEnum Kind { get; set; }

    #region Settings for Serial port communication.
    public int BaudRate { get; set; }
    public string? PortName { get; set; }
    public Parity Parity { get; set; }
    public StopBits StopBits { get; set; }
    public int DataBits { get; set; }
    public int PreambleByteCount { get; set; }
    #endregion


    #region Settings for PCAN communaication.
    public PeakDeviceStruct PcanDevice { get; set; }
    public int PcanBaudRate { get; set; }
    #endregion

    #region Settings for TcpIp communication.
    public IPAddress? IpAddress { get; set; }
    public int PortNumber { get; set; }
    #endregion

    #region Copy.
    public PortSettingsClass ShallowCopy()
    {
        // MemberwiseClone copies field values, so the copy and this object share the same
        // IPAddress instance.
        object copy = this.MemberwiseClone();
        return copy as PortSettingsClass;
    }

    public PortSettingsClass DeepCopy()
    {
        PortSettingsClass copy = this.ShallowCopy();

        // A fresh IPAddress built from the address bytes gives the copy its own instance; every
        // other field comes from the shallow copy.
        copy.IpAddress = new IPAddress(this.IpAddress.GetAddressBytes());

        return copy;
    }
    #endregion

    #region Application-Settings
    public void WriteToApplicationSettings(string sectionName, string prefix)
    {
        // Keys are the prefix plus the field name, e.g. prefix "Dev1" yields "Dev1Kind" and
        // "Dev1BaudRate"; reading back needs the same section and prefix.
        Ini.SelectSection(sectionName);
        Ini.WriteEnum(prefix + "Kind", Kind);
        Ini.WriteString(prefix + "PortName", PortName);
        Ini.WriteInt32(prefix + "BaudRate", BaudRate);
        Ini.WriteInt32(prefix + "DataBits", DataBits);
        Ini.WriteEnum(prefix + "Parity", Parity);
        Ini.WriteEnum(prefix + "StopBits", StopBits);
        Ini.WriteInt32(prefix + "PreambleByteCount", PreambleByteCount);
        PcanDevice.WriteToApplicationSettings(prefix);
        Ini.WriteInt32(prefix + "PcanBaudRate", PcanBaudRate);
        Ini.WriteString(prefix + "IpAddress", IpAddress?.ToString());
        Ini.WriteInt32(prefix + "PortNumber", PortNumber);
    }

    public void ReadFromApplicationSettings(string sectionName, string prefix)
    {
        Ini.SelectSection(sectionName);
        // A missing key falls back to a fixed default, e.g. COM1 at 9600 bit/s and a 500 kbit/s
        // PCAN rate.
        Kind = Ini.ReadEnum(prefix + "Kind", KindEnum.None);
        PortName = Ini.ReadString(prefix + "PortName", "COM1");
        BaudRate = Ini.ReadInt32(prefix + "BaudRate", 9600);
        DataBits = Ini.ReadInt32(prefix + "DataBits", 8);
        Parity = Ini.ReadEnum(prefix + "Parity", Parity.None);
        StopBits = Ini.ReadEnum(prefix + "StopBits", StopBits.One);
        PreambleByteCount = Ini.ReadInt32(prefix + "PreambleByteCount", 5);
        PcanDevice = PeakDeviceStruct.ReadFromApplicationSettings(prefix);
        PcanBaudRate = Ini.ReadInt32(prefix + "PcanBaudRate", 500);
        // Address text that does not parse leaves the current IpAddress unchanged, and PortNumber
        // defaults to its current value rather than to a constant.
        IpAddress = IPAddress.TryParse(Ini.ReadString(prefix + "IpAddress", "127.0.0.1"), out IPAddress? ip) ? ip : IpAddress;
        PortNumber = Ini.ReadInt32(prefix + "PortNumber", PortNumber);
    }
    #endregion
    private const string fortmatBitS = "{0} bit/s";

    public override string ToString()
    {
        StringBuilder str = new();
        // Only these five kinds produce text; None and TcpIp give an empty string.
        if (Kind == KindEnum.Com)
        {
            str.Append(PortName);
            str.Append(": ");
            str.AppendFormat(fortmatBitS, BaudRate);
            // Framing is listed only when it differs from 8N1, e.g. "COM3: 9600 bit/s" versus
            // "COM3: 9600 bit/s, 7 DataBits, Even Parity, One StopBits".
            if (Parity != Parity.None || DataBits != 8 || StopBits != StopBits.One)
            {
                str.Append(", ");
                str.AppendFormat("{0} DataBits, ", DataBits);
                str.AppendFormat("{0} Parity, ", Parity);
                str.AppendFormat("{0} StopBits", StopBits);
            }
        }
        else if (Kind == KindEnum.HartModem)
        {
            str.Append(PortName);
            str.Append(": HART-Modem");
        }
        else if (Kind == KindEnum.Pcan)
        {
            // Gives "HCSIP ", then the device text, then a rate such as ": 500 kbit/s".
            str.Append("HCSIP ");
            str.Append(PcanDevice.ToString());
            const string fortmatKbitS = ": {0} kbit/s";
            str.AppendFormat(fortmatKbitS, PcanBaudRate);
        }
        else if (Kind == KindEnum.ZbeP1)
        {
            str.Append("ZBE P1   ");
            str.Append(PortName);
            str.Append(": ");
            str.AppendFormat(fortmatBitS, BaudRate);
        }
        else if (Kind == KindEnum.SerialCan)
        {
            // Same shape as the Pcan branch but with the SerialCan label, reusing the PCAN device
            // and rate fields.
            str.Append("SerialCan ");
            str.Append(PcanDevice.ToString());
            const string fortmatKbitS = ": {0} kbit/s";
            str.AppendFormat(fortmatKbitS, PcanBaudRate);
        }
        return str.ToString();
    }

    /// <summary>
    /// Unlike CreateComportSettings, this also sets PreambleByteCount.
    /// </summary>
    public static PortSettingsClass CreateSerialSettingsClass(string portName, int baudRate, Parity parity,
       int dataBits, StopBits stopBits, int preambleByteCount)
    {
        PortSettingsClass settings = new PortSettingsClass();
        settings.Kind = KindEnum.Com;
        settings.PortName = portName;
        settings.BaudRate = baudRate;
        settings.Parity = parity;
        settings.DataBits = dataBits;
        settings.StopBits = stopBits;
        settings.PreambleByteCount = preambleByteCount;
        return settings;
    }

    public static PortSettingsClass CreateComportSettings(string portName, int baudRate)
    {
        // Uses no parity, 8 data bits and one stop bit; the preamble count stays at the
        // constructor's 5.
        return CreateComportSettings(portName, baudRate, Parity.None, 8, StopBits.One);
    }

    public static PortSettingsClass CreateComportSettings(string portName, int baudRate, Parity parity,
       int dataBits, StopBits stopBits)
    {
        PortSettingsClass settings = new PortSettingsClass();
        settings.Kind = KindEnum.Com;
        settings.PortName = portName;
        settings.BaudRate = baudRate;
        settings.Parity = parity;
        settings.DataBits = dataBits;
        settings.StopBits = stopBits;
        return settings;
    }

    public static PortSettingsClass CreatePcanSettings(uint deviceId, int baudRate)
    {
        PortSettingsClass settings = new PortSettingsClass();
        settings.Kind = KindEnum.Pcan;
        // Fixes the controller number at 0; the overload taking a device lets a caller choose
        // another.
        settings.PcanDevice = new PeakDeviceStruct() { DeviceId = deviceId, ControllerNumber = 0 };
        settings.PcanBaudRate = baudRate;
        return settings;
    }

    public static PortSettingsClass CreatePcanSettings(PeakDeviceStruct peakDevice, int baudRate)
    {
        PortSettingsClass settings = new PortSettingsClass();
        settings.Kind = KindEnum.Pcan;
        settings.PcanDevice = peakDevice;
        settings.PcanBaudRate = baudRate;
        return settings;
    }
}
