/*
 * Drives a USB CAN adapter through P/Invoke calls into a native library and lists the attached
 * adapters. PeakDeviceStruct identifies one adapter channel, formats it for display and saves or
 * loads it in application settings under a caller-given key prefix. On open, SetHandle scans
 * handles 81 to 88 through GetDeviceList, picks the entry whose device id and controller number
 * match the settings, and keeps its handle and the bit-timing value from GetBtr0Btr1 in fields.
 * Initialize then uses both, and reads, writes, filter, reset, close and reopen all reuse them.
 * IDs crossing the CanPortClass interface carry the extended-frame flag in bit 29 and the
 * remote-request flag in bit 30. Reads also turn adapter status messages and error codes into
 * BusState.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;

namespace MelriNo.Ports
{
    #region PeakDeviceStruct
    /// <summary>
    /// Stellt ein Messgeraet der Firma Peak dar, welches über den USB angeschlossen werden kann
    /// </summary>
    public struct PeakDeviceStruct
    {
        #region Felder
        /// <summary>
        /// Speicheradresse, an der das Geraet verwaltet wird (81-88)
        /// </summary>
        public byte UsbHandle;

        /// <summary>
        /// Name des Geraetetypen
        /// </summary>
        public string HardwareName;

        /// <summary>
        /// Identifikationsnummer des Geraets
        /// </summary>
        public uint DeviceId;

        /// <summary>
        /// Kanalnummer eines Geraets, welches mehr als ein CAN-Interface unterstuetzt
        /// </summary>
        public uint ControllerNumber;

        /// <summary>
        /// True, wenn das Geraet mehr als ein CAN-Interface (Controller) unterstuetzt
        /// </summary>
        public bool MultiControllerDevice;
        #endregion

        /// <summary>
        /// Wird gerne von WPF oder einem ComboBox-Steuerelement aufgerufen, um den Geraet-Namen anzuzeigen
        /// </summary>
        public override string ToString()
        {
            // Formats hardware name and device id through the text mask in Texts. For
            // multi-controller devices, the zero-based ControllerNumber is appended one-based, so
            // controller 1 shows as ", Kanal 2".
            string result = String.Format(Texts.PeakPortDescriptionMask, HardwareName, DeviceId);
            if (MultiControllerDevice)
            {
                result += String.Format(", Kanal {0}", ControllerNumber + 1);
            }

            return result;
        }

        /// <summary>
        /// Liest PeakDeviceStruck aus ApplicationSettings
        /// </summary>
        /// <param name="prefix">ApplicationSettings-Prefix</param>
        /// <returns></returns>
        public static PeakDeviceStruct ReadFromApplicationSettings(string prefix)
        {
            // Each field is read under prefix plus a fixed key, with 255, "---", 0, 0 and false
            // passed as the default arguments. The handle is read as UInt32 and narrowed to byte,
            // so stored values above 255 wrap.
            PeakDeviceStruct struc = new PeakDeviceStruct();
            struc.DeviceId = Io.ApplicationSettings.Ini.ReadUInt32(prefix + "PeakDeviceId", 255);
            struc.HardwareName = Io.ApplicationSettings.Ini.ReadString(prefix + "PeakHardwareName", "---");
            struc.UsbHandle = (byte)Io.ApplicationSettings.Ini.ReadUInt32(prefix + "PeakDeviceUsbHandle", 0);
            struc.ControllerNumber = Io.ApplicationSettings.Ini.ReadUInt32(prefix + "PeakDeviceControllerNumber", 0);
            struc.MultiControllerDevice = Io.ApplicationSettings.Ini.ReadBoolean(prefix + "PeakDeviceMultiControllerDevice", false);

            return struc;
        }

        /// <summary>
        /// Schreibt PeakDeviceStruck nach ApplicationSettings
        /// </summary>
        /// <param name="prefix">ApplicationSettings-Prefix</param>
        /// <returns></returns>
        public void WriteToApplicationSettings(string prefix)
        {
            // Uses the same five keys as ReadFromApplicationSettings, so a struct written and read
            // back with the same prefix round-trips. The byte handle is widened to UInt32 for
            // storage.
            Io.ApplicationSettings.Ini.WriteUInt32(prefix + "PeakDeviceId", DeviceId);
            Io.ApplicationSettings.Ini.WriteString(prefix + "PeakHardwareName", HardwareName);
            Io.ApplicationSettings.Ini.WriteUInt32(prefix + "PeakDeviceUsbHandle", UsbHandle);
            Io.ApplicationSettings.Ini.WriteUInt32(prefix + "PeakDeviceControllerNumber", ControllerNumber);
            Io.ApplicationSettings.Ini.WriteBoolean(prefix + "PeakDeviceMultiControllerDevice", MultiControllerDevice);
        }
    }
    #endregion
    #region PeakCanPortClass
    /// <summary>
    /// Kommunikationsklasse für PEAK-Adapter
    /// </summary>
    public class PeakCanPortClass : CanPortClass
    {
        #region Konstruktor
        /// <summary>
        /// Konstruktor
        /// </summary>
        public PeakCanPortClass()
            : base()
        {
            // Until Open runs, the handle is the first scan position, 81, and BusState is Closed.
            // The 500 ms timeout bounds each InternalReceiveData call as well as the base class's
            // ID-filtering receive loops.
            this.usbPortHandle = (byte)MinUsbPortHandle;
            ReadWriteTimeout = 500;
            this.BusState = CanBusStateEnum.Closed;
        }
        #endregion

        #region CAN funktions wrapper
        /// <summary>
        /// Full native initialize entry point; the byte, ushort and enum arguments are marshalled
        /// as 1- and 2-byte unsigned values.
        /// </summary>
        [DllImport(DllName, EntryPoint = "CAN_Initialize")]
        private static extern StateEnum Initialize([MarshalAs(UnmanagedType.U1)] byte handle, [MarshalAs(UnmanagedType.U2)] ushort btr0btr1, [MarshalAs(UnmanagedType.U1)] HardwareTypeEnum hwType, UInt32 ioPort, UInt16 interrupt);

        /// <summary>
        /// Overload used throughout this class: it fixes the plug-and-play hardware type with I/O
        /// port and interrupt 0, so callers supply only the handle and the bit-timing value.
        /// </summary>
        private static StateEnum Initialize(byte handle, ushort btr0btr1)
        {
            StateEnum state = Initialize(handle, btr0btr1, HardwareTypeEnum.PlugNPlay, 0, 0);
            return state;
        }

        [DllImport(DllName, EntryPoint = "CAN_Uninitialize")]
        private static extern StateEnum Uninitialize([MarshalAs(UnmanagedType.U1)] byte handle);

        [DllImport(DllName, EntryPoint = "CAN_Read")]
        private static extern StateEnum Read([MarshalAs(UnmanagedType.U1)] byte handle, out MessageStruct message, IntPtr timestampPointer);

        /// <summary>
        /// Passes IntPtr.Zero in place of a timestamp buffer, so callers of this overload never
        /// receive a timestamp.
        /// </summary>
        private static StateEnum Read(byte handle, out MessageStruct message)
        {
            return Read(handle, out message, IntPtr.Zero);
        }

        [DllImport(DllName, EntryPoint = "CAN_Write")]
        private static extern StateEnum Write([MarshalAs(UnmanagedType.U1)] byte handle, ref MessageStruct message);

        /// <summary>
        /// Two overloads share one native entry point: this one fills a StringBuilder with a text
        /// value such as the hardware name, and the next returns a 4-byte number through out uint.
        /// </summary>
        [DllImport(DllName, EntryPoint = "CAN_GetValue")]
        private static extern StateEnum GetValue([MarshalAs(UnmanagedType.U1)] byte handle, [MarshalAs(UnmanagedType.U1)] ParameterEnum parameter, StringBuilder buffer, uint bufferSize);

        [DllImport(DllName, EntryPoint = "CAN_GetValue")]
        private static extern StateEnum GetValue([MarshalAs(UnmanagedType.U1)] byte handle, [MarshalAs(UnmanagedType.U1)] ParameterEnum parameter, out uint buffer, uint bufferSize);

        [DllImport(DllName, EntryPoint = "CAN_Reset")]
        private static extern StateEnum Reset([MarshalAs(UnmanagedType.U1)] byte handle);

        [DllImport(DllName, EntryPoint = "CAN_FilterMessages")]
        private static extern StateEnum FilterMessages([MarshalAs(UnmanagedType.U1)] byte handle, uint fromId, uint toId, [MarshalAs(UnmanagedType.U1)] CanMode mode);

        [DllImport(DllName, EntryPoint = "CAN_SetValue")]
        private static extern StateEnum SetValue([MarshalAs(UnmanagedType.U1)] byte handle, [MarshalAs(UnmanagedType.U1)] ParameterEnum parameter, ref uint NumericBuffer, uint BufferLength);
        #endregion

        #region CAN-Adapter->Hardware-controler calls
        /// <summary>
        /// Splits the combined ID into native fields: bit 29 (0x20000000) adds Extended, bit 30
        /// (0x40000000) adds RemoteTransferRequest, and only the low 29 bits remain as Id. For
        /// example, 0x60000123 becomes Id 0x123 with both flags set.
        /// </summary>
        protected override void InternalTransmitData(uint id, ulong data, int dlc)
        {
            MessageStruct msg = new MessageStruct();
            msg.Type = MessageTypeEnum.Standard;

            if ((id & 0x20000000) != 0)
            {
                msg.Type |= MessageTypeEnum.Extended;
            }
            if ((id & 0x40000000) != 0)
            {
                msg.Type |= MessageTypeEnum.RemoteTransferRequest;
            }

            msg.Id = id & 0x1FFFFFFF;

            // The base TransmitData has already rejected dlc outside 0..8, so the byte cast keeps
            // the value unchanged.
            msg.Dlc = (byte)dlc;
            msg.Data = data;

            Write(this.usbPortHandle, ref msg);
        }

        /// <summary>
        /// Polls until a data message arrives or the deadline passes. Status messages update
        /// BusState from Data and are not returned, error results update BusState from the error
        /// flags, and an empty queue waits 10 ms before the next poll. On success, the ID is
        /// rebuilt in the combined form that InternalTransmitData takes apart, so an extended
        /// message with Id 0x123 comes back as 0x20000123.
        /// </summary>
        protected override void InternalReceiveData(out uint id, out ulong data, out int dlc)
        {
            id = 0;
            data = 0;
            dlc = 0;

            // The deadline is computed once, so it bounds the whole polling loop rather than each
            // Read. Because the check sits at the end of the loop, at least one Read happens even
            // with a timeout of 0.
            var timeEnd = DateTime.UtcNow + this.Timeout;
            MessageStruct peakCanMsg;

            while (true)
            {
                StateEnum tmp = Read(this.usbPortHandle, out peakCanMsg);

                // Statusmeldung vom CAN-Adapter
                if ((peakCanMsg.Type & MessageTypeEnum.Status) == MessageTypeEnum.Status)
                {
                    // The status code is the byte in bits 24..31 of Data; any code other than the
                    // three listed, including 0, sets Ok.
                    switch ((byte)(peakCanMsg.Data >> 24))
                    {
                        case 0x04:
                            this.BusState = CanBusStateEnum.ErrorWarning;
                            break;
                        case 0x08:
                            this.BusState = CanBusStateEnum.ErrorPassive;
                            break;
                        case 0x10:
                            this.BusState = CanBusStateEnum.BusOff;
                            break;
                        default:
                            this.BusState = CanBusStateEnum.Ok;
                            break;
                    }
                }
                // CAN-Nutzdatenmeldung vom CAN-Adater
                else
                {
                    // wenn neue Nachricht empfangen wurde
                    if (tmp == StateEnum.NoError)
                    {
                        id = peakCanMsg.Id;

                        if ((peakCanMsg.Type & MessageTypeEnum.Extended) != 0)
                        {
                            id |= 0x20000000;
                        }
                        if ((peakCanMsg.Type & MessageTypeEnum.RemoteTransferRequest) != 0)
                        {
                            id |= 0x40000000;
                        }

                        dlc = peakCanMsg.Dlc;
                        data = peakCanMsg.Data;
                        // This is the only exit that returns a message; every other path either
                        // polls again or throws at the deadline.
                        break;
                    }
                    else
                    {
                        #region Error handling
                        // BusError is the union of the three bus flags, so this block runs when
                        // any of them is set. The checks run in order and the last match wins, so
                        // BusOff overrides BusHeavy, which overrides BusLight.
                        if ((tmp & StateEnum.BusError) != 0)
                        {
                            // Ein Error Frame (generiert SJA1000 im Empfangspfad des Treibers)
                            // oder ein Paket mit einem gültigen STATUS-BlockID empfangen.

                            if ((tmp & StateEnum.BusLight) != 0)
                            {
                                this.BusState = CanBusStateEnum.ErrorWarning;
                            }
                            if ((tmp & StateEnum.BusHeavy) != 0)
                            {
                                this.BusState = CanBusStateEnum.ErrorPassive;
                            }
                            if ((tmp & StateEnum.BusOff) != 0)
                            {
                                this.BusState = CanBusStateEnum.BusOff;
                            }
                        }
                        #endregion
                    }
                }
                // sonst wenn leer
                if (tmp == StateEnum.ReceiveQueueEmpty)
                {
                    Thread.Sleep(10);
                }

                // Zeit ablaufen lassen
                if (DateTime.UtcNow > timeEnd)
                {
                    // Thrown once the deadline has passed even if the last Read returned an error
                    // code, so callers see a TimeoutException rather than the adapter code.
                    throw new TimeoutException();
                }
            } // end while
        }

        /// <summary>
        /// Stellt den Kommunikationsport zurück
        /// </summary>
        public override void InternalReset()
        {
            Reset(this.usbPortHandle);
        }

        /// <summary>
        /// The filter mode comes from fromId's bit 29 alone. If the adapter's filter state is not
        /// Custom, it is first set to Close, and then the range is applied with both IDs cut to 29
        /// bits. The result is true only if every native call in this chain returned NoError; the
        /// first failure skips the remaining calls and leaves it false.
        /// </summary>
        protected override ResultClass InternalSetFilter(uint fromId, uint toId)
        {
            CanMode mode;
            if ((fromId & 0x20000000) != 0)
            {
                mode = CanMode.Extended;
            }
            else
            {
                mode = CanMode.Standard;
            }

            uint filterState;
            ResultClass result = false;
            // Reads the current filter state as a 4-byte value to decide whether it must be set to
            // Close first.
            StateEnum state = GetValue(this.usbPortHandle, ParameterEnum.Filter, out filterState, 4);
            if (state == StateEnum.NoError)
            {
                if (filterState != (uint)FilterStateEnum.Custom)
                {
                    filterState = (uint)FilterStateEnum.Close;
                    state = SetValue(this.usbPortHandle, ParameterEnum.Filter, ref filterState, 4);
                }
                if (state == StateEnum.NoError)
                {
                    fromId &= 0x1FFFFFFF;
                    toId &= 0x1FFFFFFF;
                    state = FilterMessages(this.usbPortHandle, fromId, toId, mode);
                }
                if (state == StateEnum.NoError)
                {
                    result = true;
                }
            }
            return result;
        }
        #endregion

        #region Abgeleitete Methoden der Kommunikationsklasse
        /// <summary>
        /// Any exception, including SetHandle's UserException when the configured device is not
        /// found, is caught and returned as a failed result carrying its message. A non-NoError
        /// Initialize returns a plain false result. In both failure cases BusState is Closed.
        /// </summary>
        protected override ResultClass InternalOpen(PortSettingsClass settings)
        {
            StateEnum stateEnum;

            try
            {
                // Must run before Initialize, because it sets usbPortHandle and baudrateRegister,
                // which Initialize and every later call use.
                SetHandle(settings.PcanDevice.DeviceId, settings.PcanBaudRate, settings.PcanDevice.ControllerNumber);
                stateEnum = Initialize(this.usbPortHandle, this.baudrateRegister);

                bool result = (stateEnum == StateEnum.NoError);

                if (result)
                {
                    this.BusState = CanBusStateEnum.Ok;
                }
                else
                {
                    this.BusState = CanBusStateEnum.Closed;
                }

                return result;
            }
            catch (Exception exc)
            {
                this.BusState = CanBusStateEnum.Closed;
                return new ResultClass(exc.Message);
            }
        }

        /// <summary>
        /// Schliesst den Port
        /// </summary>
        protected override void InternalClose()
        {
            // The handle and bit-timing value stay in their fields, so InternalReOpen can
            // initialize the same channel again without a new scan.
            Uninitialize(this.usbPortHandle);
            this.BusState = CanBusStateEnum.Closed;
        }

        /// <summary>
        /// Reinitialisiert den Port
        /// </summary>
        protected override void InternalReOpen()
        {
            // Reuses the handle and bit-timing value from the last successful SetHandle without
            // rescanning; the outcome shows only in BusState.
            StateEnum result = Initialize(this.usbPortHandle, this.baudrateRegister);
            if (result == StateEnum.NoError)
            {
                this.BusState = CanBusStateEnum.Ok;
            }
            else
            {
                this.BusState = CanBusStateEnum.Closed;
            }
        }
        #endregion

        #region statische Methoden
        /// <summary>
        /// Findet alle verfügbaren Peak-Messgeräte, welche mit 500kbit/s arbeiten
        /// </summary>
        /// <returns></returns>
        public static IList<PeakDeviceStruct> GetDeviceList()
        {
            // Probes each handle from 81 to 88. A handle counts if its channel condition reads 1
            // and Initialize succeeds at 500 kbit/s. Its name, device number and controller number
            // are then read, the channel is uninitialized, and the device is listed only if its
            // name starts with one of the two accepted prefixes.
            UInt32 uintData;
            StringBuilder hardwareName = new StringBuilder(32);
            List<PeakDeviceStruct> result = new List<PeakDeviceStruct>();
            ushort btr0btr1Register = GetBtr0Btr1(500);

            // suche an allen Positionen und Melde das Ergebnis
            for (byte handle = MinUsbPortHandle; handle <= MaxUsbPortHandle; handle++)
            {
                if (GetValue(handle, ParameterEnum.ChannelCondition, out uintData, 4) == StateEnum.NoError)
                {
                    if (uintData == 1)
                    {
                        bool alreadyExists = false;
                        if (Initialize(handle, btr0btr1Register) == StateEnum.NoError)
                        {
                            alreadyExists = true;
                        }

                        if (alreadyExists)
                        {
                            GetValue(handle, ParameterEnum.HardwareName, hardwareName, 32);
                            // uintData is reused here: after holding the channel condition, it
                            // receives the device number that becomes DeviceId.
                            GetValue(handle, ParameterEnum.DeviceNumber, out uintData, 4);
                            uint controllerNumber;
                            GetValue(handle, ParameterEnum.ControllerNumber, out controllerNumber, 4);

                            // The longer prefix is tested first because every name matching it
                            // also matches the shorter one. Swapping the branches would list
                            // multi-controller devices as single-controller ones.
                            string hardwareNameString = hardwareName.ToString();
                            //Type of device (USB_Dongle, USB_Dongle_Pro)
                            if (hardwareNameString.StartsWith("PCAN-USB Pro"))
                            {
                                result.Add(new PeakDeviceStruct() { MultiControllerDevice = true, DeviceId = uintData, UsbHandle = handle, ControllerNumber = controllerNumber, HardwareName = hardwareNameString });
                            }
                            else if (hardwareNameString.StartsWith("PCAN-USB"))
                            {
                                result.Add(new PeakDeviceStruct() { MultiControllerDevice = false, DeviceId = uintData, UsbHandle = handle, ControllerNumber = controllerNumber, HardwareName = hardwareNameString });
                            }

                            // Runs only after a successful Initialize, so each channel this scan
                            // opened is closed again before the next handle is probed.
                            Uninitialize(handle);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Liefert alle verfügbaren peak-Messgeräte
        /// </summary>
        /// <param name="baudRate">aktuell eingestellte Baudrate</param>
        /// <returns></returns>
        public static IList<PeakDeviceStruct> GetDeviceList(int baudRate)
        {
            // Same probe as the parameterless overload, but Initialize uses the bit-timing value
            // for baudRate. An unlisted rate makes GetBtr0Btr1 return 0x0000, which is passed to
            // Initialize as is.
            UInt32 uintData;
            StringBuilder hardwareName = new StringBuilder(32);
            List<PeakDeviceStruct> result = new List<PeakDeviceStruct>();
            ushort btr0btr1Register = GetBtr0Btr1(baudRate);

            // suche an allen Positionen und Melde das Ergebnis
            for (byte handle = MinUsbPortHandle; handle <= MaxUsbPortHandle; handle++)
            {
                if (GetValue(handle, ParameterEnum.ChannelCondition, out uintData, 4) == StateEnum.NoError)
                {
                    if (uintData == 1)
                    {
                        bool alreadyExists = false;
                        if (Initialize(handle, btr0btr1Register) == StateEnum.NoError)
                        {
                            alreadyExists = true;
                        }

                        if (alreadyExists)
                        {
                            GetValue(handle, ParameterEnum.HardwareName, hardwareName, 32);
                            GetValue(handle, ParameterEnum.DeviceNumber, out uintData, 4);
                            uint controllerNumber;
                            GetValue(handle, ParameterEnum.ControllerNumber, out controllerNumber, 4);

                            string hardwareNameString = hardwareName.ToString();

                            if (hardwareNameString.StartsWith("PCAN-USB Pro"))
                            {
                                result.Add(new PeakDeviceStruct() { MultiControllerDevice = true, DeviceId = uintData, UsbHandle = handle, ControllerNumber = controllerNumber, HardwareName = hardwareNameString });
                            }
                            else if (hardwareNameString.StartsWith("PCAN-USB"))
                            {
                                result.Add(new PeakDeviceStruct() { MultiControllerDevice = false, DeviceId = uintData, UsbHandle = handle, ControllerNumber = controllerNumber, HardwareName = hardwareNameString });
                            }
                            Uninitialize(handle);
                        }
                    }
                }
            }

            return result;
        }

        // Setzt UsbHandle und Registerwerte basierend auf der Peak-Messgeräte-Id
        private void SetHandle(uint deviceId, int baudRate, uint controllerNumber)
        {
            // Takes the first listed device whose DeviceId and ControllerNumber both match, so the
            // same device id on another channel of a multi-controller adapter is a separate entry.
            // When nothing matches, the fields stay unchanged and the UserException ends
            // InternalOpen.
            IList<PeakDeviceStruct> deviceList = GetDeviceList(baudRate);
            bool deviceFound = false;
            foreach (PeakDeviceStruct peakDevice in deviceList)
            {
                if (peakDevice.DeviceId == deviceId && peakDevice.ControllerNumber == controllerNumber)
                {
                    this.usbPortHandle = peakDevice.UsbHandle;

                    deviceFound = true;
                    // baudrateRegister changes only on a match, so a failed lookup keeps the
                    // previous value for InternalReOpen.
                    this.baudrateRegister = GetBtr0Btr1(baudRate);
                    break;
                }
            }

            if (!deviceFound)
            {
                throw new UserException(Texts.PortError);
            }
        }

        // Gibt die jeweiligen BTR0BTR1_REGISTER-Wert zur Baudrate (baudRate) zurück
        private static ushort GetBtr0Btr1(int baudRate)
        {
            // Maps a rate in kbit/s to the 16-bit bit-timing value that Initialize takes. Only the
            // listed rates are known: 500 gives 0x001C, while 300 falls to the default 0x0000.
            ushort result;
            switch (baudRate)
            {
                case 1000:
                    result = 0x0014;
                    break;
                case 800:
                    result = 0x0016;
                    break;
                case 500:
                    result = 0x001C;
                    break;
                case 250:
                    result = 0x011C;
                    break;
                case 125:
                    result = 0x031C;
                    break;
                case 100:
                    result = 0x432F;
                    break;
                case 95:
                    result = 0xC34E;
                    break;
                case 83:
                    result = 0x4B14;
                    break;
                case 50:
                    result = 0x472F;
                    break;
                case 47:
                    result = 0x1414;
                    break;
                case 33:
                    result = 0x1D14;
                    break;
                case 20:
                    result = 0x532F;
                    break;
                case 10:
                    result = 0x672F;
                    break;
                case 5:
                    result = 0x7F7F;
                    break;
                default:
                    result = 0x0000;
                    break;
            }
            return result;
        }
        #endregion

        #region Enums, Structs
        // PCAN-Basic Handles
        private enum HardwareTypeEnum : byte
        {
            /// <summary>
            /// Only PlugNPlay is used, by the two-argument Initialize wrapper.
            /// </summary>
            PlugNPlay = 0x00,
            Isa82C200 = 0x01,
            Dongle82C200 = 0x02,
            DongleEpp82C200 = 0x03,
            IsaPhytec = 0x04,
            DongleSja1000 = 0x05,
            DongleEppSja1000 = 0x06,
            IsaSja1000 = 0x09
        }

        /// <summary>
        /// Codes are flags, so they can be tested with bit masks as well as by equality; NoError is
        /// 0 and can only be tested by equality.
        /// </summary>
        [Flags]
        private enum StateEnum : uint
        {
            NoError = 0x0000000,
            TransmitBufferFull = 0x00000001,
            ErrorOverrun = 0x00000002,
            BusLight = 0x00000004,
            BusHeavy = 0x00000008,
            BusOff = 0x00000010,
            /// <summary>
            /// Union used in InternalReceiveData to detect any one of the three bus flags.
            /// </summary>
            BusError = BusLight | BusHeavy | BusOff,

            ReceiveQueueEmpty = 0x00000020,
            ReceiveQueueOverrun = 0x00000040,
            TransmitQueueFull = 0x00000080,

            RegisterTestFailed = 0x00000100,
            NoDriver = 0x00000200,
            HardwareInUse = 0x00000400,
            NetInUse = 0x00000800,
            /// <summary>
            /// The illegal-handle codes share bits with each other and with HardwareInUse (0x0400)
            /// and NetInUse (0x0800). A mask test for HardwareInUse would also match
            /// IllegalHardwareHandle, so these codes need equality tests.
            /// </summary>
            IllegalHardwareHandle = 0x00001400,
            IllegalNetHandle = 0x00001800,
            IllegalClientHandle = 0x00001C00,
            IllegalHandle = IllegalHardwareHandle | IllegalNetHandle | IllegalClientHandle,
            ResourceError = 0x00002000,
            IllegalParameter = 0x00004000,
            IllegalParameterValue = 0x00008000,
            UnknownError = 0x00010000,
            InitializeError = 0x00040000
        };

        /// <summary>
        /// Byte-sized to match the U1 marshalling of the parameter argument. Filter,
        /// ChannelCondition, HardwareName, DeviceNumber and ControllerNumber are the ones this
        /// class uses.
        /// </summary>
        private enum ParameterEnum : byte
        {
            DeviceNumber = 0x01,
            Power5Volt = 0x02,
            ReceiveEvent = 0x03,
            Filter = 0x04,
            ApiVersion = 0x05,
            ChannelVersion = 0x06,
            BusOffAutoReset = 0x07,
            ListenOnly = 0x08,
            LogLocation = 0x09,
            LogStatus = 0x0A,
            LogConfigure = 0x0B,
            LogText = 0x0C,
            ChannelCondition = 0x0D,
            HardwareName = 0x0E,
            ReceiveStatus = 0x0F,
            ControllerNumber = 0x10
        }

        /// <summary>
        /// Standard is 0 and cannot be detected with a mask; Extended, RemoteTransferRequest and
        /// Status each have their own bit.
        /// </summary>
        [Flags]
        private enum MessageTypeEnum : byte
        {
            Standard = 0x00,
            RemoteTransferRequest = 0x01,
            Extended = 0x02,
            Status = 0x80
        }

        /// <summary>
        /// Pack = 1 gives a 14-byte layout with no padding: a 4-byte Id, 1-byte Type, 1-byte Dlc
        /// and 8-byte Data. Read and Write pass this struct directly to native code, so field order
        /// and sizes must stay as they are.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct MessageStruct
        {
            public UInt32 Id;
            public MessageTypeEnum Type;
            public byte Dlc;
            public UInt64 Data;
        }

        // Filter modes
        private enum FilterStateEnum
        {
            /// <summary>
            /// Values are passed as uint through GetValue and SetValue for the Filter parameter.
            /// </summary>
            Close = 0,
            Open = 1,
            Custom = 2
        }

        // Type of a CAN message
        public enum CanMode : byte
        {
            /// <summary>
            /// Values passed to FilterMessages; InternalSetFilter picks one from bit 29 of fromId.
            /// </summary>
            Standard = 0x00,
            Extended = 0x02
        } 
        #endregion

        #region Felder
        // Name der DLL
        private const string DllName = "PCANBasic.dll";

        // Der erste Index einer peak-Usb-Port
        private const byte MinUsbPortHandle = (byte)81;

        // Der letzte Index einer Peak-Usb-Port
        private const byte MaxUsbPortHandle = (byte)88;

        // aktuell ausgewählter Port-Index (wird beim öffnen des Ports neu gesetzt)
        private byte usbPortHandle;

        // Register-Wert der Baudrate (wird beim öffnen des Ports neu gesetzt)
        private ushort baudrateRegister = 0x001C; //500kbs default
        
        #endregion
    } 
    #endregion
}
