namespace MelriNo.HmgWin.Connection.Forms
{
    #region 'using'

    using System;
    using System.Collections.Generic;

    using MelriNo.Forms;
    using MelriNo.Jobs;
    using static MelriNo.Io.ApplicationSettings;
    using MelriNo.Ports;

    using Hsi.Pcl;
    using Hsi.Connection;
    using Hsi.Device;
    using Hsi.Device.Forms;
    using Hsi.Jobs;

    using Mti.Usb;

    using Properties;

    #endregion

    /// <summary>
    /// Connection Dialog
    /// 
    /// User selects port number and connection type to connect the device to the PC via serial port.
    /// </summary>
    public class MultiConnectionDialogClass : DeviceDialogClass
    {
        #region private

        /// <summary>
        /// Index order matters: UpdateData and SearchDevices take the last entry as the baud rate
        /// to use, so the highest rate must stay at the end of the list.
        /// </summary>
        private static readonly string[] StandardBaudrates = 
        { 
            "1200",   // 1200 Basic standard adjustment
            "9600",   // 9600 Factory adjustment
            "19200",  // 19200 HMG2000 standard setting
            "38400",  // 38400 Testing mode of Baudrate.
            "57600",  // 57600 TestMCU LU-LS HW OK
            "115200", // 115200 testing only
            "460800"  // 460800 HMG3000/HMG4000 standard setting
        };

        private PageClass page;
        private ConnectionManagerClass connectionManager;
        private bool showTrace;

        /// <summary>
        /// Helper for correct sorting of port names.
        /// </summary>
        private class PortComparer : IComparer<string>
        {
            /// <summary>
            /// Gets the port number from the specified name.
            /// </summary>
            /// <param name="name">The name.</param>
            /// <returns>the numeric part of the specified name. <see cref="int.MaxValue"/> if no number was found.</returns>
            private int GetPortNumber(string name)
            {
                // Names that do not start with "com" or have no number after it get int.MaxValue,
                // so they sort after every numbered port.
                int parsed = int.MaxValue;
                // Length above 3 keeps Substring(3) from returning an empty string; a bare "COM"
                // falls into the int.MaxValue case.
                if ((name.Length > 3) && (name.Substring(0, 3).ToLowerInvariant() == "com"))
                {
                    if (!ParseExtensions.TryParseInt32(name.Substring(3), out parsed))
                    {
                        parsed = int.MaxValue;
                    }
                }
                return parsed;
            }

            /// <summary>
            /// Compares two strings according to numbers at the end of string.
            /// </summary>
            /// <param name="x">The first string to compare.</param>
            /// <param name="y">The second string to compare.</param>
            /// <returns>
            /// "Less than zero" if x is less y. <para></para>
            /// "Zero" if x is equal y. <para></para>
            /// "Greater than zero" if x is greater than y.
            /// </returns>
            public int Compare(string x, string y)
            {
                int xnum = GetPortNumber(x);
                int ynum = GetPortNumber(y);

                // Numeric order puts COM2 before COM10, where plain string order would put COM10
                // first.
                if (xnum < ynum)
                {
                    return -1;
                }
                else if (xnum > ynum)
                {
                    return 1;
                }
                // All non-numeric names compare equal, so their order among themselves is not
                // defined by this comparer.
                return 0;
            }
        }

        #endregion 'private'

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiConnectionDialogClass"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="device">The device.</param>
        /// <param name="showTrace">shows trace dialog</param>
        public MultiConnectionDialogClass(string name, ConnectionManagerClass connectionManager, PortSettingsClass settings, DeviceClass device, bool showTrace)
            : base(name, device, false)
        {
            #region 'Dialog'

            this.showTrace = showTrace;

            this.connectionManager = connectionManager;
            this.settings = settings;
            BaseDialog.Header.Caption = Texts.McdHeaderCaption;
            BaseDialog.Header.Icon = Resources.Connect4_32;

            #region 'Page'

            // Two columns: caption labels on the left, combo boxes on the right.
            page = new PageClass("", "", 2);
            page.InsertHeadLabel("", Texts.McdSelectPort);
            page.Stretch();

            #region 'ComboListBox - Port'

            page.InsertCaptionLabel("", Texts.McdPort);
            // Port list is read once when the dialog is built; ports plugged in later only show up
            // in a new dialog.
            page.InsertComboListBox<string>("PortName", -1, 10, GetComports());
            page.Stretch();

            // Restores the previously used port when it is still in the list.
            page.SetSelectedItem("PortName", settings.PortName);

            #endregion

            #region 'ComboListBox - ConnectionType'
            
            page.InsertCaptionLabel("ConnectionType", Texts.McdConnectionType);
            page.InsertComboListBox("ConnectionTypeComboListBox", 0, 25, new string[]
                {
                Texts.McdDirectConnection,
                Texts.McdRemoteConnection
                });
            page.Stretch();

            #endregion'ComboListBox - ConnectionType'

            BaseDialog.PageBox.Add(page);

            #endregion 'Page'

            #region 'Footer'

            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.McSearchDevice, FooterButtonEnum.FuncI);
            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.McConnect, FooterButtonEnum.FuncH);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            // Cancel, Connect (FuncH) and Search (FuncI) all go through FooterButtonClick.
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);

            #endregion 'Footer'

            #endregion 'Dialog'
            // Runs after the connection-type combo box exists, since it sets that box's selected
            // index.
            ReadFromApplicationSettings();
        }

        #region 'Private'

        /// <summary>
        /// Gets the list of usable serial ports on the current system.
        /// </summary>
        /// <returns>the list of port names found.</returns>
        private IList<string> GetComports()
        {
            string[] portNames = System.IO.Ports.SerialPort.GetPortNames();
            // PortComparer sorts by the number after "COM", so COM10 follows COM9.
            Array.Sort<string>(portNames, new PortComparer());
            return portNames;
        }

        /// <summary>
        /// Connect to HMG3000.
        /// </summary>
        private void Connect()
        {
            
            // The port must exist before the connection wraps it; the connection is built from
            // connectionManager.Port.
            connectionManager.Port = PortManager.CreatePort(settings) as SerialPortClass;
            device.Connection = new BpConnectionClass(connectionManager.Port);

            // Index 1 is the remote entry of the connection-type combo box, so the slow-link flag
            // follows that selection.
            connectionManager.SlowConnection = page.GetSelectedIndex("ConnectionTypeComboListBox") == 1;
            if (page.GetSelectedIndex("ConnectionTypeComboListBox") == 1)
            {
                if (connectionManager.SlowConnection)
                {
                    (connectionManager.Port as Ports.ComPortClass).DefaultReadWriteTimeout = 30000;
                }
                (device.Connection as BpConnectionClass).DefaultResponseTimeout = TimeSpan.FromSeconds(30);
            }
            // Opens with the current settings, which UpdateData or SearchDevices filled in just
            // before.
            ResultClass result = connectionManager.Port.Open(settings);
               
            if (result)
            {
                // The launcher starts before the initialize job is scheduled, so that job can use
                // the port.
                connectionManager.Port.Launcher.Start();
                Schedule(new InitializeJobClass(device), ProgressSequenceEnum.Progress);
            }
                
            else
            {
                StandardWindows.ShowResultMessage(result);
            }
                
        
        }

        /// <summary>
        /// Footer button event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FooterEventArgs"/> instance containing the event data.</param>
        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            // Saves the connection type on every button, Cancel included.
            WriteToApplicationSettings();
            if (e.Button == FooterButtonEnum.Cancel)
            {
                e.CloseDialog = true;
            }
            else if (e.Button == FooterButtonEnum.FuncH)
            {
                // ValidateData marks the port field itself; the result is read from
                // PageBox.HasError instead of the return value.
                ValidateData();
                if (!BaseDialog.PageBox.HasError())
                {
                    // Settings are taken from the page only after validation has passed.
                    UpdateData();
                    Connect();
                }
                else
                {
                    BaseDialog.PageBox.ShowErrorMessages();
                }
            }
            else if (e.Button == FooterButtonEnum.FuncI)
            {
                SearchDevices();
            }
        }

        /// <summary>
        /// Validates the data.
        /// </summary>
        /// <returns></returns>
        private bool ValidateData()
        {
            // The port name must have at least one character.
            ResultClass result = Validator.ValidateInputLength(page.GetText("PortName"),1,0);
            page.SetError("PortName", "", result.ErrorMessage);
            return !BaseDialog.PageBox.HasError();
        }

        /// <summary>
        /// Updates the data.
        /// </summary>
        private void UpdateData()
        {
            // Always 8 data bits, no parity, one stop bit; only the port name comes from the page.
            settings.Kind = PortSettingsClass.KindEnum.Serial;
            settings.StopBits = System.IO.Ports.StopBits.One;
            settings.Parity = System.IO.Ports.Parity.None;
            settings.DataBits = 8;

            string portName = page.GetText("PortName");
            settings.PortName = portName;
            // Example: with seven entries the index is 6, giving "460800", which is parsed to
            // 460800.
            string baudRate = StandardBaudrates[StandardBaudrates.Length - 1]; //Always assume the highest
            settings.BaudRate = ParseExtensions.ParseInt32(baudRate);
        }
        /// <summary>
        /// Searches the USB serial ports for connected devices.
        /// </summary>
        private void SearchDevices()
        {
            // settings is reused while probing; PortName and BaudRate are put back unless a device
            // is connected.
            List<FoundDeviceClass> foundDevices = new List<FoundDeviceClass>();
            //Save current Port Parameters
            settings.Kind = PortSettingsClass.KindEnum.Serial;
            string oldPortName = settings.PortName;
            int oldBaudrate = settings.BaudRate;
            //iterate over all devices running on USB
            foreach (UsbDeviceInfoClass usbDevice in UsbDeviceInfoClass.GetUsbDevices())
            {
                // Only USB devices whose description contains this text are probed.
                if (usbDevice.Description.Contains("HMG4000 USB Serial Port"))
                {
                    settings.PortName = usbDevice.DeviceID;
                    settings.BaudRate = ParseExtensions.ParseInt32(StandardBaudrates[StandardBaudrates.Length - 1]);
                    // Each probe uses its own port and device, so the device in the dialog is not
                    // touched.
                    SerialPortClass port = PortManager.CreatePort(settings) as SerialPortClass;
                    DeviceClass device = new DeviceClass();
                    device.Connection = new BpConnectionClass(port);
                    // A port that fails to open is skipped without a message.
                    if (port.Open(settings))
                    {
                        ResultClass result = new ReceiveIdJobClass(device).Execute();
                        // Closed before the result is checked, so the port is released whether or
                        // not an id came back.
                        port.Close();
                        if (result)
                        {
                            // Takes the port name and baud rate from settings at this point,
                            // before the next loop pass changes them.
                            foundDevices.Add(new FoundDeviceClass(settings.PortName, settings.BaudRate, device.Id));
                        }
                    }
                }
            }
            if (foundDevices.Count > 0)
            {
                FoundDeviceDialogClass dialog = new FoundDeviceDialogClass("FoundDeviceDialog", foundDevices);
                // Connects only after Ok with a device selected; otherwise the saved settings are
                // restored.
                if ((dialog.ShowModal() == MessageResultEnum.Ok) && (dialog.SelectedFoundDevice != null))
                {
                    settings.BaudRate = dialog.SelectedFoundDevice.BaudRate;
                    settings.PortName = dialog.SelectedFoundDevice.PortName;
                    Connect();
                    return;
                }
            }
            else
            {
                StandardWindows.ShowResultMessage(new ResultClass(Texts.McdNoDeviceFound));
            }
            settings.PortName = oldPortName;
            settings.BaudRate = oldBaudrate;
        }

        /// <summary>
        /// Called when job was finished successfully.
        /// </summary>
        protected override void OnSuccess()
        {
            // Only the initialize job closes the dialog; other finished jobs leave it open.
            if (CurrentJob is InitializeJobClass)
            {
                BaseDialog.CloseModal(MessageResultEnum.Ok);
            }
        }

        /// <summary>
        /// Called when job was finished with error.
        /// </summary>
        protected override void OnError()
        {
            Disconnect();
        }

        /// <summary>
        /// Disconnect from HMG3000.
        /// </summary>
        private void Disconnect()
        {
            // Stops the launcher before closing the port, reversing the order in Connect.
            connectionManager.Port.Launcher.Stop();
            connectionManager.Port.Close();
            // Cleared so the next Connect creates a fresh port.
            connectionManager.Port = null;
        }

        #endregion 'Private'

        #region 'Public'

        /// <summary>
        /// Show the modal dialog.
        /// </summary>
        /// <returns></returns>
        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
        private PortSettingsClass settings;
        #region ApplicationSettings

        private void WriteToApplicationSettings()
        {
            Ini.SelectSection("MultiConnectionDialog");
            Ini.WriteInt32("ConnectionType", page.GetSelectedIndex("ConnectionTypeComboListBox"));
        }

        private void ReadFromApplicationSettings()
        {
            Ini.SelectSection("MultiConnectionDialog");
            // Defaults to 0, the direct connection, when no value is stored yet.
            page.SetSelectedIndex("ConnectionTypeComboListBox", Ini.ReadInt32("ConnectionType", 0));
        }
       
        #endregion ApplicationSettings


        #endregion 'Public'
    }
}
