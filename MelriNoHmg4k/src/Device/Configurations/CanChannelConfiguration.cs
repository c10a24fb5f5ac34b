/*
 * Holds the settings of one CAN measurement channel and of one digital input port. Each class has
 * a ReadFromBuffer/WriteToBuffer pair that must visit the fields in the same order to match a
 * fixed binary layout. A channel record owns a measuring range, scaling values and four decoding
 * records (plain message, J1939 PGN, CANopen PDO, CANopen SDO). All four are always serialised,
 * and ChannelMode picks the one that ToString describes and Check validates. While loaded, the
 * digital port swaps its range unit for a fixed text matching its mode and puts the stored unit
 * back before writing. Both classes report validity through a ResultClass from Check, exposed as a
 * bool by HasValidSettings.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Hmg4k.Device.Configurations 
{
    /// <summary>
    /// Serialised as the name, the range, resolution, offset, the four decoding records in fixed
    /// order, the mode, the active flag and one reserved Int32.
    /// </summary>
    public class CanChannelConfigurationClass
    {
        /// <summary>
        /// Allocates every nested record up front because ReadFromBuffer and WriteToBuffer fill and
        /// emit them in place; setting one of them to null through its setter makes both methods
        /// throw.
        /// </summary>
        public CanChannelConfigurationClass()
            : base()
        {
            MeasuringRange = new MeasuringRangeClass();
            Message = new CanMessageConfigurationClass();
            Pgn = new J1939PgnConfigurationClass();
            Pdo = new CanOpenPdoConfigurationClass();
            Sdo = new CanOpenSdoConfigurationClass();
        }

        public string Name { get; set; }
        public MeasuringRangeClass MeasuringRange { get; set; }
        public double Resolution { get; set; }
        public double Offset { get; set; }
        public CanMessageConfigurationClass Message { get; set; }
        public J1939PgnConfigurationClass Pgn { get; set; }
        public CanOpenPdoConfigurationClass Pdo { get; set; }
        public CanOpenSdoConfigurationClass Sdo { get; set; }
        /// <summary>
        /// One of the Cm constants; ToString treats any value other than 0, 1 or 2 like
        /// CmCanOpenSdo, while Check adds its identifier test only for CmCommonMessage.
        /// </summary>
        public int ChannelMode { get; set; }
        public bool Active { get; set; }
        
        public const int 
            CmCommonMessage = 0,
            CmJ1939Pgn = 1,
            CmCanOpenPdo = 2,
            CmCanOpenSdo = 3;
        public const int MaxNameLength = 31;
        /// <summary>
        /// Declared byte size of one serialised channel record.
        /// </summary>
        public const int Size = 256;

        /// <summary>
        /// Reads all four decoding records whatever ChannelMode is, so the layout never depends on
        /// the mode.
        /// </summary>
        public void ReadFromBuffer(BufferReaderClass reader)
        {
            Name = reader.ReadString(StringStreamingEnum.L1SizeTrimNul, MaxNameLength);
            MeasuringRange.ReadFromBuffer(reader);
            Resolution = reader.ReadDouble();
            Offset = reader.ReadDouble();
            Message.ReadFromBuffer(reader);
            Pgn.ReadFromBuffer(reader);
            Pdo.ReadFromBuffer(reader);
            Sdo.ReadFromBuffer(reader);
            ChannelMode = reader.ReadInt32();
            Active = reader.ReadBoolean32();
            // The reserved slot still has to be consumed so the reader ends after the whole
            // record.
            reader.ReadInt32(); // Reserve
        }

        /// <summary>
        /// Mirror of ReadFromBuffer; changing the order or the type of a field here without the
        /// same change there shifts every later field.
        /// </summary>
        public void WriteToBuffer(BufferWriterClass writer)
        {
            writer.WriteString(Name, StringStreamingEnum.L1SizeTrimNul, MaxNameLength);
            MeasuringRange.WriteToBuffer(writer);
            writer.WriteDouble(Resolution);
            writer.WriteDouble(Offset);
            Message.WriteToBuffer(writer);
            Pgn.WriteToBuffer(writer);
            Pdo.WriteToBuffer(writer);
            Sdo.WriteToBuffer(writer);
            writer.WriteInt32(ChannelMode);
            writer.WriteBoolean32(Active);
            writer.WriteInt32(0); // Reserve
        }

        /// <summary>
        /// Builds an optional quoted name, a mode part and then MeasuringRange.ToString(), e.g.
        /// "\"Pump\", " + standard text + "=" + formatted id + ", " + range; an empty or null name
        /// adds nothing.
        /// </summary>
        public override string ToString()
        {
            string result = "";

            if (!string.IsNullOrEmpty(Name))
            {
                result = string.Format("\"{0}\", ", Name);
            }

            // Only the plain-message branch looks at FrameType, and any value other than
            // FtStandard is labelled extended.
            if (ChannelMode == CmCommonMessage)
            {
                if (Message.FrameType == CanMessageConfigurationClass.FtStandard)
                {
                    result += string.Format("{0}=", Texts.CanChannelSettingsFtStandard);
                }
                else
                {
                    result += string.Format("{0}=", Texts.CanChannelSettingsFtExtended);
                }
                result += Message.MessageId.Format(0, true) + ", ";
            }
            else if (ChannelMode == CmJ1939Pgn)
            {
                result += string.Format("{0}, ", Texts.CanChannelSettingsJ1939);
                result += string.Format("PF/PS={0}/{1}, ", Pgn.PduFormat, Pgn.PduSpecific);
            }
            else if (ChannelMode == CmCanOpenPdo)
            {
                result += string.Format("{0}, ", Texts.CanChannelSettingsCanOpenPdo);
                result += string.Format("COB-Id={0}, ", Pdo.CobId.Format(0, true));
            }
            else
            {
                result += string.Format("{0}, ", Texts.CanChannelSettingsCanOpenSdo);
                // d4 and d2 pad decimal digits, not hex: OdIndex 100 and OdSubindex 5 give
                // "Index=0100/05".
                result += string.Format("Index={0:d4}/{1:d2}, ", Sdo.OdIndex, Sdo.OdSubindex);
            }

            result += MeasuringRange.ToString();

            return result;
        }

        /// <summary>
        /// Starts from the range check and adds the identifier width test only for plain messages;
        /// J1939, PDO and SDO settings are checked through the range alone.
        /// </summary>
        public ResultClass Check()
        {
            ResultClass result = true;

            // Replaces the initial true, so the returned object is the one MeasuringRange.Check
            // produced.
            result = MeasuringRange.Check();
            bool typeOutOfRange = !result;

            if (ChannelMode == CmCommonMessage)
            {
                if (Message.FrameType == CanMessageConfigurationClass.FtStandard)
                {
                    // Standard frames carry an 11-bit identifier (largest 0x7ff) and extended
                    // frames 29 bits (largest 0x1fffffff); a standard frame with MessageId 0x800
                    // therefore fails.
                    if (Message.MessageId > 0x7ff)
                    {
                        typeOutOfRange = true;
                    }
                }
                else
                {
                    if (Message.MessageId > 0x1fffffff)
                    {
                        typeOutOfRange = true;
                    }
                }
            }

            // A failing range check and a too large identifier end in the same text, because the
            // range check's own message is overwritten with CanChannelSettingsError.
            if (typeOutOfRange)
            {
                result.ErrorMessage = Texts.CanChannelSettingsError;
            }

            return result;
        }

        /// <summary>
        /// Runs the full Check on every read and converts the result to bool, so it always reflects
        /// the current property values.
        /// </summary>
        public bool HasValidSettings
        {
            get { return Check(); }
        }
    }

    /// <summary>
    /// Describes where a value sits in a plain CAN frame: frame type and identifier, bit position
    /// and length, numeric format, byte order and message format, plus a selector position, length
    /// and value.
    /// </summary>
    public class CanMessageConfigurationClass
    {
        public CanMessageConfigurationClass() : base() {}

        public int FrameType { get; set; }
        public uint MessageId { get; set; }
        public int BitPosition { get; set; }
        public int BitLength { get; set; }
        public int NumericFormat { get; set; }
        public int ByteOrder { get; set; }
        public int MessageFormat { get; set; }
        public int SelectorPosition { get; set; }
        public int SelectorLength { get; set; }
        public long SelectorValue { get; set; }

        public const int 
            FtStandard = 0,
            FtExtended = 1;
        /// <summary>
        /// Same 29-bit extended identifier limit that CanChannelConfigurationClass.Check tests
        /// against.
        /// </summary>
        public const uint MaxMessageId = 0x1fffffff;
        public const int
            NfUnsignedInteger = 0,
            NfSignedInteger = 1,
            NfFloat = 2;
        public const int 
            BoLittleEndian = 0,
            BoBigEndian = 1;
        public const int 
            MfNormal = 0,
            MfMultiplex = 1;
        /// <summary>
        /// Selector length bounds in bits; the 32-bit maximum matches SvMax, the largest unsigned
        /// 32-bit value.
        /// </summary>
        public const int 
            SlDefault = 8,
            SlMin = 1,
            SlMax = 32;
        public const int 
            SpMin = 0,
            SpMax = 63;
        /// <summary>
        /// Kept as long so that the whole unsigned 32-bit range up to 0xffffffff fits a signed
        /// type; SelectorValue is likewise a long and is serialised as Int64.
        /// </summary>
        public const long 
            SvMin = 0,
            SvMax = 0xffffffff;
        /// <summary>
        /// Bit length 1–64 and bit position 0–63 span the 64 bits of an 8-byte classic CAN data
        /// field.
        /// </summary>
        public const int 
            BlDefault = 8,
            BlMin = 1,
            BlMax = 64;
        public const int 
            BpMin = 0,
            BpMax = 63;
        /// <summary>
        /// Ten Int32 slots (40 bytes, the last one reserved) plus one Int64 make the 48 bytes.
        /// </summary>
        public const int Size = 48;

        public void ReadFromBuffer(BufferReaderClass reader)
        {
            FrameType = reader.ReadInt32();
            MessageId = reader.ReadUInt32();
            BitPosition = reader.ReadInt32();
            BitLength = reader.ReadInt32();
            NumericFormat = reader.ReadInt32();
            ByteOrder = reader.ReadInt32();
            MessageFormat = reader.ReadInt32();
            SelectorPosition = reader.ReadInt32();
            SelectorLength = reader.ReadInt32();
            // The reserved slot puts SelectorValue at byte offset 40, a multiple of 8, and must be
            // skipped here to keep both methods in step.
            reader.ReadInt32(); // Reserve
            SelectorValue = reader.ReadInt64();
        }

        public void WriteToBuffer(BufferWriterClass writer)
        {
            writer.WriteInt32(FrameType);
            writer.WriteUInt32(MessageId);
            writer.WriteInt32(BitPosition);
            writer.WriteInt32(BitLength);
            writer.WriteInt32(NumericFormat);
            writer.WriteInt32(ByteOrder);
            writer.WriteInt32(MessageFormat);
            writer.WriteInt32(SelectorPosition);
            writer.WriteInt32(SelectorLength);
            writer.WriteInt32(0); // Reserve
            writer.WriteInt64(SelectorValue);
        }
    }

    /// <summary>
    /// Locates a value inside a CANopen PDO by COB-Id, bit position, bit length and numeric format;
    /// four 4-byte fields make up its 16 bytes.
    /// </summary>
    public class CanOpenPdoConfigurationClass
    {
        public CanOpenPdoConfigurationClass() : base() {}

        public uint CobId { get; set; }
        public int BitPosition { get; set; }
        public int BitLength { get; set; }
        public int NumericFormat { get; set; }

        public const uint MaxCobId = 0x3fffffff;
        public const int 
            BlDefault = 8,
            BlMin = 1,
            BlMax = 64;
        public const int 
            BpMin = 0,
            BpMax = 63;
        public const int Size = 16;

        public void ReadFromBuffer(BufferReaderClass reader)
        {
            CobId = reader.ReadUInt32();
            BitPosition = reader.ReadInt32();
            BitLength = reader.ReadInt32();
            NumericFormat = reader.ReadInt32();
        }

        public void WriteToBuffer(BufferWriterClass writer)
        {
            writer.WriteUInt32(CobId);
            writer.WriteInt32(BitPosition);
            writer.WriteInt32(BitLength);
            writer.WriteInt32(NumericFormat);
        }
    }

    /// <summary>
    /// Identifies a value reached through a CANopen SDO by COB-Id, object dictionary index and
    /// subindex, bit length, numeric format and Direction; six 4-byte fields make the 24 bytes.
    /// </summary>
    public class CanOpenSdoConfigurationClass
    {
        public CanOpenSdoConfigurationClass() : base() {}

        public uint CobId { get; set; }
        public uint OdIndex { get; set; }
        public uint OdSubindex { get; set; }
        public int BitLength { get; set; }
        public int NumericFormat { get; set; }
        public int Direction { get; set; }

        public const uint CidMax = 0x3fffffff;
        /// <summary>
        /// The CANopen object dictionary index is 16 bits and the subindex 8 bits, hence 0xffff and
        /// 0xff.
        /// </summary>
        public const uint OdiMax = 0xffff;
        public const uint OdsiMax = 0xff;
        /// <summary>
        /// SDO values are limited to 32 bits, half the PDO and plain-message maximum.
        /// </summary>
        public const int
            BlDefault = 8,
            BlMin = 1,
            BlMax = 32;
        public const int Size = 24;

        public void ReadFromBuffer(BufferReaderClass reader)
        {
            CobId = reader.ReadUInt32();
            OdIndex = reader.ReadUInt32();
            OdSubindex = reader.ReadUInt32();
            BitLength = reader.ReadInt32();
            NumericFormat = reader.ReadInt32();
            Direction = reader.ReadInt32();
        }

        public void WriteToBuffer(BufferWriterClass writer)
        {
            writer.WriteUInt32(CobId);
            writer.WriteUInt32(OdIndex);
            writer.WriteUInt32(OdSubindex);
            writer.WriteInt32(BitLength);
            writer.WriteInt32(NumericFormat);
            writer.WriteInt32(Direction);
        }
    }

    /// <summary>
    /// Settings of one digital input, serialised as name, range, three doubles and eight 4-byte
    /// fields in declaration order.
    /// </summary>
    public class DigitalPortConfigurationClass
    {
        public DigitalPortConfigurationClass()
            : base()
        {
            MeasuringRange = new MeasuringRangeClass();
        }

        public string Name { get; set; }
        public MeasuringRangeClass MeasuringRange { get; set; }
        public double KFactor { get; set; }
        public double ScaleFactor { get; set; }
        public double Offset { get; set; }
        /// <summary>
        /// One of the Pm constants; besides choosing the caption text, it decides which fixed unit
        /// UpdateUnit shows and whether Check tests the range.
        /// </summary>
        public int PortMode { get; set; }
        public int TimeMode { get; set; }
        public int ExtendedMode { get; set; }
        public int ExtendedTimeMode { get; set; }
        public int ExtendedTimeout { get; set; }
        public int FrequencyUnit { get; set; }
        public int TimeUnit { get; set; }
        public bool Active { get; set; }

        public const int
            PmDigitalState = 0,
            PmFrequency = 1,
            PmPulsCount = 2,
            PmTime = 3,
            PmPwm = 4,
            PmExtended = 5;
        public const int
            EmFrequency = 0,
            EmPulsCount = 1,
            EmTime = 2,
            EmPwm = 3;
        public const int 
            FuHz = 0,
            FuRpm = 1,
            FuLpm = 2,
            FuUsgpm = 3;
        public const int
            TuSeconds = 0,
            TuMinutes = 1,
            TuHours = 2;
        public const int
            TmTotalCycleTime = 0,
            TmOnCycleTime = 1,
            TmOffCycleTime = 2,
            TmOnTimeSum = 3,
            TmOffTimeSum = 4;
        public const int
            EtMin = 1,
            EtMax = 100;
        public const int MaxNameLength = 31;
        public const int Size = 168;

        /// <summary>
        /// Saves the stored unit before UpdateUnit replaces it with the mode's fixed text; calling
        /// UpdateUnit first would make SaveUnit keep the display text instead. In PmExtended mode
        /// the stored unit stays visible.
        /// </summary>
        public void ReadFromBuffer(BufferReaderClass reader)
        {
            Name = reader.ReadString(StringStreamingEnum.L1SizeTrimNul, MaxNameLength);
            MeasuringRange.ReadFromBuffer(reader);
            KFactor = reader.ReadDouble();
            ScaleFactor = reader.ReadDouble();
            Offset = reader.ReadDouble();
            PortMode = reader.ReadInt32();
            TimeMode = reader.ReadInt32();
            ExtendedMode = reader.ReadInt32();
            ExtendedTimeMode = reader.ReadInt32();
            ExtendedTimeout = reader.ReadInt32();
            FrequencyUnit = reader.ReadInt32();
            TimeUnit = reader.ReadInt32();
            Active = reader.ReadBoolean32();
            SaveUnit();
            UpdateUnit(PortMode);
        }

        /// <summary>
        /// Takes the mode as a parameter, which may differ from PortMode. Example: with PortMode
        /// PmFrequency and FuRpm the rpm text is shown; calling it with PmExtended while PortMode
        /// is still PmFrequency brings back the saved unit. PmDigitalState and unknown modes leave
        /// the unit untouched.
        /// </summary>
        public void UpdateUnit(int portMode)
        {
            if (portMode == PmFrequency)
            {
                if (FrequencyUnit == FuHz)
                {
                    MeasuringRange.Unit = Texts.DpUnitFuHz;
                }
                else if (FrequencyUnit == FuRpm)
                {
                    MeasuringRange.Unit = Texts.DpUnitFuRpm;
                }
                else if (FrequencyUnit == FuLpm)
                {
                    MeasuringRange.Unit = Texts.DpUnitFuLpm;
                }
                else
                {
                    MeasuringRange.Unit = Texts.DpUnitFuUsgpm;
                }

            }
            else if (portMode == PmTime)
            {
                if (TimeUnit == TuSeconds)
                {
                    MeasuringRange.Unit = Texts.DpTuSeconds;
                }
                else if (TimeUnit == TuMinutes)
                {
                    MeasuringRange.Unit = Texts.DpTuMinutes;
                }
                else
                {
                    MeasuringRange.Unit = Texts.DpTuHour;
                }
            }
            else if (portMode == PmPwm)
            {
                MeasuringRange.Unit = Texts.DpUnitPmPwm;
            }
            else if (portMode == PmPulsCount)
            {
                MeasuringRange.Unit = Texts.Pulses;
            }
            else if (portMode == PmExtended)
            {
                RestoreUnit();
            }
        }
        
        /// <summary>
        /// The unit string as last read from the buffer, set only by ReadFromBuffer; it is the unit
        /// the fixed layout holds for this port, whatever the mode.
        /// </summary>
        private string savedUnit;
        private void SaveUnit()
        {
            savedUnit = MeasuringRange.Unit;
        }

        /// <summary>
        /// Does nothing while PortMode is PmExtended, since that mode never replaces
        /// MeasuringRange.Unit; in every other mode it puts savedUnit back in place of the display
        /// text.
        /// </summary>
        private void RestoreUnit()
        {
            if (PortMode != PmExtended)
            {
                MeasuringRange.Unit = savedUnit;
            }
        }

        public void WriteToBuffer(BufferWriterClass writer)
        {
            // Puts the saved unit back first, so a fixed display unit such as the frequency text
            // never reaches the buffer; afterwards MeasuringRange.Unit keeps the saved unit until
            // UpdateUnit runs again.
            RestoreUnit();

            writer.WriteString(Name, StringStreamingEnum.L1SizeTrimNul, MaxNameLength);
            MeasuringRange.WriteToBuffer(writer);
            writer.WriteDouble(KFactor);
            writer.WriteDouble(ScaleFactor);
            writer.WriteDouble(Offset);
            writer.WriteInt32(PortMode);
            writer.WriteInt32(TimeMode);
            writer.WriteInt32(ExtendedMode);
            writer.WriteInt32(ExtendedTimeMode);
            writer.WriteInt32(ExtendedTimeout);
            writer.WriteInt32(FrequencyUnit);
            writer.WriteInt32(TimeUnit);
            writer.WriteBoolean32(Active);
        }

        public string Caption
        {
            get { return GetCaption(); }
        }

        /// <summary>
        /// Returns an empty string for an inactive port. Example: an active port named "Flow" in
        /// PmFrequency gives "\"Flow\", " + DpFrequencyRecording + ", " + the range text, while
        /// PmDigitalState gets no range part.
        /// </summary>
        private string GetCaption()
        {
            string result = "";

            if (Active)
            {
                result = "";
                if (Name != "")
                {
                    result = "\"" + Name + "\", ";
                }

                switch (PortMode)
                {
                    case PmDigitalState:
                        result += Texts.DpDigitalState;
                        break;
                    case PmFrequency:
                        result += Texts.DpFrequencyRecording;
                        break;
                    case PmPulsCount:
                        result += Texts.DpPulseCount;
                        break;
                    case PmTime:
                        result += GetTimeText();
                        break;
                    case PmPwm:
                        result += Texts.DpPwmDutyFactor;
                        break;
                    case PmExtended:
                        result += Texts.DpAdvancedRecording;
                        break;
                }

                // Relies on the order of the Pm constants: every mode after PmDigitalState,
                // including values the switch does not name, gets the range appended.
                if (PortMode > PmDigitalState)
                {
                    result += ", ";
                    result += MeasuringRange.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Differs from Caption only for inactive ports, which read as DpSwitchedOff instead of an
        /// empty string.
        /// </summary>
        public override string ToString()
        {
            string result = Texts.DpSwitchedOff;
            
            if (Active)
            {
                result = Caption;
            }

            return result;
        }

        /// <summary>
        /// An unknown TimeMode yields an empty text.
        /// </summary>
        private string GetTimeText()
        {
            string result = "";

            if (TimeMode == TmTotalCycleTime)
            {
                result = Texts.CycleTime;
            }
            else if (TimeMode == TmOnCycleTime)
            {
                result = Texts.CycleSwitchOnTime;
            }
            else if (TimeMode == TmOffCycleTime)
            {
                result = Texts.CycleSwitchOffTime;
            }
            else if (TimeMode == TmOnTimeSum)
            {
                result = Texts.TotalSwitchOnTimes;
            }
            else if (TimeMode == TmOffTimeSum)
            {
                result = Texts.TotalSwitchOffTimes;
            }
            
            return result;
        }

        /// <summary>
        /// Digital-state ports pass without a range check; for the other modes a range failure's
        /// own message is replaced by the generic ErrorInvalidSettings.
        /// </summary>
        public ResultClass Check()
        {
            ResultClass result = true;

            if (PortMode > PmDigitalState)
            {
                result = MeasuringRange.Check();
            }

            if (!result)
            {
                result.ErrorMessage = Texts.ErrorInvalidSettings;
            }

            return result;
        }

        public bool HasValidSettings
        {
            get { return Check(); }
        }
    }
}
