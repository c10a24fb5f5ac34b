#region Using directives

using MelriNo.Io;
using System;
using System.Collections.Generic;

#endregion

namespace MelriNo.Document {

    /// <summary>
    /// abstract class which handles documents in an application.
    /// it handles the open,save,save as,etc of documents as well as 
    /// the memory requirements for these documents.
    /// </summary>
    public abstract class DocumentManagerClass {

        #region public constants

        /// <summary>
        /// Upper bound on the recent-file list; AddRecentFile drops entries from the end and
        /// reading settings ignores entries from this index on.
        /// </summary>
        public const int MaxRecentFileCount = 50;

        #endregion

        #region data members

        private bool multipleDocuments;
        private List<PathClass> recentFiles;
        /// <summary>
        /// Only ever increases, so default names are not reused while this manager lives, even
        /// after the numbered document is closed.
        /// </summary>
        private int postFixNumber = 1;
        protected PathClass initialDirectory;
        private string defaultName;
        private string loadFileFilter;
        private string saveFileFilter;
        public string defaultExtension;
        private DocumentCreateDelegate create;

        #endregion

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="create">function to call for creation of the document</param>
        /// <param name="multipleDocuments">true for use with MDI else false</param>
        public DocumentManagerClass(DocumentCreateDelegate create, bool multipleDocuments) {
            if(create == null) {
                throw new ArgumentNullException("create");
            }
            this.create = create;
            this.multipleDocuments = multipleDocuments;
            // The capacity only pre-sizes the list; the limit itself is kept by AddRecentFile.
            recentFiles = new List<PathClass>(MaxRecentFileCount);

            // DefaultName is set through its property so the null, trim and empty checks apply
            // here too.
            DefaultName = Texts.DocumantManagerDefaultName;
            LoadFileFilter = "";
            SaveFileFilter = "";
            DefaultExtension = "";
        }

        #endregion

        #region public properties

        /// <summary>
        /// Default-name for created documents
        /// </summary>
        public string DefaultName {
            get { return defaultName; }
            set {
                if(value == null) {
                    throw new ArgumentNullException("value");
                }
                // Stored trimmed, so a value of " Doc " becomes "Doc" and numbered names read
                // "Doc1", "Doc2".
                value = value.Trim();
                if(value == string.Empty) {
                    throw new ArgumentException("value must not be empty", "value");
                }
                defaultName = value;
            }
        }

        /// <summary>
        /// Filefilter for loading documents
        /// </summary>
        public string LoadFileFilter {
            get { return loadFileFilter; }
            set {
                if(value == null) {
                    throw new ArgumentNullException("value");
                }
                loadFileFilter = value;
            }
        }

        /// <summary>
        /// Filefilter for saving documents
        /// </summary>
        public string SaveFileFilter {
            get { return saveFileFilter; }
            set {
                if(value == null) {
                    throw new ArgumentNullException("value");
                }
                saveFileFilter = value;
            }
        }

        public string DefaultExtension {
            get { return defaultExtension; }
            set {
                if(value == null) {
                    throw new ArgumentNullException("value");
                }
                defaultExtension = value;
            }
        }

        #endregion

        #region events

        /// <summary>
        /// event called when a document is removed
        /// </summary>
        public event DocumentEventHandler Removed;
        /// <summary>
        /// Event called when a document is add
        /// </summary>
        public event DocumentEventHandler Added;
        /// <summary>
        /// Event called before a document is opened; may return the opened document
        /// </summary>
        public event DocumentOpeningEventHandler DocumentOpening;
        /// <summary>
        /// Event called when a document has been saved under a new name
        /// </summary>
        public event DocumentEventHandler Renamed;
        /// <summary>
        /// Event called when in SDI mode another document is selected
        /// </summary>
        public event DocumentEventHandler SelectionChanged;

        /// <summary>
        /// Event called when a recent file is removed
        /// </summary>
        public event RecentFileEventHandler RecentFileRemoved;
        /// <summary>
        /// Event called when a recent file is added
        /// </summary>
        public event RecentFileEventHandler RecentFileAdded;
        /// <summary>
        /// Event called when the recent file list is re arranged
        /// </summary>
        public event RecentFileEventHandler RecentFileReArrange;

        #endregion

        #region protected methods

        /// <summary>
        /// Submits the event
        /// </summary>
        private void OnRemovedEvent(IDocument document) {
            // Called after the document has left the list, so the index passed to handlers is -1.
            DocumentEventHandler eventToCall = this.Removed;
            if(eventToCall != null) {
                int index = documents.IndexOf(document);
                DocumentEventArgs e = new DocumentEventArgs(document, index);
                eventToCall(this, e);
            }

        }

        /// <summary>
        /// Submits the event
        /// </summary>
        private void OnAdded(IDocument document) {
            DocumentEventHandler eventToCall = this.Added;
            if(eventToCall != null) {
                int index = documents.IndexOf(document);
                DocumentEventArgs e = new DocumentEventArgs(document, index);
                eventToCall(this, e);
            }
        }

        /// <summary>
        /// A handler may take over opening by returning a document; null means the manager creates
        /// and loads it itself.
        /// </summary>
        private IDocument OnOpening(PathClass filePath) {
            DocumentOpeningEventHandler eventToCall = this.DocumentOpening;
            if(eventToCall != null) {
                return eventToCall(this, filePath);
            } else {
                return null;
            }
        }

        /// <summary>
        /// Submits the event
        /// </summary>
        private void OnRenamed(IDocument document) {
            DocumentEventHandler eventToCall = this.Renamed;
            if(eventToCall != null) {
                int index = documents.IndexOf(document);
                DocumentEventArgs e = new DocumentEventArgs(document, index);
                eventToCall(this, e);
            }
        }

        /// <summary>
        /// Event submitter
        /// </summary>
        private void OnSelectionChanged() {
            DocumentEventHandler eventToCall = this.SelectionChanged;
            if(eventToCall != null) {
                // A selection of -1 is reported as a null document with index -1, so handlers must
                // accept null.
                if(selectedIndex >= 0) {
                    DocumentEventArgs e = new DocumentEventArgs(documents[selectedIndex], selectedIndex);
                    eventToCall(this, e);
                } else {
                    DocumentEventArgs e = new DocumentEventArgs(null, -1);
                    eventToCall(this, e);
                }
            }
        }

        /// <summary>
        /// Event submitter
        /// </summary>
        private void OnRecentFileRemoved(PathClass filePath) {
            RecentFileEventHandler eventToCall = this.RecentFileRemoved;
            if(eventToCall != null) {
                RecentFileEventArgs e = new RecentFileEventArgs(filePath);
                eventToCall(this, e);
            }
        }

        /// <summary>
        /// Event submitter
        /// </summary>
        private void OnRecentFileAdded(PathClass filePath) {
            RecentFileEventHandler eventToCall = this.RecentFileAdded;
            if(eventToCall != null) {
                RecentFileEventArgs e = new RecentFileEventArgs(filePath);
                eventToCall(this, e);
            }
        }

        /// <summary>
        /// Event submitter
        /// </summary>
        private void OnRecentFileReArranged(PathClass filePath) {
            RecentFileEventHandler eventToCall = this.RecentFileReArrange;
            if(eventToCall != null) {
                RecentFileEventArgs e = new RecentFileEventArgs(filePath);
                eventToCall(this, e);
            }
        }

        #endregion

        public void RemoveRecentFile(PathClass filePath) {
            // Removing a path that is not listed does nothing and raises no event.
            if(recentFiles.Contains(filePath)) {
                recentFiles.Remove(filePath);
                OnRecentFileRemoved(filePath);
            }
        }

        public void AddRecentFile(PathClass filePath) {
            // If file is already in the list, move it to the top and return
            if(recentFiles.Contains(filePath)) {
                // An entry already at the top is not moved, but the rearrange event is still
                // raised.
                if(recentFiles.IndexOf(filePath) > 0) {
                    recentFiles.Remove(filePath);
                    recentFiles.Insert(0, filePath);
                }
                OnRecentFileReArranged(filePath);
                return;
            }

            // File is not in the list, remove the last one if the list is full
            while(recentFiles.Count >= MaxRecentFileCount) {
                PathClass path = recentFiles[MaxRecentFileCount - 1];
                recentFiles.Remove(path);
                OnRecentFileRemoved(path);
            }

            recentFiles.Insert(0, filePath);
            OnRecentFileAdded(filePath);
        }

        /// <summary>
        /// Recent files
        /// </summary>
        public IList<PathClass> RecentFiles {
            get {
                return recentFiles.AsReadOnly();
            }
        }

        public void ReadFromApplicationSettings(string sectionName, string prefix) {
            MelriNo.Io.ApplicationSettings.Ini.SelectSection(sectionName);
            // A missing key reads as an empty path.
            initialDirectory = (PathClass)MelriNo.Io.ApplicationSettings.Ini.ReadString(prefix + "InitialDirectory", "");
            ReadRecentFilesFromApplicationSettings(sectionName + "RecentFiles", prefix);
        }

        private void ReadRecentFilesFromApplicationSettings(string sectionName, string prefix) {
            MelriNo.Io.ApplicationSettings.Ini.SelectSection(sectionName);
            // Each entry is pushed to the top, so the entries are read from the last saved one to
            // keep the saved order; at or past MaxRecentFileCount and empty entries are skipped.
            int count = MelriNo.Io.ApplicationSettings.Ini.ReadInt32(prefix + "Count", 0);

            for(int i = count - 1; i >= 0; i--) {
                PathClass s = (PathClass)MelriNo.Io.ApplicationSettings.Ini.ReadString(string.Format("{0}File{1}", prefix, i), null);
                if(i < MaxRecentFileCount && !PathClass.IsNullOrEmpty(s)) {
                    AddRecentFile(s);
                }
            }
        }

        public void WriteToApplicationSettings(string sectionName, string prefix) {
            MelriNo.Io.ApplicationSettings.Ini.SelectSection(sectionName);
            MelriNo.Io.ApplicationSettings.Ini.WriteString(prefix + "InitialDirectory", (string)initialDirectory);
            WriteRecentFilesToApplicationSettings(sectionName + "RecentFiles", prefix);
        }

        /// <summary>
        /// Writes Count first, followed by one File&lt;i&gt; key per entry, the same layout the
        /// reader expects.
        /// </summary>
        private void WriteRecentFilesToApplicationSettings(string sectionName, string prefix) {
            MelriNo.Io.ApplicationSettings.Ini.SelectSection(sectionName);
            MelriNo.Io.ApplicationSettings.Ini.WriteInt32(prefix + "Count", recentFiles.Count);
            for(int i = 0; i < recentFiles.Count; i++) {
                MelriNo.Io.ApplicationSettings.Ini.WriteString(string.Format("{0}File{1}", prefix, i), (string)recentFiles[i]);
            }
        }


        #region data members

        private List<IDocument> documents = new List<IDocument>();
        private int selectedIndex = -1;

        #endregion

        #region public properties

        /// <summary>
        /// List with opened Documents
        /// </summary>
        public IList<IDocument> OpenDocuments {
            get {
                return documents.AsReadOnly();
            }
        }

        /// <summary>
        /// Access to the open documents
        /// </summary>
        public IDocument this[int index] {
            get {
                return documents[index];
            }
        }

        /// <summary>
        /// index of the filePath in the DocumentManager
        /// (-1) if not found or null.
        /// </summary>
        public int IndexOf(PathClass filePath) {
            for(int i = 0; i < documents.Count; i++) {
                // Matches on path equality through PathClass's == operator, not on the document
                // object itself.
                if(documents[i].FilePath == filePath) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// index of the IDocument in the DocumentManager
        /// (-1) if not found.
        /// </summary>
        public int IndexOf(IDocument document) {
            return documents.IndexOf(document);
        }

        /// <summary>
        /// Currently selected index
        /// </summary>
        public int SelectedIndex {
            get {
                return selectedIndex;
            }
            set {
                int backupIndex = selectedIndex;

                // Any out-of-range value, negative or too large, clears the selection to -1.
                if(value >= documents.Count || value < 0) {
                    selectedIndex = -1;
                } else {
                    selectedIndex = value;
                }

                // The event is raised only when the index actually changes.
                if(selectedIndex != backupIndex) {
                    OnSelectionChanged();
                }
            }
        }

        /// <summary>
        /// Currently selected document
        /// </summary>
        public IDocument SelectedDocument {
            get {
                if(selectedIndex >= 0 && selectedIndex < documents.Count) {
                    return documents[selectedIndex];
                } else {
                    return null;
                }
            }
            set {
                // A document that is not managed, or null, gives IndexOf -1 and clears the
                // selection.
                SelectedIndex = documents.IndexOf(value);
            }
        }

        #endregion

        #region some helper methods

        abstract protected void ShowErrorMessage(string caption, string text);

        /// <summary>
        /// Returns true if a document already exists. At longer document lists a hash would be faster
        /// </summary>
        public bool DocumentExists(PathClass filePath) {
            return (IndexOf(filePath) >= 0);
        }

        /// <summary>
        /// Control Helper when SDI-Mode is activated and another file has to be open
        /// </summary>        
        private bool CloseAtSingleMode() {
            bool ret = true;
            if(!multipleDocuments) {
                // In single-document mode the current document is closed first; a null selection
                // closes nothing and counts as success.
                if(!CloseDocument(SelectedDocument)) {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// returns a numbered default file path which no open document uses yet
        /// </summary>
        private PathClass GetDefaultFilePath() {
            PathClass defaultFilePath;

            // So lange suchen bis ein noch nicht vorhandener Name gefunden ist
            do {
                defaultFilePath = new PathClass(defaultName + postFixNumber.ToString());
                postFixNumber++;
            } while(DocumentExists(defaultFilePath));

            return defaultFilePath;
        }

        #endregion

        abstract protected PathClass PromptForSave(string defaultFileName);
        abstract protected IList<PathClass> PromptForMultipleOpen();
        abstract protected PathClass PromptForSingleOpen();
        abstract protected MessageResultEnum AskForSave(string caption, string text, List<PathClass> list);

        #region public methods

        /// <summary>
        /// creates a new default documents
        /// </summary>
        public void NewDocument() {
            // In single-document mode, a cancelled close of the current document cancels creating
            // a new one.
            if(!CloseAtSingleMode()) {
                return;
            }

            // Determine the default file path
            PathClass filePath = GetDefaultFilePath();

            // create document instance
            IDocument newDocument = create(filePath, CreateDocumentModeEnum.New);

            if(newDocument != null) {

                // Remove file from recent file list
                RemoveRecentFile(filePath);

                // add to the list of documents
                documents.Add(newDocument);
                OnAdded(newDocument);
                SelectedIndex = documents.IndexOf(newDocument);
            } else {
                ShowErrorMessage(Texts.DmCreate, Texts.DmCreateError);
            }
        }

        /// <summary>
        /// opens a new document from the given filePath
        /// </summary>
        /// <param name="filePath">path to the file to open</param>
        public void OpenDocument(PathClass filePath) {
            // check if we have already open the file
            int index = IndexOf(filePath);
            // A file that is already open is only selected, never loaded twice.
            if(index >= 0) {
                SelectedIndex = index;
            } else {
                // close the last document if only single docments are active
                if(!CloseAtSingleMode()) {
                    return;
                }

                // Ask the delegate if he wan't to open the file
                IDocument newDocument = OnOpening(filePath);
                if(newDocument != null) {
                    documents.Add(newDocument);
                    OnAdded(newDocument);
                    SelectedIndex = documents.Count - 1;
                    AddRecentFile(filePath);
                } else {
                    // create the new document instance
                    newDocument = create(filePath, CreateDocumentModeEnum.Load);

                    // load the loaded file and add it if the load has worked
                    if(newDocument != null) {
                        if((bool)newDocument.LoadFromFile()) {
                            documents.Add(newDocument);
                            OnAdded(newDocument);
                            SelectedIndex = documents.Count - 1;
                            AddRecentFile(filePath);
                        } else {
                            // A file that fails to load is also dropped from the recent list.
                            RemoveRecentFile(filePath);
                            ShowErrorMessage(Texts.DmOpenDocument, string.Format(Texts.DmOpenError, "\r\n\r\n" + (string)newDocument.FilePath + "\r\n\r\n"));
                        }
                    } else {
                        ShowErrorMessage(Texts.DmCreate, Texts.DmCreateError);
                    }
                }
            }
        }

        /// <summary>
        /// opens multiple documents with a file dialog
        /// </summary>
        public void OpenDocument() {
            if(multipleDocuments) {
                IList<PathClass> filePaths = PromptForMultipleOpen();
                foreach(PathClass filePath in filePaths) {
                    OpenDocument(filePath);
                }
            } else {
                // The current document is closed before the dialog shows, so it stays closed even
                // if the dialog is cancelled.
                if(!CloseAtSingleMode()) {
                    return;
                }
                PathClass s = PromptForSingleOpen();
                if(s != (PathClass)"") {
                    OpenDocument(s);
                }
            }
        }

        /// <summary>
        /// Adds a existing document into the management infrastructur
        /// </summary>
        public void AddDocument(IDocument document) {
            documents.Add(document);
            if(document.HasEverBeenSaved) {
                AddRecentFile(document.FilePath);
            }
            OnAdded(document);
            this.SelectedIndex = documents.Count - 1;
        }

        /// <summary>
        /// Closes a IDocument, does not call document.CanClose() before
        /// </summary>
        public void DirectCloseDocument(IDocument document) {
            // The index is kept before removal so the selection stays at the same position, or
            // moves to the new last document when the end was removed.
            int localSelectedIndex = selectedIndex;
            documents.Remove(document);
            OnRemovedEvent(document);
            document.Close();

            if(localSelectedIndex >= documents.Count) {
                selectedIndex = documents.Count - 1;
            } else {
                selectedIndex = localSelectedIndex;
            }
            // Always raised, even when the index number does not change, because another document
            // now sits at that position.
            OnSelectionChanged();
        }


        /// <summary>
        /// tries to close a given document.<br></br>
        /// if the document is modified, it prompts to either save,discard or cancel.
        /// </summary>        
        public bool CloseDocument(IDocument document) {
            bool ret = true;
            if(document != null) {
                // do we have save the open document before deleting it
                ResultClass localResult = document.CanClose();
                // A document that refuses to close stops the close before the user is asked about
                // saving.
                if(!(bool)localResult) {
                    ShowErrorMessage(Texts.DmSaveDocument, localResult.ErrorMessage);
                    return false;
                }

                // if no error has occured, save changes to the file
                if(document.IsModified()) {
                    List<PathClass> fileList = new List<PathClass>() { document.FilePath };
                    MessageResultEnum result = AskForSave(Texts.DmCloseDocument, Texts.DmAskForSave, fileList);

                    // Anything other than Yes or No, such as Cancel, keeps the document open.
                    switch(result) {
                        case MessageResultEnum.Yes:
                        // If saving fails or the Save As dialog is cancelled, the document stays
                        // open.
                        ret = SaveDocument(document);
                        break;
                        case MessageResultEnum.No:
                        ret = true;
                        break;
                        default:
                        ret = false;
                        break;
                    }
                }

                if(ret) {
                    DirectCloseDocument(document);
                }
            }
            return ret;
        }

        /// <summary>
        /// removes the IDocument from the management infrastructure and calls document.Close()
        /// </summary>
        public void RemoveDocument(IDocument document) {
            DirectCloseDocument(document);
        }

        /// <summary>
        /// closes all documents
        /// </summary>
        public bool CloseAllDocuments() {

            // Check if we can close the opened documents
            foreach(IDocument document in documents) {
                ResultClass localResult = document.CanClose();
                if(!(bool)localResult) {
                    ShowErrorMessage(Texts.DmSaveDocument, localResult.ErrorMessage);
                    return false;
                }
            }

            bool ret = true;

            // Create list with open documents which are currently or not saved from the users view
            List<PathClass> fileList = new List<PathClass>();
            foreach(IDocument doc in documents) {
                if(doc.IsModified()) {
                    fileList.Add(doc.FilePath);
                }
            }

            // Ask the user if he want's to save then which to save
            if(fileList.Count > 0) {
                MessageResultEnum answer = AskForSave(Texts.DmCloseDocument, Texts.DmAskForSave, fileList);

                switch(answer) {
                    case MessageResultEnum.Yes:
                    // Saves every document, modified or not, and a document never saved before
                    // brings up a Save As dialog.
                    ret = SaveAllDocuments();
                    break;
                    case MessageResultEnum.No:
                    ret = true;
                    break;
                    default:
                    ret = false;
                    break;
                }
            }

            // now close all the documents we have left in the last step
            if(ret) {
                // Closes from the end, so the list shrinks without shifting the indexes still to
                // be closed.
                while(documents.Count > 0) {
                    DirectCloseDocument(documents[documents.Count - 1]);
                }
            }
            return ret;
        }

        /// <summary>
        /// saves the document with the filepath given in the document property.<br/>
        /// if the document has never been saved it prompts for a filepath.
        /// </summary>
        public bool SaveDocument(IDocument document) {
            bool ret = false;
            if(document != null) {
                // A document that has never been saved has no real file path yet, so a Save As
                // dialog is needed.
                if(!document.HasEverBeenSaved) {
                    ret = SaveDocumentAs(document);
                } else {
                    ret = InternalSaveDocument(document);
                }
            }
            return ret;
        }

        /// <summary>
        /// Only saves without checking
        /// </summary>
        private bool InternalSaveDocument(IDocument document) {
            bool ret = (bool)document.SaveToFile();
            if(!ret) {
                ShowErrorMessage(Texts.DmSaveDocument, string.Format(Texts.DmSaveError, "\r\n\r\n" + (string)document.FilePath + "\r\n\r\n"));
            }
            return ret;
        }

        /// <summary>
        /// saves all the open documents.<br/>
        /// it does not check if the documents have been changed. so the existing file
        /// will be overriden by the documents.
        /// </summary>        
        public bool SaveAllDocuments() {
            bool ret = true;
            // Keeps going after a failure so every document gets a chance to save; the result is
            // false if any failed.
            foreach(IDocument doc in documents) {
                if(!SaveDocument(doc)) {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// prompts for a new filepath and saves the document
        /// </summary>
        /// <param name="document">document to save</param>

        public bool SaveDocumentAs(IDocument document) {
            bool ret = false;
            if(document != null) {
                string initialFileName = (string)document.FilePath;
                string filePath = (string)PromptForSave(initialFileName);
                // An empty path from PromptForSave means cancel, and the document is left
                // unchanged.
                if(filePath != "") {
                    // The path changes before the save is tried, so after a failed save the
                    // document keeps the new path.
                    document.FilePath = new PathClass(filePath);
                    ret = InternalSaveDocument(document);
                    if(ret) {
                        this.AddRecentFile(document.FilePath);
                    }
                    // Raised even after a failed save, because the path has already changed.
                    OnRenamed(document);
                }
            }
            return ret;
        }

        #endregion
    }   

}
