using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelriNo;
using MelriNo.Io;
using MelriNo.Ports;
using MelriNo.Forms;
using MelriNo.Document;
using MelriNo.Document.Forms;
using MelriNo.Recording.Forms;
using MelriNo.Forms.Services;
using MelriNo.Io.Forms;
using MelriNo.Recording;
using MelriNo.Connection.Forms;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Service.Forms;
using MelriNo.Hsi.Jobs;
using MelriNo.Hsi.Device.Sections.Forms;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Hsi.Device.Firmware.Forms;
using MelriNo.Hsi.Device.TestBench.Forms;
using MelriNo.Hsi.Device.Sections;
using MelriNo.Hsi.Device.TestBench;
using MelriNo.Hsi.Forms;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Plugin;

namespace MelriNo.Hsi.Device.Forms
{
    /// <summary>
    /// Demo Dialog used to demonstrate the functionality of Device class
    /// </summary>
    public class DemoDialogClass : DeviceDialogClass
    {
        /// <summary>
        /// Document Manager used to import and export recording
        /// </summary>
        readonly FormsDocumentManagerClass documentManager;

        /// <summary>
        /// Port settings to use serial port a connection path
        /// </summary>
        readonly MelriNo.Ports.PortSettingsClass portSettings;

        /// <summary>
        /// Serial COM port
        /// </summary>
        readonly SerialPortClass port;

        /// <summary>
        /// Serial CAN/USB port
        /// </summary>
        private readonly CanPortClass canPort;

        /// <summary>
        /// Number of device dialog objects. Used to build name of dialog
        /// </summary>
        static int DialogCounter;

        /// <summary>
        /// Function data needed for service functions (ServiceAppClass.InternalValues)
        /// </summary>
        private InternalValuesClass internalValueData;

        /// <summary>
        /// Connection page
        /// </summary>
        readonly PageClass connectionPage;

        /// <summary>
        /// Service page
        /// </summary>
        readonly PageClass servicePage;

        /// <summary>
        /// Initializes a new instance of the DemoDialogClass class.
        /// </summary>
        public DemoDialogClass()
            : base("Device" + (DialogCounter).Format(2), new DeviceClass(), true)
        {
            // Count this dialog class
			DialogCounter++;

            // Set refresh interval for measuring data from device
			SetRefreshInterval( 100 );

			// Set default port path to serial path
			portSettings = new PortSettingsClass();
			port = PortManager.CreatePort<ComPortClass>();
			canPort = PortManager.CreatePort<PeakCanPortClass>();

			// Set dialog header caption
			BaseDialog.Header.Caption = Texts.DemoDialogCaption;

			// Page list: the connection page, and the service page while connected
            BaseDialog.PageBox.ListVisibility = PageBoxClass.ListVisibilityEnum.Hidden;

            // Create connection page
            connectionPage = CreateConnectionPage();

            // Create service page
		    servicePage = CreateServicePage();

            // Add connection page to page box
            BaseDialog.PageBox.Add(connectionPage);

            // Create and initialize document manager.
            documentManager = new FormsDocumentManagerClass(CreateRecording, false)
			{
				DefaultExtension = Texts.DemoDialogDefaultExtension,
				LoadFileFilter = Texts.DemoDialogFilter,
			};

            // Assign event handler for dialog load and closing (to load saved default port settings)
			BaseDialog.Load += DialogLoad;
			BaseDialog.Closing += DialogClosing;

            // Set dialog start size
			BaseDialog.StartSize = new System.Drawing.Size( 800, 400 );

            // Assign event handler for dialog closed (to save port settings for default)
			BaseDialog.Closed += DialogClosed;

            // Assign event handler to periodically update device state
			Application.Idle += OnIdle;
        }

        /// <summary>
        /// Creates the connection wize page which is visible after loading dialog
        /// </summary>
        /// <returns>Generated connection page</returns>
        PageClass CreateConnectionPage()
        {
            // Create page
			PageClass page = new PageClass("Connection", Texts.DemoDialogConnection, 4);

            // Insert connection label
			page.InsertHeadLabel("", Texts.DemoDialogConnection);
			page.Stretch();

            // Insert connection settings textbox
			page.InsertCaptionLabel("", Texts.DemoDialogSettings);
			page.InsertReadOnlyTextBox("ConnectionSettingsText", portSettings.ToString(),80);
			page.Stretch();

            // Insert device name and device full name text box
			page.InsertCaptionLabel("", Texts.DemoDailogConnectedWtih);
			page.InsertReadOnlyTextBox("ConnectedDeviceText", "", 20);
			page.Stretch();

            // Insert device connection state text box
			page.InsertCaptionLabel("", Texts.DemoDialogState);
			page.InsertReadOnlyTextBox("State", "", 20);
			page.Stretch();

            // Page interface like connect, disconnect, settings, trace
			page.InsertButton("ConnectButton", Texts.DemoDialogConnect);
			page.SetWidthGroup("button");
			page.AddClickEvent(ConnectButtonClick);
			page.InsertButton("DisconnectButton", Texts.DemoDialogDisconnect);
			page.SetWidthGroup("button");
			page.AddClickEvent(DisconnectButtonClick);
			page.InsertButton("SettingsButton", Texts.DemoDialogSettings);
			page.SetWidthGroup("button");
			page.AddClickEvent(ConnectionSettingsButtonClick);
			page.InsertButton("TraceButton", Texts.DemoDialogTrace);
			page.SetWidthGroup("button");
			page.AddClickEvent(TraceButtonClick);
			
			return page;
		}

        /// <summary>
        /// Creates the service page which is visible after connecting with device
        /// </summary>
        /// <returns>Generated service page</returns>
        PageClass CreateServicePage()
        {
            // Create page
			PageClass page = new PageClass("Service", Texts.DemoDialogService, 2);

            // Inserting service dialog buttons
			page.InsertHeadLabel("", Texts.DemoDialogServiceFuncions);
			page.Stretch();
			page.InsertButton("FirmwareUpdateButton", Texts.DemoDialogFirmwareupdate);
			page.AddClickEvent(FirmwareUpdateButtonClick);
			page.SetWidthGroup("ButtonWidthGroup");
			page.InsertButton("SectionDialogButton", Texts.DeviceDialogCapiton);
			page.SetWidthGroup("ButtonWidthGroup");
			page.AddClickEvent(SectionDialogClick);
			page.InsertButton("SectionManagerDialogButton", Texts.DemoDialogGroupDialog);
			page.SetWidthGroup("ButtonWidthGroup");
			page.AddClickEvent(SectionManagerDialogButtonClick);
			page.InsertButton("DeviceConfigurationButton", Texts.DemoDialogDeviceConfig);
			page.Fit();
			page.AddClickEvent(DeviceConfigurationButtonClick);
			page.InsertButton("TestBenchDialogButton", Texts.TestBenchDialog);
			page.SetWidthGroup("ButtonWidthGroup");
			page.AddClickEvent(TestBenchDialogClick);
			page.InsertButton("TextDumpButton", Texts.DemoDialogShowTestDump);
			page.SetWidthGroup("ButtonWidthGroup");
			page.AddClickEvent(TextDumpClick);
			page.InsertButton("MeasuredValuesButton", Texts.DemoDialogShowMeasuredValues);
			page.SetWidthGroup("ButtonWidthGroup");
			page.AddClickEvent(MeasuredValuesClick);
			page.InsertButton("SensorInformationButton", Texts.DemoDialogShowSensorInformation);
			page.SetWidthGroup("ButtonWidthGroup");
			page.AddClickEvent(SensorInformationButtonClick);
			page.InsertButton("IneternalValuesButton", Texts.DemoDialogInternalValues);
			page.SetWidthGroup("ButtonWidthGroup");
			page.AddClickEvent(InternalValuesButtonClick);
			page.InsertButton("CommandButton", Texts.DemoDialogHsiCommand);
			page.SetWidthGroup("ButtonWidthGroup");
			page.AddClickEvent(CommandButtonClick);
			page.InsertButton("PasswordHandlingButton", Texts.DemoDialogPassowordHandling);
			page.SetWidthGroup("ButtonWidthGroup");
			page.AddClickEvent(PasswordHandlingButtonClick);
			page.InsertButton("I2CButton", Texts.DemoDialogI2cTunnel);
			page.SetWidthGroup("ButtonWidthGroup");
			page.AddClickEvent(I2CButtonClick);
			page.InsertButton("HsiTableButton", Texts.DemoDialogReadSendTable);
			page.AddClickEvent(HsiTableButtonClick);
			page.SetWidthGroup("ButtonWidthGroup");
			page.InsertButton("PassThroughModeButton", Texts.DemoDialogPassThroughMode);
			page.AddClickEvent(PassThroughModeButtonClick);
			page.SetWidthGroup("ButtonWidthGroup");
			page.InsertButton("CrcButton", Texts.DemoDialogReadCrc);
			page.AddClickEvent(CrcButtonClick);
			page.SetWidthGroup("ButtonWidthGroup");
			page.InsertButton("TestStateButton", Texts.DemoDialogTestState);
			page.AddClickEvent(TestStateButtonClick);
			page.SetWidthGroup("ButtonWidthGroup");
			page.InsertButton("BusAddressButton", Texts.DemoDialogBusAddress);
			page.AddClickEvent(BusAddressButtonClick);
			page.SetWidthGroup("ButtonWidthGroup");
			page.InsertButton("SearchBaudrateButton", Texts.DemoDialogSearchBaudrate);
			page.AddClickEvent(SearchBaudrateButtonClick);
			page.SetWidthGroup("ButtonWidthGroup");
			page.InsertButton("DateTimeButton", Texts.DemoDialogDateTime);
			page.AddClickEvent(DateTimeButtonClick);
			page.SetWidthGroup("ButtonWidthGroup");
			page.InsertButton("FirmwareSettingsButton", Texts.DemoDialogFirmwareSettings);
			page.AddClickEvent(FirmwareSettingsButtonClick);
			page.SetWidthGroup("ButtonWidthGroup");
			page.InsertButton("CrcOfBinaryDataButton", Texts.DemoDialogCrcOfBinaryData);
			page.AddClickEvent(CrcOfBinaryDataButtonClick);
			page.SetWidthGroup("ButtonWidthGroup");
			page.InsertButton("ConverterButton", Texts.DemoDialogConvertConfiguration);
			page.AddClickEvent(ConverterButtonClick);
			page.SetWidthGroup("ButtonWidthGroup");
			page.InsertButton("RecordingsButton", Texts.DemoDialogRecordings);
			page.AddClickEvent(RecordingsButtonClick);
			page.SetWidthGroup("ButtonWidthGroup");

			return page;
		}

        /// <summary>
        /// Is called when dialog is closed. Save application settings to letz file.
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void DialogClosed(DialogClass sender, EventArgs e)
        {
            // Remove idle event handler
			Application.Idle -= OnIdle;

            // Save application settings
            FormsApplicationSettings.SaveToFile();
        }

        /// <summary>
        /// Is called when dialog is loading. Read settings from letz file.
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void DialogLoad(DialogClass sender, EventArgs e)
        {
            // Read application settings
            FormsApplicationSettings.LoadFromFile();

            // Read port settings from last run
            portSettings.ReadFromApplicationSettings("UsedPorts", "P01");
        }

        /// <summary>
        /// Is called when dialog is closing
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Cancellation event parameter</param>
        void DialogClosing(DialogClass sender, DialogCancelEventArgs e)
        {
            // Check if connection is open
			if( Device.Connection != null )
			{
                // Close connection
				Disconnect();
			}

            // Close all dialogs
			if( !DialogManager.CloseByNamePath( Name + "." ) )
			{
                // Cancel closing
				e.Cancel = true;
			}
		}

        /// <summary>
        /// Idle event handler, to periodically update this dialog
        /// </summary>
        void OnIdle(object sender, EventArgs e)
        {
            // Upadate connection settings
			connectionPage.SetText( "ConnectionSettingsText", portSettings.ToString() );

			bool isOpen = Device.Connection != null;

			if( isOpen )
			{
				isOpen = Device.Connection.Port.IsOpen;
			}

			connectionPage.SetEnabled( "SettingsButton", !isOpen );
			connectionPage.SetEnabled( "ConnectButton", !isOpen );
			connectionPage.SetEnabled( "DisconnectButton", isOpen );

			if( isOpen == true )
			{
				servicePage.SetEnabled( "SectionDialogButton", device.HasFeatures( FeaturesEnum.Sections ) );
				servicePage.SetEnabled( "CommandButton", device.HasFeatures( FeaturesEnum.Command ) );
			}
			else
			{
				servicePage.SetEnabled( "SectionDialogButton", false );
				servicePage.SetEnabled( "CommandButton", false );
			}
		}

        /// <summary>
        /// Handle damaged recording upload
        /// </summary>
        /// <param name="sender">Recording</param>
        /// <param name="errorMessage">String with error message</param>
        /// <returns>True when recovering recording shall be done, otherwise false</returns>
        bool OnImportedRecordingDamaged(Object sender, String errorMessage)
        {
			MessageResultEnum result = StandardWindows.ShowMemoMessage( MessageIconEnum.Error, Texts.DemoDialogRecodingError, errorMessage , MessageButtonsEnum.YesNo );
			return result == MessageResultEnum.Yes;
		}

        /// <summary>
        /// Create Recording document with callback to OnImportedRecordingDamaged() method
        /// </summary>
        /// <param name="filePath">uploading file path</param>
        /// <param name="mode">upload mode</param>
        /// <returns>uploaded record document</returns>
        IDocument CreateRecording(PathClass filePath, CreateDocumentModeEnum mode)
        {
            // Create recording document
			RecordingClass recording = new RecordingClass();

            // Assigne handler for damage recording upload
			recording.ImportedRecordingDamaged += OnImportedRecordingDamaged;

            // Set file path of uploaded recording
			recording.FilePath = filePath;

            // Return uploaded document
			return recording;
			
		}

        /// <summary>
        /// Manage job results
        /// </summary>
		protected override void OnSuccess()
		{
            // Check if check computer number command is performed (InitializeJob.SyncJob)
            if (CurrentJob is InitializeJobClass)
			{
                // Update connection state and device name
                connectionPage.SetText("ConnectedDeviceText", device.Id.Value + "    " + device.GetSignature());
                connectionPage.SetText("State", device.State.Format());

                // Add service page
                BaseDialog.PageBox.Add(servicePage);

                // Start automatic dialog update
                BaseDialog.TimerEnabled = true;
            }

            // Check if receive groups data is performed (ReceiveGroupJob.SyncJob)
			else if (CurrentJob is ReceiveGroupsJobClass)
			{
                // Show section manager dialog
				if (!DialogManager.Show(Name + ".Device.SectionManager"))
				{
                    // Create and show dialog
					SectionManagerDialogClass dialog = new SectionManagerDialogClass( Name + ".Device.SectionManager", Device, null, true);
					dialog.Show();
				}
			}
		
            // Check if protocol is updated (PrepareTestBenchDialogJob.SyncJob)
			else if (CurrentJob is PrepareTestBenchDialogJobClass)
			{
				PrepareTestBenchDialogJobClass	prepareTestBenchDialogJob = CurrentJob as PrepareTestBenchDialogJobClass;

                // Check if manager is created
				if (Device.TestBenchManager == null)
				{
                    // Create manager
					Device.TestBenchManager = new TestBenchManagerClass(Device);
				}

                // Load protocol from xml file
   				Device.TestBenchManager.LoadFromXmlFile(prepareTestBenchDialogJob.IoGroupId);

                // Return reference to open dialog.
				if (!DialogManager.Show(Name + ".Device.TestBenchManager"))
				{
                    // Create and show dialog
					TestBenchDialogClass dialog = new TestBenchDialogClass(Name + ".Device.TestBenchManager", Device);
					dialog.Show();
				}
			}

            // Check if functions parameters has been updated
			else if (CurrentJob is InitializeInternalValuesJobClass)
			{
				if (!DialogManager.Show(Name + ".Device.InternalValuesDialog"))
				{
                    // Probable the data of the internal value dialog is used associated with an job
					InternalValuesDialogClass dialog = new InternalValuesDialogClass(Name + ".Device.InternalValuesDialog", Device, internalValueData);
					dialog.Show();
				}
			}

            // Check if command result is available
			else if (CurrentJob is TransmitCommandJobClass)
			{
				if (!DialogManager.Show(Name + ".Device.PasswordHandlingDialog"))
				{
                    PasswordHandlingDialogClass dialog = new PasswordHandlingDialogClass(Name + ".Device.PasswordHandlingDialog", device, device.PasswordManager);
					dialog.Show();
				}
			}

            // Check if table is filled with measured values
			else if (CurrentJob is InitializeTableJobClass)
			{
				if (!DialogManager.Show(Name + ".Device.HsiTableDialog"))
				{
					HsiTableDialogClass dialog = new HsiTableDialogClass(Name + ".Device.HsiTableDialog", Device);
					dialog.Show();
				}
			}

            // Check if get modules command returned successfully
            else if (CurrentJob is ReceivePassThroughModePortCountJobClass)
            {
                // Return reference to open dialog.
                if (!DialogManager.Show(Name + ".Device.PassThroughModeDialog"))
                {
                    // Get port count of connected modules
                    ReceivePassThroughModePortCountJobClass receivePassThroughModePortCountJob = CurrentJob as ReceivePassThroughModePortCountJobClass;

                    // Create and show dialog
                    PassThroughModeDialogClass dialog = new PassThroughModeDialogClass(Name + ".Device.PassThroughModeDialog"
                                                                                      , Device
                                                                                      , receivePassThroughModePortCountJob.PortCount);
                    dialog.ShowModal();
                }
            }

            // Check if check  crc of firmware command returns successfully
            else if (CurrentJob is ReceiveCrcJobClass)
            {
                // Show message with result value from get crc command
                ReceiveCrcJobClass receiveCrcJob = CurrentJob as ReceiveCrcJobClass;
                StandardWindows.ShowMessage(MessageIconEnum.Information
                                       , ""
                                       , Texts.DemoDialogCrcMask + receiveCrcJob.Crc.Format(receiveCrcJob.Size / 4, true)
                                       , MessageButtonsEnum.Ok);
            }

            // Check if the recording directory of the device is read: save its recordings to a folder
            else if (CurrentJob is ReceiveRecordingDirectoryJobClass)
            {
                DirectoryUtilities.GetCurrentDirectory(out PathClass currentDirectory);
                PathClass folder = StandardWindows.PromptForFolder((string)currentDirectory, Texts.DemoDialogRecordingsFolder);
                if (!folder.IsEmpty)
                {
                    SaveToFileManagerClass saveToFileManager = new SaveToFileManagerClass();
                    saveToFileManager.FileEntries = device.RecordingDirectoryEntries;
                    saveToFileManager.DestinationFolder = folder;
                    saveToFileManager.Extension = "herf4";
                    saveToFileManager.UpdateNewFileNames();
                    Schedule(new ReceiveRecordingsFromDirectoryJobClass(Device, saveToFileManager), ProgressSequenceEnum.Nothing);
                }
            }

            // Check if read group id of test bench module command returns successfully
            else if (CurrentJob is ReceiveTestBenchGroupIdsJobClass)
			{
                // Get group id list
                IList<int> groupIds = (CurrentJob as ReceiveTestBenchGroupIdsJobClass).GetConfigGroupIds();

                // Read first group id
                MelriNo.ResultClass result = device.SectionManager.ReadFromXmlFile(groupIds[0]);
                if(result)
                {
                    // Return reference to open dialog.
                    if (!DialogManager.Show(Name + ".Device.SectionManager"))
                    {
                        // Create and show dialog
                        SectionManagerDialogClass dialog = new SectionManagerDialogClass(Name + ".Device.SectionManager", Device, null, true);
                        dialog.Show();
                    }
                }
            }
		}

        /// <summary>
        /// Manage job error
        /// </summary>
		protected override void OnError()
		{
            // Check for initialize job
            if (CurrentJob is InitializeJobClass)
			{
                // Close device dialog
				Disconnect();
			}
			else
			{
                // Stop automatic dialog update
				BaseDialog.TimerEnabled = false;
			}
		}
		
        /// <summary>
        /// This method is called when job is canceled
        /// </summary>
		protected override void OnCancel()
		{
		}
		
        /// <summary>
        /// This method is called when job is refreshed
        /// </summary>
		protected override void OnRefresh()
		{
        }

        /// <summary>
        /// Connect with sensor
        /// </summary>
        void Connect()
        {
            if (portSettings.Kind != PortSettingsClass.KindEnum.Can) // Com Port connection
            {
                // Create ISA connection object and assign it to manager
                device.Connection = new BpConnectionClass(port);

                // Unlock port access and start launcher
                try
                {
                    port.Open(portSettings);
                    port.Launcher.Start();

                    // Update trace dialog
                    UpdateTraceDialog();

                    // Initialize device
                    Schedule(new InitializeJobClass(Device), ProgressSequenceEnum.Second);
                }
                catch (Exception e)
                {
                    // Disconnect unsuccessful
                    Disconnect();

                    // Show error result
                    ResultClass result = new ResultClass(Texts.DemoDialogConnectionError, e);
                    StandardWindows.ShowResultMessage(result);
                }
            }
            else // Can port Connection
            {
                // HsiP access and Sensor address details
                uint ModuleAddress = 0;
                uint SensorAddress = 0;

                uint id = ModuleAddress & 0xFFFFF;
                id |= SensorAddress << 20;

                // Create ISA CAN connection object and assign it to manager
                device.Connection = new HcsiPConnectionClass(canPort, id);

                try
                {
                    canPort.Open(portSettings);
                    canPort.Launcher.Start();

                    // Initialize device
                    Schedule(new InitializeJobClass(Device), ProgressSequenceEnum.Second);
                }
                catch (Exception e)
                {
                    // Disconnect unsuccessful
                    Disconnect();

                    // Show error result
                    ResultClass result = new ResultClass(Texts.DemoDialogConnectionError, e);
                    StandardWindows.ShowResultMessage(result);
                }
            }
        }

        /// <summary>
        /// Disconnect from sensor
        /// </summary>
        void Disconnect()
        {
            // Close device projects
            if (DialogManager.CloseByNamePath(Name + ".Device"))
            {
                if (portSettings.Kind != PortSettingsClass.KindEnum.Can)
                {
                    port.Launcher.Clear();
                    port.Launcher.Stop();
                    port.Close();
                }
                else
                {
                    canPort.Launcher.Stop();
                    canPort.Close();
                }
            }
            else
            {
                // A device dialog still runs a job and closes once it has ended; the connection
                // stays until a later Disconnect.
                return;
            }

            // Clear device connection state and name
            connectionPage.SetText("ConnectedDeviceText", "");
            connectionPage.SetText("State", "");

            // Remove connection object from manager
            Device.Connection = null;

            // Reset measured values and firmware update manager
            Device.MeasuredValues = null;
            Device.FirmwareUpdateManager = null;

            // Update trace dialog
			UpdateTraceDialog();

            // Remove service page
			BaseDialog.PageBox.Remove( servicePage.Name );

            // Reselect connection page
			BaseDialog.PageBox.Select( "Connection" );
        }

        /// <summary>
        /// Show section dialog with actual selected section
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void SectionDialogClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
			if( BaseDialog.MessageHeader.Active == false )
			{
                // Return reference to open dialog.
				if (!DialogManager.Show(Name + ".Device.SectionDialog"))
				{
                    // Create and show dialog
					SectionDialogClass dialog = new SectionDialogClass(Name + ".Device.SectionDialog", Device);
					dialog.Show();
					dialog.LoadSection(0);
				}
			}
		}

        /// <summary>
        /// Reads sections from list and show section manager dialog
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void SectionManagerDialogButtonClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
            if (BaseDialog.MessageHeader.Active == false)
            {
                // Start job by scheduler
                Schedule(new ReceiveGroupsJobClass(Device), ProgressSequenceEnum.Second);
            }
        }

        /// <summary>
        /// Protocol manager button handler
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void DeviceConfigurationButtonClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
			if( BaseDialog.MessageHeader.Active == false )
			{
                // Start download parameter job
                Schedule(new ReceiveTestBenchGroupIdsJobClass(Device), ProgressSequenceEnum.Second);
			}
		}

        /// <summary>
        /// Show firmware update dialog
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void FirmwareUpdateButtonClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
			if( BaseDialog.MessageHeader.Active == false )
			{
                // Return reference to open dialog.
                if (!DialogManager.Show(Name + ".Device.FirmwareUpdateDialog"))
				{
                    // Firmware update object
					FirmwareUpdateFileClass firmwareUpdateFile = new FirmwareUpdateFileClass();

                    // Create firmware manager
					Device.FirmwareUpdateManager = new FirmwareUpdateManagerClass(firmwareUpdateFile);

                    // Create and show dialog
					FirmwareUpdateDialogClass dialog = new FirmwareUpdateDialogClass(Name + ".Device.FirmwareUpdateDialog", device);
					dialog.Show();
				}
			}
		}

        /// <summary>
        /// Show measured values dialog
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void MeasuredValuesClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
			if( BaseDialog.MessageHeader.Active == false )
			{
                // Return reference to open dialog.
				if (!DialogManager.Show(Name + ".Device.MeasuredValuesDialog"))
				{
                    // Create and show dialog
					MeasuredValuesDialogClass dialog = new MeasuredValuesDialogClass(Name + ".Device.MeasuredValuesDialog", device, true);
					dialog.Show();
				}
			}
		}
		
        /// <summary>
        /// realize HsiTable test interface
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void HsiTableButtonClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
			if( BaseDialog.MessageHeader.Active == false )
			{
                // Return reference to open dialog.
				if (!DialogManager.Show(Name + ".Device.HsiTableDialog"))
				{
					Schedule( new InitializeTableJobClass(Device), ProgressSequenceEnum.Nothing );
				}
			}
		}

        /// <summary>
        /// realize PassThroughMode test interface
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void PassThroughModeButtonClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
            if (BaseDialog.MessageHeader.Active == false)
            {
                // Return reference to open dialog.
                if (!DialogManager.Show(Name + ".Device.PassThroughModeDialog"))
                {
                    // create and show dialog
                    Schedule(new ReceivePassThroughModePortCountJobClass(Device), ProgressSequenceEnum.Nothing);
                }
            }
        }
        
        /// <summary>
        /// realize CRC message transmission
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void CrcButtonClick(PageClass sender, PageEventArgs e)
        {
            Schedule(new ReceiveCrcJobClass(Device), ProgressSequenceEnum.Nothing);
        }

        /// <summary>
        /// Show test state dialog
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void TestStateButtonClick(PageClass sender, PageEventArgs e)
        {
            // Return reference to open dialog.
            if (!DialogManager.Show(Name + ".Device.TestStateDialog"))
            {
                // Create and show dialog (it reads the test state itself)
                TestStateDialogClass dialog = new TestStateDialogClass(Name + ".Device.TestStateDialog", device, false);
                dialog.Show();
            }
        }

        /// <summary>
        /// Show bus address dialog
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void BusAddressButtonClick(PageClass sender, PageEventArgs e)
        {
            // Return reference to open dialog.
            if (!DialogManager.Show(Name + ".Device.AddressDialog"))
            {
                // Create and show dialog
                AddressDialogClass dialog = new AddressDialogClass(Name + ".Device.AddressDialog", device, device.Address);
                dialog.Show();
            }
        }

        /// <summary>
        /// Show baud rate search dialog (0xF0 sequence)
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void SearchBaudrateButtonClick(PageClass sender, PageEventArgs e)
        {
            // Return reference to open dialog.
            if (!DialogManager.Show(Name + ".Device.SearchBaudrateDialog"))
            {
                // Create and show dialog
                SearchBaudrateDialogClass dialog = new SearchBaudrateDialogClass(Name + ".Device.SearchBaudrateDialog", device);
                dialog.Show();
            }
        }

        /// <summary>
        /// Show device clock dialog
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void DateTimeButtonClick(PageClass sender, PageEventArgs e)
        {
            // Return reference to open dialog.
            if (!DialogManager.Show(Name + ".Device.DateTimeDialog"))
            {
                // Create and show dialog
                DateTimeDialogClass dialog = new DateTimeDialogClass(Name + ".Device.DateTimeDialog", device, false);
                dialog.Show();
            }
        }

        /// <summary>
        /// Edit the settings of a firmware file and create the firmware file from them
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void FirmwareSettingsButtonClick(PageClass sender, PageEventArgs e)
        {
            FirmwareSettingsClass firmwareSettings = new FirmwareSettingsClass();
            if (new FirmwareSettingsDialogClass(firmwareSettings).ShowModal() == MessageResultEnum.Ok)
            {
                // Create firmware file in the output folder of the settings
                FirmwareUpdateFileClass firmwareUpdateFile = new FirmwareUpdateFileClass();
                ResultClass result = firmwareUpdateFile.LoadFromConfiguration(firmwareSettings);
                if (result)
                {
                    result = firmwareUpdateFile.SaveToFile();
                }
                StandardWindows.ShowResultMessage(result);
            }
        }

        /// <summary>
        /// Show CRC dialog for the data of a binary file
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void CrcOfBinaryDataButtonClick(PageClass sender, PageEventArgs e)
        {
            PathClass filePath = StandardWindows.PromptForSingleOpen("bin", Texts.DemoDialogBinaryFilter);
            if (filePath != "")
            {
                // Load binary data from address 0
                BinaryDataClass binaryData = new BinaryDataClass();
                ResultClass result = binaryData.LoadFromBin(filePath, 0);
                if (result)
                {
                    new CrcDialogClass(binaryData).ShowModal();
                }
                else
                {
                    StandardWindows.ShowResultMessage(result);
                }
            }
        }

        /// <summary>
        /// Show converter dialog for old configurations with the converter plugins beside the application
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void ConverterButtonClick(PageClass sender, PageEventArgs e)
        {
            PluginManagerClass pluginManager = new PluginManagerClass();
            pluginManager.IsAutoSetupEnabled = true;
            pluginManager.PluginSearchPaths.Add(AppDomain.CurrentDomain.BaseDirectory);
            pluginManager.SupportedPluginTypes.Add(typeof(ISectionConvert));
            pluginManager.Refresh();
            ConverterDialog.Execute(pluginManager);
        }

        /// <summary>
        /// Read the recording directory of the device; its recordings are then saved as recording files
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void RecordingsButtonClick(PageClass sender, PageEventArgs e)
        {
            Schedule(new ReceiveRecordingDirectoryJobClass(Device), ProgressSequenceEnum.Nothing);
        }

        /// <summary>
        /// Show sensor information dialog
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void SensorInformationButtonClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
			if( BaseDialog.MessageHeader.Active == false )
			{
                // Return reference to open dialog.
				if (!DialogManager.Show(Name + ".Device.SensorInformationDialog"))
				{
                    // Create and show dialog
					SensorInformationDialogClass dialog = new SensorInformationDialogClass(Name + ".Device.SensorInformationDialog", device);
					dialog.Show();
				}
			}
        }

        /// <summary>
        /// Show internal value data dialog
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void InternalValuesButtonClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
			if( BaseDialog.MessageHeader.Active == false )
			{
                // Return reference to open dialog.
				if (!DialogManager.Show(Name + ".Device.InternalValuesDialog"))
				{
                    // Create Internal value data object
					internalValueData = new InternalValuesClass();

                    // Schedule job
					Schedule(new InitializeInternalValuesJobClass(Device, internalValueData), ProgressSequenceEnum.Nothing);
				}
			}
		}

        /// <summary>
        /// Show command dialog
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void CommandButtonClick(PageClass sender, PageEventArgs e)
        {
            if (BaseDialog.MessageHeader.Active == false)
            {
                if (!DialogManager.Show(Name + ".Device.CommandDialog"))
                {
                    // Command data object
					CommandDataClass commandData = new CommandDataClass();

                    // Create and show dialog
					CommandDialogClass dialog = new CommandDialogClass(Name + ".Device.CommandDialog", device, commandData);
					dialog.Show();
				}
			}
		}

        /// <summary>
        /// Execute the HsiPassword Handling interface for the transmission of eeprom write protection code
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void PasswordHandlingButtonClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
            if (BaseDialog.MessageHeader.Active == false)
            {
                device.PasswordManager.Mode = PasswordModeEnum.Enable;
                device.PasswordManager.SetCommand();
                // call service execution
			    Schedule(new TransmitCommandJobClass(device,device.PasswordManager.CommandData) , ProgressSequenceEnum.Nothing);

            }
        }

        /// <summary>
        /// Show I2C dialog
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void I2CButtonClick(PageClass sender, PageEventArgs e)
        {
            // Return reference to open dialog.
            if (!DialogManager.Show(Name + ".Device.I2cDialog"))
			{
                // Create and show dialog
				I2CDialogClass dialog = new I2CDialogClass(Name + ".Device.I2cDialog", device);
				dialog.Show();
			}
        }

        /// <summary>
        /// Show form for new Test bench interface.
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void TestBenchDialogClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
			if( BaseDialog.MessageHeader.Active == false )
			{
                // Return reference to open dialog.
                if (!DialogManager.Show(Name + ".Device.TestBenchManager"))
				{
                    // Start download test protocol job
					Schedule( new PrepareTestBenchDialogJobClass(Device, false), ProgressSequenceEnum.Second );
				}
			}
		}

        /// <summary>
        /// Show textes dump memo message box
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void TextDumpClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
			if( BaseDialog.MessageHeader.Active == false )
			{
                // Get cache dump from actual texts
                string text = Device.TextManager.CurrentTexts.GetCacheDump();

                // Show memo message
				StandardWindows.ShowMemoMessage(MessageIconEnum.Information, Texts.DemoDialogTexts, text, MessageButtonsEnum.Ok);
			}
		}

        /// <summary>
        /// Show trace dialog when clicked in connection page
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void TraceButtonClick(PageClass sender, PageEventArgs e)
        {
            // Return reference to open dialog.
			if( DialogManager.Show( Name + ".Trace" ) == false )
			{
                // Create and show dialog
				TraceDialogClass dialog = new TraceDialogClass(Name + ".Trace");
				dialog.Show();
				UpdateTraceDialog();
			}
		}

        /// <summary>
        /// Handle connect button
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void ConnectButtonClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
            if (BaseDialog.MessageHeader.Active == false)
            {
                Connect();
            }
        }

        /// <summary>
        /// Handle disconnect button
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void DisconnectButtonClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
			if( BaseDialog.MessageHeader.Active == false )
			{
				Disconnect();
			}
		}

        /// <summary>
        /// Show port settings dialog to set serial port parameters and save to letz file on close
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event parameter</param>
        void ConnectionSettingsButtonClick(PageClass sender, PageEventArgs e)
        {
            // Check if another job is running
            if (BaseDialog.MessageHeader.Active == false)
            {
                ConnectionSettingsDialog dialog = new ConnectionSettingsDialog(SettingsOptionsEnum.Com | SettingsOptionsEnum.Can | SettingsOptionsEnum.PeakCan, portSettings);
                MessageResultEnum result = dialog.ShowModal();

                if (result == MessageResultEnum.Ok)
                {
                    // write port settings to letz file
                    portSettings.WriteToApplicationSettings("UsedPorts", "P01");
                }
            }
        }

        /// <summary>
        /// Updates reference between dialog and hsi device
        /// </summary>
        void UpdateTraceDialog()
		{
            // Return reference to open dialog
			TraceDialogClass dialog = DialogManager.Get(Name + ".Trace") as TraceDialogClass;

            // Check if dialog is open
			if( dialog != null )
			{
                // Provid HSI device with trace dialog for tracing commands
                dialog.Device = Device;
            }
		}

		/// <summary>
		/// Shows this dialog
		/// </summary>
		/// <returns>The dialog object.</returns>
		public Form Show()
		{
			base.Show();
			return BaseDialog.Form;
		}
	}
}
