/*
 * Hosts a window where the user opens several trace documents, picks one from a list on the left
 * and views it in a scrollable table that FormsCanTraceClass draws over a picture box and two
 * scroll bars. A FormsDocumentManagerClass owns the open documents and the recent-file list. Its
 * Added, Removed and SelectionChanged events rebind the list box and hand the selected
 * CanTraceClass to the table view, while list-box clicks feed the selection back to the manager.
 * Menu and toolbar handlers change the selected trace's decoding, ordering and grouping and then
 * refresh the view; an identifier search is kept as an id plus a row index, so next and previous
 * step from the last hit. Enabled and checked states of all commands are recomputed on every
 * Application.Idle pass, and settings are read in the constructor and written when the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Document;
using MelriNo.Document.Forms;

namespace MelriNo.HmgWin.CanTools.Forms
	{
	/// <summary>
	/// Grafische Anzeige.
	/// </summary>
	public class CanTraceViewForm : Form
	{
		#region -- Attribute --

		/// <summary>
		/// Owns the open trace documents and the recent-file list; every open, close and selection
		/// goes through it, and the form only reacts to its events.
		/// </summary>
		FormsDocumentManagerClass documentManager;

		/// <summary>
		/// Draws the selected trace into tablePictureBox and drives both scroll bars; it is given
		/// null when no trace is selected.
		/// </summary>
		FormsCanTraceClass        formsCanTrace;
		/// <summary>
		/// The trace shown in the table, or null when none is selected; most command handlers and
		/// the idle update read it.
		/// </summary>
		CanTraceClass             currentCanTrace = null;
		/// <summary>
		/// Folder offered as the start location of the export save dialog; loaded from settings
		/// with the current directory as fallback, and replaced after each chosen export file.
		/// </summary>
		String lastExportFilePath;

		/// <summary>
		/// Identifier of the active search; UInt32.MaxValue marks that no search is active, which
		/// disables next and previous entry.
		/// </summary>
		uint currentSearchedId = UInt32.MaxValue;
		/// <summary>
		/// Row index of the last hit of the active search, -1 before any hit; next searches from
		/// one past it and previous from one before it.
		/// </summary>
		int currentSearchedIdIndex = -1;

		#endregion

		#region -- Methoden --

		#region Verwaltung Application-Settings

		/// <summary>
		/// Stores the document manager state under its own keys and the export folder in the
		/// CanTraceViewForm section; called from FormClosing.
		/// </summary>
		private void WriteToApplicationSettings( )
		{
			documentManager.WriteToApplicationSettings( "DocumentManager", "canTrace" );

			// The following write takes no section argument, so it relies on this selection.
			ApplicationSettings.Ini.SelectSection( "CanTraceViewForm" );

			ApplicationSettings.Ini.WriteString( "LastExportFilePath", this.lastExportFilePath );
		}
		//--------------------------------------------------------------------

		private void ReadFromApplicationSettings( )
		{
			// Restores the document manager's state from the same two keys that
			// WriteToApplicationSettings uses.
			documentManager.ReadFromApplicationSettings( "DocumentManager", "canTrace" );

			ApplicationSettings.Ini.SelectSection( "CanTraceViewForm" );

			PathClass currentDirectory;
			DirectoryUtilities.GetCurrentDirectory( out currentDirectory );

			// The current directory is the default when no export folder was stored yet, for
			// example on first start.
			this.lastExportFilePath = ApplicationSettings.Ini.ReadString( "LastExportFilePath", (String) currentDirectory );
		}
		//--------------------------------------------------------------------

		#endregion // Verwaltung Application-Settings

		#region Initialsierung

		/// <summary>
		/// Konstruktor, initialisiert die Komponenten der Form.
		/// </summary>
		public CanTraceViewForm( String name )
		{
			// Creates the controls that FormsCanTraceClass and the event wiring below use, so it
			// has to come first.
			InitializeComponent();

			//-- Name --
			this.Name = name;

			this.Text = Texts.CtvfCaption;

			//-- grafische Ansicht --
			formsCanTrace = new FormsCanTraceClass( tablePictureBox, vScrollBar, hScrollBar, null );

			// The manager calls CreateCanTrace whenever it needs a new document; files get the
			// hectf extension by default and the load dialog uses the localized filter.
			documentManager = new FormsDocumentManagerClass( this.CreateCanTrace, true );
			documentManager.DefaultExtension   = "hectf";
			documentManager.LoadFileFilter     = Texts.CtvfFilter;

			// Added and Removed rebind the list box; SelectionChanged updates the shown trace.
			documentManager.Added += new DocumentEventHandler( DocumentAdded );
			documentManager.Removed += new DocumentEventHandler( DocumentRemoved );
			documentManager.SelectionChanged += new DocumentEventHandler( DocumentManagerSelectionChanged );
			
			// Every change of the recent-file list rebuilds the whole recent-files submenu.
			documentManager.RecentFileAdded			+= new RecentFileEventHandler(OnRecentFileAdded);
			documentManager.RecentFileRemoved		+= new RecentFileEventHandler(OnRecentFileRemoved);
			documentManager.RecentFileReArrange		+= new RecentFileEventHandler(OnRecentFileReArrange);

			SetControlTexts();

			// Placed after the manager and its event handlers are set up, since it restores the
			// manager's state.
			ReadFromApplicationSettings();

			// Starts without an active search, so next and previous entry stay disabled.
			ResetSearch();

			// From here on UpdateControls runs whenever the message loop goes idle, keeping
			// command states in step with currentCanTrace.
			Application.Idle += new EventHandler( ApplicationIdle );
			// Shows an empty table until a document is selected.
			formsCanTrace.SetData( null );			
		}
		//--------------------------------------------------------------------
		
		#region EventHandler recent Files

		private void OnRecentFileReArrange(object sender, RecentFileEventArgs e)
		{
			UpdateRecentFileView();
		}
		//--------------------------------------------------------------------

		private void OnRecentFileRemoved(object sender, RecentFileEventArgs e)
		{
			UpdateRecentFileView();
		}
		//--------------------------------------------------------------------

		private void OnRecentFileAdded(object sender, RecentFileEventArgs e)
		{
			UpdateRecentFileView();
		}
		//--------------------------------------------------------------------

		#endregion
				
		private void UpdateRecentFileView()
		{
			// Rebuilds the submenu from scratch, so items never pile up across changes.
			this.recentFilesToolStripMenuItem.DropDownItems.Clear();

			foreach (PathClass recentFile in documentManager.RecentFiles)
			{
				ToolStripMenuItem item = new ToolStripMenuItem(recentFile);
				// The handler reads the path from the clicked item's text rather than from
				// recentFile.
				EventHandler handler = delegate(object sender, EventArgs e)
					{
						PathClass path = (sender as ToolStripMenuItem).Text;
						documentManager.OpenDocument(path);
					};

				item.Click += handler;
				this.recentFilesToolStripMenuItem.DropDownItems.Add(item);
			}

			// An empty list leaves a disabled submenu.
			this.recentFilesToolStripMenuItem.Enabled = documentManager.RecentFiles.Count > 0;
		}
		//--------------------------------------------------------------------

		private void DocumentManagerSelectionChanged( object sender, DocumentEventArgs e )
		{
			// The as cast yields null when the manager has no selection, for example after the
			// last document was closed.
			this.currentCanTrace = this.documentManager.SelectedDocument as CanTraceClass;
			// Search hits are row indices of the previously shown trace, so they are dropped on
			// any selection change.
			this.ResetSearch();

			if ( this.currentCanTrace != null )
			{
				// Keeps the list box highlight on the manager's selected index.
				this.fileListBox.SelectedIndex = this.documentManager.SelectedIndex;
			}

			if ( formsCanTrace != null )
				formsCanTrace.SetData( currentCanTrace );
		}
		//--------------------------------------------------------------------

		private void DocumentRemoved( object sender, DocumentEventArgs e )
		{
			// Reassigning DataSource makes the list box show the manager's current document list
			// after a close.
			fileListBox.DataSource = documentManager.OpenDocuments;
		}
		//--------------------------------------------------------------------

		private void DocumentAdded( object sender, DocumentEventArgs e )
		{
			// Same rebind as in DocumentRemoved, here after a document was opened.
			fileListBox.DataSource = documentManager.OpenDocuments;
		}
		//--------------------------------------------------------------------

		private IDocument CreateCanTrace( PathClass filePath, CreateDocumentModeEnum mode )
		{
			// Returns a trace carrying only its path; the manager passes every new document
			// through this factory.
			return new CanTraceClass() { FilePath    = filePath };
		}
		//--------------------------------------------------------------------

		private void ApplicationIdle( Object sender, EventArgs e )
		{
			// Keeps menu and toolbar states current without tracking each change that could affect
			// them.
			UpdateControls();
		}
		//--------------------------------------------------------------------

		/// <summary>
		/// Sprachabhängige Texte in den Steuerelemente einstellen.
		/// </summary>
		private void SetControlTexts()
		{
			this.fileToolStripMenuItem.Text						= Texts.CtvfFile;
			this.loadToolStripMenuItem.Text						= Texts.CtvfLoad;
			this.closeToolStripMenuItem.Text					= Texts.CtvfClose;
			this.closeAllToolStripMenuItem.Text					= Texts.CtvfCloseAll;
			this.exportToolStripMenuItem.Text					= Texts.CtvfExport;
			this.exitToolStripMenuItem.Text						= Texts.CtvfExit;

			this.settingsToolStripMenuItem.Text					= Texts.CtvfSettings;
			this.searchToolStripMenuItem.Text					= Texts.CtvfSearchCanTrace;
			this.messageEncodingToolStripMenuItem.Text			= Texts.CtvfMessageEncoding;
			this.viewToolStripMenuItem.Text						= Texts.CtvfReadOut;
			this.sortSequenceToolStripMenuItem.Text				= Texts.CtvfSortSequence;
			this.chronologischToolStripMenuItem.Text			= Texts.CtvfChronologic;
			this.gruppiertToolStripMenuItem.Text				= Texts.CtvfGrouped;
			this.aufsteigendToolStripMenuItem.Text				= Texts.CtvfIncreasing;
			this.absteigendToolStripMenuItem.Text				= Texts.CtvfDecreasing;
			this.goToToolStripMenuItem1.Text					= Texts.CtvfGoToLine;
			this.detailsucheToolStripMenuItem.Text				= Texts.CtvfAdvancedSearchCanTrace;
			this.nextEntryToolStripMenuItem.Text				= Texts.NextEntry;
			this.previousEntryToolStripMenuItem.Text			= Texts.PreviousEntry;

			this.recentFilesToolStripMenuItem.Text				= Texts.CtvfRecentFiles;
		}
		//--------------------------------------------------------------------

		private void UpdateControls()
		{
			// Toolbar buttons take the states of their menu items; the same copy at the end of
			// this method picks up the values computed here.
			this.goToToolStripButton.Enabled					= this.goToToolStripMenuItem1.Enabled;
			this.toolbarSearchCanTraceItem.Enabled				= this.detailsucheToolStripMenuItem.Enabled;
			this.nextEntryToolStripButton.Enabled				= this.nextEntryToolStripMenuItem.Enabled;
			this.previousEntryToolStripButton.Enabled			= this.previousEntryToolStripMenuItem.Enabled;
			// Commands that act on a trace are available only while one is selected; the disabled
			// settings and search menus keep their handlers from running with a null trace.
			this.toolbarInfoCanTraceItem.Enabled				= (currentCanTrace != null);
			this.settingsToolStripMenuItem.Enabled				= (currentCanTrace != null);
			this.searchToolStripMenuItem.Enabled				= (currentCanTrace != null);
			this.closeToolStripMenuItem.Enabled					= (currentCanTrace != null);
			this.closeAllToolStripMenuItem.Enabled				= (currentCanTrace != null);
			this.toolbarCloseCanTraceItem.Enabled				= (currentCanTrace != null);
			this.exportToolStripMenuItem.Enabled				= (currentCanTrace != null);

			if ( currentCanTrace != null )
			{
				// Checked states come from the trace on every pass, so each group acts like a
				// radio group and a click's own toggle is overwritten by the trace's actual mode.
				this.aufsteigendToolStripMenuItem.Checked		= (currentCanTrace.SortMode == SortModeEnum.Ascending);
				this.absteigendToolStripMenuItem.Checked		= (currentCanTrace.SortMode == SortModeEnum.Descending);
				this.chronologischToolStripMenuItem.Checked		= (currentCanTrace.ListMode == ListModeEnum.Chronologic);
				this.gruppiertToolStripMenuItem.Checked			= (currentCanTrace.ListMode == ListModeEnum.Grouped);

				this.cANopenToolStripMenuItem.Checked			= (currentCanTrace.CanInterpreterMode == CanInterpreterEnum.CANopen);
				this.j1939ToolStripMenuItem.Checked				= (currentCanTrace.CanInterpreterMode == CanInterpreterEnum.J1939);
				this.cANToolStripMenuItem.Checked				= (currentCanTrace.CanInterpreterMode == CanInterpreterEnum.CAN);

				// Go-to, search and stepping are offered only in chronological listing, since the
				// search works on CanTimeList row indices.
				this.goToToolStripMenuItem1.Enabled				= (currentCanTrace.ListMode == ListModeEnum.Chronologic);
				this.detailsucheToolStripMenuItem.Enabled		= (currentCanTrace.ListMode == ListModeEnum.Chronologic);
				// Stepping also needs an active search id, which only a successful advanced search
				// sets.
				this.nextEntryToolStripMenuItem.Enabled			= (currentCanTrace.ListMode == ListModeEnum.Chronologic) && ( ! ( currentSearchedId == UInt32.MaxValue ));
				this.previousEntryToolStripMenuItem.Enabled		= (currentCanTrace.ListMode == ListModeEnum.Chronologic) && ( ! ( currentSearchedId == UInt32.MaxValue ));
			}

			else
			{
				// Without a trace all navigation commands are off.
				this.goToToolStripMenuItem1.Enabled				= false;
				this.detailsucheToolStripMenuItem.Enabled		= false;
				this.nextEntryToolStripMenuItem.Enabled			= false;
				this.previousEntryToolStripMenuItem.Enabled		= false;
			}

			// Copies the fresh menu states so that toolbar and menu agree after this pass.
			this.goToToolStripButton.Enabled					= this.goToToolStripMenuItem1.Enabled;
			this.toolbarSearchCanTraceItem.Enabled				= this.detailsucheToolStripMenuItem.Enabled;
			this.nextEntryToolStripButton.Enabled				= this.nextEntryToolStripMenuItem.Enabled;
			this.previousEntryToolStripButton.Enabled			= this.previousEntryToolStripMenuItem.Enabled;
		}
		//--------------------------------------------------------------------

		#endregion // Initialsierung- Boot-Methoden

		#region -- Events der Form --

		private void TableViewForm_SizeChanged(Object sender, EventArgs e)
		{
			// Redraws the table for the new client size; autoscaling in InitializeComponent can
			// resize the form before the table view exists.
			if ( formsCanTrace != null )
				formsCanTrace.Refresh();
		}
		//--------------------------------------------------------------------

		private void loadToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			// Opens through the manager's own file dialog; the result arrives through the Added
			// and SelectionChanged events.
			documentManager.OpenDocument();
		}
		//--------------------------------------------------------------------

		public void OpenCanTrace( PathClass path )
		{
			// Lets other windows open a trace by path through the same manager route as the menu.
			documentManager.OpenDocument( path );
		}
		//--------------------------------------------------------------------

		private void closeToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			// Closing goes through the manager, whose Removed and SelectionChanged events then
			// update the list and the view.
			if ( currentCanTrace != null )
				documentManager.CloseDocument( currentCanTrace );
		}
		//--------------------------------------------------------------------

		private void closeAllToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			// Closes every open document, not only the selected one.
			documentManager.CloseAllDocuments();
		}
		//--------------------------------------------------------------------

		private void gruppiertToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			// Needs a selected trace, which the disabled settings menu ensures; Refresh redraws
			// with the new listing.
			currentCanTrace.ListMode = ListModeEnum.Grouped;

			formsCanTrace.Refresh();
		}
		//--------------------------------------------------------------------

		private void chronologischToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			currentCanTrace.ListMode = ListModeEnum.Chronologic;

			formsCanTrace.Refresh();
		}
		//--------------------------------------------------------------------

		private void absteigendToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			// The order is a property of the selected trace, so other open traces keep their own
			// order.
			currentCanTrace.SortMode = SortModeEnum.Descending;

			formsCanTrace.Refresh();
		}
		//--------------------------------------------------------------------

		private void aufsteigendToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			currentCanTrace.SortMode = SortModeEnum.Ascending;

			formsCanTrace.Refresh();
		}
		//--------------------------------------------------------------------

		private void cANToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			// The decoding mode is stored on the trace, so switching documents shows each one with
			// its own mode.
			currentCanTrace.CanInterpreterMode = CanInterpreterEnum.CAN;

			formsCanTrace.Refresh();
		}
		//--------------------------------------------------------------------

		private void cANopenToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			currentCanTrace.CanInterpreterMode = CanInterpreterEnum.CANopen;

			formsCanTrace.Refresh();
		}
		//--------------------------------------------------------------------

		private void j1939ToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			currentCanTrace.CanInterpreterMode = CanInterpreterEnum.J1939;

			formsCanTrace.Refresh();
		}
		//--------------------------------------------------------------------

		private void exitToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			// Closing the form runs FormClosing, which stores the settings.
			this.Close();
		}
		//--------------------------------------------------------------------

		private void CanTraceViewForm_FormClosing( Object sender, FormClosingEventArgs e )
		{
			// Persists the manager state and the export folder each time the form starts closing.
			WriteToApplicationSettings();
		}
		//--------------------------------------------------------------------
		
		private void toolbarLoadCanTraceItem_Click( Object sender, EventArgs e )
		{
			// Toolbar buttons reuse the menu handlers, so both paths behave the same.
			loadToolStripMenuItem_Click( sender, e );
		}
		//--------------------------------------------------------------------

		private void toolbarCloseCanTraceItem_Click( Object sender, EventArgs e )
		{
			closeToolStripMenuItem_Click( sender, e );
		}
		//--------------------------------------------------------------------

		private void toolbarInfoCanTraceItem_Click( Object sender, EventArgs e )
		{
			// The info button is enabled only while a trace is selected, so the dialog gets a
			// non-null trace.
			CanTraceInformationDialog dialog = new CanTraceInformationDialog( this.currentCanTrace );

			dialog.ShowModal();
		}
		//--------------------------------------------------------------------
		
		private void ResetSearch()
		{
			// MaxValue together with -1 means no active search; UpdateControls reads the id to
			// disable stepping.
			this.currentSearchedId = UInt32.MaxValue;
			this.currentSearchedIdIndex = -1;
		}
		//--------------------------------------------------------------------

		private void detailsucheToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			//-- reset --
			this.ResetSearch();

			//-- search dialog --
			CanTraceSearchDialog dialog = new CanTraceSearchDialog( this.Name + ".CanTraceSearchDialog", this.currentCanTrace );

			// Yes reports a hit; any other result leaves the search reset from above, so next and
			// previous stay disabled.
			if ( dialog.ShowModal() == MessageResultEnum.Yes )
			{
				//-- jump to found entry --
				this.currentSearchedIdIndex = dialog.FoundEntryIndex;
				// Keeping the id lets next and previous look for further messages with the same
				// identifier.
				this.currentSearchedId = dialog.SearchedId;

				// Moves the view to the hit, then redraws.
				this.formsCanTrace.GoToIndex( this.currentSearchedIdIndex );

				this.formsCanTrace.Refresh();
			}
		}
		//--------------------------------------------------------------------

		private void toolbarSearchCanTraceItem_Click( Object sender, EventArgs e )
		{
			detailsucheToolStripMenuItem_Click( sender, e );
		}
		//--------------------------------------------------------------------

		private void goToToolStripMenuItem1_Click( Object sender, EventArgs e )
		{
			//-- reset --
			this.ResetSearch();

			//-- search dialog --
			GoToTimeDialog dialog = new GoToTimeDialog( this.Name + ".GoToLineDialog", this.formsCanTrace );

			// The dialog is given the table view itself and moves it; the search reset above means
			// stepping after a time jump needs a new search.
			dialog.ShowModal();
		}
		//--------------------------------------------------------------------

		private void previousEntryToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			//-- find previous entry --
			Int32 foundIndex = this.currentCanTrace.CanTimeList.SearchEntryById( this.currentSearchedId, this.currentSearchedIdIndex - 1, false );

			//-- jump to found entry --
			this.formsCanTrace.GoToIndex( foundIndex );

			// Only a non-negative index moves the stored position. Example: with the last hit at
			// 42, the search starts at 41 with the direction flag false; a hit at 17 becomes the
			// new index, and a miss keeps 42 so the next press starts from 41 again.
			if ( foundIndex >= 0 )
				this.currentSearchedIdIndex = foundIndex;

			this.formsCanTrace.Refresh();
		}
		//--------------------------------------------------------------------

		private void nextEntryToolStripMenuItem_Click( Object sender, EventArgs e )
		{
			//-- find next entry --
			Int32 foundIndex = this.currentCanTrace.CanTimeList.SearchEntryById( this.currentSearchedId, this.currentSearchedIdIndex + 1, true );

			//-- jump to found entry --
			this.formsCanTrace.GoToIndex( foundIndex );

			// Example: with the last hit at 42, the search starts at 43 with the flag true; a hit
			// at 58 becomes the new index, while a miss keeps 42.
			if ( foundIndex >= 0 )
				this.currentSearchedIdIndex = foundIndex;

			this.formsCanTrace.Refresh();
		}
		//--------------------------------------------------------------------

		private void goToToolStripButton_Click( Object sender, EventArgs e )
		{
			goToToolStripMenuItem1_Click( sender, e );
		}
		//--------------------------------------------------------------------

		private void previousEntryToolStripButton_Click( Object sender, EventArgs e )
		{
			previousEntryToolStripMenuItem_Click( sender, e );
		}
		//--------------------------------------------------------------------

		private void nextEntryToolStripButton_Click( Object sender, EventArgs e )
		{
			nextEntryToolStripMenuItem_Click( sender, e );
		}
		//--------------------------------------------------------------------

		private void fileListBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Pushes the list-box choice to the manager, whose SelectionChanged then updates
			// currentCanTrace and the view.
			this.documentManager.SelectedIndex = ( sender as ListBox ).SelectedIndex;
		}
		//--------------------------------------------------------------------

		private void exportToolStripMenuItem_Click( object sender, EventArgs e )
		{
			if ( this.currentCanTrace != null )
			{
				// Prompt the user for an output file
				PathClass outputFile = StandardWindows.PromptForSave( this.lastExportFilePath, "trc", Texts.CtvfExportFilterPeakTrc );

				// A null or empty path skips the export entirely.
				if ( ! PathClass.IsNullOrEmpty( outputFile ) )
				{
					// Only the folder is kept, so the next dialog opens there; it is stored even
					// if the export then fails.
					this.lastExportFilePath = outputFile.Directory;
					ResultClass result = this.currentCanTrace.ExportPeakCanTrc( outputFile );
					
					// ResultClass is tested as a boolean; a failure is shown to the user, and a
					// success shows nothing.
					if ( ! result )
					{
						StandardWindows.ShowResultMessage( result );
					}
				}
			}
		}
		//--------------------------------------------------------------------

		#endregion // -- Events der CanTrace-Form
		#endregion

		#region - Vom Windows Form-Designer generierter Code -

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose( bool disposing )
		{
			Application.Idle -= new EventHandler( ApplicationIdle );

			// Designer components are released only when disposing from code, not from the
			// finalizer.
			if ( disposing && ( components != null ) )
				components.Dispose();

			base.Dispose( disposing );
		}
		//--------------------------------------------------------------------

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanTraceViewForm));
			this.mainPanel = new System.Windows.Forms.Panel();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.tablePictureBox = new System.Windows.Forms.PictureBox();
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.fileListBox = new System.Windows.Forms.ListBox();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.recentFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.messageEncodingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cANToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cANopenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.j1939ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.chronologischToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gruppiertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sortSequenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aufsteigendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.absteigendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.goToToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.detailsucheToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.previousEntryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.nextEntryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolbarToolStrip = new System.Windows.Forms.ToolStrip();
			this.toolbarLoadCanTraceItem = new System.Windows.Forms.ToolStripButton();
			this.toolbarCloseCanTraceItem = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolbarInfoCanTraceItem = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.goToToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolbarSearchCanTraceItem = new System.Windows.Forms.ToolStripButton();
			this.previousEntryToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.nextEntryToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.mainPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tablePictureBox)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.toolbarToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.vScrollBar);
			this.mainPanel.Controls.Add(this.tablePictureBox);
			this.mainPanel.Controls.Add(this.hScrollBar);
			this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainPanel.Location = new System.Drawing.Point(0, 0);
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.Size = new System.Drawing.Size(734, 465);
			this.mainPanel.TabIndex = 4;
			// 
			// vScrollBar
			// 
			this.vScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.vScrollBar.Location = new System.Drawing.Point(717, 25);
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.Size = new System.Drawing.Size(17, 422);
			this.vScrollBar.TabIndex = 4;
			// 
			// tablePictureBox
			// 
			this.tablePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tablePictureBox.Location = new System.Drawing.Point(0, 26);
			this.tablePictureBox.Name = "tablePictureBox";
			this.tablePictureBox.Size = new System.Drawing.Size(712, 422);
			this.tablePictureBox.TabIndex = 5;
			this.tablePictureBox.TabStop = false;
			// 
			// hScrollBar
			// 
			this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.hScrollBar.Location = new System.Drawing.Point(0, 448);
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.Size = new System.Drawing.Size(734, 17);
			this.hScrollBar.TabIndex = 3;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(0, 24);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.fileListBox);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.mainPanel);
			this.splitContainer1.Size = new System.Drawing.Size(954, 465);
			this.splitContainer1.SplitterDistance = 216;
			this.splitContainer1.TabIndex = 6;
			// 
			// fileListBox
			// 
			this.fileListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.fileListBox.FormattingEnabled = true;
			this.fileListBox.Location = new System.Drawing.Point(7, 26);
			this.fileListBox.Name = "fileListBox";
			this.fileListBox.Size = new System.Drawing.Size(202, 433);
			this.fileListBox.TabIndex = 0;
			this.fileListBox.SelectedIndexChanged += new System.EventHandler(this.fileListBox_SelectedIndexChanged);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.searchToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(954, 24);
			this.menuStrip1.TabIndex = 3;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadToolStripMenuItem,
            this.toolStripSeparator4,
            this.closeToolStripMenuItem,
            this.closeAllToolStripMenuItem,
            this.toolStripSeparator5,
            this.recentFilesToolStripMenuItem,
            this.toolStripSeparator3,
            this.exportToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
			this.fileToolStripMenuItem.Text = "file";
			// 
			// loadToolStripMenuItem
			// 
			this.loadToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Open_16;
			this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
			this.loadToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.loadToolStripMenuItem.Text = "load";
			this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(177, 6);
			// 
			// closeToolStripMenuItem
			// 
			this.closeToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.DocumentCloseAlt_16;
			this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			this.closeToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.closeToolStripMenuItem.Text = "close";
			this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
			// 
			// closeAllToolStripMenuItem
			// 
			this.closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
			this.closeAllToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.closeAllToolStripMenuItem.Text = "closeAll";
			this.closeAllToolStripMenuItem.Click += new System.EventHandler(this.closeAllToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(177, 6);
			// 
			// recentFilesToolStripMenuItem
			// 
			this.recentFilesToolStripMenuItem.Name = "recentFilesToolStripMenuItem";
			this.recentFilesToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.recentFilesToolStripMenuItem.Text = "recentFiles";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(177, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.AppClose_16;
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.exitToolStripMenuItem.Text = "exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// settingsToolStripMenuItem
			// 
			this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.messageEncodingToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.sortSequenceToolStripMenuItem});
			this.settingsToolStripMenuItem.Enabled = false;
			this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
			this.settingsToolStripMenuItem.Size = new System.Drawing.Size(60, 20);
			this.settingsToolStripMenuItem.Text = "settings";
			// 
			// messageEncodingToolStripMenuItem
			// 
			this.messageEncodingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cANToolStripMenuItem,
            this.cANopenToolStripMenuItem,
            this.j1939ToolStripMenuItem});
			this.messageEncodingToolStripMenuItem.Name = "messageEncodingToolStripMenuItem";
			this.messageEncodingToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.messageEncodingToolStripMenuItem.Text = "message encoding";
			// 
			// cANToolStripMenuItem
			// 
			this.cANToolStripMenuItem.Checked = true;
			this.cANToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cANToolStripMenuItem.Name = "cANToolStripMenuItem";
			this.cANToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
			this.cANToolStripMenuItem.Text = "CAN";
			this.cANToolStripMenuItem.Click += new System.EventHandler(this.cANToolStripMenuItem_Click);
			// 
			// cANopenToolStripMenuItem
			// 
			this.cANopenToolStripMenuItem.Name = "cANopenToolStripMenuItem";
			this.cANopenToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
			this.cANopenToolStripMenuItem.Text = "CANopen";
			this.cANopenToolStripMenuItem.Click += new System.EventHandler(this.cANopenToolStripMenuItem_Click);
			// 
			// j1939ToolStripMenuItem
			// 
			this.j1939ToolStripMenuItem.Name = "j1939ToolStripMenuItem";
			this.j1939ToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
			this.j1939ToolStripMenuItem.Text = "J1939";
			this.j1939ToolStripMenuItem.Click += new System.EventHandler(this.j1939ToolStripMenuItem_Click);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chronologischToolStripMenuItem,
            this.gruppiertToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.viewToolStripMenuItem.Text = "readout";
			// 
			// chronologischToolStripMenuItem
			// 
			this.chronologischToolStripMenuItem.Checked = true;
			this.chronologischToolStripMenuItem.CheckOnClick = true;
			this.chronologischToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chronologischToolStripMenuItem.Name = "chronologischToolStripMenuItem";
			this.chronologischToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.chronologischToolStripMenuItem.Text = "Chronologisch";
			this.chronologischToolStripMenuItem.Click += new System.EventHandler(this.chronologischToolStripMenuItem_Click);
			// 
			// gruppiertToolStripMenuItem
			// 
			this.gruppiertToolStripMenuItem.CheckOnClick = true;
			this.gruppiertToolStripMenuItem.Name = "gruppiertToolStripMenuItem";
			this.gruppiertToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.gruppiertToolStripMenuItem.Text = "Gruppiert";
			this.gruppiertToolStripMenuItem.Click += new System.EventHandler(this.gruppiertToolStripMenuItem_Click);
			// 
			// sortSequenceToolStripMenuItem
			// 
			this.sortSequenceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aufsteigendToolStripMenuItem,
            this.absteigendToolStripMenuItem});
			this.sortSequenceToolStripMenuItem.Name = "sortSequenceToolStripMenuItem";
			this.sortSequenceToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.sortSequenceToolStripMenuItem.Text = "sort sequence";
			// 
			// aufsteigendToolStripMenuItem
			// 
			this.aufsteigendToolStripMenuItem.Checked = true;
			this.aufsteigendToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.aufsteigendToolStripMenuItem.Name = "aufsteigendToolStripMenuItem";
			this.aufsteigendToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
			this.aufsteigendToolStripMenuItem.Text = "Aufsteigend";
			this.aufsteigendToolStripMenuItem.Click += new System.EventHandler(this.aufsteigendToolStripMenuItem_Click);
			// 
			// absteigendToolStripMenuItem
			// 
			this.absteigendToolStripMenuItem.Name = "absteigendToolStripMenuItem";
			this.absteigendToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
			this.absteigendToolStripMenuItem.Text = "Absteigend";
			this.absteigendToolStripMenuItem.Click += new System.EventHandler(this.absteigendToolStripMenuItem_Click);
			// 
			// searchToolStripMenuItem
			// 
			this.searchToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.goToToolStripMenuItem1,
            this.detailsucheToolStripMenuItem,
            this.previousEntryToolStripMenuItem,
            this.nextEntryToolStripMenuItem});
			this.searchToolStripMenuItem.Enabled = false;
			this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
			this.searchToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
			this.searchToolStripMenuItem.Text = "search";
			// 
			// goToToolStripMenuItem1
			// 
			this.goToToolStripMenuItem1.Image = global::MelriNo.HmgWin.Properties.Resources.GoTo_16;
			this.goToToolStripMenuItem1.Name = "goToToolStripMenuItem1";
			this.goToToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
			this.goToToolStripMenuItem1.Size = new System.Drawing.Size(248, 22);
			this.goToToolStripMenuItem1.Text = "go to";
			this.goToToolStripMenuItem1.Click += new System.EventHandler(this.goToToolStripMenuItem1_Click);
			// 
			// detailsucheToolStripMenuItem
			// 
			this.detailsucheToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.Search_16;
			this.detailsucheToolStripMenuItem.Name = "detailsucheToolStripMenuItem";
			this.detailsucheToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.detailsucheToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
			this.detailsucheToolStripMenuItem.Text = "advanced search";
			this.detailsucheToolStripMenuItem.Click += new System.EventHandler(this.detailsucheToolStripMenuItem_Click);
			// 
			// previousEntryToolStripMenuItem
			// 
			this.previousEntryToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.ArrowUp_16;
			this.previousEntryToolStripMenuItem.Name = "previousEntryToolStripMenuItem";
			this.previousEntryToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3)));
			this.previousEntryToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
			this.previousEntryToolStripMenuItem.Text = "previousEntry";
			this.previousEntryToolStripMenuItem.Click += new System.EventHandler(this.previousEntryToolStripMenuItem_Click);
			// 
			// nextEntryToolStripMenuItem
			// 
			this.nextEntryToolStripMenuItem.Image = global::MelriNo.HmgWin.Properties.Resources.ArrowDown_16;
			this.nextEntryToolStripMenuItem.Name = "nextEntryToolStripMenuItem";
			this.nextEntryToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this.nextEntryToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
			this.nextEntryToolStripMenuItem.Text = "nextEntry";
			this.nextEntryToolStripMenuItem.Click += new System.EventHandler(this.nextEntryToolStripMenuItem_Click);
			// 
			// toolbarToolStrip
			// 
			this.toolbarToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbarLoadCanTraceItem,
            this.toolbarCloseCanTraceItem,
            this.toolStripSeparator2,
            this.toolbarInfoCanTraceItem,
            this.toolStripSeparator1,
            this.goToToolStripButton,
            this.toolbarSearchCanTraceItem,
            this.previousEntryToolStripButton,
            this.nextEntryToolStripButton});
			this.toolbarToolStrip.Location = new System.Drawing.Point(0, 24);
			this.toolbarToolStrip.Name = "toolbarToolStrip";
			this.toolbarToolStrip.Size = new System.Drawing.Size(954, 25);
			this.toolbarToolStrip.TabIndex = 7;
			this.toolbarToolStrip.Text = "toolStrip1";
			// 
			// toolbarLoadCanTraceItem
			// 
			this.toolbarLoadCanTraceItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolbarLoadCanTraceItem.Image = global::MelriNo.HmgWin.Properties.Resources.Open_16;
			this.toolbarLoadCanTraceItem.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolbarLoadCanTraceItem.Name = "toolbarLoadCanTraceItem";
			this.toolbarLoadCanTraceItem.Size = new System.Drawing.Size(23, 22);
			this.toolbarLoadCanTraceItem.Text = "open";
			this.toolbarLoadCanTraceItem.Click += new System.EventHandler(this.toolbarLoadCanTraceItem_Click);
			// 
			// toolbarCloseCanTraceItem
			// 
			this.toolbarCloseCanTraceItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolbarCloseCanTraceItem.Enabled = false;
			this.toolbarCloseCanTraceItem.Image = global::MelriNo.HmgWin.Properties.Resources.DocumentCloseAlt_16;
			this.toolbarCloseCanTraceItem.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolbarCloseCanTraceItem.Name = "toolbarCloseCanTraceItem";
			this.toolbarCloseCanTraceItem.Size = new System.Drawing.Size(23, 22);
			this.toolbarCloseCanTraceItem.Text = "closeAll";
			this.toolbarCloseCanTraceItem.Click += new System.EventHandler(this.toolbarCloseCanTraceItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// toolbarInfoCanTraceItem
			// 
			this.toolbarInfoCanTraceItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolbarInfoCanTraceItem.Enabled = false;
			this.toolbarInfoCanTraceItem.Image = global::MelriNo.HmgWin.Properties.Resources.Info_16;
			this.toolbarInfoCanTraceItem.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolbarInfoCanTraceItem.Name = "toolbarInfoCanTraceItem";
			this.toolbarInfoCanTraceItem.Size = new System.Drawing.Size(23, 22);
			this.toolbarInfoCanTraceItem.Text = "information";
			this.toolbarInfoCanTraceItem.Click += new System.EventHandler(this.toolbarInfoCanTraceItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// goToToolStripButton
			// 
			this.goToToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.goToToolStripButton.Image = global::MelriNo.HmgWin.Properties.Resources.GoTo_16;
			this.goToToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.goToToolStripButton.Name = "goToToolStripButton";
			this.goToToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.goToToolStripButton.Text = "toolStripButton1";
			this.goToToolStripButton.Click += new System.EventHandler(this.goToToolStripButton_Click);
			// 
			// toolbarSearchCanTraceItem
			// 
			this.toolbarSearchCanTraceItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolbarSearchCanTraceItem.Enabled = false;
			this.toolbarSearchCanTraceItem.Image = global::MelriNo.HmgWin.Properties.Resources.Search_16;
			this.toolbarSearchCanTraceItem.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolbarSearchCanTraceItem.Name = "toolbarSearchCanTraceItem";
			this.toolbarSearchCanTraceItem.Size = new System.Drawing.Size(23, 22);
			this.toolbarSearchCanTraceItem.Text = "search";
			this.toolbarSearchCanTraceItem.Click += new System.EventHandler(this.toolbarSearchCanTraceItem_Click);
			// 
			// previousEntryToolStripButton
			// 
			this.previousEntryToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.previousEntryToolStripButton.Image = global::MelriNo.HmgWin.Properties.Resources.ArrowUp_16;
			this.previousEntryToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.previousEntryToolStripButton.Name = "previousEntryToolStripButton";
			this.previousEntryToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.previousEntryToolStripButton.Text = "toolStripButton1";
			this.previousEntryToolStripButton.Click += new System.EventHandler(this.previousEntryToolStripButton_Click);
			// 
			// nextEntryToolStripButton
			// 
			this.nextEntryToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.nextEntryToolStripButton.Image = global::MelriNo.HmgWin.Properties.Resources.ArrowDown_16;
			this.nextEntryToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.nextEntryToolStripButton.Name = "nextEntryToolStripButton";
			this.nextEntryToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.nextEntryToolStripButton.Text = "toolStripButton2";
			this.nextEntryToolStripButton.Click += new System.EventHandler(this.nextEntryToolStripButton_Click);
			// 
			// exportToolStripMenuItem
			// 
			this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
			this.exportToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.exportToolStripMenuItem.Text = "Export";
			this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(177, 6);
			// 
			// CanTraceViewForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(954, 489);
			this.Controls.Add(this.toolbarToolStrip);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "CanTraceViewForm";
			this.Text = "CAN Trace";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CanTraceViewForm_FormClosing);
			this.SizeChanged += new System.EventHandler(this.TableViewForm_SizeChanged);
			this.mainPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tablePictureBox)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolbarToolStrip.ResumeLayout(false);
			this.toolbarToolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		//--------------------------------------------------------------------

		#endregion
		#region -- Windows Form Designer generierter Code --

		private IContainer components;
		/// <summary>
		/// Designer-created controls; the picture box and both scroll bars are handed to
		/// FormsCanTraceClass in the constructor.
		/// </summary>
		private Panel mainPanel;
		private VScrollBar vScrollBar;
		private HScrollBar hScrollBar;
		private PictureBox tablePictureBox;
		private SplitContainer splitContainer1;
		private ListBox fileListBox;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem loadToolStripMenuItem;
		private ToolStripMenuItem closeToolStripMenuItem;
		private ToolStripMenuItem closeAllToolStripMenuItem;
		private ToolStripMenuItem exitToolStripMenuItem;
		private ToolStripMenuItem settingsToolStripMenuItem;
		private ToolStripMenuItem viewToolStripMenuItem;
		private ToolStripMenuItem sortSequenceToolStripMenuItem;
		private ToolStripMenuItem aufsteigendToolStripMenuItem;
		private ToolStripMenuItem absteigendToolStripMenuItem;
		private ToolStripMenuItem searchToolStripMenuItem;
		private ToolStripMenuItem chronologischToolStripMenuItem;
		private ToolStripMenuItem gruppiertToolStripMenuItem;
		private ToolStripMenuItem messageEncodingToolStripMenuItem;
		/// <summary>
		/// The three encoding items get their checks from CanInterpreterMode in UpdateControls.
		/// </summary>
		private ToolStripMenuItem cANToolStripMenuItem;
		private ToolStripMenuItem cANopenToolStripMenuItem;
		private ToolStripMenuItem j1939ToolStripMenuItem;
		private ToolStripMenuItem goToToolStripMenuItem1;
		private ToolStripMenuItem detailsucheToolStripMenuItem;
		private ToolStrip toolbarToolStrip;
		private ToolStripButton toolbarLoadCanTraceItem;
		private ToolStripButton toolbarInfoCanTraceItem;
		private ToolStripButton toolbarSearchCanTraceItem;
		private ToolStripButton toolbarCloseCanTraceItem;
		/// <summary>
		/// These two are enabled only with an active search in chronological mode, and their
		/// toolbar buttons copy that state.
		/// </summary>
		private ToolStripMenuItem previousEntryToolStripMenuItem;
		private ToolStripMenuItem nextEntryToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton goToToolStripButton;
		private ToolStripButton previousEntryToolStripButton;
		private ToolStripButton nextEntryToolStripButton;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem recentFilesToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripMenuItem exportToolStripMenuItem;

		#endregion // - Vom Windows Form-Designer generierter Code -
		}
	}
