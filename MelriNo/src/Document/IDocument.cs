using MelriNo.Io;

namespace MelriNo.Document
{
    /// <summary>
    /// A document handled by DocumentManagerClass.
    /// </summary>
    public interface IDocument
    {
        PathClass FilePath { get; set; }

        /// <summary>
        /// False for a new document that has never been written to or read from a file.
        /// </summary>
        bool HasEverBeenSaved { get; }

        ResultClass LoadFromFile();

        ResultClass SaveToFile();

        /// <summary>
        /// Asks the document whether it may be closed now.
        /// </summary>
        ResultClass CanClose();

        bool IsModified();

        void Close();
    }

    /// <summary>
    /// Why DocumentManagerClass creates a document.
    /// </summary>
    public enum CreateDocumentModeEnum
    {
        New,
        Load,
    }

    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

    public delegate void RecentFileEventHandler(object sender, RecentFileEventArgs e);

    /// <summary>
    /// Called before a file is opened; a handler may return an already existing document for it.
    /// </summary>
    public delegate IDocument DocumentOpeningEventHandler(object sender, PathClass filePath);

    /// <summary>
    /// Creates a document for the file path.
    /// </summary>
    public delegate IDocument DocumentCreateDelegate(PathClass filePath, CreateDocumentModeEnum mode);
}
