/*
 * Shows a modal, wizard-like dialog in which the user picks a connection kind and edits its port
 * settings, then writes the accepted values back into the PortSettingsClass instance passed in.
 * The constructor builds up to five pages from SettingsOptionsEnum flags: a common page for
 * choosing the kind (only when more than one kind is offered) and one page each for serial, HART
 * modem, PCAN/serial-CAN and ZbeP1 settings. The portKind field carries the chosen kind from the
 * selection handler to the Next button, which jumps to the matching page. On Finish only the
 * current page is validated, into a deep copy, and its fields are copied onto the original object
 * only when no page reports an error. Controls are looked up by string name, so each name used
 * during setup must match the one read during validation.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Ports;

namespace MelriNo.Connection.Forms
{
    /// <summary>
    /// Derived form for a modal settings dialog.
    /// By instanciating this class, show a modal settings dialog for the connection settings.
    /// </summary>
    public class ConnectionSettingsDialog : DialogClass
    {
        //==========================================================================================

        #region Nested Classes

        private class PortComparer : IComparer<string>
        {
            /// <summary>
            /// Maps a port name to a sort key. The result is the number after a case-insensitive
            /// "com" prefix, or int.MaxValue for anything else, so unnumbered names sort after all
            /// numbered ports. For example "COM10" gives 10 and "COM3" gives 3, so COM3 sorts
            /// before COM10, unlike an ordinal string sort.
            /// </summary>
            private int GetPortNumber(string name)
            {
                int ret = int.MaxValue;

                // A name of exactly three characters such as "COM" has no digits, so it keeps
                // int.MaxValue.
                if (name.Length > 3)
                {

                    if (name.Substring(0, 3).ToLowerInvariant() == "com")
                    {
                        // The key is reset to int.MaxValue after a failed parse, so whatever the
                        // parse leaves in ret on failure is never used; "COMx" therefore sorts
                        // last.
                        if (!name.Substring(3).TryParseInt32(out ret)) ret = int.MaxValue;
                    }
                }

                return ret;
            }
            #region IComparer<string> Members

            /// <summary>
            /// Names with equal keys, including all names that are not COM ports, compare as equal,
            /// so their relative order after sorting is not defined.
            /// </summary>
            public int Compare(string x, string y)
            {
                int portNumberX = GetPortNumber(x);
                int portNumberY = GetPortNumber(y);

                // Comparing with < and > rather than returning portNumberX - portNumberY avoids
                // integer overflow when one key is int.MaxValue.
                if (portNumberX < portNumberY) return -1;
                else if (portNumberX > portNumberY) return 1;
                else return 0;
            }

            #endregion
        }

        #endregion // Nested Classes

        //==========================================================================================

        #region	Constants

        private static readonly string[] StandardBaudRates = new[]
        {
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200",
            "230400",
            "460800",
        };

        #endregion // Constants

        #region	Private fields

        /// <summary>
        /// Flags that select which kinds and which pages are offered. SetupPcanPage can clear the
        /// PcanDevice and PcanBaudRate bits, and later checks, including validation, see the
        /// reduced set.
        /// </summary>
        private SettingsOptionsEnum settingsOptions;
        /// <summary>
        /// The caller's settings object. It is only read until Finish succeeds, and then its fields
        /// are overwritten in place.
        /// </summary>
        private PortSettingsClass portSettings;
        /// <summary>
        /// Currently chosen connection kind. It is normalised in SetupCommonPage, changed by the
        /// kind combo box, and used by Next, by the Validate methods and as the Kind written on
        /// Finish.
        /// </summary>
        private Ports.PortSettingsClass.KindEnum portKind;
        /// <summary>
        /// Maps each display title on the common page to its kind. Dictionary.Add throws if two
        /// offered kinds share the same title text.
        /// </summary>
        private Dictionary<string, Ports.PortSettingsClass.KindEnum> portKinds = new Dictionary<string, Ports.PortSettingsClass.KindEnum>();

        /// <summary>
        /// CAN bit rates in kbit/s, shown with a "kbit/s" unit label; they all lie inside the 5 to
        /// 1000 range that ValidatePcanPage accepts.
        /// </summary>
        private static readonly string[] CanBaudRates = new[]
        {
            "1000",
            "800",
            "500",
            "250",
            "125",
            "100",
            "50",
            "20",
            "10",
        };

        #endregion // Private fields

        //==========================================================================================

        #region Constructor

        /// <summary>
        /// Creates and initializes a new connection settings dialog.
        /// </summary>
        public ConnectionSettingsDialog(SettingsOptionsEnum options, PortSettingsClass settings)
        {
            // These fields must be set before the Setup methods run, because each of those methods
            // reads settingsOptions and portSettings, and SetupCommonPage also reads and rewrites
            // portKind.
            this.settingsOptions = options;
            this.portSettings = settings;
            this.portKind = portSettings.Kind;

            this.Header.Caption = Texts.CaptionConnectionSettings;

            this.PageBox.ListVisibility = PageBoxClass.ListVisibilityEnum.Never;

            // Create pages for connection kind settings.
            SetupCommonPage();
            // The order of these calls sets the order in which pages are added. SetupPcanPage may
            // clear option flags that only it reads.
            SetupComPage();
            SetupHartModemPage();
            SetupPcanPage();
            SetupZbeP1Page();

            // Back and Next exist only in multi-page mode. Back starts disabled because the first
            // page is the start of the flow.
            if (this.PageBox.PageCount > 1)
            {
                this.Footer.InsertStandardButton(FooterButtonEnum.Back);
                this.Footer.InsertStandardButton(FooterButtonEnum.Next);
                this.Footer.SetEnabled(FooterButtonEnum.Back, false);
            }
            this.Footer.InsertStandardButton(FooterButtonEnum.Finish);
            this.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            // In multi-page mode Finish stays disabled until Next has moved to a settings page, so
            // Finish is never pressed on the common page alone.
            if (this.PageBox.PageCount > 1)
            {
                this.Footer.SetEnabled(FooterButtonEnum.Finish, false);
            }

            this.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);

            // Syncs portKind with the combo box's current selection. The event args are passed as
            // null, which is harmless because the handler does not read them.
            if (this.PageBox.Exists("CommonPage"))
            {
                PageClass page = this.PageBox["CommonPage"];

                ConnectionKindSelectionChanged(page, null);
            }
        }

        #endregion // Constructor

        //==========================================================================================

        #region Private methods

        private void SetupCommonPage()
        {
            PageClass page = new PageClass("CommonPage", Texts.TitleCommon, 3);

            // Each offered kind flag adds one entry. If no kind flag is set, the list is empty and
            // indexing element 0 below throws, so at least one kind flag is required.
            if ((this.settingsOptions & SettingsOptionsEnum.Serial) != 0)
            {
                portKinds.Add(Texts.TitleComPort, Ports.PortSettingsClass.KindEnum.Serial);
            }
            if ((this.settingsOptions & SettingsOptionsEnum.Hart) != 0)
            {
                portKinds.Add(Texts.TitleHartModem, Ports.PortSettingsClass.KindEnum.Hart);
            }
            if ((this.settingsOptions & SettingsOptionsEnum.Pcan) != 0)
            {
                portKinds.Add(Texts.TitleCanHcsip, Ports.PortSettingsClass.KindEnum.Pcan);
            }
            if ((this.settingsOptions & SettingsOptionsEnum.ZbeP1) != 0)
            {
                portKinds.Add(Texts.TitleZbeP1, Ports.PortSettingsClass.KindEnum.ZbeP1);
            }
            if ((this.settingsOptions & SettingsOptionsEnum.SerialCan) != 0)
            {
                portKinds.Add(Texts.TitelSerialCan, Ports.PortSettingsClass.KindEnum.SerialCan);
            }

            IList<string> portKindNames = new List<string>(portKinds.Keys);
            // Falls back to the first offered title when the stored kind is not offered. For
            // example, if only Hart and Pcan are offered and the stored kind is Serial, Hart is
            // chosen.
            string selectedPortKindName = portKindNames[0];
            foreach (KeyValuePair<string, Ports.PortSettingsClass.KindEnum> kvp in portKinds)
            {
                if (kvp.Value == this.portKind)
                {
                    selectedPortKindName = kvp.Key;
                    break;
                }
            }
            // Overwrites portKind so it always names an offered kind, even when the stored one was
            // not offered.
            this.portKind = portKinds[selectedPortKindName];

            // With a single kind there is nothing to choose, so the common page is not added and
            // the dialog shows just one settings page.
            if (portKindNames.Count > 1)
            {
                page.InsertCaptionLabel(String.Empty, Texts.CaptionConnectionKind);
                page.InsertComboListBox<string>("ConnectionKindComboBox", -1, 20, portKindNames);
                page.SetSelectedItem<string>("ConnectionKindComboBox", selectedPortKindName);
                page.AddSelectionChangedEvent(ConnectionKindSelectionChanged);

                this.PageBox.Add(page);
            }
        }

        private void SetupComPage()
        {
            PageClass page = new PageClass("ComPage", Texts.TitleComPort, 3);

            bool comSettings = false;

            // Each flag group adds its own controls; the page is added only if at least one group
            // contributed something.
            if ((this.settingsOptions & SettingsOptionsEnum.ComPort) != 0)
            {
                page.InsertCaptionLabel(String.Empty, Texts.CaptionPort);
                page.InsertComboBox("ComPortNameComboBox", this.portSettings.PortName, 20, GetComPortList());
                page.Anchor();
                page.NextRow();

                comSettings = true;
            }
            if ((this.settingsOptions & SettingsOptionsEnum.ComBaudRate) != 0)
            {
                page.InsertCaptionLabel(String.Empty, Texts.CaptionBaudrate);
                // The baud rate list offers suggestions only; ValidateComPage checks the entered
                // text against a numeric range, not against StandardBaudRates.
                page.InsertComboBox("ComBaudRateComboBox", this.portSettings.BaudRate.Format(), 20, StandardBaudRates);
                page.Anchor();
                page.InsertCaptionLabel(String.Empty, "bit/s");

                comSettings = true;
            }
            if ((this.settingsOptions & SettingsOptionsEnum.ComOptions) != 0)
            {
                page.InsertCaptionLabel(String.Empty, Texts.CaptionUartDataBits);
                page.InsertTextBox("UartDataBitsTextBox", this.portSettings.DataBits.Format(), 20);
                page.Anchor();
                page.NextRow();

                page.InsertCaptionLabel(String.Empty, Texts.CaptionUartParity);
                page.InsertComboListBox<string>("UartParityComboBox", -1, 20, GetUartParityList());
                // Selection is made by the enum's ToString name, which matches the strings built
                // in GetUartParityList, and ValidateComPage parses that name back with Enum.Parse.
                page.SetSelectedItem<string>("UartParityComboBox", this.portSettings.Parity.ToString());
                page.Anchor();
                page.NextRow();

                page.InsertCaptionLabel(String.Empty, Texts.CaptionUartStopBits);
                page.InsertComboListBox<string>("UartStopBitsComboBox", -1, 20, GetUartStopBitsList());
                page.SetSelectedItem<string>("UartStopBitsComboBox", this.portSettings.StopBits.ToString());
                page.Anchor();
                page.NextRow();

                comSettings = true;
            }

            if (comSettings)
            {
                this.PageBox.Add(page);
            }
        }

        private void SetupHartModemPage()
        {
            PageClass page = new PageClass("HartModemPage", Texts.TitleHartModem, 2);

            bool hartSettings = false;

            if ((this.settingsOptions & SettingsOptionsEnum.HartPort) != 0)
            {
                page.InsertCaptionLabel(String.Empty, Texts.CaptionPort);
                page.InsertComboBox("HartPortNameComboBox", this.portSettings.PortName, 20, GetComPortList());
                page.Anchor();

                hartSettings = true;
            }
            if ((this.settingsOptions & SettingsOptionsEnum.HartOptions) != 0)
            {
                page.InsertCaptionLabel(String.Empty, Texts.CaptionHartPreambleLength);
                // The remaining labels show the fixed HART frame of 1200 bit/s, 8 data bits, odd
                // parity and one stop bit, the same values ValidateHartModemPage writes for the
                // Hart kind.
                page.InsertTextBox("HartPreambleLengthTextBox", this.portSettings.PreambleByteCount.ToString(), 20);
                page.Anchor();
                page.SetTooltip("HartPreambleLengthTextBox", Texts.ToolTipHartPreamble);

                page.InsertLabel(String.Empty, Texts.CaptionBaudrate);
                page.InsertLabel("HartBaudRateLabel", "1200 bit/s");

                page.InsertLabel(String.Empty, Texts.CaptionUartDataBits);
                page.InsertLabel("HartDataBitsLabel", "8");

                page.InsertLabel(String.Empty, Texts.CaptionUartParity);
                page.InsertLabel("HartParityLabel", Parity.Odd.ToString());

                page.InsertLabel(String.Empty, Texts.CaptionUartStopBits);
                page.InsertLabel("HartStopBitsLabel", StopBits.One.ToString());

                hartSettings = true;
            }

            if (hartSettings)
            {
                this.PageBox.Add(page);
            }
        }

        private void SetupZbeP1Page()
        {
            PageClass page = new PageClass("ZbeP1Page", Texts.TitleZbeP1, 2);

            bool zbeSettings = false;
            if ((this.settingsOptions & SettingsOptionsEnum.ZbeP1) != 0)
            {
                page.InsertCaptionLabel(String.Empty, Texts.CaptionPort);
                page.InsertComboBox("ZbeP1PortNameComboBox", this.portSettings.PortName, 20, GetComPortList());
                page.Anchor();

                page.InsertLabel(String.Empty, Texts.CaptionBaudrate);
                // Display only; ValidateZbeP1Page writes the matching fixed 38400 baud together
                // with the port name.
                page.InsertLabel("ZbeP1BaudRateLabel", "38400 bit/s");

                zbeSettings = true;
            }
            if (zbeSettings)
            {
                this.PageBox.Add(page);
            }
        }

        private void SetupPcanPage()
        {
            PageClass page = new PageClass("PcanPage", Texts.TitleCanHcsip, 3);

            bool pcanSettings = false;

            // Serial-CAN reuses this page, so the SerialCan flag shows the adapter and baud
            // controls even when the Pcan flags are not set.
            if (((this.settingsOptions & SettingsOptionsEnum.PcanDevice) != 0) ||
                ((this.settingsOptions & SettingsOptionsEnum.SerialCan) != 0))
            {
                // The device list is queried for the stored CAN baud rate. A null result means the
                // PCAN library could not be loaded, while an empty list means no adapters were
                // found.
                IList<PeakDeviceStruct> peakDevices = GetPcanDeviceList(this.portSettings.PcanBaudRate);

                page.InsertCaptionLabel(String.Empty, Texts.CaptionPcanAdapter);
                if (peakDevices == null)
                {
                    page.InsertComboListBox<PeakDeviceStruct>("PcanAdapterComboBox", -1, 20, peakDevices);
                    page.SetEnabled("PcanAdapterComboBox", false);
                    page.SetTooltip("PcanAdapterComboBox", Texts.ToolTipPcanDllMissing);
                    // Clearing these bits keeps the device list from being read in
                    // ValidatePcanPage and skips the baud rate block below, unless the SerialCan
                    // flag is set, because both checks also accept SerialCan.
                    this.settingsOptions &= ~(SettingsOptionsEnum.PcanDevice | SettingsOptionsEnum.PcanBaudRate);
                    page.NextRow();
                    page.InsertCaptionLabel(String.Empty, Texts.ToolTipPcanDllMissing);
                    page.Span(3);
                    this.Footer.SetEnabled(FooterButtonEnum.Next, false);
                }
                else
                {
                    // An empty list is inserted with index -1, leaving no selection.
                    if (peakDevices.Count == 0)
                    {
                        page.InsertComboListBox<PeakDeviceStruct>("PcanAdapterComboBox", -1, 20, peakDevices);
                    }
                    else
                    {
                        // Reselects the stored adapter if it is still present, comparing with the
                        // struct's equality; otherwise the first adapter is selected.
                        int index = peakDevices.IndexOf(this.portSettings.PcanDevice);
                        if (index < 0) index = 0;
                        page.InsertComboListBox<PeakDeviceStruct>("PcanAdapterComboBox", index, 20, peakDevices);
                    }
                    page.SetTooltip("PcanAdapterComboBox", Texts.ToolTipPcanAdapterBaudRate);
                }
                page.Anchor();
                page.NextRow();

                pcanSettings = true;
            }
            if (((this.settingsOptions & SettingsOptionsEnum.PcanBaudRate) != 0) ||
                ((this.settingsOptions & SettingsOptionsEnum.SerialCan) != 0))
            {
                page.InsertCaptionLabel(String.Empty, Texts.CaptionPcanBaudRate);
                // The list is inserted without a selection, and the stored rate is then selected
                // by its formatted text, e.g. 500 becomes "500" if Format yields plain digits.
                page.InsertComboListBox<string>("PcanBaudRateComboBox", -1, 20, CanBaudRates);
                page.SetSelectedItem<string>("PcanBaudRateComboBox", this.portSettings.PcanBaudRate.Format());
                // A change of baud rate makes PcanBaudRateSelectionChanged query the adapter list
                // again for that rate.
                page.AddSelectionChangedEvent(PcanBaudRateSelectionChanged);
                page.SetTooltip("PcanBaudRateComboBox", Texts.ToolTipPcanAdapterBaudRate);
                page.Anchor();
                page.InsertCaptionLabel(String.Empty, "kbit/s");

                pcanSettings = true;
            }

            if (pcanSettings)
            {
                this.PageBox.Add(page);
            }
        }

        /// <summary>
        /// Returns the serial port names currently reported by SerialPort.GetPortNames, sorted
        /// numerically by PortComparer. The array is returned directly, so the list has a fixed
        /// size.
        /// </summary>
        private static IList<string> GetComPortList()
        {
            string[] portNames = System.IO.Ports.SerialPort.GetPortNames();
            Array.Sort<string>(portNames, new PortComparer());
            return portNames;
        }

        /// <summary>
        /// Lists stop-bit values by enum name so they can be parsed back with Enum.Parse;
        /// StopBits.None is not offered.
        /// </summary>
        private static IList<string> GetUartStopBitsList()
        {
            List<string> list = new List<string>();
            list.Add(StopBits.One.ToString());
            list.Add(StopBits.OnePointFive.ToString());
            list.Add(StopBits.Two.ToString());
            return list;
        }

        /// <summary>
        /// Lists parity values by enum name for the same round trip; Mark and Space are not
        /// offered.
        /// </summary>
        private static IList<string> GetUartParityList()
        {
            List<string> list = new List<string>();
            list.Add(Parity.None.ToString());
            list.Add(Parity.Even.ToString());
            list.Add(Parity.Odd.ToString());
            return list;
        }

        /// <summary>
        /// Turns a DllNotFoundException into a null result, so callers can tell a missing library
        /// (null) apart from no adapters (empty list). Other exceptions are passed on to the
        /// caller.
        /// </summary>
        private static IList<PeakDeviceStruct> GetPcanDeviceList(int baudRate)
        {
            IList<PeakDeviceStruct> peakDevices;
            try
            {
                peakDevices = PeakCanPortClass.GetDeviceList(baudRate);
            }
            catch (DllNotFoundException)
            {
                peakDevices = null;
            }
            return peakDevices;
        }

        /// <summary>
        /// Reads the serial controls into settings. Each field is assigned only when its own check
        /// passes, so a failed field keeps the copied old value, while SetError records the
        /// result's message for the page.
        /// </summary>
        private void ValidateComPage(PortSettingsClass settings)
        {
            if (this.PageBox.Exists("ComPage"))
            {
                PageClass page = this.PageBox["ComPage"];
                page.ClearAllErrors();

                if ((this.settingsOptions & SettingsOptionsEnum.ComPort) != 0)
                {
                    string name = page.GetText("ComPortNameComboBox");
                    // Port name text is checked with Validator.ValidateInputLength and a limit of
                    // 4.
                    ResultClass validateResult = Validator.ValidateInputLength(name, 4);
                    page.SetError("ComPortNameComboBox", String.Empty, validateResult.ErrorMessage);
                    if (validateResult) settings.PortName = name;
                }

                if ((this.settingsOptions & SettingsOptionsEnum.ComBaudRate) != 0)
                {
                    string baudRate = page.GetText("ComBaudRateComboBox");
                    // Any integer from 100 to 3145728 is accepted, including rates that are not in
                    // StandardBaudRates.
                    ResultClass validateResult = Validator.ValidateIntegerInput(baudRate, 100, 3145728);
                    page.SetError("ComBaudRateComboBox", String.Empty, validateResult.ErrorMessage);
                    if (validateResult) settings.BaudRate = baudRate.ParseInt32();
                }

                if ((this.settingsOptions & SettingsOptionsEnum.ComOptions) != 0)
                {
                    string dataBits = page.GetText("UartDataBitsTextBox");
                    // Data bits from 5 to 8 are accepted.
                    ResultClass validateResult = Validator.ValidateIntegerInput(dataBits, 5, 8);
                    page.SetError("UartDataBitsTextBox", String.Empty, validateResult.ErrorMessage);
                    if (validateResult) settings.DataBits = dataBits.ParseInt32();

                    string parity = page.GetText("UartParityComboBox");
                    validateResult = Validator.ValidateInputLength(parity, 1);
                    page.SetError("UartParityComboBox", String.Empty, validateResult.ErrorMessage);
                    // Parse ignores case and works because the combo items are enum names from
                    // GetUartParityList; the length check before it rejects an empty selection.
                    if (validateResult) settings.Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), parity, true);

                    string stopBits = page.GetText("UartStopBitsComboBox");
                    validateResult = Validator.ValidateInputLength(stopBits, 1);
                    page.SetError("UartStopBitsComboBox", String.Empty, validateResult.ErrorMessage);
                    if (validateResult) settings.StopBits = (System.IO.Ports.StopBits)Enum.Parse(typeof(System.IO.Ports.StopBits), stopBits, true);
                }
                else
                {
                    // When UART options are not offered, the frame is forced to 8 data bits, no
                    // parity and one stop bit, whatever the stored values were.
                    settings.DataBits = 8;
                    settings.Parity = System.IO.Ports.Parity.None;
                    settings.StopBits = System.IO.Ports.StopBits.One;
                }
            }
        }

        private void ValidateHartModemPage(PortSettingsClass settings)
        {
            if (this.PageBox.Exists("HartModemPage"))
            {
                PageClass page = this.PageBox["HartModemPage"];
                page.ClearAllErrors();

                if ((this.settingsOptions & SettingsOptionsEnum.HartPort) != 0)
                {
                    // The port name is taken only when Hart is the chosen kind.
                    if (this.portKind == Ports.PortSettingsClass.KindEnum.Hart)
                    {
                        string name = page.GetText("HartPortNameComboBox");
                        ResultClass validateResult = Validator.ValidateInputLength(name, 4);
                        page.SetError("HartPortNameComboBox", String.Empty, validateResult.ErrorMessage);
                        if (validateResult) settings.PortName = name;
                    }
                }

                if ((this.settingsOptions & SettingsOptionsEnum.HartOptions) != 0)
                {
                    string preamble = page.GetText("HartPreambleLengthTextBox");
                    // Preamble lengths from 1 to 256 bytes are accepted.
                    ResultClass validateResult = Validator.ValidateIntegerInput(preamble, 1, 256);
                    page.SetError("HartPreambleLengthTextBox", String.Empty, validateResult.ErrorMessage);
                    if (validateResult) settings.PreambleByteCount = preamble.ParseInt32();

                    // The fixed HART frame is written only when the HartOptions flag is set and
                    // the kind is Hart; otherwise the copied values stay as they were.
                    if (this.portKind == Ports.PortSettingsClass.KindEnum.Hart)
                    {
                        settings.BaudRate = 1200;
                        settings.DataBits = 8;
                        settings.Parity = Parity.Odd;
                        settings.StopBits = StopBits.One;
                    }
                }
            }
        }

        private void ValidateZbeP1Page(PortSettingsClass settings)
        {
            if (this.PageBox.Exists("ZbeP1Page"))
            {
                PageClass page = this.PageBox["ZbeP1Page"];
                page.ClearAllErrors();

                if ((this.settingsOptions & SettingsOptionsEnum.ZbeP1) != 0)
                {
                    if (this.portKind == Ports.PortSettingsClass.KindEnum.ZbeP1)
                    {
                        string name = page.GetText("ZbeP1PortNameComboBox");
                        ResultClass validateResult = Validator.ValidateInputLength(name, 4);
                        page.SetError("ZbeP1PortNameComboBox", String.Empty, validateResult.ErrorMessage);
                        // The fixed 38400 baud rate is written only together with a valid port
                        // name.
                        if (validateResult)
                        {
                            settings.PortName = name;
                            settings.BaudRate = 38400;
                        }
                    }
                }
            }
        }

        private void ValidatePcanPage(PortSettingsClass settings)
        {
            if (this.PageBox.Exists("PcanPage"))
            {
                PageClass page = this.PageBox["PcanPage"];
                page.ClearAllErrors();

                if ((this.settingsOptions & SettingsOptionsEnum.PcanDevice) != 0 ||
                    (this.settingsOptions & SettingsOptionsEnum.SerialCan) != 0)
                {
                    // The selected adapter is taken without validation; if the combo has no
                    // selection, whatever GetSelectedItem returns is stored.
                    settings.PcanDevice = page.GetSelectedItem<PeakDeviceStruct>("PcanAdapterComboBox");
                }

                if ((this.settingsOptions & SettingsOptionsEnum.PcanBaudRate) != 0 ||
                    (this.settingsOptions & SettingsOptionsEnum.SerialCan) != 0)
                {
                    string pcanBaudRate = page.GetText("PcanBaudRateComboBox");
                    // Accepts 5 to 1000 kbit/s, a range that covers every entry in CanBaudRates.
                    ResultClass validateResult = Validator.ValidateIntegerInput(pcanBaudRate, 5, 1000);
                    page.SetError("PcanBaudRateComboBox", String.Empty, validateResult.ErrorMessage);
                    if (validateResult) settings.PcanBaudRate = pcanBaudRate.ParseInt32();
                }
            }
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            // Next is used only to go from the common page to a settings page; afterwards Back and
            // Finish become usable.
            if (e.Button == FooterButtonEnum.Next)
            {
                this.Footer.SetEnabled(FooterButtonEnum.Back, true);
                this.Footer.SetEnabled(FooterButtonEnum.Finish, true);

                // Next does nothing on any other page; the switch picks the page that belongs to
                // portKind.
                if (this.PageBox.CurrentPage == this.PageBox["CommonPage"])
                {
                    switch (portKind)
                    {
                        case PortSettingsClass.KindEnum.Serial:
                            this.PageBox.Select("ComPage");
                            break;
                        case PortSettingsClass.KindEnum.Hart:
                            this.PageBox.Select("HartModemPage");
                            break;
                        case PortSettingsClass.KindEnum.Pcan:
                            this.PageBox.Select("PcanPage");
                            break;
                        case PortSettingsClass.KindEnum.ZbeP1:
                            this.PageBox.Select("ZbeP1Page");
                            break;
                        // Serial-CAN has no page of its own and uses the PCAN page.
                        case PortSettingsClass.KindEnum.SerialCan:
                            this.PageBox.Select("PcanPage");
                            break;
                    }
                    // The flow has only two steps, so Next is disabled once a settings page is
                    // shown.
                    this.Footer.SetEnabled(FooterButtonEnum.Next, false);
                }
            }
            else if (e.Button == FooterButtonEnum.Finish)
            {
                // Validation writes into a deep copy, so when validation fails the caller's object
                // is left unchanged and the user can correct the input and try again.
                PortSettingsClass settings = portSettings.DeepCopy();
                settings.Kind = portKind;

                // Only the page being shown is validated; pages of other kinds keep their controls
                // but are never read.
                if (this.PageBox.CurrentPage == this.PageBox["ComPage"])
                {
                    ValidateComPage(settings);
                }
                else if (this.PageBox.CurrentPage == this.PageBox["HartModemPage"])
                {
                    ValidateHartModemPage(settings);
                }
                else if (this.PageBox.CurrentPage == this.PageBox["PcanPage"])
                {
                    ValidatePcanPage(settings);
                }
                else if (this.PageBox.CurrentPage == this.PageBox["ZbeP1Page"])
                {
                    ValidateZbeP1Page(settings);
                }

                // The check covers errors on every page, and errors on pages that were not
                // validated this time were cleared when they were last validated.
                if (this.PageBox.HasError())
                {
                    this.PageBox.ShowErrorMessages();
                    // Keeps the dialog open so the shown errors can be corrected.
                    e.CloseDialog = false;
                }
                else
                {
                    // Copies the fields one by one onto the original instance, so the caller's
                    // reference sees the new values without receiving a new object.
                    this.portSettings.Kind = settings.Kind;
                    this.portSettings.PortName = settings.PortName;
                    this.portSettings.PortNumber = settings.PortNumber;
                    this.portSettings.BaudRate = settings.BaudRate;
                    this.portSettings.DataBits = settings.DataBits;
                    this.portSettings.Parity = settings.Parity;
                    this.portSettings.StopBits = settings.StopBits;
                    this.portSettings.PreambleByteCount = settings.PreambleByteCount;
                    this.portSettings.IpAddress = settings.IpAddress;
                    this.portSettings.PcanDevice = settings.PcanDevice;
                    this.portSettings.PcanBaudRate = settings.PcanBaudRate;

                    this.CloseModal(MessageResultEnum.Positive);
                }
            }
            else if (e.Button == FooterButtonEnum.Back)
            {
                // Back always returns to the common page and restores the button state the
                // constructor set up for it.
                this.PageBox.Select("CommonPage");
                this.Footer.SetEnabled(FooterButtonEnum.Back, false);
                this.Footer.SetEnabled(FooterButtonEnum.Next, true);
                this.Footer.SetEnabled(FooterButtonEnum.Finish, false);
            }
        }

        private void ConnectionKindSelectionChanged(PageClass sender, PageEventArgs e)
        {
            // Looks up the kind for the selected display title in portKinds, which holds every
            // title offered in the combo box.
            string selectedKind = sender.GetSelectedItem<string>("ConnectionKindComboBox");
            this.portKind = portKinds[selectedKind];
        }

        private void PcanBaudRateSelectionChanged(PageClass sender, PageEventArgs e)
        {
            string baudRateString = sender.GetSelectedItem<string>("PcanBaudRateComboBox");
            int baudRate = baudRateString.ParseInt32();
            // The list is queried again for the new rate. If the PCAN library is missing, the
            // adapter combo is left as it is.
            IList<PeakDeviceStruct> peakDevices = GetPcanDeviceList(baudRate);
            if (peakDevices == null) return;
            PeakDeviceStruct oldDevice = sender.GetSelectedItem<PeakDeviceStruct>("PcanAdapterComboBox");

            sender.SetListItems<PeakDeviceStruct>("PcanAdapterComboBox", peakDevices);
            // Keeps the previous adapter if it is still listed, otherwise selects the first one.
            // For example, if the old adapter is not among two new adapters, index 0 is selected;
            // an empty list keeps -1, meaning no selection.
            int index = peakDevices.IndexOf(oldDevice);
            if (peakDevices.Count > 0 && index < 0) index = 0;
            sender.SetSelectedIndex("PcanAdapterComboBox", index);
        }

        #endregion // Private methods
    }
}
