/*
 * Holds the settings for one device connection, checks them and opens or closes the link on a
 * shared DeviceClass. Connect first validates, then builds a PortSettingsClass for the chosen
 * protocol, opens the port through PortManager and attaches a BpConnectionClass to the device. For
 * IO-Link, CAN and HART it then runs a job that brings the device into HSI mode, and for every
 * protocol it finishes by reading the device ID. Disconnect reverses this using the port and the
 * protocol recorded by a completed Connect. ToString formats the settings for display only when
 * they pass validation.
 */
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Jobs;
using MelriNo.Hsi.Jobs.ZbeP1;
using MelriNo.Ports;
using System;
using System.Threading;

namespace MelriNo.Hsi.Production
{
    public class ConnectionClass : IConnection
    {
        #region Fields

        /// <summary>
        /// Inclusive baudrate range that ValidateProperties enforces for HSI serial connections.
        /// </summary>
        private const int minHsiBaudrate = 100;
        private const int maxHsiBaudrate = 3145728;

        /// <summary>
        /// Inclusive CAN baudrate range; ToString shows this value with a kbit/s label.
        /// </summary>
        private const int minCanBaudrate = 5;
        private const int maxCanBaudrate = 1000;

        /// <summary>
        /// CANopen node identifiers accepted by ValidateProperties, 1 to 127 inclusive.
        /// </summary>
        private const byte minCanOpenIdentifier = 1;
        private const byte maxCanOpenIdentifier = 127;

        /// <summary>
        /// This range spans the whole byte range, so any Identifier passes for J1939.
        /// </summary>
        private const byte minJ1939Identifier = 0;
        private const byte maxJ1939Identifier = 255;

        /// <summary>
        /// HCSI identifiers accepted by ValidateProperties, 0 to 27 inclusive.
        /// </summary>
        private const byte minHcsiIdentifier = 0;
        private const byte maxHcsiIdentifier = 27;

        /// <summary>
        /// HART preamble length range checked against PreambleByteCount.
        /// </summary>
        private const int minPreambleByteCount = 2;
        private const int maxPreambleByteCount = 20;

        /// <summary>
        /// HART polling address range; for HART the Identifier property carries the polling
        /// address.
        /// </summary>
        private const byte minPollingAddress = 0;
        private const byte maxPollingAddress = 63;


        /// <summary>
        /// Shared with the other helpers built on the same DeviceClass; Connect sets its Connection
        /// and Disconnect clears it.
        /// </summary>
        private DeviceClass device;

        /// <summary>
        /// The opened port, or null when not connected; Disconnect does nothing while this is null.
        /// </summary>
        private PortClass port;
        /// <summary>
        /// Protocol used by the last Connect; Disconnect reads this instead of Protocol, so
        /// changing Protocol after connecting does not change which cleanup runs.
        /// </summary>
        private ProtocolEnum connectedProtocol;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only stores the device; no port is opened until Connect.
        /// </summary>
        public ConnectionClass(DeviceClass device)
        {
            this.device = device;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Selects which other properties matter: Port for HSI, IO-Link and HART, PcanDevice for
        /// CANopen, J1939 and HCSI.
        /// </summary>
        public ProtocolEnum Protocol { get; set; }
        public string Port { get; set; }
        public PeakDeviceStruct PcanDevice { get; set; }

        /// <summary>
        /// Used by HSI and the CAN protocols; IO-Link and HART ignore it and use fixed rates.
        /// </summary>
        public int Baudrate { get; set; }

        /// <summary>
        /// Node address for the CAN protocols and polling address for HART; each has its own valid
        /// range.
        /// </summary>
        public byte Identifier { get; set; }

        /// <summary>
        /// Only checked and used for the CAN protocols, where it must be 1 or 2.
        /// </summary>
        public int Variant { get; set; }

        /// <summary>
        /// Only checked and used for HART.
        /// </summary>
        public int PreambleByteCount { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Invalid settings throw InvalidOperationException with the validation message; a failed
        /// port open, IO-Link connect or ID read throws UserException. If only the switch to HSI
        /// mode fails, the method still reads the ID and, when that succeeds, returns a failed
        /// ResultClass carrying the German message instead of throwing.
        /// </summary>
        public ResultClass Connect()
        {
            var result = new ResultClass();

            result = ValidateProperties();
            // ResultClass is tested as a bool here; a failed validation stops before any port is
            // touched.
            if (!result)
                throw new InvalidOperationException(result.ToString());

            PortSettingsClass settings = new PortSettingsClass();
            // The three CAN protocols go through a PCAN adapter, so the device and baudrate are
            // passed as PCAN settings instead of a port name.
            if (this.Protocol == ProtocolEnum.CanOpen || this.Protocol == ProtocolEnum.J1939 || this.Protocol == ProtocolEnum.Hcsi)
            {
                settings.Kind = PortSettingsClass.KindEnum.PcanSerial;
                settings.PcanDevice = this.PcanDevice;
                settings.PcanBaudRate = this.Baudrate;
            }
            else if (this.Protocol == ProtocolEnum.Hsi)
            {
                settings.Kind = PortSettingsClass.KindEnum.Serial;
                settings.PortName = this.Port;
                settings.BaudRate = this.Baudrate;
            }
            else if (this.Protocol == ProtocolEnum.IoLink)
            {
                settings.Kind = PortSettingsClass.KindEnum.IoLink;
                settings.PortName = this.Port;
                // IO-Link runs at a fixed 38400 baud; the Baudrate property is not used.
                settings.BaudRate = 38400;
            }
            else if (this.Protocol == ProtocolEnum.Hart)
            {
                settings.Kind = PortSettingsClass.KindEnum.HartSerial;
                settings.PortName = this.Port;
                settings.PreambleByteCount = this.PreambleByteCount;
                // HART uses a fixed 1200 baud, 8 data bits, odd parity and one stop bit; Baudrate
                // is not used.
                settings.BaudRate = 1200;
                settings.DataBits = 8;
                settings.Parity = System.IO.Ports.Parity.Odd;
                settings.StopBits = System.IO.Ports.StopBits.One;
            }

            // ValidateProperties has already rejected any other protocol, so settings always holds
            // one of the four kinds here.
            this.port = PortManager.CreatePort(settings);
            var stepResult = this.port.Open(settings);
            if (!stepResult)
            {
                // Clearing the port on a failed open leaves the object in the not-connected state,
                // so a later Disconnect does nothing.
                this.port = null;
                throw new UserException(stepResult.ToString());
            }

            device.Connection = new BpConnectionClass(this.port as SerialPortClass);

            // For IO-Link a failed connect job rolls back everything done so far: port closed,
            // device connection removed, then the error is thrown.
            if (this.Protocol == ProtocolEnum.IoLink)
            {
                var job = new ConnectHpgConfigurableDeviceJobClass(this.device);
                stepResult = job.Execute();
                if (!stepResult)
                {
                    this.port.Close();
                    this.port = null;
                    this.device.Connection = null;
                    throw new UserException(stepResult.ToString());
                }
            }
            else if (this.Protocol.IsCanProtocol())
            {
                // One of the three following ifs always matches because IsCanProtocol allows only
                // these protocols, so this first value is only a default.
                CanProtocolEnum canProtocolEnum = CanProtocolEnum.CanOpen;
                if (this.Protocol == ProtocolEnum.CanOpen)
                    canProtocolEnum = CanProtocolEnum.CanOpen;
                if (this.Protocol == ProtocolEnum.J1939)
                    canProtocolEnum = CanProtocolEnum.J1939;
                if (this.Protocol == ProtocolEnum.Hcsi)
                    canProtocolEnum = CanProtocolEnum.Hcsi;

                // Switches the device temporarily to HSI using the validated identifier, protocol
                // and variant.
                var job = new SwitchTemporaryToHsiJobClass(this.device, this.Identifier, canProtocolEnum, this.Variant);
                stepResult = job.Execute();

                // A failed switch does not throw; it replaces result with a failure, and the ID
                // read below decides whether Connect fails.
                if (!stepResult)
                {
                    result = new ResultClass("Gerät konnte nicht in den HSI-Modus umgeschaltet werden.\r\nMöglicherweise hat das Gerät den Fertigungsprozess noch nicht abgeschlossen.");
                }
            }
            else if (this.Protocol == ProtocolEnum.Hart)
            {
                var job = new SwitchHartTemporaryToHsiJobClass(this.device, this.Identifier);
                stepResult = job.Execute();
                if (!stepResult)
                {
                    result = new ResultClass("Gerät konnte nicht in den HSI-Modus umgeschaltet werden.\r\nMöglicherweise hat das Gerät den Fertigungsprozess noch nicht abgeschlossen.");
                }
            }
            // result is still the successful validation result unless a HSI switch above failed,
            // so the two-second pause happens only after such a failure.
            if (!result)
            {
                Thread.Sleep(TimeSpan.FromSeconds(2));
            }
            // Reading the device ID is the final check for every protocol, including plain HSI.
            var readIdJob = new ReceiveIdJobClass(this.device);
            var readIdResult = readIdJob.Execute();
            if (!readIdResult)
            {
                // The cleanup goes through Disconnect, so connectedProtocol is set to the current
                // protocol first. An IO-Link disconnect job therefore runs only for an IO-Link
                // connect.
                this.connectedProtocol = this.Protocol;
                Disconnect();
                throw new UserException(readIdResult);
            }

            // This is recorded on success, so Disconnect knows whether to run the IO-Link
            // disconnect job.
            this.connectedProtocol = this.Protocol;
            return result;
        }

        /// <summary>
        /// Does nothing unless both device and port are set, so calling it before Connect or twice
        /// in a row has no effect.
        /// </summary>
        public void Disconnect()
        {
            if (this.device != null && this.port != null)
            {
                if (this.connectedProtocol == ProtocolEnum.IoLink)
                {
                    var job = new DisconnectHpgConfigurableDeviceJobClass(this.device);
                    // The result of the IO-Link disconnect job is not checked; the port is closed
                    // regardless.
                    job.Execute();
                }

                this.port.Close();
                this.device.Connection = null;
                this.port = null;
            }
        }

        /// <summary>
        /// Returns the German text "Ungültige Einstellungen" when validation fails; otherwise one
        /// format per protocol, e.g. CanOpen with Variant 1, Baudrate 500 and Identifier 5 gives
        /// "CanOpen (1), 500 kbit/s, Adr:5".
        /// </summary>
        public override string ToString()
        {
            var result = string.Empty;
            if (!this.ValidateProperties())
                return "Ungültige Einstellungen";

            if (this.Protocol == ProtocolEnum.Hsi)
                result = string.Format("Hsi:{0} Baudrate:{1}", this.Port, this.Baudrate);
            else if (this.Protocol == ProtocolEnum.IoLink)
                result = string.Format("IoLink:{0}", this.Port);
            else if (this.Protocol == ProtocolEnum.CanOpen)
                result = String.Format("CanOpen ({0}), {1} kbit/s, Adr:{2}", this.Variant, this.Baudrate, this.Identifier);
            else if (this.Protocol == ProtocolEnum.J1939)
                result = String.Format("J1939 ({0}), {1} kbit/s, Adr:{2}", this.Variant, this.Baudrate, this.Identifier);
            else if (this.Protocol == ProtocolEnum.Hcsi)
                result = String.Format("HCSI ({0}), {1} kbit/s, Adr:{2}", this.Variant, this.Baudrate, this.Identifier);
            else if (this.Protocol == ProtocolEnum.Hart)
                result = String.Format("Hart:{0} PollingAddress:{1} Preambellänge:{2}", this.Port, this.Identifier, this.PreambleByteCount);
            return result;
        }

        /// <summary>
        /// Checks only the fields the current protocol uses and returns the first failure found;
        /// success is returned as true converted to ResultClass. Example: CanOpen, Baudrate 500,
        /// Variant 1 and Identifier 0 passes the baudrate and variant checks and fails with "The
        /// Identifier must be between 1 and 127.".
        /// </summary>
        public ResultClass ValidateProperties()
        {
            if (this.Protocol == ProtocolEnum.IoLink)
            {
                if (String.IsNullOrEmpty(this.Port))
                {
                    return new ResultClass("Port must be set.");
                }
            }
            else if (this.Protocol == ProtocolEnum.Hsi)
            {
                if (String.IsNullOrEmpty(this.Port))
                {
                    return new ResultClass("Port must be set.");
                }
                if (this.Baudrate < minHsiBaudrate || this.Baudrate > maxHsiBaudrate)
                {
                    return new ResultClass(String.Format("In Hsi-Mode the Baudrate must be between {0} und {1}", minHsiBaudrate, maxHsiBaudrate));
                }
            }
            else if (this.Protocol == ProtocolEnum.CanOpen || this.Protocol == ProtocolEnum.J1939 || this.Protocol == ProtocolEnum.Hcsi)
            {
                // An empty HardwareName counts as no PCAN device chosen.
                if (String.IsNullOrEmpty(this.PcanDevice.HardwareName))
                {
                    return new ResultClass("PcanDevice must be set");
                }
                if (this.Baudrate < minCanBaudrate || this.Baudrate > maxCanBaudrate)
                {
                    return new ResultClass(String.Format("In Can-Mode the Baudrate must be between {0} und {1}", minCanBaudrate, maxCanBaudrate));
                }

                if (this.Variant < 1 || this.Variant > 2)
                {
                    return new ResultClass("Variant must be 1 or 2");
                }

                if (this.Protocol == ProtocolEnum.CanOpen)
                {
                    if (this.Identifier < minCanOpenIdentifier || this.Identifier > maxCanOpenIdentifier)
                    {
                        return new ResultClass(string.Format("The Identifier must be between {0} and {1}.", minCanOpenIdentifier, maxCanOpenIdentifier));
                    }
                }
                else if (this.Protocol == ProtocolEnum.J1939)
                {
                    if (this.Identifier < minJ1939Identifier || this.Identifier > maxJ1939Identifier)
                    {
                        return new ResultClass(string.Format("The Identifier must be between {0} and {1}.", minJ1939Identifier, maxJ1939Identifier));
                    }
                }
                else if (this.Protocol == ProtocolEnum.Hcsi)
                {
                    if (this.Identifier < minHcsiIdentifier || this.Identifier > maxHcsiIdentifier)
                    {
                        return new ResultClass(string.Format("The Identifier must be between {0} and {1}.", minHcsiIdentifier, maxHcsiIdentifier));
                    }
                }
            }
            else if (this.Protocol == ProtocolEnum.Hart)
            {
                if (String.IsNullOrEmpty(this.Port))
                {
                    return new ResultClass("Port must be set.");
                }
                if (this.PreambleByteCount < minPreambleByteCount || this.PreambleByteCount > maxPreambleByteCount)
                {
                    return new ResultClass(String.Format("The PreambleByteCount must be between {0} and {1}.", minPreambleByteCount, maxPreambleByteCount));
                }
                if (this.Identifier < minPollingAddress || this.Identifier > maxPollingAddress)
                {
                    return new ResultClass(String.Format("The PollingAddress must be between {0} and {1}.", minPollingAddress, maxPollingAddress));
                }
            }
            else
            {
                return new ResultClass("Protocol must be set");
            }
            return true;
        }

        #endregion Methods
    }
}
