using System;
using System.Collections.Generic;
using MelriNo.Connection;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Hsi.Device.Hpg;
using MelriNo.Hsi.Device.Sections;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.TestBench;
using MelriNo.Io;

namespace MelriNo.Hsi.Device
{
    /// <summary>
    /// One HSI device as the jobs see it: the connection it is reached over, its bus address, the
    /// ids, signature, features and state read from it, its measured values and the managers that
    /// hold its texts, sections, tables, passwords, test bench, firmware update and HPG menu.
    /// </summary>
    public class DeviceClass
    {
        /// <summary>
        /// Creates a device at the broadcast address '*' with empty managers; ClassNumber is -1
        /// until the signature has been read.
        /// </summary>
        public DeviceClass()
        {
            Address = '*';
            ClassNumber = -1;
            SerialAddition = "";
            TextManager = new TextManagerClass();
            SectionManager = new SectionManagerClass(this);
            TableManager = new TableManagerClass();
            PasswordManager = new PasswordManagerClass();
            TestBenchManager = new TestBenchManagerClass(this);
            HpgManager = new HpgManagerClass();
        }

        /// <summary>
        /// Connection the jobs use (BpConnectionClass or HcsiPConnectionClass).
        /// </summary>
        public ConnectionClass Connection { get; set; }

        /// <summary>
        /// Bus address sent in every BP frame; '*' addresses any device.
        /// </summary>
        public char Address { get; set; }

        /// <summary>
        /// Largest data size of one multipacket frame the device accepts; 0 for the default.
        /// </summary>
        public int SupportedPacketSize { get; set; }

        /// <summary>
        /// The device id (DeviceId message).
        /// </summary>
        public IdClass Id { get; set; }

        /// <summary>
        /// The internal id (InternalId message).
        /// </summary>
        public IdClass InternalId { get; set; }

        /// <summary>
        /// The id of the boot loader.
        /// </summary>
        public IdClass BootloaderId { get; set; }

        /// <summary>
        /// Device class from the signature (see DeviceClassEnum); -1 while unknown.
        /// </summary>
        public int ClassNumber { get; set; }

        /// <summary>
        /// Sensor type from the signature.
        /// </summary>
        public int SensorType { get; set; }

        public uint MaterialNumber { get; set; }

        public uint SerialNumber { get; set; }

        /// <summary>
        /// Four characters put in front of the serial number.
        /// </summary>
        public string SerialAddition { get; set; }

        public FeaturesEnum Features { get; set; }

        /// <summary>
        /// True when all of the given features are set.
        /// </summary>
        public bool HasFeatures(FeaturesEnum features)
        {
            return (Features & features) == features;
        }

        public SensorInfoClass SensorInfo { get; set; }

        public StateClass State { get; set; }

        public MeasurementClass MeasuredValues { get; set; }

        public TextManagerClass TextManager { get; private set; }

        public SectionManagerClass SectionManager { get; private set; }

        public TableManagerClass TableManager { get; private set; }

        public PasswordManagerClass PasswordManager { get; private set; }

        public TestBenchManagerClass TestBenchManager { get; set; }

        public FirmwareUpdateManagerClass FirmwareUpdateManager { get; set; }

        public HpgManagerClass HpgManager { get; private set; }

        /// <summary>
        /// Files listed by the last ReceiveRecordingDirectoryJobClass.
        /// </summary>
        public List<FileEntryClass> RecordingDirectoryEntries { get; set; }

        /// <summary>
        /// The signature as one line, e.g. "Material 1234567  Serial AB  0042".
        /// </summary>
        public string GetSignature()
        {
            return string.Format(Texts.SignatureFormat, MaterialNumber, SerialAddition, SerialNumber);
        }
    }

    /// <summary>
    /// Device class, the first byte of the signature. Values above OsiP are not supported.
    /// </summary>
    public enum DeviceClassEnum : byte
    {
        None = 0,
        /// <summary>Analog HSI sensor.</summary>
        Analog = 1,
        /// <summary>Bus device with channels, features and texts (class 2).</summary>
        Bus = 2,
        OsiP = 3,
    }

    /// <summary>
    /// Feature bits. The low 16 bits are sent by the device in its information block (low byte,
    /// then high byte); the bits from 16 on are set from the extended feature list.
    /// </summary>
    [Flags]
    public enum FeaturesEnum
    {
        None = 0,
        Sections = 0x0001,
        Texts = 0x0002,
        Command = 0x0004,
        ExtendedFeatures = 0x0008,
        HasMinMax = 0x0010,
        PassThrough = 0x0020,
        FirmwareUpdate = 0x0001_0000,
        CmProgram = 0x0002_0000,
        Time = 0x0004_0000,
        DeleteAllFiles = 0x0008_0000,
        Progress = 0x0010_0000,
        LongChannelNames = 0x0020_0000,
    }

    /// <summary>
    /// Request byte of the DeviceId message that selects another id than the device id (a
    /// character: 'i' the internal id, 'c' the checksum of the firmware).
    /// </summary>
    public enum DeviceIdentifierEnum : byte
    {
        Crc = 0x63,
    }

    /// <summary>
    /// Status byte the device returns for a file or directory request.
    /// </summary>
    public enum ExtendedDeviceStatusEnum : byte
    {
        ExtendedStatusNoError = 0,
    }

    /// <summary>
    /// State byte the device returns for a RequestFile message.
    /// </summary>
    public enum ErrorCodeEnum : byte
    {
        NoError = 0,
    }

    /// <summary>
    /// What to do when a file read from the device would get the name of an existing file
    /// (SaveToFileManagerClass.ResolveConflict): rename the new file, overwrite the old one, or stop.
    /// </summary>
    public enum ConflictResolveEnum
    {
        Rename = 0,
        Overwrite = 1,
        Cancel = 2,
    }

    /// <summary>
    /// Mode of the device: its application firmware or its boot loader runs.
    /// </summary>
    public enum DeviceModeEnum : byte
    {
        Firmware = 0,
        BootLoader = 1,
    }

    public static class StateEnumFormatExtensions
    {
        /// <summary>
        /// The mode as shown to the user.
        /// </summary>
        public static string Format(this DeviceModeEnum mode)
        {
            switch (mode)
            {
                case DeviceModeEnum.Firmware:
                    return Texts.DeviceModeFirmware;
                case DeviceModeEnum.BootLoader:
                    return Texts.DeviceModeBootLoader;
                default:
                    return ((int)mode).ToString();
            }
        }
    }

    /// <summary>
    /// A part of the device whose texts come from the device by text id.
    /// </summary>
    public interface ITextSupport
    {
        /// <summary>
        /// Text ids the part needs; null when it needs none.
        /// </summary>
        IList<ushort> GetTextIds();

        /// <summary>
        /// Called when the texts of the ids are in the cache.
        /// </summary>
        void NotifyText(TextsClass texts);
    }

    /// <summary>
    /// Collects text ids in order and, once notified, their texts by the same index.
    /// </summary>
    public class TextHelperClass : ITextSupport
    {
        private readonly List<ushort> ids = new List<ushort>();
        private readonly List<string> texts = new List<string>();

        public void Add(ushort id)
        {
            ids.Add(id);
        }

        public string Get(int index)
        {
            return index < texts.Count ? texts[index] : "";
        }

        public IList<ushort> GetTextIds()
        {
            return ids;
        }

        public void NotifyText(TextsClass texts)
        {
            this.texts.Clear();
            foreach (ushort id in ids)
            {
                this.texts.Add(texts.GetText(id));
            }
        }
    }

    /// <summary>
    /// State of the device: mode, state code, an optional text or text id and an optional key.
    /// </summary>
    public class StateClass : ITextSupport
    {
        public DeviceModeEnum DeviceMode { get; set; }
        public ushort StateCode { get; set; }
        public string Text { get; set; } = "";
        public bool HasText { get; set; }
        public bool HasTextId { get; set; }
        public ushort TextId { get; set; }
        public uint StateKey { get; set; }
        public bool HasStateKey { get; set; }

        public IList<ushort> GetTextIds()
        {
            return HasTextId ? new List<ushort> { TextId } : null;
        }

        public void NotifyText(TextsClass texts)
        {
            if (HasTextId)
            {
                Text = texts.GetText(TextId);
            }
        }

        /// <summary>
        /// Mode, code and text in one line, e.g. "Firmware 0x0000 Ready".
        /// </summary>
        public string Format()
        {
            string result = DeviceMode.Format() + " 0x" + StateCode.ToString("X4");
            if (HasText && !string.IsNullOrEmpty(Text))
            {
                result += " " + Text;
            }
            return result;
        }

        public override string ToString()
        {
            return Format();
        }
    }

    /// <summary>
    /// The 16-character device id as FirmwareUpdateFileClass builds it: the family in characters
    /// 0-7 (blank padded), then "Vvv.rr" with version and release in two digits, or "Pvv*rr" for a
    /// preview (developer) firmware, then two further characters; for example
    /// "HMG4000 V01.02  " or "HSI     P02*10  ".
    /// </summary>
    public class IdClass
    {
        public const int Length = 16;

        public IdClass()
        {
            Value = "";
            Family = "";
        }

        public string Value { get; private set; }
        public string Family { get; private set; }
        public int Version { get; private set; }
        public int Release { get; private set; }
        public bool IsPreview { get; private set; }

        /// <summary>
        /// Takes the id from the text; trailing zero characters are dropped. On failure the id
        /// stays as it was.
        /// </summary>
        public ResultClass Parse(string value)
        {
            string text = (value ?? "").TrimEnd('\0');
            int version, release;
            bool preview = text.Length == Length && text[8] == 'P' && text[11] == '*';
            if (text.Length != Length || (!preview && (text[8] != 'V' || text[11] != '.'))
                || !int.TryParse(text.Substring(9, 2), out version) || !int.TryParse(text.Substring(12, 2), out release)
                || text.Substring(0, 8).Trim().Length == 0)
            {
                return new ResultClass(string.Format(Texts.InvalidDeviceId, text));
            }
            Value = text;
            Family = text.Substring(0, 8).Trim();
            Version = version;
            Release = release;
            IsPreview = preview;
            return true;
        }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>
    /// The channels a device reports.
    /// </summary>
    public class SensorInfoClass
    {
        private readonly List<ChannelMetaDataClass> channels = new List<ChannelMetaDataClass>();

        public void AddChannel(ChannelMetaDataClass channel)
        {
            channels.Add(channel);
        }

        public int ChannelCount
        {
            get { return channels.Count; }
        }

        public IList<ChannelMetaDataClass> Channels
        {
            get { return channels; }
        }

        public IList<ChannelMetaDataClass> GetActiveChannelList()
        {
            return channels.FindAll(c => c.Active);
        }
    }

    /// <summary>
    /// The last measured values of the device's active channels, with minimum and maximum where a
    /// channel has them.
    /// </summary>
    public class MeasurementClass
    {
        private readonly DeviceClass device;
        private IList<ChannelMetaDataClass> channels = new List<ChannelMetaDataClass>();
        private double[] values = new double[0];
        private double[] minimums = new double[0];
        private double[] maximums = new double[0];

        public MeasurementClass(DeviceClass device)
        {
            this.device = device;
            Update();
        }

        /// <summary>
        /// Takes the active channels from the device's sensor information; values of channels that
        /// stay are kept.
        /// </summary>
        public void Update()
        {
            IList<ChannelMetaDataClass> active = device.SensorInfo != null ? device.SensorInfo.GetActiveChannelList() : new List<ChannelMetaDataClass>();
            if (active.Count != channels.Count)
            {
                values = new double[active.Count];
                minimums = new double[active.Count];
                maximums = new double[active.Count];
            }
            channels = active;
        }

        /// <summary>
        /// Drops all channels and values.
        /// </summary>
        public void Clear()
        {
            channels = new List<ChannelMetaDataClass>();
            values = new double[0];
            minimums = new double[0];
            maximums = new double[0];
        }

        public int Count
        {
            get { return channels.Count; }
        }

        public bool HasSizeError { get; set; }

        /// <summary>
        /// Set to send a reset of minimum and maximum with the next read.
        /// </summary>
        public bool ResetMinMaxRequest { get; set; }

        public ChannelMetaDataClass GetMetaData(int index) { return channels[index]; }
        public double GetValue(int index) { return values[index]; }
        public void SetValue(int index, double value) { values[index] = value; }
        public double GetMinimum(int index) { return minimums[index]; }
        public void SetMinimum(int index, double value) { minimums[index] = value; }
        public double GetMaximum(int index) { return maximums[index]; }
        public void SetMaximum(int index, double value) { maximums[index] = value; }

        public string GetFormattedValue(int index) { return Format(values[index], index); }

        public string GetFormattedMinimum(int index)
        {
            return channels[index].HasMinimum ? Format(minimums[index], index) : "";
        }

        public string GetFormattedMaximum(int index)
        {
            return channels[index].HasMaximum ? Format(maximums[index], index) : "";
        }

        private string Format(double value, int index)
        {
            return value.Format(channels[index].Decimals);
        }

        public bool HasMinimums()
        {
            foreach (ChannelMetaDataClass channel in channels)
            {
                if (channel.HasMinimum) return true;
            }
            return false;
        }

        public bool HasMaximums()
        {
            foreach (ChannelMetaDataClass channel in channels)
            {
                if (channel.HasMaximum) return true;
            }
            return false;
        }

        public static bool IsNullOrEmpty(MeasurementClass measurement)
        {
            return measurement == null || measurement.Count == 0;
        }
    }

    /// <summary>
    /// Kind of a dialog element as the device sends it; the numbers are those of the element
    /// types of ElementClass (ElementClass.classTypes).
    /// </summary>
    public enum DialogElementEnum : byte
    {
        Int8 = 5,
        Int16 = 6,
        Int32 = 7,
        Uint8 = 8,
        Uint16 = 9,
        Uint32 = 10,
        Date = 11,
        Time = 12,
        Bool = 13,
        List = 14,
        Float32 = 19,
        DateTime = 20,
        Float64 = 21,
    }

    /// <summary>
    /// Size of a measured value panel.
    /// </summary>
    public enum PanelIllustrationEnum
    {
        L,
        M,
    }
}
