using System.Collections.Generic;
using System.Text;
using MelriNo.Forms;
using MelriNo.Io;

namespace MelriNo.Document.Forms
{
    /// <summary>
    /// DocumentManagerClass whose prompts are answered by the standard windows. The folder of
    /// the last chosen file becomes the initial directory of the next prompt, which the manager
    /// stores in the application settings.
    /// </summary>
    public class FormsDocumentManagerClass : DocumentManagerClass
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="create">function to call for creation of the document</param>
        /// <param name="multipleDocuments">true for use with MDI else false</param>
        public FormsDocumentManagerClass(DocumentCreateDelegate create, bool multipleDocuments)
            : base(create, multipleDocuments)
        {
        }

        protected override void ShowErrorMessage(string caption, string text)
        {
            StandardWindows.ShowMessage(MessageIconEnum.Error, caption, text, MessageButtonsEnum.Ok);
        }

        /// <summary>
        /// A default name without a folder is offered in the initial directory.
        /// </summary>
        protected override PathClass PromptForSave(string defaultFileName)
        {
            PathClass defaultFilePath = new PathClass(defaultFileName);
            if ((string)defaultFilePath.Directory == "" && !PathClass.IsNullOrEmpty(initialDirectory))
            {
                defaultFilePath = defaultFilePath.ReplaceDirectory(initialDirectory);
            }
            PathClass path = StandardWindows.PromptForSave(defaultFilePath, DefaultExtension, SaveFileFilter);
            RememberDirectory(path);
            return path;
        }

        protected override IList<PathClass> PromptForMultipleOpen()
        {
            IList<PathClass> paths = StandardWindows.PromptForMultipleOpen(DefaultExtension, LoadFileFilter, GetInitialDirectory());
            if (paths.Count > 0)
            {
                RememberDirectory(paths[0]);
            }
            return paths;
        }

        protected override PathClass PromptForSingleOpen()
        {
            PathClass path = StandardWindows.PromptForSingleOpen(DefaultExtension, LoadFileFilter, GetInitialDirectory());
            RememberDirectory(path);
            return path;
        }

        /// <summary>
        /// Asks whether to save, listing the files concerned below the question.
        /// </summary>
        protected override MessageResultEnum AskForSave(string caption, string text, List<PathClass> list)
        {
            StringBuilder builder = new StringBuilder(text);
            foreach (PathClass path in list)
            {
                builder.AppendLine();
                builder.Append((string)path);
            }
            return StandardWindows.ShowMessage(MessageIconEnum.Question, caption, builder.ToString(), MessageButtonsEnum.YesNoCancel);
        }

        private PathClass GetInitialDirectory()
        {
            return PathClass.IsNullOrEmpty(initialDirectory) ? null : initialDirectory;
        }

        private void RememberDirectory(PathClass path)
        {
            if (!PathClass.IsNullOrEmpty(path))
            {
                initialDirectory = path.Directory;
            }
        }
    }
}
