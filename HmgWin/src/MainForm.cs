/*
 * Hosts one main window: it owns a document manager of open recordings, draws the selected
 * recording through a graphic view, and routes menu, toolbar, context-menu, mouse and drag input
 * to dialogs and view commands. The constructor reads every settings section and MainFormClosed
 * writes the same sections back, so the two lists must stay in step. A selection goes from the
 * list box to the document manager, whose SelectionChanged event sets currentRecording,
 * currentRecordingView and the graphic view; most handlers assume these are set. Enable and check
 * states are recomputed on every Application.Idle rather than at each change. Several windows can
 * run at once, so dialog keys are prefixed with the form's own Name.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;
using System.Reflection;
using System.Management;

using MelriNo;
using MelriNo.Graphic;
using MelriNo.Io;
using MelriNo.Forms;
using MelriNo.Document;
using MelriNo.Document.Forms;
using MelriNo.Io.Forms;
using MelriNo.Ports;
using MelriNo.Recording;
using MelriNo.Recording.Export;
using MelriNo.Recording.Export.Forms;
using MelriNo.Recording.Forms;
using MelriNo.Recording.Import;
using MelriNo.Recording.Import.Forms;
using MelriNo.Recording.Presentation;
using MelriNo.Recording.View;
using MelriNo.Recording.Pdf;
using MelriNo.Recording.Pdf.Forms;
using MelriNo.Recording.Attachments;
using MelriNo.Recording.Attachments.Forms;
using MelriNo.Recording.Reference;
using MelriNo.Recording.Reference.Forms;
using MelriNo.Hmg4k;
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Connection.Forms;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.Forms;
using MelriNo.Hmg4k.Jobs;
using MelriNo.HmgWin;
using MelriNo.HmgWin.Forms;
using MelriNo.HmgWin.Connection;
using MelriNo.HmgWin.Connection.Forms;
using MelriNo.HmgWin.Recording.Forms;
using MelriNo.HmgWin.CanTools;
using MelriNo.HmgWin.CanTools.Forms;
using MelriNo.Update;
using MelriNo.Update.Forms;

namespace MelriNo.HmgWin
{
    /// <summary>
    /// One main window of the process; several can exist side by side, each with its own document
    /// manager and settings objects, while all share the static NamePostFix counter. Every window
    /// writes its settings into the same named sections when it closes.
    /// </summary>
    public class MainForm : Form
    {
        //----- variables
        private OptionsClass options;
        /// <summary>
        /// The recording selected in the document manager, or null when none is.
        /// DocumentManagerSelectionChanged sets it and close-all clears it, and UpdateControls
        /// reads it on every idle to decide which document commands are enabled.
        /// </summary>
        private RecordingClass currentRecording = null;
        /// <summary>
        /// Always the first view of currentRecording's ViewManager. Every view command, remark
        /// action and context menu works on this view, so it must be set whenever currentRecording
        /// is set.
        /// </summary>
        private RecordingViewClass currentRecordingView = null;
        /// <summary>
        /// Created on the first selection of a recording and kept for the form's lifetime; later
        /// selections only swap the view it shows. It is null until a recording has been selected,
        /// which is why the Escape handler tests it before resetting the tool.
        /// </summary>
        private FormsGraphicViewClass graphicView = null;
        /// <summary>
        /// Holds the one active tool mode shared by the Tools menu, the toolbar and the graph
        /// context menu. SetGraphicTool copies it into the graphic view, so the check marks and the
        /// graph always agree.
        /// </summary>
        private GraphicToolClass graphicTool = new GraphicToolClass();
        /// <summary>
        /// Shared by all device commands. Its ConnectedDevice decides which device menu items are
        /// enabled and whether the connection dialog is shown; ManagerDialogClosed resets it after
        /// the port is closed.
        /// </summary>
        private ConnectionManagerClass connectionManager = new ConnectionManagerClass();
        /// <summary>
        /// Last mouse position over the graph, written by the move and double-click handlers.
        /// </summary>
        private PointStruct mousePoint;
        /// <summary>
        /// Tooltip that shows a remark's full text while the mouse rests on that remark's marker.
        /// </summary>
        private ToolTip tt = new ToolTip();
        /// <summary>
        /// Index of the remark whose tooltip is currently set, or -1 for none. Comparing the
        /// hovered index against it keeps the tooltip text from being set again on every mouse move
        /// over the same marker.
        /// </summary>
        private int mouseOverRemarkIndex = -1;
        /// <summary>
        /// Static, so it counts across all MainForm instances in the process. Each new window
        /// appends the current count to its Name and then increments it, which keeps window names,
        /// and the dialog keys built from them, apart.
        /// </summary>
        private static int NamePostFix = 0;

        // application fields
        private PortSettingsClass portSettings;
        /// <summary>
        /// Created in the constructor but only finished on the first idle event; its events report
        /// update success, update failure and a request to close the window.
        /// </summary>
        private SoftwareUpdateManagerClass softwareUpdateManager;
        /// <summary>
        /// False until the first Application.Idle has called FinishInitialize; after that it stays
        /// true.
        /// </summary>
        private bool firsteIdleDone;
        /// <summary>
        /// Owns the open recordings, the recent-file list and the load and save prompts; other code
        /// reaches it read-only through the DocumentManager property.
        /// </summary>
        private FormsDocumentManagerClass documentManager;
        /// <summary>
        /// Export options handed to the export dialog; read from and written back to the
        /// ExportSettings section.
        /// </summary>
        private ExportSettingsClass exportSettings;
        /// <summary>
        /// Stored options for reference recordings; its ApplyReferenceRecordingAutomatic flag
        /// decides whether DocumentAdded applies a reference to each newly added recording.
        /// </summary>
        private ReferenceRecordingSettingsClass referenceRecordingSettings;
        /// <summary>
        /// Scale settings that the scale dialog edits and view.Scale then applies; stored under the
        /// RecordingViewConfiguration section.
        /// </summary>
        private RecordingViewConfigurationClass recordingViewConfiguration;
        /// <summary>
        /// Applies reference recordings according to referenceRecordingSettings; the same instance
        /// is handed to the measurement values dialog and the reference recording dialog.
        /// </summary>
        private ReferenceRecordingManagerClass referenceRecordingManager;
        /// <summary>
        /// Context that knows all main windows; used to find a file already open in another window
        /// and to create a new window.
        /// </summary>
        private HmgWinContextClass appContext;
        /// <summary>
        /// Zero-based number of this window, stored by SetInstanceNumber and reflected in the
        /// caption.
        /// </summary>
        private int instanceNumber;
        
        //----- constructor / destructor / initialize

        /// <summary>
        /// Initialisierung
        /// </summary>
        public MainForm(HmgWinContextClass appContext, int instanceNumber)
        {
            // Must come first: it sets Name to the designer value, which the lines below extend,
            // and it creates every control the rest of the constructor configures.
            InitializeComponent();
            this.appContext = appContext;
            SetInstanceNumber(instanceNumber);
            // Appends the static counter to the designer name so every window has its own Name;
            // keys such as Name + ".OptionsDialog" and the DialogManager.CloseByNamePath call on
            // closing depend on this to keep windows apart.
            this.Name += NamePostFix.Format();
            NamePostFix++;

            // SoftwareUpdate
            softwareUpdateManager = new SoftwareUpdateManagerClass("{120E74B8-8C58-41E4-A82B-E06A66F6C964");
            // The update handlers are attached before Initialize, so any event raised while it
            // runs already reaches them.
            softwareUpdateManager.UpdateSuccessful += new SoftwareUpdateManagerClass.SuccessEventHandler(UpdateSuccessful);
            softwareUpdateManager.UpdateFailed += new SoftwareUpdateManagerClass.UpdateFailedEventHandler(UpdateFailed);
            softwareUpdateManager.CloseApplicationNow += new EventHandler(CloseApplicationNow);
            // Start-up is split in two: Initialize runs here, FinishInitialize follows on the
            // first idle event once the message loop is running.
            softwareUpdateManager.Initialize();

            // Portinit

            portSettings = new PortSettingsClass();

            // Flächenset

            this.Icon = MelriNo.HmgWin.Properties.Resources.HmgwinV4;

            // Documentmanager

            currentRecording = null;
            // Both start null; nothing is shown until the document manager raises SelectionChanged
            // for a recording.
            currentRecordingView = null;

            // CreateRecording is the factory the manager calls whenever it needs a new document
            // instance.
            documentManager = new FormsDocumentManagerClass(new DocumentCreateDelegate(CreateRecording), true);
            // Before opening a path the manager asks DocumentManagerDocumentOpening, which can
            // hand back a document already open in another window instead of loading the file
            // again.
            documentManager.DocumentOpening += new DocumentOpeningEventHandler(DocumentManagerDocumentOpening);
            // herf4 is the native format: saving always uses it, while loading also accepts the
            // herf, hrf and hmg extensions named in the second filter entry.
            documentManager.DefaultExtension = "herf4";
            documentManager.LoadFileFilter = string.Format("{0}|*.herf4|{1}|*.herf;*.hrf;*.hmg", Texts.MfFilterLoad0, Texts.MfFilterLoad1);
            documentManager.SaveFileFilter = string.Format("{0}|*.herf4", Texts.MfFilterSave0);
            // Added and Removed rebind the list box, Renamed refreshes the caption, and
            // SelectionChanged switches the recording on display.
            documentManager.Added += new DocumentEventHandler(DocumentAdded);
            documentManager.Removed += new DocumentEventHandler(DocumentRemoved);
            documentManager.Renamed += new DocumentEventHandler(DocumentRenamed);
            documentManager.SelectionChanged += new DocumentEventHandler(DocumentManagerSelectionChanged);
            // All three recent-file events rebuild the whole recent-files submenu.
            documentManager.RecentFileAdded += OnRecentFileAdded;
            documentManager.RecentFileRemoved += OnRecentFileRemoved;
            documentManager.RecentFileReArrange += OnRecentFileReArrange;

            // Application events
            Application.Idle += new EventHandler(ApplicationIdle);

            // Readfromapplicationsettings
            FormsApplicationSettings.LoadFromFile();
            // The settings file is loaded before any ReadFromApplicationSettings call; each object
            // then reads its own named section, and MainFormClosed writes the same section names
            // back.
            documentManager.ReadFromApplicationSettings("DocumentManager", "");
            portSettings.ReadFromApplicationSettings("PortSettings", "");

            // exportSettings
            exportSettings = new ExportSettingsClass();
            exportSettings.ReadFromApplicationSettings("ExportSettings", "");

            // reference recording
            referenceRecordingSettings = new ReferenceRecordingSettingsClass();
            referenceRecordingSettings.ReadFromApplicationSettings("ReferenceRecordingSettings", "");
            // The manager is built only after its settings object has read the
            // ReferenceRecordingSettings section.
            referenceRecordingManager = new ReferenceRecordingManagerClass(referenceRecordingSettings);

            // recordingViewConfiguration
            recordingViewConfiguration = new RecordingViewConfigurationClass();
            recordingViewConfiguration.ReadFromApplicationSettings("RecordingViewConfiguration", "");

            // Options comes from a shared instance rather than a new object, so its values are the
            // same for every caller of GetInstance.
            options = OptionsClass.GetInstance();
            options.ReadFromApplicationSettings("Options", "");
            // Needs options loaded first, because the UI culture is taken from its
            // SelectedLanguage before all control texts are assigned.
            ReinitLanguage();
            // The custom renderer gives checked toolbar buttons their own background;
            // UpdateControls checks the button of the active tool, so that tool stands out.
            toolbarToolStrip.Renderer = new ToolbarRenderer();
        }

        /// <summary>
        /// Set the instance number and show it in the caption.
        /// </summary>
        /// <param name="instanceNumber"></param>
        public void SetInstanceNumber(int instanceNumber)
        {
            this.instanceNumber = instanceNumber;
            // The caption is taken from the product name in the running assembly's version
            // resource.
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            this.Text = versionInfo.ProductName;
            // Only windows after the first get a suffix, shown one-based: instance 0 shows just
            // the product name, instance 1 shows the name followed by " (2)".
            if (instanceNumber > 0)
            {
                this.Text += string.Format(" ({0})", instanceNumber + 1);
            }
        }

        //----- event handlers

        /// <summary>
        /// Get already open instance of the file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        MelriNo.Document.IDocument DocumentManagerDocumentOpening(object sender, PathClass filePath)
        {
            // Check already opened documents in other windows/instance
            return appContext.GetOpenedDocument(this, filePath);
        }

        /// <summary>
        /// Reports a finished software update together with its version in a message box.
        /// </summary>
        private void UpdateSuccessful(object sender, SuccessEventArgs e)
        {
            StandardWindows.ShowMessage(string.Format(Texts.MfUpdateSuccessful, e.Version));
        }

        /// <summary>
        /// Shows the update's error title and message in a result message.
        /// </summary>
        private void UpdateFailed(object sender, UpdateFailEventArgs e)
        {
            StandardWindows.ShowResultMessage(new ResultClass(e.ErrorTitle, e.ErrorMessage));
        }

        /// <summary>
        /// The update manager may ask the window to close; the request is obeyed only once the
        /// update step is UpdateComplete and is otherwise ignored. Close still passes through
        /// MainFormClosing, which can cancel it.
        /// </summary>
        private void CloseApplicationNow(object sender, EventArgs e)
        {
            if (softwareUpdateManager.CurrentUpdateStep == UpdateStepEnum.UpdateComplete)
            {
                // Restart is done. Close the app.
                this.Close();
            }
        }

        /// <summary>
        /// Caption neu setzen bzw. entsprechend aktualisieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentRenamed(object sender, DocumentEventArgs e)
        {
            // Always shows the current recording's caption, whichever document raised the event,
            // so currentRecording must be set when a rename arrives.
            UpdateRecordingCaptionLabel(GetCurrentRecordingCaption());
        }

        /// <summary>
        /// Oberfläche aktualisieren (erster idle, falls zu früh gemacht wurde)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplicationIdle(object sender, EventArgs e)
        {
            // One-time step on the first idle: completes the update manager's start-up now that
            // the window is running.
            if (!firsteIdleDone)
            {
                firsteIdleDone = true;
                softwareUpdateManager.FinishInitialize();
            }
            // Runs on every idle, so enable and check states follow the current recording, tool
            // and device without each handler updating them itself.
            UpdateControls();
            // The favourites dialog is modeless and leaves a chosen favourite in its Entry
            // property; this poll picks it up and applies it to the current view.
            if (DialogManager.IsOpen(Name + ".FavoritesManagerDialog"))
            {
                FavoritesManagerDialogClass dialog = DialogManager.Get(Name + ".FavoritesManagerDialog") as FavoritesManagerDialogClass;
                if (dialog.Entry != null)
                {
                    // Entry is cleared right after use so the same favourite is applied only once,
                    // then the graph is redrawn to show it.
                    currentRecordingView.SetMemoryStream(dialog.Entry.Data);
                    dialog.Entry = null;
                    graphicView.Refresh();
                }
            }
        }

        /// <summary>
        /// Open supported file. Activate window so that the opened file is visible.
        /// </summary>
        /// <param name="path"></param>
        public void OpenFile(PathClass path)
        {
            // thread safe access
            BeginInvoke(new MethodInvoker(() =>
            {
                // BeginInvoke queues the body on the form's thread, so OpenFile may be called from
                // another thread. The checks run in order and the first matching extension wins; a
                // recording is opened and the window activated.
                if (RecordingUtilities.IsRecordingExtension(path.Extension))
                {
                    // Recording
                    documentManager.OpenDocument(path);
                    Activate();
                    return;
                }
                // Import files open the import dialog instead of a document; the window is
                // activated after the dialog has been handled.
                if (RecordingUtilities.IsImportFileExtension(path.Extension))
                {
                    // Import File
                    StartImportRecordingDialog(path);
                    Activate();
                    return;
                }
                // CAN traces go to the separate trace window and this window is not activated. A
                // path that matches none of the three checks is ignored.
                if (CanTraceUtilities.IsCanTraceExtension(path.Extension))
                {
                    // CAN trace
                    OpenCanTrace(path);
                    return;
                }
            }));
        }

        private void OpenCanTrace(PathClass path)
        {
            // Reuses the menu handler to create or show the single trace window, then hands the
            // path to it; the null check guards the open call.
            canTraceToolStripMenuItem_Click(this, new EventArgs());
            if (canTraceViewForm != null)
            {
                canTraceViewForm.OpenCanTrace(path);
            }
        }

        /// <summary>
        /// Each of the three recent-file events rebuilds the submenu from scratch rather than
        /// patching one entry.
        /// </summary>
        private void OnRecentFileAdded(object sender, RecentFileEventArgs e)
        {
            UpdateRecentFileView();
        }
        private void OnRecentFileRemoved(object sender, RecentFileEventArgs e)
        {
            UpdateRecentFileView();
        }
        private void OnRecentFileReArrange(object sender, RecentFileEventArgs e)
        {
            UpdateRecentFileView();
        }

        //----- private methods
        /// <summary>
        /// update menu items for recent files
        /// </summary>
        private void UpdateRecentFileView()
        {
            // The submenu is cleared and rebuilt so its entries follow documentManager.RecentFiles
            // in exactly its order.
            recentFilesToolStripMenuItem.DropDownItems.Clear();
            foreach (PathClass item in documentManager.RecentFiles)
            {
                // The item text is the path's string form, and the click handler turns that text
                // back into a path, so the text must stay the unaltered path.
                ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem((string)item);

                EventHandler handler = new EventHandler((sender, e) => {
                    PathClass path = (PathClass)(sender as ToolStripMenuItem).Text;                                        
                    documentManager.OpenDocument(path);
                });
                toolStripMenuItem.Click += handler;
                recentFilesToolStripMenuItem.DropDownItems.Add(toolStripMenuItem);
            }
            // With no recent files the submenu entry is disabled instead of opening an empty list.
            recentFilesToolStripMenuItem.Enabled = (documentManager.RecentFiles.Count > 0);
        }
        
        //----- Kontrollmethoden
        /// <summary>
        /// These update the control in every idle event. 
        /// </summary>
        private void UpdateControls()
        {
            // Most commands need an open recording; their enabled state is recomputed from scratch
            // on every idle.
            bool docOpen = currentRecording != null;

            saveToolStripMenuItem.Enabled = docOpen;
            saveAsToolStripMenuItem.Enabled = docOpen;
            saveAllToolStripMenuItem.Enabled = docOpen;
            attachmentsToolStripMenuItem.Enabled = docOpen;
            toolbarSettingsItem.Enabled = docOpen;
            toolbarRecordingInformationsItem.Enabled = docOpen;
            toolbarRecordingTableItem.Enabled = docOpen;
            toolbarRemarksItem.Enabled = docOpen;
            toolbarCommentItem.Enabled = docOpen;
            zoomToolStripMenuItem.Enabled = docOpen;
            shiftXyToolStripMenuItem.Enabled = docOpen;
            toolbarZoomItem.Enabled = docOpen;
            toolbarShiftXyItem.Enabled = docOpen;
            toolbarFavoritesItem.Enabled = docOpen;
            favoritesToolStripMenuItem.Enabled = docOpen;
            toolbarFullScaleItem.Enabled = docOpen;
            toolbarScaleItem.Enabled = docOpen;
            fullScaleToolStripMenuItem.Enabled = docOpen;
            scaleToolStripMenuItem.Enabled = docOpen;
            tableToolStripMenuItem.Enabled = docOpen;
            settingsToolStripMenuItem.Enabled = docOpen;
            informationToolStripMenuItem.Enabled = docOpen;
            remarksToolStripMenuItem.Enabled = docOpen;
            commentToolStripMenuItem.Enabled = docOpen;
            curveOverlayToolStripMenuItem.Enabled = docOpen;
            deleteChannelToolStripMenuItem.Enabled = docOpen;
            createPictureToolStripMenuItem.Enabled = docOpen;
            extractRecordingToolStripMenuItem.Enabled = docOpen;
            createPdfToolStripMenuItem.Enabled = docOpen;
            closeRecordingToolStripMenuItem.Enabled = docOpen;
            closeAllRecordingToolStripMenuItem.Enabled = docOpen;
            toolbarCloseRecordingItem.Enabled = docOpen;
            toolbarAttachmentsItem.Enabled = docOpen;
            
            // The view-dependent states read currentRecordingView, which is set together with
            // currentRecording, so they are only evaluated with a recording open and forced off
            // otherwise.
            if (docOpen)
            {
                viewBackToolStripMenuItem.Enabled = currentRecordingView.BackIsPossible;
                toolbarViewBackItem.Enabled = currentRecordingView.BackIsPossible;
                viewForwardToolStripMenuItem.Enabled = currentRecordingView.ForwardIsPossible;
                toolbarViewForwardItem.Enabled = currentRecordingView.ForwardIsPossible;
                // The filtered and calculated channel commands are offered only for recordings
                // without time stamps; tracker and delta tracker only for time-based graphs, not
                // XY graphs.
                channelFilterToolStripMenuItem.Enabled = !currentRecording.MetaData.Time.HasTimeStamps;
                calcChannelToolStripMenuItem.Enabled = !currentRecording.MetaData.Time.HasTimeStamps;
                trackerToolStripMenuItem.Enabled = !currentRecordingView.Common.XyGraphic;
                deltaTrackerToolStripMenuItem.Enabled = !currentRecordingView.Common.XyGraphic;
            }
            else
            {
                viewBackToolStripMenuItem.Enabled = false;
                toolbarViewBackItem.Enabled = false;
                viewForwardToolStripMenuItem.Enabled = false;
                toolbarViewForwardItem.Enabled = false;
                channelFilterToolStripMenuItem.Enabled = false;
                calcChannelToolStripMenuItem.Enabled = false;
                trackerToolStripMenuItem.Enabled = false;
                deltaTrackerToolStripMenuItem.Enabled = false;
            }
            // The toolbar tracker buttons copy the menu items' enabled state, so the menu items
            // must be set above first.
            toolbarTrackerItem.Enabled = trackerToolStripMenuItem.Enabled;
            toolbarDeltaTrackerItem.Enabled = deltaTrackerToolStripMenuItem.Enabled;

            // Check marks mirror graphicTool.Mode; since the mode holds one value, at most one of
            // the four tools is checked in menu and toolbar.
            trackerToolStripMenuItem.Checked = GraphicToolIsSelected(GraphicToolEnum.Tracker);
            toolbarTrackerItem.Checked = GraphicToolIsSelected(GraphicToolEnum.Tracker);
            deltaTrackerToolStripMenuItem.Checked = GraphicToolIsSelected(GraphicToolEnum.DeltaTracker);
            toolbarDeltaTrackerItem.Checked = GraphicToolIsSelected(GraphicToolEnum.DeltaTracker);
            zoomToolStripMenuItem.Checked = GraphicToolIsSelected(GraphicToolEnum.Zoom);
            toolbarZoomItem.Checked = GraphicToolIsSelected(GraphicToolEnum.Zoom);
            shiftXyToolStripMenuItem.Checked = GraphicToolIsSelected(GraphicToolEnum.ShiftXy);
            toolbarShiftXyItem.Checked = GraphicToolIsSelected(GraphicToolEnum.ShiftXy);
            // Connecting is allowed only while no device is connected and the live values only
            // while one is; the firmware update item is always enabled, with or without a device.
            deviceManagerToolStripMenuItem.Enabled = (connectionManager.ConnectedDevice == ConnectedDeviceEnum.None);
            measurementValuesToolStripMenuItem.Enabled = (connectionManager.ConnectedDevice != ConnectedDeviceEnum.None);
            firmwareUpdateToolStripMenuItem.Enabled = true;
        }

        //----- language
        /// <summary>
        /// Reinit configuration for language selection.
        /// </summary>
        private void ReinitLanguage()
        {
            // A null language leaves the current UI culture as it is, but the control texts are
            // still reassigned.
            if (options.SelectedLanguage != null)
            {
                // The culture is switched before SetControlTexts so the texts assigned next are
                // read under the new culture.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(options.SelectedLanguage.GetUiLanguageCode());
            }
            SetControlTexts();
        }

        /// <summary>
        /// set text of controls
        /// </summary>
        private void SetControlTexts()
        {
            // main menu
            fileToolStripMenuItem.Text = Texts.MfFile;
            openRecordingToolStripMenuItem.Text = Texts.MfOpenFile;
            importToolStripMenuItem.Text = Texts.MfImport;
            saveToolStripMenuItem.Text = Texts.MfSave;
            saveAsToolStripMenuItem.Text = Texts.MfSaveAs;
            saveAllToolStripMenuItem.Text = Texts.MfSaveAll;
            attachmentsToolStripMenuItem.Text = Texts.MfAttachments;
            exportToolStripMenuItem.Text = Texts.MfExport;
            folderExportToolStripMenuItem.Text = Texts.MfFolderExport;
            createPdfToolStripMenuItem.Text = Texts.MfCreatePdf;
            recentFilesToolStripMenuItem.Text = Texts.MfRecentFiles;
            closeRecordingToolStripMenuItem.Text = Texts.MfCloseFile;
            closeAllRecordingToolStripMenuItem.Text = Texts.MfCloseAllFiles;
            exitToolStripMenuItem.Text = Texts.MfExit;
            remarksToolStripMenuItem.Text = Texts.MfRemarks;
            commentToolStripMenuItem.Text = Texts.MfComment;

            // Only captions are set here; enabled and checked states are left to UpdateControls.
            favoritesToolStripMenuItem.Text = Texts.MfFavorites;
            informationToolStripMenuItem.Text = Texts.MfRecordingInformations;
            tableToolStripMenuItem.Text = Texts.MfRecordingTable;
            settingsToolStripMenuItem.Text = Texts.MfRecordingSettings;
            deviceToolStripMenuItem.Text = Texts.MfDevice;
            deviceManagerToolStripMenuItem.Text = Texts.MfConnect;
            optionsToolStripMenuItem.Text = Texts.MfOptions;
            helpToolStripMenuItem.Text = Texts.MfHelp;
            aboutToolStripMenuItem.Text = Texts.MfInfoAbout;
            editToolStripMenuItem.Text = Texts.MfEdit;
            searchForUpdatesToolStripMenuItem.Text = Texts.MfSearchForUpdates;
            // aboutToolStripMenuItem is assigned twice in this method; the later value, MfAbout,
            // is the one that stays.
            aboutToolStripMenuItem.Text = Texts.MfAbout;
            channelFilterToolStripMenuItem.Text = Texts.MfAddFilteredChannel;
            deleteChannelToolStripMenuItem.Text = Texts.MfDeleteChannel;
            calcChannelToolStripMenuItem.Text = Texts.MfCalcChannel;
            curveOverlayToolStripMenuItem.Text = Texts.MfCurveOverlay;
            extractRecordingToolStripMenuItem.Text = Texts.MfExtractRecording;
            referenceRecordingToolStripMenuItem.Text = Texts.MfReferenceRecording;

            canTraceToolStripMenuItem.Text = Texts.MfCanRecording;

            toolsToolStripMenuItem.Text = Texts.MfTools;
            trackerToolStripMenuItem.Text = Texts.MfToolTracker;
            deltaTrackerToolStripMenuItem.Text = Texts.MfToolDeltaTracker;
            zoomToolStripMenuItem.Text = Texts.MfZoom;
            shiftXyToolStripMenuItem.Text = Texts.MfShiftXy;
            viewToolStripMenuItem.Text = Texts.MfView;
            fullScaleToolStripMenuItem.Text = Texts.MfFullScale;
            scaleToolStripMenuItem.Text = Texts.MfScale;
            viewBackToolStripMenuItem.Text = Texts.MfViewBack;
            viewForwardToolStripMenuItem.Text = Texts.MfViewForward;
            createPictureToolStripMenuItem.Text = Texts.MfCreatePicture;

            // toolbar
            toolbarLoadRecordingItem.Text = Texts.MfOpenFile;
            // The toolbar buttons display images only, so the ToolTipText values below are what
            // the user reads when hovering them.
            toolbarCloseRecordingItem.Text = Texts.MfCloseFile;
            toolbarSettingsItem.Text = Texts.MfRecordingSettings;
            toolbarRecordingInformationsItem.Text = Texts.MfRecordingInformations;
            toolbarRecordingTableItem.Text = Texts.MfRecordingTable;
            toolbarRemarksItem.Text = Texts.MfRemarks;

            toolbarTrackerItem.Text = Texts.MfToolTracker;
            toolbarDeltaTrackerItem.Text = Texts.MfToolDeltaTracker;
            toolbarZoomItem.Text = Texts.MfZoom;
            toolbarShiftXyItem.Text = Texts.MfShiftXy;
            toolbarFavoritesItem.Text = Texts.MfFavorites;
            toolbarScaleItem.Text = Texts.MfScale;
            toolbarFullScaleItem.Text = Texts.MfFullScale;
            toolbarViewBackItem.Text = Texts.MfViewBack;
            toolbarViewForwardItem.Text = Texts.MfViewForward;

            toolbarLoadRecordingItem.ToolTipText = Texts.MfOpenFile;
            toolbarCloseRecordingItem.ToolTipText = Texts.MfCloseFile;
            toolbarSettingsItem.ToolTipText = Texts.MfRecordingSettings;
            toolbarRecordingInformationsItem.ToolTipText = Texts.MfRecordingInformations;
            toolbarRecordingTableItem.ToolTipText = Texts.MfRecordingTable;
            toolbarTrackerItem.ToolTipText = Texts.MfToolTracker;
            toolbarDeltaTrackerItem.ToolTipText = Texts.MfToolDeltaTracker;
            toolbarZoomItem.ToolTipText = Texts.MfZoom;
            toolbarShiftXyItem.ToolTipText = Texts.MfShiftXy;
            toolbarFavoritesItem.ToolTipText = Texts.MfFavorites;
            toolbarScaleItem.ToolTipText = Texts.MfScale;
            toolbarFullScaleItem.ToolTipText = Texts.MfFullScale;
            toolbarViewBackItem.ToolTipText = Texts.MfViewBack;
            toolbarViewForwardItem.ToolTipText = Texts.MfViewForward;
            toolbarRemarksItem.ToolTipText = Texts.MfRemarks;
            toolbarCommentItem.ToolTipText = Texts.MfComment;
            toolbarAttachmentsItem.ToolTipText = Texts.MfAttachments;
            
            // open recording list box
            openRecordingCaptionLabel.Text = Texts.MfRecordings;


            measurementValuesToolStripMenuItem.Text = Texts.MfMeasurementValues;
            // The firmware update item reuses the search-for-updates text.
            firmwareUpdateToolStripMenuItem.Text = Texts.MfSearchForUpdates;

            //Extras
            extrasToolStripMenuItem.Text = Texts.MfExtras;
            newInstanceToolStripMenuItem.Text = Texts.MfNewInstance;
        }

        /// <summary>
        /// Baut Labeltext zusammen
        /// </summary>
        /// <returns></returns>
        private string GetCurrentRecordingCaption()
        {
            // Requires a selected recording. A recording that has never been saved gets a leading
            // asterisk, for example a path data.herf4 is shown as *data.herf4.
            string caption = currentRecording.FilePath;
            if (!currentRecording.HasEverBeenSaved)
            {
                caption = "*" + caption;
            }
            return caption;
        }

        /// <summary>
        /// Event für Änderung der Selektion im Dokumentverwalter. Graphischen View aktualisieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentManagerSelectionChanged(object sender, DocumentEventArgs e)
        {
            // The cast gives null both when nothing is selected and when the selection is not a
            // recording; both cases take the else branch.
            currentRecording = documentManager.SelectedDocument as RecordingClass;
            if (currentRecording != null)
            {
                UpdateRecordingCaptionLabel(GetCurrentRecordingCaption());
                // Keeps the list box in step when the selection came from the manager rather than
                // from a click in the list.
                openRecordingListBox.SelectedIndex = documentManager.SelectedIndex;
                // Only the recording's first view is ever shown in this window.
                currentRecordingView = currentRecording.ViewManager[0];
                if (graphicView == null)
                {
                    // The graphic view is built once, bound to the graph and legend picture boxes;
                    // later selections reuse it and only swap the recording view.
                    graphicView = new FormsGraphicViewClass(graphicViewPictureBox, legendPictureBox, currentRecordingView);
                    SetGraphicTool(GraphicToolEnum.None);
                }
                else
                {
                    // The tool is reset before switching views so a running zoom, shift or tracker
                    // does not carry over to the other recording.
                    SetGraphicTool(GraphicToolEnum.None);
                    graphicView.SetRecordingView(currentRecordingView);

                }
            } else
            {
                // With no recording the graph is emptied and the favourites dialog is closed,
                // since it has no recording left to work on.
                SetGraphicTool(GraphicToolEnum.None);
                UpdateRecordingCaptionLabel("");
                graphicView.SetRecordingView(null);

                if(DialogManager.IsOpen(Name + ".FavoritesManagerDialog"))
                {
                    DialogManager.Close(Name + ".FavoritesManagerDialog");
                }
            }
            // On every selection change the graph is redrawn and a still open favourites dialog is
            // refreshed for the new recording.
            graphicView.Refresh();
            if (DialogManager.IsOpen(Name + ".FavoritesManagerDialog"))
            {
                (DialogManager.Get(Name + ".FavoritesManagerDialog") as FavoritesManagerDialogClass).Refresh(currentRecording);
            }
                
        }
        /// <summary>
        /// Caption anpassen
        /// </summary>
        /// <param name="caption"></param>
        private void UpdateRecordingCaptionLabel(string caption)
        {
            recordingCaptionLabel.Text = caption;
        }

        /// <summary>
        /// Event für neues Dokument
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentAdded(object sender, DocumentEventArgs e)
        {
            // check reference recording
            if (referenceRecordingSettings.ApplyReferenceRecordingAutomatic && e.Document is RecordingClass)
            {
                // When automatic reference is switched on, each recording added to the manager
                // gets the reference applied before it is listed.
                RecordingClass doc = e.Document as RecordingClass;
                referenceRecordingManager.ApplyReference(doc);
            }
            // Rebinding the DataSource refreshes the list with the manager's current documents;
            // removals rebind the same way.
            openRecordingListBox.DataSource = documentManager.OpenDocuments;
        }

        /// <summary>
        /// Event für Dokument gelöscht
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentRemoved(object sender, DocumentEventArgs e)
        {
            openRecordingListBox.DataSource = documentManager.OpenDocuments;
        }

        /// <summary>
        /// create new recording
        /// </summary>
        /// <param name="filePath">path to import the recorsing</param>
        /// <param name="mode">file open</param>
        /// <returns></returns>
        private IDocument CreateRecording(PathClass filePath, CreateDocumentModeEnum mode)
        {
            // Factory for the document manager: the new recording gets only its path and the
            // damaged-import handler here; this method reads no data from the file.
            RecordingClass recording = new RecordingClass();
            // The handler is attached per instance, so an import that finds damage can ask the
            // user whether to go on.
            recording.ImportedRecordingDamaged += new DamagedImportedRecordingHandler(OnImportedRecordingDamaged);          
            recording.FilePath = filePath;
            return recording;
        }

        private bool OnImportedRecordingDamaged(object sender, string errorMessage)
        {
            // Only a Yes answer returns true; No and Cancel both return false.
            return StandardWindows.ShowMemoMessage(MessageIconEnum.Warning, Texts.MfDamagedRecording, errorMessage, MessageButtonsEnum.YesNoCancel) == MessageResultEnum.Yes;
        }

        /// <summary>
        /// Open File dialog for a new recording. Data will be interpreted as RecordingClass.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenRecordingToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Called without a path, so the document manager prompts for the file using the load
            // filter set in the constructor.
            documentManager.OpenDocument();
        }

        /// <summary>
        /// An event handler for changes in the openrecording list box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Forwards the list box selection to the manager, whose SelectionChanged event then
            // switches the recording on display.
            documentManager.SelectedIndex = (sender as ListBox).SelectedIndex;
        }
        
        //----- Tool - Unterstützung
        /// <summary>
        /// Tool einstellen
        /// </summary>
        /// <param name="mode"></param>
        private void SetGraphicTool(GraphicToolEnum mode)
        {
            // Requires graphicView to exist. The local mode and the graphic view are set together
            // so UpdateControls and the graph agree.
            graphicTool.Mode = mode;
            graphicView.SetGraphicTool(graphicTool.Mode);
        }

        /// <summary>
        /// prüfen, ob der Button selektiert werden soll
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private bool GraphicToolIsSelected(GraphicToolEnum mode)
        {
            return graphicTool.Mode == mode;
        }

        /// <summary>
        /// Aktuelle View ermitteln
        /// </summary>
        /// <returns></returns>
        private RecordingViewClass GetCurrentView()
        {
            return currentRecordingView;
        }

        //----- Toolbutton-Eventhandler

        /// <summary>
        /// Hineinzoomen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolZoomItemClick(object sender, EventArgs e)
        {
            // Clicking the active tool again turns it off; in any other state zoom replaces
            // whatever tool was active.
            if (graphicTool.Mode == GraphicToolEnum.Zoom)
            {
                SetGraphicTool(GraphicToolEnum.None);
            }
            else
            {
                SetGraphicTool(GraphicToolEnum.Zoom);
            }
        }

        /// <summary>
        /// XY-Shift
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolShiftXyItemClick(object sender, EventArgs e)
        {
            // Same toggle as zoom, for shifting the graph in X and Y.
            if (graphicTool.Mode == GraphicToolEnum.ShiftXy)
            {
                SetGraphicTool(GraphicToolEnum.None);
            }
            else
            {
                SetGraphicTool(GraphicToolEnum.ShiftXy);
            }
        }

        /// <summary>
        /// Einstellungen ändern
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarSettingsItemClick(object sender, EventArgs e)
        {
            // The dialog opens with 0 as third argument, the slot the legend menu fills with its
            // computed index.
            if (GetCurrentView() != null)
            {
                RecordingViewDialog dlg = new RecordingViewDialog(currentRecordingView, 0, 0);
                dlg.ShowModal();
            }
        }

        /// <summary>
        /// Aufnahmeinformationen anzeigen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarRecordingInformationsItemClick(object sender, EventArgs e)
        {
            // Assumes a recording is open; UpdateControls disables this command otherwise.
            RecordingInformationDialog dlg = new RecordingInformationDialog(currentRecording);
            dlg.ShowModal();
        }

        /// <summary>
        /// Messwerttabelle anzeigen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarRecordingTableItemClick(object sender, EventArgs e)
        {
            // Shows the measured values of the current view in a table; like the other document
            // commands it relies on UpdateControls to be disabled without a recording.
            TableViewDialogClass dlg = new TableViewDialogClass("TableViewDialog", currentRecordingView);
            dlg.ShowModal();
        }

        //----- Menuitem - Dateimanagement
        private void SaveToolStripMenuItemClick(object sender, EventArgs e)
        {
            SaveRecording();
        }
        private void SaveAsToolStripMenuItemClick(object sender, EventArgs e)
        {
            SaveRecordingAs();
        }

        /// <summary>
        /// Speichern
        /// </summary>
        private void SaveRecording()
        {
            // The caption is rebuilt after saving, so the leading asterisk goes once the recording
            // counts as saved.
            documentManager.SaveDocument(currentRecording);
            UpdateRecordingCaptionLabel(GetCurrentRecordingCaption());
        }

        /// <summary>
        /// Dokument abspeichern mit neuem Namen
        /// </summary>
        private void SaveRecordingAs()
        {
            // Only a completed save-as rebinds the list; the rebind would reset the selection, so
            // the index is remembered first and restored after.
            if (documentManager.SaveDocumentAs(currentRecording))
            {
                int selectedIndex = openRecordingListBox.SelectedIndex;
                openRecordingListBox.DataSource = documentManager.OpenDocuments;
                openRecordingListBox.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// Alle Dateien abspeichern
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveAllToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Saves every open document, not only the selected one.
            documentManager.SaveAllDocuments();
        }

        //----- Menuitem - Tools - Anwendung beenden
        /// <summary>
        /// Programmbeenden
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExitToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Close goes through MainFormClosing, which can still cancel it.
            Close();
        }

        //----- Menuitem - Dateimanagement - Schließen
        /// <summary>
        /// Current Recording schließen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseRecordingToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Closes only the selected recording; the manager's events then update the list and
            // the selection.
            documentManager.CloseDocument(currentRecording);
        }

        /// <summary>
        /// Alle Recordings schließen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseAllRecordingToolStripMenuItemClick(object sender, EventArgs e)
        {
            // currentRecording is cleared only when every document was closed, so the next
            // UpdateControls disables the document commands.
            if (documentManager.CloseAllDocuments())
            {
                currentRecording = null;
            }
        }

        /// <summary>
        /// Toolbar - Auf vollen Messbereich skalieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarFullScaleItemClick(object sender, EventArgs e)
        {
            // Every view command resets the tool first and then acts on the current view, if there
            // is one.
            SetGraphicTool(GraphicToolEnum.None);
            RecordingViewClass view = GetCurrentView();
            if (view != null)
            {
                view.FullScale();
            }
        }

        /// <summary>
        /// Toolbar - Skalieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarScaleItemClick(object sender, EventArgs e)
        {
            SetGraphicTool(GraphicToolEnum.None);
            RecordingViewClass view = GetCurrentView();
            if (view != null)
            {
                // The dialog works on recordingViewConfiguration; view.Scale runs only when it
                // returns OK.
                ScaleSettingsDialogClass dlg = new ScaleSettingsDialogClass("ScaleSettingsDialog", view, recordingViewConfiguration);
                if (dlg.ShowModal() == MessageResultEnum.Ok)
                {
                    view.Scale(recordingViewConfiguration);
                }
            }
        }

        /// <summary>
        /// Toolbar - Zurück zur letzten Ansicht
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarViewBackItemClick(object sender, EventArgs e)
        {
            SetGraphicTool(GraphicToolEnum.None);
            RecordingViewClass view = GetCurrentView();
            if (view != null)
            {
                // Back and forward walk the view's history; UpdateControls enables them from
                // BackIsPossible and ForwardIsPossible.
                view.GoBack();
            }
        }

        /// <summary>
        /// Toolbar - Vorwärts zur nächsten Ansicht
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarViewForwardItemClick(object sender, EventArgs e)
        {
            SetGraphicTool(GraphicToolEnum.None);
            RecordingViewClass view = GetCurrentView();
            if (view != null)
            {
                view.GoForward();
            }
        }

        /// <summary>
        /// Toolbar - Tracker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarTrackerItemClick(object sender, EventArgs e)
        {
            // Toolbar and menu tracker commands share UpdateGraphicTool, which toggles the mode on
            // and off.
            UpdateGraphicTool(GraphicToolEnum.Tracker);
        }

        /// <summary>
        /// Toolbar - DeltaTracker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarDeltaTrackerItemClick(object sender, EventArgs e)
        {
            UpdateGraphicTool(GraphicToolEnum.DeltaTracker);
        }

        //----- Tool - Menuitem
        /// <summary>
        /// Tool - Menuitem - Tracker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TrackerToolStripMenuItemClick(object sender, EventArgs e)
        {
            UpdateGraphicTool(GraphicToolEnum.Tracker);
        }

        /// <summary>
        /// Tool - Menuitem - DeltaTracker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeltaTrackerToolStripMenuItemClick(object sender, EventArgs e)
        {
            UpdateGraphicTool(GraphicToolEnum.DeltaTracker);
        }

        /// <summary>
        /// Zoom
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The menu uses UpdateGraphicTool while the toolbar uses ToolZoomItemClick; both
            // toggle zoom the same way.
            UpdateGraphicTool(GraphicToolEnum.Zoom);
        }

        /// <summary>
        /// ShiftXy
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShiftXyToolStripMenuItemClick(object sender, EventArgs e)
        {
            UpdateGraphicTool(GraphicToolEnum.ShiftXy);
        }

        /// <summary>
        /// Zusätzl. Init., falls nötig
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainFormLoad(object sender, EventArgs e)
        {

        }

        //----- Bereinigungsarbeiten
        /// <summary>
        /// Event-Handler entsorgen
        /// Parameter in Applicationsettings schreiben
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainFormClosed(object sender, FormClosedEventArgs e)
        {
            // eventhandler wegnehmen
            Application.Idle -= new EventHandler(ApplicationIdle);

            // documentManager
            documentManager.WriteToApplicationSettings("DocumentManager", "");
            // The section names written here must match the ones read in the constructor, or the
            // next start reads defaults.
            portSettings.WriteToApplicationSettings("PortSettings", "");

            // exportSettings
            exportSettings.WriteToApplicationSettings("ExportSettings", "");

            // reference recording
            referenceRecordingSettings.WriteToApplicationSettings("ReferenceRecordingSettings", "");

            recordingViewConfiguration.WriteToApplicationSettings("RecordingViewConfiguration", "");

            // options
            options.WriteToApplicationSettings("Options", "");
            // Written last so every section set above reaches the file.
            FormsApplicationSettings.SaveToFile();
        }

        /// <summary>
        /// Graphactivitys.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GraphicViewPictureBoxMouseClick(object sender, MouseEventArgs e)
        {
            // Without a recording there is no graph to hit-test.
            if (currentRecording == null)
            {
                return;
            }
            (sender as PictureBox).Focus();
            // Only right clicks are handled. Hit tests run in the order graph area, left Y axis,
            // right Y axis, X axis, and the first match picks the menu; a click on none of them
            // shows nothing.
            if (e.Button == MouseButtons.Right)
            {
                PointStruct mousePoint = new PointStruct(e.X, e.Y);
                System.Drawing.Point menuPoint = new System.Drawing.Point(e.X, e.Y);
                if (graphicView.IsMouseOverGraphs(mousePoint))
                {
                    int remarkIndex = -1;
                    // Remarks are looked up only for time-based graphs; in XY mode the index stays
                    // -1, so no remark entries appear.
                    if (!currentRecordingView.Common.XyGraphic)
                    {
                        remarkIndex = graphicView.Remarks.MouseIsOverRemark(mousePoint);
                    }
                    ShowGraphicContextMenu(menuPoint, remarkIndex);
                }
                else if (graphicView.IsMouseOverLeftYAxis(mousePoint))
                {
                    ShowLeftYAxisContextMenu(menuPoint);
                }
                else if (graphicView.IsMouseOverRightYAxis(mousePoint))
                {
                    ShowRightYAxisContextMenu(menuPoint);
                }
                else if (graphicView.IsMouseOverXAxis(mousePoint))
                {
                    ShowXAxisContextMenu(menuPoint);
                }
            }
        }

        /// <summary>
        /// Mouseclick auf die Legende bearbeiten
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LegendPictureBoxMouseClick(object sender, MouseEventArgs e)
        {
            if (currentRecording == null)
            {
                return;
            }
            // Both checks guard the view access in the menu built below.
            if (currentRecordingView == null)
            {
                return;
            }
            if (e.Button == MouseButtons.Right)
            {
                PointStruct mousePoint = new PointStruct(e.X, e.Y);
                System.Drawing.Point menuPoint = new System.Drawing.Point(e.X, e.Y);
                int? channelIndex = graphicView.GetLegendChannelIndex(mousePoint);
                int index = 0;
                if (channelIndex != null)
                {
                    // A click on a channel entry passes that channel's index plus three to the
                    // dialog; a click elsewhere in the legend passes 0. Example: channel 2 opens
                    // the dialog with 5.
                    index = (int)channelIndex + 3;
                }
                ShowLegendContextMenu(menuPoint, index);
            }
        }

        ///<summary>
        /// legend
        ///</summary>
        private void ShowLegendContextMenu(System.Drawing.Point p, int index)
        {
            System.Windows.Forms.ContextMenuStrip ctxMenu = CreateLegendContextMenu(index);
            // Menu coordinates are relative to the legend picture box, so they are converted to
            // screen coordinates before showing.
            ctxMenu.Show(legendPictureBox.PointToScreen(p));
        }

        private System.Windows.Forms.ContextMenuStrip CreateLegendContextMenu(int pageIndex)
        {
            System.Windows.Forms.ContextMenuStrip ctxMenu = CreateContextMenu();
            // Settings
            ToolStripMenuItem menuItem = new ToolStripMenuItem(Texts.MfSettings);
            menuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Settings_16;
            menuItem.Name = string.Format("SettingsItem");
            // The index travels in Tag and is unboxed again by LegendChannelClick.
            menuItem.Tag = pageIndex;
            menuItem.Click += new System.EventHandler(LegendChannelClick);
            ctxMenu.Items.Add(menuItem);
            return ctxMenu;
        }

        /// <summary>
        /// XAchse
        /// </summary>
        /// <param name="p"></param>
        private void ShowXAxisContextMenu(System.Drawing.Point p)
        {
            System.Windows.Forms.ContextMenuStrip ctxMenu = CreateXAxisContextMenu();
            ctxMenu.Show(graphicViewPictureBox.PointToScreen(p));
        }

        private System.Windows.Forms.ContextMenuStrip CreateXAxisContextMenu()
        {
            // Radio buttons are hosted in the menu so the user picks one X axis source: time or
            // one channel.
            System.Windows.Forms.ContextMenuStrip ctxMenu = CreateContextMenu();
            // time
            System.Windows.Forms.RadioButton radioButton = new RadioButton();

            radioButton.Name = "timeRadioButton";
            // This caption is fixed text rather than a Texts entry, so it does not follow the
            // language setting.
            radioButton.Text = "Zeit";
            radioButton.Click += new EventHandler(XAxisRadioButtonClick);
            // Time is marked when the graph is not in XY mode.
            if (!currentRecordingView.Common.XyGraphic)
            {
                radioButton.Checked = true;
            }
            ToolStripControlHost host = new ToolStripControlHost(radioButton);
            ctxMenu.Items.Add(host);

            for (int chIndex = 0; chIndex < currentRecordingView.Common.MetaData.ChannelCount; chIndex++)
            {
                radioButton = new RadioButton();

                // The channel index is encoded in the control name, for example
                // XChannel3RadioButton for channel 3; XAxisRadioButtonClick matches against
                // exactly this format.
                radioButton.Name = string.Format("XChannel{0}RadioButton", chIndex);
                radioButton.Text = currentRecordingView.GetChannel(chIndex).MetaData.Caption;
                radioButton.Click += new EventHandler(XAxisRadioButtonClick);
                // A channel is marked only in XY mode and only if it is the current X channel.
                if ((currentRecordingView.Common.XyGraphic) && (currentRecordingView.Common.XChannel == chIndex))
                {
                    radioButton.Checked = true;
                }
                host = new ToolStripControlHost(radioButton);
                ctxMenu.Items.Add(host);
            }
            return ctxMenu;
        }

        /// <summary>
        /// RightY
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip CreateRightYAxisContextMenu()
        {
            System.Windows.Forms.ContextMenuStrip ctxMenu = CreateContextMenu();
            for (int chIndex = 0; chIndex < currentRecordingView.Common.MetaData.ChannelCount; chIndex++)
            {
                // One checkable item per channel, checked only when the channel is visible and
                // already shows its right scale.
                ToolStripMenuItem item = new ToolStripMenuItem(currentRecordingView.GetChannel(chIndex).MetaData.Caption);

                // The RightItemChannel{n} format is matched in YAxisItemCheckedChanged; a change
                // here must be made there too.
                item.Name = string.Format("RightItemChannel{0}", chIndex);
                item.CheckOnClick = true;
                item.Checked = currentRecordingView.GetChannel(chIndex).ShowRightScale && currentRecordingView.GetChannel(chIndex).IsVisible;
                // With CheckOnClick set, a click flips Checked and this handler reads the new
                // state from item.Checked.
                item.CheckedChanged += new EventHandler(YAxisItemCheckedChanged);
                ctxMenu.Items.Add(item);
            }
            return ctxMenu;
        }

        private void ShowRightYAxisContextMenu(System.Drawing.Point p)
        {
            System.Windows.Forms.ContextMenuStrip ctxMenu = CreateRightYAxisContextMenu();
            ctxMenu.Show(graphicViewPictureBox.PointToScreen(p));
        }

        /// <summary>
        /// Lefty
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip CreateLeftYAxisContextMenu()
        {
            System.Windows.Forms.ContextMenuStrip ctxMenu = CreateContextMenu();
            for (int chIndex = 0; chIndex < currentRecordingView.Common.MetaData.ChannelCount; chIndex++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(currentRecordingView.GetChannel(chIndex).MetaData.Caption);

                // Same scheme as the right menu, using LeftItemChannel{n} and ShowLeftScale.
                item.Name = string.Format("LeftItemChannel{0}", chIndex);
                item.CheckOnClick = true;
                item.Checked = currentRecordingView.GetChannel(chIndex).ShowLeftScale && currentRecordingView.GetChannel(chIndex).IsVisible;
                item.CheckedChanged += new EventHandler(YAxisItemCheckedChanged);
                ctxMenu.Items.Add(item);
            }
            return ctxMenu;
        }

        private void ShowLeftYAxisContextMenu(System.Drawing.Point p)
        {
            System.Windows.Forms.ContextMenuStrip ctxMenu = CreateLeftYAxisContextMenu();
            ctxMenu.Show(graphicViewPictureBox.PointToScreen(p));
        }

        /// <summary>
        /// Graphic
        /// </summary>
        /// <param name="remarkIndex"></param>
        /// <param name="mousePoint"></param>
        private System.Windows.Forms.ContextMenuStrip CreateGraphicContextMenu(int remarkIndex, System.Drawing.Point mousePoint)
        {
            System.Windows.Forms.ContextMenuStrip ctxMenu = CreateContextMenu();
            ToolStripMenuItem item;

            // Remark entries appear only for time-based graphs.
            if (!currentRecordingView.Common.XyGraphic)
            {
                // Over a remark the menu offers edit and delete, both carrying the remark index in
                // Tag; elsewhere it offers create, carrying the click point so it can be turned
                // into a record number.
                if (remarkIndex >= 0)
                {
                    item = new ToolStripMenuItem(Texts.MfEditRemark);
                    item.Image = global::MelriNo.HmgWin.Properties.Resources.Remark_16;
                    item.Name = "EditRemarkItem";
                    item.Click += EditRemarkToolStripMenuItemClick;
                    item.Tag = remarkIndex;
                    ctxMenu.Items.Add(item);

                    item = new ToolStripMenuItem(Texts.MfDeleteRemark);
                    item.Image = global::MelriNo.HmgWin.Properties.Resources.DeleteRemark_16;
                    item.Name = "DeleteRemarkItem";
                    item.Click += DeleteRemarkToolStripMenuItemClick;
                    item.Tag = remarkIndex;
                    ctxMenu.Items.Add(item);
                    ctxMenu.Items.Add("-");
                }
                else
                {
                    item = new ToolStripMenuItem(Texts.MfCreateRemark);
                    item.Image = global::MelriNo.HmgWin.Properties.Resources.Remark_16;
                    item.Name = "CreateRemarkItem";
                    item.Click += CreateRemarkToolStripMenuItemClick;
                    // The Tag holds a System.Drawing.Point; CreateRemarkToolStripMenuItemClick
                    // casts it back to exactly that type.
                    item.Tag = mousePoint;
                    ctxMenu.Items.Add(item);
                    ctxMenu.Items.Add("-");
                }
            }

            // Captions are copied from the main menu items so they follow the current language.
            item = new ToolStripMenuItem(fullScaleToolStripMenuItem.Text);
            item.Image = global::MelriNo.HmgWin.Properties.Resources.FullScale_24;
            item.Name = "FullScaleItem";
            item.Click += new EventHandler(FullScaleToolStripMenuItemClick);
            ctxMenu.Items.Add(item);

            item = new ToolStripMenuItem(scaleToolStripMenuItem.Text);
            item.Image = global::MelriNo.HmgWin.Properties.Resources.Scale_16;
            item.Name = "OptimalScaleItem";
            item.Click += new EventHandler(ScaleToolStripMenuItemClick);
            ctxMenu.Items.Add(item);

            ctxMenu.Items.Add("-");

            item = new ToolStripMenuItem(trackerToolStripMenuItem.Text);
            item.Image = global::MelriNo.HmgWin.Properties.Resources.Tracker_24;
            item.Name = "TrackerCheckBoxItem";
            // The tool entries are checkable; their initial checks mirror graphicTool.Mode and
            // every change goes to ToolCheckBoxCheckedChanged.
            item.CheckOnClick = true;
            item.Checked = GraphicToolIsSelected(GraphicToolEnum.Tracker);
            // Trackers are disabled for XY graphs, matching the main menu.
            item.Enabled = !currentRecordingView.Common.XyGraphic;
            item.CheckedChanged += new EventHandler(ToolCheckBoxCheckedChanged);
            ctxMenu.Items.Add(item);

            item = new ToolStripMenuItem(deltaTrackerToolStripMenuItem.Text);
            item.Image = global::MelriNo.HmgWin.Properties.Resources.DeltaTracker_16;
            item.Name = "DeltaTrackerCheckBoxItem";
            item.CheckOnClick = true;
            item.Checked = GraphicToolIsSelected(GraphicToolEnum.DeltaTracker);
            item.Enabled = !currentRecordingView.Common.XyGraphic;
            item.CheckedChanged += new EventHandler(ToolCheckBoxCheckedChanged);
            ctxMenu.Items.Add(item);

            item = new ToolStripMenuItem(zoomToolStripMenuItem.Text);
            item.Image = global::MelriNo.HmgWin.Properties.Resources.ZoomIn_16;
            item.Name = "ZoomInCheckBoxItem";
            item.CheckOnClick = true;
            item.Checked = GraphicToolIsSelected(GraphicToolEnum.Zoom);
            item.CheckedChanged += new EventHandler(ToolCheckBoxCheckedChanged);
            ctxMenu.Items.Add(item);

            item = new ToolStripMenuItem(shiftXyToolStripMenuItem.Text);
            item.Image = global::MelriNo.HmgWin.Properties.Resources.Hand_16;
            item.Name = "ShiftXyCheckBoxItem";
            item.CheckOnClick = true;
            item.Checked = GraphicToolIsSelected(GraphicToolEnum.ShiftXy);
            item.CheckedChanged += new EventHandler(ToolCheckBoxCheckedChanged);
            ctxMenu.Items.Add(item);

            ctxMenu.Items.Add("-");

            item = new ToolStripMenuItem(viewBackToolStripMenuItem.Text);
            item.Image = global::MelriNo.HmgWin.Properties.Resources.ViewBack_24;
            item.Name = "BackItem";
            // Back and forward are enabled from the view's history at the moment the menu is
            // built.
            item.Enabled = currentRecordingView.BackIsPossible;
            item.Click += new EventHandler(ViewBackToolStripMenuItemClick);
            ctxMenu.Items.Add(item);

            item = new ToolStripMenuItem(viewForwardToolStripMenuItem.Text);
            item.Image = global::MelriNo.HmgWin.Properties.Resources.ViewForeward_24;
            item.Name = "ForwardItem";
            item.Enabled = currentRecordingView.ForwardIsPossible;
            item.Click += new EventHandler(ViewForwardToolStripMenuItemClick);
            ctxMenu.Items.Add(item);
            return ctxMenu;
        }


        /// <summary>
        /// edit remark from context menu
        /// </summary>
        private void EditRemarkToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The tool is reset before any remark dialog, as for the other remark commands.
            SetGraphicTool(GraphicToolEnum.None);
            // The index comes from the Tag set when the menu was built.
            EditRemark((int)(sender as ToolStripMenuItem).Tag);
        }

        /// <summary>
        /// delete remark from context menu
        /// </summary>
        private void DeleteRemarkToolStripMenuItemClick(object sender, EventArgs e)
        {
            SetGraphicTool(GraphicToolEnum.None);
            DeleteRemark((int)(sender as ToolStripMenuItem).Tag);
        }

        /// <summary>
        /// new remark from context menu
        /// </summary>
        private void CreateRemarkToolStripMenuItemClick(object sender, EventArgs e)
        {
            SetGraphicTool(GraphicToolEnum.None);
            // A recording takes at most 32 remarks here: at that count an error is shown and
            // nothing is created.
            if (currentRecording.Remarks.Count == 32)
            {
                StandardWindows.ShowResultMessage(new ResultClass(Texts.MfErrorMaxRemarks));
                return;
            }

            System.Drawing.Point point = (System.Drawing.Point)(sender as ToolStripMenuItem).Tag;
            PointStruct mousePoint = new PointStruct(point.X, point.Y);
            // Turns the click's x pixel into a record: NormalizeX maps the pixel, CustomizeValue
            // turns it into a time on the view's time axis, and GetIndex picks the record nearest
            // that time, so a click between two samples lands on the closer one.
            double time = currentRecordingView.Time.CustomizeValue(graphicView.NormalizeX((float)point.X));
            int recordNumber = currentRecordingView.Time.GetIndex(time, TimeViewClass.FitModeEnum.NearestValue);
            CreateRemark(recordNumber);
        }

        private ContextMenuStrip CreateContextMenu()
        {            
            // Every context menu is built with the system control colour as its background.
            ContextMenuStrip menu = new ContextMenuStrip() { BackColor = SystemColors.Control };
            menu.Closed += (s, args) => BeginInvoke(new MethodInvoker(menu.Dispose));
            return menu;
        }

        /// <summary>
        /// Show graphic context menu
        /// </summary>
        /// <param name="mousePoint">mouse point</param>
        private void ShowGraphicContextMenu(System.Drawing.Point mousePoint, int remarkIndex)
        {
            ContextMenuStrip ctxMenu = CreateGraphicContextMenu(remarkIndex, mousePoint);
            // The point is converted from graph picture box coordinates to screen coordinates.
            ctxMenu.Show(graphicViewPictureBox.PointToScreen(mousePoint));
        }

        /// <summary>
        /// checkbox checked changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            // A newly checked entry selects its tool by item name; unchecking any entry turns all
            // tools off. The names must match those set in CreateGraphicContextMenu.
            if (item.Checked)
            {
                if (item.Name == "TrackerCheckBoxItem")
                {
                    SetGraphicTool(GraphicToolEnum.Tracker);
                }
                else if (item.Name == "DeltaTrackerCheckBoxItem")
                {
                    SetGraphicTool(GraphicToolEnum.DeltaTracker);
                }
                else if (item.Name == "ZoomInCheckBoxItem")
                {
                    SetGraphicTool(GraphicToolEnum.Zoom);
                }
                else if (item.Name == "ShiftXyCheckBoxItem")
                {
                    SetGraphicTool(GraphicToolEnum.ShiftXy);
                }
            }
            else
            {
                SetGraphicTool(GraphicToolEnum.None);
            }
            // Redraws so the graph shows the new tool at once.
            graphicView.Refresh();
        }

        /// <summary>
        /// radio button checked changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XAxisRadioButtonClick(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            // Time switches XY mode off; a channel name switches it on with that channel as X.
            // Example: XChannel2RadioButton sets XyGraphic true and XChannel to 2.
            if (radioButton.Name == "timeRadioButton")
            {
                currentRecordingView.Common.XyGraphic = false;
            }
            else
            {
                for (int chIndex = 0; chIndex < currentRecordingView.Common.MetaData.ChannelCount; chIndex++)
                {
                    if (radioButton.Name == string.Format("XChannel{0}RadioButton", chIndex))
                    {
                        currentRecordingView.Common.XyGraphic = true;
                        currentRecordingView.Common.XChannel = chIndex;
                        break;
                    }
                }
            }
            // After the redraw the menu is closed through the radio button's parent, which here is
            // the context menu strip.
            graphicView.Refresh();
            (radioButton.Parent as ContextMenuStrip).Close();
        }

        /// <summary>
        /// check box checked changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void YAxisItemCheckedChanged(object sender, EventArgs e)
        {
            // Each channel is tested against both name formats, so one handler serves both Y axis
            // menus and only the matching channel's flag changes. Example: LeftItemChannel1 sets
            // ShowLeftScale of channel 1.
            for (int chIndex = 0; chIndex < currentRecordingView.Common.MetaData.ChannelCount; chIndex++)
            {
                ToolStripMenuItem item = sender as ToolStripMenuItem;
                if (item.Name == string.Format("LeftItemChannel{0}", chIndex))
                {
                    currentRecordingView.GetChannel(chIndex).ShowLeftScale = item.Checked;
                }
                else if (item.Name == string.Format("RightItemChannel{0}", chIndex))
                {
                    currentRecordingView.GetChannel(chIndex).ShowRightScale = item.Checked;
                }
            }
            // Invalidating the picture box schedules a repaint instead of refreshing the graphic
            // view directly.
            graphicViewPictureBox.Invalidate();
        }

        /// <summary>
        /// resize
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainFormSizeChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// click on channel
        /// </summary>
        private void LegendChannelClick(object sender, EventArgs e)
        {
            // The third dialog argument is the Tag value: 0 for a legend click beside every
            // channel, otherwise the channel index plus three.
            new RecordingViewDialog(currentRecordingView, 0, (int)(sender as ToolStripMenuItem).Tag).ShowModal();
        }

        //----- Menuitem - View
        /// <summary>
        /// Menuitem - View - Back
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewBackToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Menu items reuse the toolbar handlers so both paths reset the tool and act alike.
            ToolbarViewBackItemClick(sender, e);
        }

        /// <summary>
        /// Menuitem View - Forward
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewForwardToolStripMenuItemClick(object sender, EventArgs e)
        {
            ToolbarViewForwardItemClick(sender, e);
        }

        /// <summary>
        /// Menuitem View Table -> Voll skalieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FullScaleToolStripMenuItemClick(object sender, EventArgs e)
        {
            ToolbarFullScaleItemClick(sender, e);
        }

        /// <summary>
        /// Menuitem View Table -> Skalieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScaleToolStripMenuItemClick(object sender, EventArgs e)
        {
            ToolbarScaleItemClick(sender, e);
        }

        /// <summary>
        /// Menuitem Datei - Export
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Export is handed the whole document manager, not only the current recording,
            // together with the stored export settings.
            ExportDialogClass dialog = new ExportDialogClass(this.documentManager, exportSettings);
            dialog.ShowModal();
        }

        /// <summary>
        /// Menuitem Datei - Export - Ordner
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FolderExportToolStripMenuItemClick(object sender, System.EventArgs e)
        {
            // not used
        }

        /// <summary>
        /// Menuitem Hilfe - Info
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AboutToolStripMenuItemClick(object sender, EventArgs e)
        {
            // A new dialog is created only when Show reports none to show under this key; the key
            // includes Name so each window has its own.
            if (!DialogManager.Show(Name + ".InfoDialog"))
            {
                new InfoDialogClass(Name + ".InfoDialog").Show();
            }
        }

        /// <summary>
        /// Optionsdialog öffnen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OptionsToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (!DialogManager.Show(Name + ".OptionsDialog"))
            {
                // After OK the language is reapplied, so a changed language setting relabels the
                // window at once.
                OptionsDialogClass dialog = new OptionsDialogClass(Name + ".OptionsDialog", options);
                if (dialog.ShowModal() == MessageResultEnum.Ok)
                {
                    // reinit language
                    ReinitLanguage();
                }
            }
        }

        /// <summary>
        /// Before closing, close all open documents, dialogs or abort close finally.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainFormClosing(object sender, FormClosingEventArgs e)
        {
            // First every dialog registered under this window's Name is closed; if any refuses,
            // closing is cancelled. Only then are the documents closed, and a false result there
            // also cancels.
            e.Cancel = !DialogManager.CloseByNamePath(Name);
            if (!e.Cancel)
            {
                e.Cancel = !documentManager.CloseAllDocuments();
            }
        }

        /// <summary>
        /// Favoritenverwaltung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarFavoritesClick(object sender, EventArgs e)
        {
            // One modeless favourites dialog per window; if it is already open it is just shown
            // again. A favourite chosen in it is applied later by ApplicationIdle.
            if (!MelriNo.Forms.DialogManager.Show(this.Name + ".FavoritesManagerDialog"))
            {
                new FavoritesManagerDialogClass(this.Name + ".FavoritesManagerDialog", currentRecording).Show();
            }
        }

        /// <summary>
        /// is used for serial communication
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceManagerToolStripMenuItemClick(object sender, EventArgs e)
        {
            // With tracing enabled a trace dialog is opened first, so the connection created below
            // can be handed to it.
            if(options.ShowTrace && !DialogManager.Show(Name + ".TraceDialog"))
            {
                new TraceDialogClass(Name + ".TraceDialog").Show();
            }

            // Only without a connected device is the manager reset and the connection dialog
            // shown; Cancel stops here with nothing connected.
            if (connectionManager.ConnectedDevice == ConnectedDeviceEnum.None)
            {
                // init connection
                connectionManager.Reset();
                MultiConnectionDialogClass connectionDialog = new MultiConnectionDialogClass(Name + ".MultiConnectionDialog", connectionManager, portSettings, connectionManager.HsiDevice, options.ShowTrace);
                if (connectionDialog.ShowModal() == MessageResultEnum.Cancel)
                {
                    return;
                }
            }
            // connection success
            if( connectionManager.ConnectedDevice == ConnectedDeviceEnum.Hmg4k )
            {
                // If the measurement values dialog is already open it is only shown again and
                // nothing is set up anew.
                if( !DialogManager.Show(Name +".Hmg4000MeasurementValuesDialog") )
                {
                    // A new connection object is built on the port the connection manager opened;
                    // for a slow connection its default response timeout is raised to 30 seconds.
                    connectionManager.Hmg4kDevice.Connection = new BpConnectionClass(connectionManager.Port);
                    if (connectionManager.SlowConnection)
                    {
                        (connectionManager.Hmg4kDevice.Connection as BpConnectionClass).DefaultResponseTimeout = TimeSpan.FromSeconds(30.0d);
                    }
                    connectionManager.Hmg4kDevice.DeviceId = connectionManager.ConnectedDeviceId;
                    if (connectionManager.ConnectedDevice == ConnectedDeviceEnum.Hmg4k)
                    {
                        // An open trace dialog is handed the new connection.
                        TraceDialogClass traceDialog = DialogManager.Get(Name + ".TraceDialog") as TraceDialogClass;
                        if (traceDialog != null)
                        {
                            traceDialog.Connection = connectionManager.Hmg4kDevice.Connection;
                        }
                    }
                    // inital read device values
                    ResultClass res = new InitializeMeasurementValuesJobClass(connectionManager.Hmg4kDevice).Execute();
                    // The device values are read once before the dialog opens; on failure the port
                    // is released through ManagerDialogClosed and the error shown.
                    if (res)
                    {
                        // ManagerDialogClosed is passed as the dialog's close callback, so closing
                        // the dialog later releases the port and resets the manager.
                        new MeasurementValuesDialogClass(this.Text, Name + ".Hmg4000MeasurementValuesDialog", connectionManager.Hmg4kDevice, new DialogEventHandler(ManagerDialogClosed), documentManager, referenceRecordingManager).Show();
                    }
                    else
                    {
                        ManagerDialogClosed(null, null);
                        StandardWindows.ShowResultMessage(res);
                    }
                }
            }
            else
            {
                // Any device other than Hmg4k is reported with its id, and the port is released at
                // once.
                StandardWindows.ShowResultMessage(new ResultClass(string.Format(Texts.MfDeviceNotSupported, connectionManager.ConnectedDeviceId.Value)));
                ManagerDialogClosed(null, null);
            }
        }

        private void ManagerDialogClosed(DialogClass sender, EventArgs e)
        {
            // The port is stopped and closed inside try; the finally always drops it and resets
            // the manager, even if Stop or Close throws, while such an exception still propagates
            // to the caller.
            try
            {
                // Launcherstop
                connectionManager.Port.Launcher.Stop();
                connectionManager.Port.Close();
            }
            finally
            {
                connectionManager.Port = null;
                connectionManager.Reset();
            }
        }

        /// <summary>
        /// gehe zu Menü Datei - drucken
        /// </summary>
        private void CreatePdfToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The PDF dialog gets the current recording together with the graphic view's tracker.
            new CreatePdfDialogClass(Name + ".CreatePdfDialolg", currentRecording, this.graphicView.Tracker).ShowModal();
        }

        /// <summary>
        /// Dialog um importierte Datei zu untersuchen, oder einzulesen
        /// </summary>
        /// <param name="filePath"></param>
        private void StartImportRecordingDialog(PathClass filePath)
        {
            ImportRecordingClass import = new ImportRecordingClass();
            // The file is parsed before any dialog opens; a failed load shows its result and
            // nothing else happens.
            ResultClass res = import.LoadFromFile(filePath);
            if (!res)
            {
                StandardWindows.ShowResultMessage(res);
            }
            else
            {
                ImportRecordingDialogClass importDialog = new ImportRecordingDialogClass(Name + ".ImportRecordingDialog", import);
                if (importDialog.ShowModal() == MessageResultEnum.Ok)
                {
                    // Only an OK result adds the built recording as a new document.
                    documentManager.AddDocument(importDialog.Recording);
                }
            }
        }

        private void ImportToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The filter accepts every file; txt is passed as the default extension.
            PathClass filePath = StandardWindows.PromptForSingleOpen("txt", string.Format("{0}|*.*", Texts.MfFilterImport0));
            // A cancelled prompt gives a null or empty path, and then nothing happens.
            if (!PathClass.IsNullOrEmpty(filePath))
            {
                StartImportRecordingDialog(filePath);
            }
        }

        /// <summary>
        /// Accept dropped files and recordings dragged from another window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            // LeaveForm is reset on every enter, so a drag that leaves and re-enters this window
            // counts as not having left.
            LeaveForm = false;
            // Files from outside and documents dragged from a recordings list are accepted; any
            // other data is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) || e.Data.GetDataPresent(DataFormats.Serializable))
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Open dropped files or add a recording dragged from another window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                // Each dropped file is routed by extension: recordings are opened, import files go
                // through the import dialog, and other files, CAN traces included, are skipped.
                foreach (string file in files)
                {
                    PathClass path = (PathClass)file;
                    if (RecordingUtilities.IsRecordingExtension(path.Extension))
                    {
                        documentManager.OpenDocument(path);
                    }
                    else if (RecordingUtilities.IsImportFileExtension(path.Extension))
                    {
                        StartImportRecordingDialog(path);
                    }
                }
            }
            else if (e.Data.GetDataPresent(DataFormats.Serializable) && !StartDrag)
            {
                // Reached only when the drag did not start in this window, so a document dropped
                // back on its own window is not added a second time.
                IDocument document = (IDocument)e.Data.GetData(DataFormats.Serializable);
                documentManager.AddDocument(document);
            }
        }

        /// <summary>
        /// Toggle the graphic tool.
        /// </summary>
        /// <param name="graphicToolEnum"></param>
        private void UpdateGraphicTool(GraphicToolEnum graphicToolEnum)
        {
            // Selecting the active tool again turns it off.
            if (GraphicToolIsSelected(graphicToolEnum))
            {
                SetGraphicTool(GraphicToolEnum.None);
            }
            else
            {
                SetGraphicTool(graphicToolEnum);
            }
        }

        private void gefiltertenKanalHinzufügenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The filter dialog works on the current view and the graphic view.
            ChannelFilterDialogClass filterDlg = new ChannelFilterDialogClass("FilterChannelDialog", currentRecordingView, graphicView);
            if (filterDlg.ShowModal() == MessageResultEnum.Cancel)
            {
                graphicView.Refresh();
            }
        }

        private void deleteChannelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteChannelDialogClass deleteDlg = new DeleteChannelDialogClass("DeleteChannelDialog", currentRecordingView);
            // The graph is redrawn after a channel was deleted with OK.
            if (deleteDlg.ShowModal() == MessageResultEnum.Ok)
            {
                graphicView.Refresh();
            }
        }

        private void createPictureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows an image of the current graph in a picture dialog.
            new PictureDialogClass("", graphicView.GetImage()).Show();
        }

        private void searchForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            // Major and minor product versions are formatted with two digits each, for example
            // version 4.2 gives 04.02.
            new CheckForUpdatesDialogClass("CheckForUpdatesDialog", softwareUpdateManager, string.Format("{0:00}.{1:00}", versionInfo.ProductMajorPart, versionInfo.ProductMinorPart)).ShowModal();
        }

        //----------------------------------
        public bool LeaveForm { get; private set; }
        /// <summary>
        /// StartDrag is true only while DoDragDrop runs from this window's list; LeaveForm records
        /// whether that drag left the window.
        /// </summary>
        public bool StartDrag { get; private set; }

        /// <summary>
        /// Canbus trace
        /// </summary>
        CanTraceViewForm canTraceViewForm;
        /// <summary>
        /// One trace window per main window: it is created on first use, then shown and activated
        /// on each request.
        /// </summary>
        private void canTraceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (canTraceViewForm == null)
            {
                canTraceViewForm = new CanTraceViewForm(this.Name + ".CanTraceViewForm");
                // Closing the trace form clears the reference, so the next request creates a new
                // one.
                canTraceViewForm.FormClosing += new FormClosingEventHandler(CanTraceViewFormFormClosing);
            }
            canTraceViewForm.Show();
            canTraceViewForm.Activate();
        }

        private void CanTraceViewFormFormClosing(object sender, FormClosingEventArgs e)
        {
            canTraceViewForm = null;
        }

        private void calcChannelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Calculated channels are added through the dialog, which works on the current view
            // and the graphic view.
            CalculateChannelDialogClass calcDlg = new CalculateChannelDialogClass("CalculateChannelDialog", currentRecordingView, graphicView);
            calcDlg.ShowModal();
        }

        private void firmwareUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With a connected device it is initialised first and the update dialog gets it;
            // without one the dialog opens with a null device.
            if (connectionManager.ConnectedDevice == ConnectedDeviceEnum.Hmg4k)
            {
                // The measurement values dialog polls on the port's launcher: held while this
                // job uses the connection from here.
                connectionManager.Port.Launcher.Pause();
                while (connectionManager.Port.Launcher.State != AsyncLauncherClass.StateEnum.Paused) Thread.Sleep(10);
                ResultClass initializeResult = new InitializeJobClass(connectionManager.Hmg4kDevice).Execute();
                connectionManager.Port.Launcher.Start();
                if (initializeResult)
                {
                    DeviceUpdateDialogClass updateDlg = new DeviceUpdateDialogClass(this.Name + ".DeviceUpdateDialog", connectionManager.Hmg4kDevice);
                    updateDlg.ShowModal();
                }
                else
                {
                    StandardWindows.ShowResultMessage(initializeResult);
                }
            }
            else
            {
                DeviceUpdateDialogClass updateDlg = new DeviceUpdateDialogClass(this.Name + ".DeviceUpdateDialog", null);
                updateDlg.ShowModal();
            }
        }
        
        private void measurementValuesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (connectionManager.ConnectedDevice == ConnectedDeviceEnum.Hmg4k)
            {
                // Reopens the existing measurement values dialog; only the connect command creates
                // it.
                DialogManager.Show(Name + ".Hmg4000MeasurementValuesDialog");
            }
        }

        /// <summary>
        /// Asks the application context for another main window.
        /// </summary>
        private void newInstanceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // create new main 
            appContext.CreateNewMainForm();
        }

        /// <summary>
        /// Init new drag
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void openRecordingListBox_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts as soon as the mouse moves with the left button held over a non-empty
            // list.
            if ((e.Button == MouseButtons.Left) && (((ListBox)sender).Items.Count != 0))
            {
                
                int index = openRecordingListBox.IndexFromPoint(e.Location);

                //Make sure they are actually over an item
                if (index == -1)
                {
                    // No drag when the pointer is not over an item.
                    return;
                }

                // The dragged item is selected and pushed to the manager directly, so
                // SelectedDocument is the dragged recording.
                openRecordingListBox.SelectedIndex = index;
                listBox1_SelectedIndexChanged(openRecordingListBox, new EventArgs());
                // The document object itself goes into the data object under the Serializable
                // format, which MainForm_DragDrop of the receiving window reads back.
                DataObject dragData = new DataObject(DataFormats.Serializable, documentManager.SelectedDocument);
                LeaveForm = false;
                StartDrag = true;
                // DoDragDrop blocks until the drop ends. If something accepted it and the drag had
                // left this window, the document is removed here. Example: dropping on a second
                // window adds it there, returns a non-None effect and removes it here; dropping
                // back on this window leaves LeaveForm false and keeps it.
                if (DoDragDrop(dragData, DragDropEffects.Move) != DragDropEffects.None)
                {
                    if (LeaveForm)
                    {
                        documentManager.RemoveDocument(documentManager.SelectedDocument);
                    }
                }
                // Reset so later drops from other windows are accepted again.
                StartDrag = false;
            }
        }

        private void MainForm_DragLeave(object sender, EventArgs e)
        {
            // Marks that the current drag left this window; a later DragEnter clears it again.
            LeaveForm = true;
        }

        private void favoritesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolbarFavoritesClick(sender, e);
        }

        private void MainForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Escape, character 27, cancels the active tool; KeyPreview on the form lets this fire
            // whichever control has focus, and the null check covers the time before any graph
            // exists.
            if (graphicView != null && e.KeyChar == 27)
            {
                // ESC key pressed
                SetGraphicTool(GraphicToolEnum.None);
            }
        }

        private void toolbarRemarksItem_Click(object sender, EventArgs e)
        {
            SetGraphicTool(GraphicToolEnum.None);
            // The toolbar command opens the remarks dialog with -1 instead of a remark index.
            EditRemark(-1);
        }

        /// <summary>
        /// Pops up the create new remark dialog
        /// </summary>
        /// <param name="recordNumber">index of the remark</param>
        private void CreateRemark(int recordNumber)
        {
            // The graph is redrawn after the dialog closes, whatever its result.
            AddRemarkDialogClass remarkDialog = new AddRemarkDialogClass("AddRemarkDialog", recordNumber, currentRecordingView);
            remarkDialog.ShowModal();
            graphicView.Refresh();
        }

        /// <summary>
        /// Pops up the edit remark dialog with all remarks and the selected remark at index
        /// </summary>
        /// <param name="index">index of the remark</param>
        private void EditRemark(int index)
        {
            // The graph is redrawn after the dialog closes, whatever its result.
            RemarksDialogClass remarksDialog = new RemarksDialogClass("RemarksDialog", index, currentRecordingView, graphicView);
            remarksDialog.ShowModal();
            graphicView.Refresh();
        }

        /// <summary>
        /// remove remark
        /// </summary>
        /// <param name="index"></param>
        private void DeleteRemark(int index)
        {
            // Deletes the remark by index at once, without asking.
            currentRecording.Remarks.Delete(index);
            graphicView.Refresh();
        }

        /// <summary>
        /// If the mouse is over a remark marker
        /// shows a remark text as hint.
        /// </summary>
        /// <param name="sender">the control sender</param>
        /// <param name="e">event Parameters</param>
        private void graphicViewPictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (currentRecording == null)
            {
                return;
            }
            // Keeps the latest position in the field for other handlers.
            mousePoint = new PointStruct(e.X, e.Y);
            CursorConverter conv = new CursorConverter();

            if (graphicView.IsMouseOverGraphs(mousePoint))
            {
                if (!currentRecordingView.Common.XyGraphic)
                {
                    // Hovering uses the marker hit test, while clicks and double-clicks use
                    // MouseIsOverRemark.
                    int hoveredRemarkIndex = graphicView.Remarks.MouseIsOverMarker(mousePoint);
                    if (hoveredRemarkIndex >= 0)
                    {
                        // The tooltip text is set only when the hovered remark changes, not on
                        // every move over the same marker.
                        if (mouseOverRemarkIndex != hoveredRemarkIndex)
                        {
                            mouseOverRemarkIndex = hoveredRemarkIndex;
                            tt.SetToolTip((sender as PictureBox), graphicView.Remarks.GetFullRemarkText(hoveredRemarkIndex));
                        }
                    }
                    else
                    {
                        // Leaving a marker hides the tooltip and resets the index, so returning to
                        // the same marker sets the text again.
                        mouseOverRemarkIndex = -1;
                        tt.Hide((sender as PictureBox));
                    }
                }
                else
                {
                    // In XY mode remarks are not shown, so the index is reset.
                    mouseOverRemarkIndex = -1;
                }
            }
            else
            {
                mouseOverRemarkIndex = -1;
            }
        }

        /// <summary>
        /// Readonly instance of the Document Manager
        /// </summary>
        public FormsDocumentManagerClass DocumentManager{ get { return documentManager;}}

        private void attachmentsItem_Click(object sender, EventArgs e)
        {
            if (currentRecording != null)
            {
                // Opens the attachment dialog for the current recording; without one nothing
                // happens.
                AttachmentsDialogClass dialog = new AttachmentsDialogClass("AttachmentsDialog", currentRecording);
                dialog.ShowModal();
            }
        }

        private void extractRecordingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentRecordingView != null)
            {
                // The extracted part is added as a new document of its own.
                RecordingClass extractedRecording = currentRecordingView.ExtractRecording();
                this.documentManager.AddDocument(extractedRecording);
            }
        }

        private void remarksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolbarRemarksItem_Click(sender, e);
        }

        private void attachmentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            attachmentsItem_Click(sender, e);
        }

        private void graphicViewPictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (currentRecording == null)
            {
                return;
            }

            mousePoint = new PointStruct(e.X, e.Y);
            CursorConverter conv = new CursorConverter();

            // A double-click on a remark opens it for editing, in either graph mode; elsewhere
            // nothing happens.
            int hoveredRemarkIndex = graphicView.Remarks.MouseIsOverRemark(mousePoint);
            if (hoveredRemarkIndex >= 0)
            {
                SetGraphicTool(GraphicToolEnum.None);
                EditRemark(hoveredRemarkIndex);
            }

        }

        private void toolbarCommentItem_Click(object sender, EventArgs e)
        {
            if (currentRecording != null)
            {
                // Opens the comment dialog of the current recording; without one nothing happens.
                new MelriNo.Recording.Forms.CommentDialogClass(currentRecording).ShowModal();
            }
        }

        private void commentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolbarCommentItem_Click(sender, e);
        }

        private void referenceRecordingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reference settings are edited with access to all open documents and to the graph for
            // redrawing.
            new ReferenceRecordingSettingsDialog("ReferenceRecordingDialog", referenceRecordingManager, documentManager, graphicView).ShowModal();
        }

        private void curveOverlayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Curve overlay works across the open documents and draws into the graphic view.
            CurveOverlayDialogClass dlg = new CurveOverlayDialogClass("CurveOverlayDialog", documentManager, graphicView);
            dlg.ShowModal();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit dispose, then the base form releases its
            // own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: builds the menus, toolbar, split containers and picture boxes and wires
        /// their events to the handlers above. It sets Name to MainForm, which the constructor
        /// extends afterwards, and enables AllowDrop and KeyPreview, which the drag and Escape
        /// handlers need.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openRecordingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.attachmentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.folderExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.createPdfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.closeRecordingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllRecordingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.recentFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.channelFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calcChannelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.curveOverlayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteChannelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.remarksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.commentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.extractRecordingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.referenceRecordingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trackerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deltaTrackerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shiftXyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.createPictureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.informationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.favoritesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.fullScaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.viewBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewForwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.measurementValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firmwareUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.extrasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newInstanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.canTraceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarToolStrip = new System.Windows.Forms.ToolStrip();
            this.toolbarLoadRecordingItem = new System.Windows.Forms.ToolStripButton();
            this.toolbarCloseRecordingItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolbarAttachmentsItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolbarSettingsItem = new System.Windows.Forms.ToolStripButton();
            this.toolbarRecordingInformationsItem = new System.Windows.Forms.ToolStripButton();
            this.toolbarRecordingTableItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolbarRemarksItem = new System.Windows.Forms.ToolStripButton();
            this.toolbarCommentItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolbarTrackerItem = new System.Windows.Forms.ToolStripButton();
            this.toolbarDeltaTrackerItem = new System.Windows.Forms.ToolStripButton();
            this.toolbarZoomItem = new System.Windows.Forms.ToolStripButton();
            this.toolbarShiftXyItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolbarScaleItem = new System.Windows.Forms.ToolStripButton();
            this.toolbarFullScaleItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolbarFavoritesItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolbarViewBackItem = new System.Windows.Forms.ToolStripButton();
            this.toolbarViewForwardItem = new System.Windows.Forms.ToolStripButton();
            this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.openRecordingListBox = new System.Windows.Forms.ListBox();
            this.openRecordingCaptionLabel = new System.Windows.Forms.Label();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.graphicViewSplitContainer = new System.Windows.Forms.SplitContainer();
            this.graphicViewPictureBox = new System.Windows.Forms.PictureBox();
            this.legendScrollPanel = new System.Windows.Forms.Panel();
            this.legendPictureBox = new System.Windows.Forms.PictureBox();
            this.graphicViewCaptionPanel = new System.Windows.Forms.Panel();
            this.recordingCaptionLabel = new System.Windows.Forms.Label();
            this.mainMenuStrip.SuspendLayout();
            this.toolbarToolStrip.SuspendLayout();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.graphicViewSplitContainer.Panel1.SuspendLayout();
            this.graphicViewSplitContainer.Panel2.SuspendLayout();
            this.graphicViewSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graphicViewPictureBox)).BeginInit();
            this.legendScrollPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.legendPictureBox)).BeginInit();
            this.graphicViewCaptionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.deviceToolStripMenuItem,
            this.extrasToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.mainMenuStrip.Name = "mainMenuStrip";
            this.mainMenuStrip.Size = new System.Drawing.Size(996, 24);
            this.mainMenuStrip.TabIndex = 0;
            this.mainMenuStrip.Text = "mainMenuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openRecordingToolStripMenuItem,
            this.importToolStripMenuItem,
            this.toolStripMenuItem1,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.saveAllToolStripMenuItem,
            this.toolStripSeparator10,
            this.attachmentsToolStripMenuItem,
            this.toolStripMenuItem2,
            this.exportToolStripMenuItem,
            this.folderExportToolStripMenuItem,
            this.toolStripMenuItem3,
            this.createPdfToolStripMenuItem,
            this.toolStripMenuItem4,
            this.closeRecordingToolStripMenuItem,
            this.closeAllRecordingToolStripMenuItem,
            this.toolStripMenuItem5,
            this.recentFilesToolStripMenuItem,
            this.toolStripMenuItem6,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
            this.fileToolStripMenuItem.Text = "Datei";
            // 
            // openRecordingToolStripMenuItem
            // 
            this.openRecordingToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Open_16;
            this.openRecordingToolStripMenuItem.Name = "openRecordingToolStripMenuItem";
            this.openRecordingToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.openRecordingToolStripMenuItem.Text = "Öffnen";
            this.openRecordingToolStripMenuItem.Click += new System.EventHandler(this.OpenRecordingToolStripMenuItemClick);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Import_16;
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.importToolStripMenuItem.Text = "Importieren";
            this.importToolStripMenuItem.Click += new System.EventHandler(this.ImportToolStripMenuItemClick);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(166, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Save_24;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.saveToolStripMenuItem.Text = "save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItemClick);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.saveAsToolStripMenuItem.Text = "saveAs";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.SaveAsToolStripMenuItemClick);
            // 
            // saveAllToolStripMenuItem
            // 
            this.saveAllToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.SaveAll_16;
            this.saveAllToolStripMenuItem.Name = "saveAllToolStripMenuItem";
            this.saveAllToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.saveAllToolStripMenuItem.Text = "saveAll";
            this.saveAllToolStripMenuItem.Click += new System.EventHandler(this.SaveAllToolStripMenuItemClick);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(166, 6);
            // 
            // attachmentsToolStripMenuItem
            // 
            this.attachmentsToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Attachment_16;
            this.attachmentsToolStripMenuItem.Name = "attachmentsToolStripMenuItem";
            this.attachmentsToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.attachmentsToolStripMenuItem.Text = "attachments";
            this.attachmentsToolStripMenuItem.Click += new System.EventHandler(this.attachmentsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(166, 6);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Export_16;
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.exportToolStripMenuItem.Text = "export";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.ExportToolStripMenuItemClick);
            // 
            // folderExportToolStripMenuItem
            // 
            this.folderExportToolStripMenuItem.Name = "folderExportToolStripMenuItem";
            this.folderExportToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.folderExportToolStripMenuItem.Text = "folderExport";
            this.folderExportToolStripMenuItem.Visible = false;
            this.folderExportToolStripMenuItem.Click += new System.EventHandler(this.FolderExportToolStripMenuItemClick);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(166, 6);
            // 
            // createPdfToolStripMenuItem
            // 
            this.createPdfToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Pdf_16;
            this.createPdfToolStripMenuItem.Name = "createPdfToolStripMenuItem";
            this.createPdfToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.createPdfToolStripMenuItem.Text = "createPdf";
            this.createPdfToolStripMenuItem.Click += new System.EventHandler(this.CreatePdfToolStripMenuItemClick);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(166, 6);
            // 
            // closeRecordingToolStripMenuItem
            // 
            this.closeRecordingToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.DocumentCloseAlt_16;
            this.closeRecordingToolStripMenuItem.Name = "closeRecordingToolStripMenuItem";
            this.closeRecordingToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.closeRecordingToolStripMenuItem.Text = "closeRecording";
            this.closeRecordingToolStripMenuItem.Click += new System.EventHandler(this.CloseRecordingToolStripMenuItemClick);
            // 
            // closeAllRecordingToolStripMenuItem
            // 
            this.closeAllRecordingToolStripMenuItem.Name = "closeAllRecordingToolStripMenuItem";
            this.closeAllRecordingToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.closeAllRecordingToolStripMenuItem.Text = "closeAllRecording";
            this.closeAllRecordingToolStripMenuItem.Click += new System.EventHandler(this.CloseAllRecordingToolStripMenuItemClick);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(166, 6);
            // 
            // recentFilesToolStripMenuItem
            // 
            this.recentFilesToolStripMenuItem.Name = "recentFilesToolStripMenuItem";
            this.recentFilesToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.recentFilesToolStripMenuItem.Text = "RecentFiles";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(166, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.AppClose_16;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItemClick);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.channelFilterToolStripMenuItem,
            this.calcChannelToolStripMenuItem,
            this.curveOverlayToolStripMenuItem,
            this.deleteChannelToolStripMenuItem,
            this.toolStripSeparator11,
            this.remarksToolStripMenuItem,
            this.commentToolStripMenuItem,
            this.toolStripSeparator6,
            this.extractRecordingToolStripMenuItem,
            this.toolStripMenuItem12,
            this.referenceRecordingToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(75, 20);
            this.editToolStripMenuItem.Text = "Bearbeiten";
            // 
            // channelFilterToolStripMenuItem
            // 
            this.channelFilterToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Filter_16;
            this.channelFilterToolStripMenuItem.Name = "channelFilterToolStripMenuItem";
            this.channelFilterToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.channelFilterToolStripMenuItem.Text = "Gefilterten Kanal hinzufügen";
            this.channelFilterToolStripMenuItem.Click += new System.EventHandler(this.gefiltertenKanalHinzufügenToolStripMenuItem_Click);
            // 
            // calcChannelToolStripMenuItem
            // 
            this.calcChannelToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Calculate_16;
            this.calcChannelToolStripMenuItem.Name = "calcChannelToolStripMenuItem";
            this.calcChannelToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.calcChannelToolStripMenuItem.Text = "Beinzufügen";
            this.calcChannelToolStripMenuItem.Click += new System.EventHandler(this.calcChannelToolStripMenuItem_Click);
            // 
            // curveOverlayToolStripMenuItem
            // 
            this.curveOverlayToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Overlay_16;
            this.curveOverlayToolStripMenuItem.Name = "curveOverlayToolStripMenuItem";
            this.curveOverlayToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.curveOverlayToolStripMenuItem.Text = "Kurvenüberlagerung";
            this.curveOverlayToolStripMenuItem.Click += new System.EventHandler(this.curveOverlayToolStripMenuItem_Click);
            // 
            // deleteChannelToolStripMenuItem
            // 
            this.deleteChannelToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.DeleteChannel_16;
            this.deleteChannelToolStripMenuItem.Name = "deleteChannelToolStripMenuItem";
            this.deleteChannelToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.deleteChannelToolStripMenuItem.Text = "deleteChannel";
            this.deleteChannelToolStripMenuItem.Click += new System.EventHandler(this.deleteChannelToolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(221, 6);
            // 
            // remarksToolStripMenuItem
            // 
            this.remarksToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Remark_16;
            this.remarksToolStripMenuItem.Name = "remarksToolStripMenuItem";
            this.remarksToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.remarksToolStripMenuItem.Text = "remarks";
            this.remarksToolStripMenuItem.Click += new System.EventHandler(this.remarksToolStripMenuItem_Click);
            // 
            // commentToolStripMenuItem
            // 
            this.commentToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Comment_16;
            this.commentToolStripMenuItem.Name = "commentToolStripMenuItem";
            this.commentToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.commentToolStripMenuItem.Text = "comment";
            this.commentToolStripMenuItem.Click += new System.EventHandler(this.commentToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(221, 6);
            // 
            // extractRecordingToolStripMenuItem
            // 
            this.extractRecordingToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.ExtractRecording_16;
            this.extractRecordingToolStripMenuItem.Name = "extractRecordingToolStripMenuItem";
            this.extractRecordingToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.extractRecordingToolStripMenuItem.Text = "extractRecording";
            this.extractRecordingToolStripMenuItem.Click += new System.EventHandler(this.extractRecordingToolStripMenuItem_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(221, 6);
            // 
            // referenceRecordingToolStripMenuItem
            // 
            this.referenceRecordingToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.ReferenceRecording_16;
            this.referenceRecordingToolStripMenuItem.Name = "referenceRecordingToolStripMenuItem";
            this.referenceRecordingToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.referenceRecordingToolStripMenuItem.Text = "referenceRecording";
            this.referenceRecordingToolStripMenuItem.Click += new System.EventHandler(this.referenceRecordingToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.trackerToolStripMenuItem,
            this.deltaTrackerToolStripMenuItem,
            this.zoomToolStripMenuItem,
            this.shiftXyToolStripMenuItem,
            this.toolStripMenuItem8,
            this.createPictureToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(47, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // trackerToolStripMenuItem
            // 
            this.trackerToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Tracker_24;
            this.trackerToolStripMenuItem.Name = "trackerToolStripMenuItem";
            this.trackerToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.trackerToolStripMenuItem.Text = "Tracker";
            this.trackerToolStripMenuItem.Click += new System.EventHandler(this.TrackerToolStripMenuItemClick);
            // 
            // deltaTrackerToolStripMenuItem
            // 
            this.deltaTrackerToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.DeltaTracker_16;
            this.deltaTrackerToolStripMenuItem.Name = "deltaTrackerToolStripMenuItem";
            this.deltaTrackerToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.deltaTrackerToolStripMenuItem.Text = "deltaTracker";
            this.deltaTrackerToolStripMenuItem.Click += new System.EventHandler(this.DeltaTrackerToolStripMenuItemClick);
            // 
            // zoomToolStripMenuItem
            // 
            this.zoomToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.ZoomIn_16;
            this.zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
            this.zoomToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.zoomToolStripMenuItem.Text = "zoom";
            this.zoomToolStripMenuItem.Click += new System.EventHandler(this.ZoomToolStripMenuItemClick);
            // 
            // shiftXyToolStripMenuItem
            // 
            this.shiftXyToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Hand_16;
            this.shiftXyToolStripMenuItem.Name = "shiftXyToolStripMenuItem";
            this.shiftXyToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.shiftXyToolStripMenuItem.Text = "shiftXy";
            this.shiftXyToolStripMenuItem.Click += new System.EventHandler(this.ShiftXyToolStripMenuItemClick);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(140, 6);
            // 
            // createPictureToolStripMenuItem
            // 
            this.createPictureToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Screenshot_16;
            this.createPictureToolStripMenuItem.Name = "createPictureToolStripMenuItem";
            this.createPictureToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.createPictureToolStripMenuItem.Text = "createPicture";
            this.createPictureToolStripMenuItem.Click += new System.EventHandler(this.createPictureToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.informationToolStripMenuItem,
            this.tableToolStripMenuItem,
            this.toolStripMenuItem10,
            this.favoritesToolStripMenuItem,
            this.toolStripSeparator8,
            this.fullScaleToolStripMenuItem,
            this.scaleToolStripMenuItem,
            this.toolStripMenuItem7,
            this.viewBackToolStripMenuItem,
            this.viewForwardToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.viewToolStripMenuItem.Text = "view";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Settings_16;
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.settingsToolStripMenuItem.Text = "settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.ToolbarSettingsItemClick);
            // 
            // informationToolStripMenuItem
            // 
            this.informationToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Info_16;
            this.informationToolStripMenuItem.Name = "informationToolStripMenuItem";
            this.informationToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.informationToolStripMenuItem.Text = "information";
            this.informationToolStripMenuItem.Click += new System.EventHandler(this.ToolbarRecordingInformationsItemClick);
            // 
            // tableToolStripMenuItem
            // 
            this.tableToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.ViewTable_16;
            this.tableToolStripMenuItem.Name = "tableToolStripMenuItem";
            this.tableToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.tableToolStripMenuItem.Text = "table";
            this.tableToolStripMenuItem.Click += new System.EventHandler(this.ToolbarRecordingTableItemClick);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(134, 6);
            // 
            // favoritesToolStripMenuItem
            // 
            this.favoritesToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Favorites_16;
            this.favoritesToolStripMenuItem.Name = "favoritesToolStripMenuItem";
            this.favoritesToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.favoritesToolStripMenuItem.Text = "favorites";
            this.favoritesToolStripMenuItem.Click += new System.EventHandler(this.favoritesToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(134, 6);
            // 
            // fullScaleToolStripMenuItem
            // 
            this.fullScaleToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.FullScale_24;
            this.fullScaleToolStripMenuItem.Name = "fullScaleToolStripMenuItem";
            this.fullScaleToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.fullScaleToolStripMenuItem.Text = "fullScale";
            this.fullScaleToolStripMenuItem.Click += new System.EventHandler(this.FullScaleToolStripMenuItemClick);
            // 
            // scaleToolStripMenuItem
            // 
            this.scaleToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Scale_16;
            this.scaleToolStripMenuItem.Name = "scaleToolStripMenuItem";
            this.scaleToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.scaleToolStripMenuItem.Text = "Scale";
            this.scaleToolStripMenuItem.Click += new System.EventHandler(this.ScaleToolStripMenuItemClick);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(134, 6);
            // 
            // viewBackToolStripMenuItem
            // 
            this.viewBackToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.ViewBack_24;
            this.viewBackToolStripMenuItem.Name = "viewBackToolStripMenuItem";
            this.viewBackToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.viewBackToolStripMenuItem.Text = "Zurück";
            this.viewBackToolStripMenuItem.Click += new System.EventHandler(this.ViewBackToolStripMenuItemClick);
            // 
            // viewForwardToolStripMenuItem
            // 
            this.viewForwardToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.ViewForeward_24;
            this.viewForwardToolStripMenuItem.Name = "viewForwardToolStripMenuItem";
            this.viewForwardToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.viewForwardToolStripMenuItem.Text = "Vorwärts";
            this.viewForwardToolStripMenuItem.Click += new System.EventHandler(this.ViewForwardToolStripMenuItemClick);
            // 
            // deviceToolStripMenuItem
            // 
            this.deviceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deviceManagerToolStripMenuItem,
            this.measurementValuesToolStripMenuItem,
            this.firmwareUpdateToolStripMenuItem});
            this.deviceToolStripMenuItem.Name = "deviceToolStripMenuItem";
            this.deviceToolStripMenuItem.Size = new System.Drawing.Size(47, 20);
            this.deviceToolStripMenuItem.Text = "Gerät";
            // 
            // deviceManagerToolStripMenuItem
            // 
            this.deviceManagerToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Connect4_16;
            this.deviceManagerToolStripMenuItem.Name = "deviceManagerToolStripMenuItem";
            this.deviceManagerToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.deviceManagerToolStripMenuItem.Text = "Manager";
            this.deviceManagerToolStripMenuItem.Click += new System.EventHandler(this.DeviceManagerToolStripMenuItemClick);
            // 
            // measurementValuesToolStripMenuItem
            // 
            this.measurementValuesToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.MeasurementValues_16;
            this.measurementValuesToolStripMenuItem.Name = "measurementValuesToolStripMenuItem";
            this.measurementValuesToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.measurementValuesToolStripMenuItem.Text = "MeasurementValues";
            this.measurementValuesToolStripMenuItem.Click += new System.EventHandler(this.measurementValuesToolStripMenuItem_Click);
            // 
            // firmwareUpdateToolStripMenuItem
            // 
            this.firmwareUpdateToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Update_16;
            this.firmwareUpdateToolStripMenuItem.Name = "firmwareUpdateToolStripMenuItem";
            this.firmwareUpdateToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.firmwareUpdateToolStripMenuItem.Text = "FirmwareUpdate";
            this.firmwareUpdateToolStripMenuItem.Click += new System.EventHandler(this.firmwareUpdateToolStripMenuItem_Click);
            // 
            // extrasToolStripMenuItem
            // 
            this.extrasToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newInstanceToolStripMenuItem,
            this.toolStripSeparator2,
            this.canTraceToolStripMenuItem,
            this.toolStripMenuItem11,
            this.optionsToolStripMenuItem});
            this.extrasToolStripMenuItem.Name = "extrasToolStripMenuItem";
            this.extrasToolStripMenuItem.Size = new System.Drawing.Size(49, 20);
            this.extrasToolStripMenuItem.Text = "extras";
            // 
            // newInstanceToolStripMenuItem
            // 
            this.newInstanceToolStripMenuItem.Name = "newInstanceToolStripMenuItem";
            this.newInstanceToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.newInstanceToolStripMenuItem.Text = "newInstance";
            this.newInstanceToolStripMenuItem.Click += new System.EventHandler(this.newInstanceToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(137, 6);
            // 
            // canTraceToolStripMenuItem
            // 
            this.canTraceToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Trace_16;
            this.canTraceToolStripMenuItem.Name = "canTraceToolStripMenuItem";
            this.canTraceToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.canTraceToolStripMenuItem.Text = "canTrace";
            this.canTraceToolStripMenuItem.Click += new System.EventHandler(this.canTraceToolStripMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(137, 6);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Settings_16;
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.optionsToolStripMenuItem.Text = "Optionen";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.OptionsToolStripMenuItemClick);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchForUpdatesToolStripMenuItem,
            this.toolStripMenuItem9,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Hilfe";
            // 
            // searchForUpdatesToolStripMenuItem
            // 
            this.searchForUpdatesToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Update_16;
            this.searchForUpdatesToolStripMenuItem.Name = "searchForUpdatesToolStripMenuItem";
            this.searchForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.searchForUpdatesToolStripMenuItem.Text = "SearchForUpdates";
            this.searchForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.searchForUpdatesToolStripMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(166, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.aboutToolStripMenuItem.Text = "Info";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.AboutToolStripMenuItemClick);
            // 
            // toolbarToolStrip
            // 
            this.toolbarToolStrip.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.toolbarToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbarLoadRecordingItem,
            this.toolbarCloseRecordingItem,
            this.toolStripSeparator5,
            this.toolbarAttachmentsItem,
            this.toolStripSeparator1,
            this.toolbarSettingsItem,
            this.toolbarRecordingInformationsItem,
            this.toolbarRecordingTableItem,
            this.toolStripSeparator12,
            this.toolbarRemarksItem,
            this.toolbarCommentItem,
            this.toolStripSeparator4,
            this.toolbarTrackerItem,
            this.toolbarDeltaTrackerItem,
            this.toolbarZoomItem,
            this.toolbarShiftXyItem,
            this.toolStripSeparator9,
            this.toolbarScaleItem,
            this.toolbarFullScaleItem,
            this.toolStripSeparator3,
            this.toolbarFavoritesItem,
            this.toolStripSeparator7,
            this.toolbarViewBackItem,
            this.toolbarViewForwardItem});
            this.toolbarToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolbarToolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolbarToolStrip.Name = "toolbarToolStrip";
            this.toolbarToolStrip.Size = new System.Drawing.Size(996, 25);
            this.toolbarToolStrip.TabIndex = 1;
            this.toolbarToolStrip.Text = "toolStrip1";
            // 
            // toolbarLoadRecordingItem
            // 
            this.toolbarLoadRecordingItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarLoadRecordingItem.Image = global::MelriNo.HmgWin.Properties.Resources.Open_16;
            this.toolbarLoadRecordingItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarLoadRecordingItem.Name = "toolbarLoadRecordingItem";
            this.toolbarLoadRecordingItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarLoadRecordingItem.Text = "toolbarLoadToolStripButton";
            this.toolbarLoadRecordingItem.Click += new System.EventHandler(this.OpenRecordingToolStripMenuItemClick);
            // 
            // toolbarCloseRecordingItem
            // 
            this.toolbarCloseRecordingItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarCloseRecordingItem.Image = global::MelriNo.HmgWin.Properties.Resources.DocumentCloseAlt_16;
            this.toolbarCloseRecordingItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarCloseRecordingItem.Name = "toolbarCloseRecordingItem";
            this.toolbarCloseRecordingItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarCloseRecordingItem.Text = "toolbarCloseRecordingToolStripButton";
            this.toolbarCloseRecordingItem.Click += new System.EventHandler(this.CloseRecordingToolStripMenuItemClick);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // toolbarAttachmentsItem
            // 
            this.toolbarAttachmentsItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarAttachmentsItem.Image = global::MelriNo.HmgWin.Properties.Resources.Attachment_16;
            this.toolbarAttachmentsItem.ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarAttachmentsItem.Name = "toolbarAttachmentsItem";
            this.toolbarAttachmentsItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarAttachmentsItem.Click += new System.EventHandler(this.attachmentsItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolbarSettingsItem
            // 
            this.toolbarSettingsItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarSettingsItem.Image = global::MelriNo.HmgWin.Properties.Resources.Settings_24;
            this.toolbarSettingsItem.ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarSettingsItem.Name = "toolbarSettingsItem";
            this.toolbarSettingsItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarSettingsItem.Text = "Einstellungen ändern";
            this.toolbarSettingsItem.Click += new System.EventHandler(this.ToolbarSettingsItemClick);
            // 
            // toolbarRecordingInformationsItem
            // 
            this.toolbarRecordingInformationsItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarRecordingInformationsItem.Image = global::MelriNo.HmgWin.Properties.Resources.Info_16;
            this.toolbarRecordingInformationsItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarRecordingInformationsItem.Name = "toolbarRecordingInformationsItem";
            this.toolbarRecordingInformationsItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarRecordingInformationsItem.Text = "Aufnahmeinformationen anzeigen";
            this.toolbarRecordingInformationsItem.Click += new System.EventHandler(this.ToolbarRecordingInformationsItemClick);
            // 
            // toolbarRecordingTableItem
            // 
            this.toolbarRecordingTableItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarRecordingTableItem.Image = global::MelriNo.HmgWin.Properties.Resources.ViewTable_16;
            this.toolbarRecordingTableItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarRecordingTableItem.Name = "toolbarRecordingTableItem";
            this.toolbarRecordingTableItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarRecordingTableItem.Text = "Messwerttabelle";
            this.toolbarRecordingTableItem.Click += new System.EventHandler(this.ToolbarRecordingTableItemClick);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(6, 25);
            // 
            // toolbarRemarksItem
            // 
            this.toolbarRemarksItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarRemarksItem.Image = global::MelriNo.HmgWin.Properties.Resources.Remark_16;
            this.toolbarRemarksItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarRemarksItem.Name = "toolbarRemarksItem";
            this.toolbarRemarksItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarRemarksItem.Text = "toolStripButton1";
            this.toolbarRemarksItem.Click += new System.EventHandler(this.toolbarRemarksItem_Click);
            // 
            // toolbarCommentItem
            // 
            this.toolbarCommentItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarCommentItem.Image = global::MelriNo.HmgWin.Properties.Resources.Comment_16;
            this.toolbarCommentItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolbarCommentItem.Name = "toolbarCommentItem";
            this.toolbarCommentItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarCommentItem.Text = "toolStripButton1";
            this.toolbarCommentItem.Click += new System.EventHandler(this.toolbarCommentItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolbarTrackerItem
            // 
            this.toolbarTrackerItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarTrackerItem.Image = global::MelriNo.HmgWin.Properties.Resources.Tracker_24;
            this.toolbarTrackerItem.ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarTrackerItem.Name = "toolbarTrackerItem";
            this.toolbarTrackerItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarTrackerItem.Text = "Messen";
            this.toolbarTrackerItem.Click += new System.EventHandler(this.ToolbarTrackerItemClick);
            // 
            // toolbarDeltaTrackerItem
            // 
            this.toolbarDeltaTrackerItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarDeltaTrackerItem.Image = global::MelriNo.HmgWin.Properties.Resources.DeltaTracker_16;
            this.toolbarDeltaTrackerItem.ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarDeltaTrackerItem.Name = "toolbarDeltaTrackerItem";
            this.toolbarDeltaTrackerItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarDeltaTrackerItem.Text = "Schieblehre";
            this.toolbarDeltaTrackerItem.Click += new System.EventHandler(this.ToolbarDeltaTrackerItemClick);
            // 
            // toolbarZoomItem
            // 
            this.toolbarZoomItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarZoomItem.Image = global::MelriNo.HmgWin.Properties.Resources.ZoomIn_16;
            this.toolbarZoomItem.ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarZoomItem.Name = "toolbarZoomItem";
            this.toolbarZoomItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarZoomItem.Text = "Hineinzoomen";
            this.toolbarZoomItem.Click += new System.EventHandler(this.ToolZoomItemClick);
            // 
            // toolbarShiftXyItem
            // 
            this.toolbarShiftXyItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarShiftXyItem.Image = ((System.Drawing.Image)(resources.GetObject("toolbarShiftXyItem.Image")));
            this.toolbarShiftXyItem.ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarShiftXyItem.Name = "toolbarShiftXyItem";
            this.toolbarShiftXyItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarShiftXyItem.Text = "In X- und Y-Richtung verschieben";
            this.toolbarShiftXyItem.Click += new System.EventHandler(this.ToolShiftXyItemClick);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // toolbarScaleItem
            // 
            this.toolbarScaleItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarScaleItem.Image = global::MelriNo.HmgWin.Properties.Resources.Scale_16;
            this.toolbarScaleItem.ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarScaleItem.Name = "toolbarScaleItem";
            this.toolbarScaleItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarScaleItem.Text = "Skalieren";
            this.toolbarScaleItem.Click += new System.EventHandler(this.ToolbarScaleItemClick);
            // 
            // toolbarFullScaleItem
            // 
            this.toolbarFullScaleItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarFullScaleItem.Image = global::MelriNo.HmgWin.Properties.Resources.FullScale_24;
            this.toolbarFullScaleItem.ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarFullScaleItem.Name = "toolbarFullScaleItem";
            this.toolbarFullScaleItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarFullScaleItem.Text = "Auf vollen Messbereich zoomen";
            this.toolbarFullScaleItem.Click += new System.EventHandler(this.ToolbarFullScaleItemClick);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolbarFavoritesItem
            // 
            this.toolbarFavoritesItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarFavoritesItem.Image = global::MelriNo.HmgWin.Properties.Resources.Favorites_16;
            this.toolbarFavoritesItem.ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarFavoritesItem.Name = "toolbarFavoritesItem";
            this.toolbarFavoritesItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarFavoritesItem.Text = "Gemerkte Ansicht auswählen";
            this.toolbarFavoritesItem.Click += new System.EventHandler(this.ToolbarFavoritesClick);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // toolbarViewBackItem
            // 
            this.toolbarViewBackItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarViewBackItem.Image = global::MelriNo.HmgWin.Properties.Resources.ViewBack_24;
            this.toolbarViewBackItem.ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarViewBackItem.Name = "toolbarViewBackItem";
            this.toolbarViewBackItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarViewBackItem.Text = "Rückwärts";
            this.toolbarViewBackItem.Click += new System.EventHandler(this.ToolbarViewBackItemClick);
            // 
            // toolbarViewForwardItem
            // 
            this.toolbarViewForwardItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolbarViewForwardItem.Image = global::MelriNo.HmgWin.Properties.Resources.ViewForeward_24;
            this.toolbarViewForwardItem.ImageTransparentColor = System.Drawing.Color.White;
            this.toolbarViewForwardItem.Name = "toolbarViewForwardItem";
            this.toolbarViewForwardItem.Size = new System.Drawing.Size(23, 22);
            this.toolbarViewForwardItem.Text = "Vorwärts";
            this.toolbarViewForwardItem.Click += new System.EventHandler(this.ToolbarViewForwardItemClick);
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitContainer.Location = new System.Drawing.Point(0, 49);
            this.mainSplitContainer.Name = "mainSplitContainer";
            // 
            // mainSplitContainer.Panel1
            // 
            this.mainSplitContainer.Panel1.BackColor = System.Drawing.Color.White;
            this.mainSplitContainer.Panel1.Controls.Add(this.openRecordingListBox);
            this.mainSplitContainer.Panel1.Controls.Add(this.openRecordingCaptionLabel);
            // 
            // mainSplitContainer.Panel2
            // 
            this.mainSplitContainer.Panel2.Controls.Add(this.mainPanel);
            this.mainSplitContainer.Panel2.Controls.Add(this.graphicViewCaptionPanel);
            this.mainSplitContainer.Size = new System.Drawing.Size(996, 475);
            this.mainSplitContainer.SplitterDistance = 193;
            this.mainSplitContainer.TabIndex = 4;
            // 
            // openRecordingListBox
            // 
            this.openRecordingListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.openRecordingListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.openRecordingListBox.FormattingEnabled = true;
            this.openRecordingListBox.Location = new System.Drawing.Point(12, 35);
            this.openRecordingListBox.Name = "openRecordingListBox";
            this.openRecordingListBox.Size = new System.Drawing.Size(169, 431);
            this.openRecordingListBox.TabIndex = 3;
            this.openRecordingListBox.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            this.openRecordingListBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.openRecordingListBox_MouseMove);
            // 
            // openRecordingCaptionLabel
            // 
            this.openRecordingCaptionLabel.AutoSize = true;
            this.openRecordingCaptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.openRecordingCaptionLabel.Location = new System.Drawing.Point(11, 9);
            this.openRecordingCaptionLabel.Name = "openRecordingCaptionLabel";
            this.openRecordingCaptionLabel.Size = new System.Drawing.Size(91, 18);
            this.openRecordingCaptionLabel.TabIndex = 2;
            this.openRecordingCaptionLabel.Text = "Aufnahmen";
            // 
            // mainPanel
            // 
            this.mainPanel.BackColor = System.Drawing.SystemColors.Control;
            this.mainPanel.Controls.Add(this.graphicViewSplitContainer);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 33);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(799, 442);
            this.mainPanel.TabIndex = 4;
            // 
            // graphicViewSplitContainer
            // 
            this.graphicViewSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphicViewSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.graphicViewSplitContainer.Name = "graphicViewSplitContainer";
            // 
            // graphicViewSplitContainer.Panel1
            // 
            this.graphicViewSplitContainer.Panel1.Controls.Add(this.graphicViewPictureBox);
            // 
            // graphicViewSplitContainer.Panel2
            // 
            this.graphicViewSplitContainer.Panel2.Controls.Add(this.legendScrollPanel);
            this.graphicViewSplitContainer.Size = new System.Drawing.Size(799, 442);
            this.graphicViewSplitContainer.SplitterDistance = 636;
            this.graphicViewSplitContainer.TabIndex = 4;
            // 
            // graphicViewPictureBox
            // 
            this.graphicViewPictureBox.BackColor = System.Drawing.Color.White;
            this.graphicViewPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphicViewPictureBox.Location = new System.Drawing.Point(0, 0);
            this.graphicViewPictureBox.Name = "graphicViewPictureBox";
            this.graphicViewPictureBox.Size = new System.Drawing.Size(636, 442);
            this.graphicViewPictureBox.TabIndex = 0;
            this.graphicViewPictureBox.TabStop = false;
            this.graphicViewPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.GraphicViewPictureBoxMouseClick);
            this.graphicViewPictureBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.graphicViewPictureBox_MouseDoubleClick);
            this.graphicViewPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.graphicViewPictureBox_MouseMove);
            // 
            // legendScrollPanel
            // 
            this.legendScrollPanel.AutoScroll = true;
            this.legendScrollPanel.BackColor = System.Drawing.Color.White;
            this.legendScrollPanel.Controls.Add(this.legendPictureBox);
            this.legendScrollPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.legendScrollPanel.Location = new System.Drawing.Point(0, 0);
            this.legendScrollPanel.Name = "legendScrollPanel";
            this.legendScrollPanel.Size = new System.Drawing.Size(159, 442);
            this.legendScrollPanel.TabIndex = 3;
            this.legendScrollPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.LegendPictureBoxMouseClick);
            // 
            // legendPictureBox
            // 
            this.legendPictureBox.Location = new System.Drawing.Point(0, 0);
            this.legendPictureBox.Name = "legendPictureBox";
            this.legendPictureBox.Size = new System.Drawing.Size(136, 376);
            this.legendPictureBox.TabIndex = 0;
            this.legendPictureBox.TabStop = false;
            this.legendPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.LegendPictureBoxMouseClick);
            // 
            // graphicViewCaptionPanel
            // 
            this.graphicViewCaptionPanel.BackColor = System.Drawing.Color.White;
            this.graphicViewCaptionPanel.Controls.Add(this.recordingCaptionLabel);
            this.graphicViewCaptionPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.graphicViewCaptionPanel.Location = new System.Drawing.Point(0, 0);
            this.graphicViewCaptionPanel.Name = "graphicViewCaptionPanel";
            this.graphicViewCaptionPanel.Size = new System.Drawing.Size(799, 33);
            this.graphicViewCaptionPanel.TabIndex = 5;
            // 
            // recordingCaptionLabel
            // 
            this.recordingCaptionLabel.AutoSize = true;
            this.recordingCaptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.recordingCaptionLabel.Location = new System.Drawing.Point(3, 7);
            this.recordingCaptionLabel.Name = "recordingCaptionLabel";
            this.recordingCaptionLabel.Size = new System.Drawing.Size(0, 18);
            this.recordingCaptionLabel.TabIndex = 2;
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ClientSize = new System.Drawing.Size(996, 524);
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.toolbarToolStrip);
            this.Controls.Add(this.mainMenuStrip);
            this.KeyPreview = true;
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = "MainForm";
            this.Text = "HMGWin";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainFormClosed);
            this.Load += new System.EventHandler(this.MainFormLoad);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.DragLeave += new System.EventHandler(this.MainForm_DragLeave);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MainForm_KeyPress);
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.toolbarToolStrip.ResumeLayout(false);
            this.toolbarToolStrip.PerformLayout();
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            this.mainSplitContainer.Panel1.PerformLayout();
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            this.mainSplitContainer.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.graphicViewSplitContainer.Panel1.ResumeLayout(false);
            this.graphicViewSplitContainer.Panel2.ResumeLayout(false);
            this.graphicViewSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.graphicViewPictureBox)).EndInit();
            this.legendScrollPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.legendPictureBox)).EndInit();
            this.graphicViewCaptionPanel.ResumeLayout(false);
            this.graphicViewCaptionPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolbarToolStrip;
        private System.Windows.Forms.ToolStripButton toolbarSettingsItem;
        private System.Windows.Forms.ToolStripButton toolbarRecordingInformationsItem;
        private System.Windows.Forms.ToolStripButton toolbarRecordingTableItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolbarTrackerItem;
        private System.Windows.Forms.ToolStripButton toolbarDeltaTrackerItem;
        private System.Windows.Forms.ToolStripButton toolbarZoomItem;
        private System.Windows.Forms.ToolStripButton toolbarShiftXyItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton toolbarFullScaleItem;
        private System.Windows.Forms.ToolStripButton toolbarScaleItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolbarFavoritesItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton toolbarViewBackItem;
        private System.Windows.Forms.ToolStripButton toolbarViewForwardItem;
        private System.Windows.Forms.ToolStripMenuItem openRecordingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        /// <summary>
        /// Hidden in the designer layout.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem folderExportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem createPdfToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem closeRecordingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeAllRecordingToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem trackerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deltaTrackerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem shiftXyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recentFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewBackToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewForwardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fullScaleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scaleToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem deviceManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem channelFilterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteChannelToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem createPictureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchForUpdatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.SplitContainer mainSplitContainer;
        private System.Windows.Forms.SplitContainer graphicViewSplitContainer;
        /// <summary>
        /// Graph and legend picture boxes are handed to FormsGraphicViewClass when the first
        /// recording is selected.
        /// </summary>
        private System.Windows.Forms.PictureBox graphicViewPictureBox;
        private System.Windows.Forms.Panel legendScrollPanel;
        private System.Windows.Forms.PictureBox legendPictureBox;
        /// <summary>
        /// Bound to documentManager.OpenDocuments; its selection mirrors the manager's selection in
        /// both directions.
        /// </summary>
        private System.Windows.Forms.ListBox openRecordingListBox;
        private System.Windows.Forms.Label openRecordingCaptionLabel;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Panel graphicViewCaptionPanel;
        private System.Windows.Forms.Label recordingCaptionLabel;
        private System.Windows.Forms.ToolStripButton toolbarLoadRecordingItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolbarCloseRecordingItem;
        private System.Windows.Forms.ToolStripMenuItem calcChannelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem measurementValuesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem firmwareUpdateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem extrasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newInstanceToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem favoritesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem informationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tableToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem canTraceToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolbarRemarksItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton toolbarAttachmentsItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem extractRecordingToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem attachmentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolbarCommentItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem remarksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem commentToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem referenceRecordingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem curveOverlayToolStripMenuItem;

        /// <summary>
        /// Overwrite Renderingmechanismus for the toolbar.
        /// </summary>
        private class ToolbarRenderer : ToolStripProfessionalRenderer
        {
            /// <summary>
            /// Checked buttons that are not under the mouse get a fixed fill colour and a one-pixel
            /// border in a second colour; hovered or unchecked buttons use the default rendering,
            /// so hover feedback still appears.
            /// </summary>
            protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
            {
                ToolStripButton button = (e.Item as ToolStripButton);

                if (button != null && button.Checked && !button.Selected)
                {
                    Rectangle r = new Rectangle(System.Drawing.Point.Empty, e.Item.Size);
                    SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(196, 225, 255));                
                    e.Graphics.FillRectangle(brush, r);
                    brush.Dispose();
                    
                    //... Add border
                    Pen p = new Pen(System.Drawing.Color.FromArgb(51, 153, 255));
                    // DrawRectangle covers width plus one pixels, so the rectangle is shrunk by
                    // one to keep the border inside the button.
                    r.Width -= 1;                r.Height -= 1;
                    e.Graphics.DrawRectangle(p, r);            
                    p.Dispose();
                }
                else
                {
                    //... Otherwise, use default rendering
                    base.OnRenderButtonBackground(e);            
                }        
            }    
        }
    }
}
