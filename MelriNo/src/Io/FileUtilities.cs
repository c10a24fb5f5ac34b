using System;
using System.IO;
using System.Security;
using System.Text;

namespace MelriNo.Io
{
    /// <summary>
    /// Static wrappers around System.IO.File that return a ResultClass instead of throwing.
    /// </summary>
    public static class FileUtilities
    {
        /// <summary>
        /// True when the file exists.
        /// </summary>
        public static bool Exists(PathClass filePath)
        {
            return !PathClass.IsNullOrEmpty(filePath) && File.Exists(filePath);
        }

        /// <summary>
        /// The directory for temporary files.
        /// </summary>
        public static PathClass GetTempPath()
        {
            return new PathClass(Path.GetTempPath());
        }

        /// <summary>
        /// A free file name for filePath: the name itself when no file has it, else the name with
        /// " (2)", " (3)" ... before the extension.
        /// </summary>
        public static PathClass RenameBecauseOfCollision(PathClass filePath)
        {
            string path = filePath;
            string directory = Path.GetDirectoryName(path) ?? string.Empty;
            string name = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);
            string result = path;
            for (int i = 2; File.Exists(result); i++)
            {
                result = Path.Combine(directory, name + " (" + i + ")" + extension);
            }
            return new PathClass(result);
        }

        public static ResultClass GetAttributes(PathClass path, out FileAttributes attributes)
        {
            attributes = 0;
            try
            {
                attributes = File.GetAttributes(path);
                return true;
            }
            catch (Exception e)
            {
                return GetLoadFromFileExceptionResult(e, path);
            }
        }

        public static ResultClass ReadAllLines(PathClass filePath, out string[] lines)
        {
            return ReadAllLines(filePath, out lines, Encoding.UTF8);
        }

        public static ResultClass ReadAllLines(PathClass filePath, out string[] lines, Encoding encoding)
        {
            lines = new string[0];
            try
            {
                lines = File.ReadAllLines(filePath, encoding);
                return true;
            }
            catch (Exception e)
            {
                return GetLoadFromFileExceptionResult(e, filePath);
            }
        }

        public static ResultClass WriteAllLines(PathClass filePath, string[] lines)
        {
            try
            {
                File.WriteAllLines(filePath, lines, Encoding.UTF8);
                return true;
            }
            catch (Exception e)
            {
                return GetSaveToFileExceptionResult(e, filePath);
            }
        }

        public static ResultClass WriteAllText(PathClass filePath, string text)
        {
            return WriteAllText(filePath, text, Encoding.UTF8);
        }

        public static ResultClass WriteAllText(PathClass filePath, string text, Encoding encoding)
        {
            try
            {
                File.WriteAllText(filePath, text, encoding);
                return true;
            }
            catch (Exception e)
            {
                return GetSaveToFileExceptionResult(e, filePath);
            }
        }

        /// <summary>
        /// Reads the whole file into a new memory stream positioned at 0.
        /// </summary>
        public static ResultClass ReadMemoryStream(PathClass filePath, out MemoryStream stream)
        {
            stream = null;
            try
            {
                stream = new MemoryStream(File.ReadAllBytes(filePath));
                return true;
            }
            catch (Exception e)
            {
                return GetLoadFromFileExceptionResult(e, filePath);
            }
        }

        /// <summary>
        /// Writes the whole content of the memory stream to the file.
        /// </summary>
        public static ResultClass WriteMemoryStream(PathClass filePath, MemoryStream stream)
        {
            try
            {
                File.WriteAllBytes(filePath, stream.ToArray());
                return true;
            }
            catch (Exception e)
            {
                return GetSaveToFileExceptionResult(e, filePath);
            }
        }

        /// <summary>
        /// An error result for an exception while loading the file, with a message by exception type.
        /// </summary>
        public static ResultClass GetLoadFromFileExceptionResult(Exception exception, PathClass filePath)
        {
            return GetExceptionResult(exception, filePath, Texts.LoadFromFileError);
        }

        /// <summary>
        /// An error result for an exception while saving the file, with a message by exception type.
        /// </summary>
        public static ResultClass GetSaveToFileExceptionResult(Exception exception, PathClass filePath)
        {
            return GetExceptionResult(exception, filePath, Texts.SaveToFileError);
        }

        private static ResultClass GetExceptionResult(Exception exception, PathClass filePath, string otherMessage)
        {
            string message;
            if (exception is UnauthorizedAccessException)
            {
                message = Texts.ErrorUnauthorizedAccess;
            }
            else if (exception is PathTooLongException)
            {
                message = Texts.ErrorPathTooLong;
            }
            else if (exception is DirectoryNotFoundException || exception is FileNotFoundException)
            {
                message = Texts.ErrorPathNotFound;
            }
            else if (exception is SecurityException)
            {
                message = Texts.ErrorSecurity;
            }
            else if (exception is ArgumentException || exception is NotSupportedException)
            {
                message = Texts.ErrorIllegalCharsInPath;
            }
            else if (exception is UserException)
            {
                return new ResultClass((UserException)exception);
            }
            else
            {
                message = otherMessage;
            }
            ResultClass result = true;
            result.AssignException(string.Format(message, (string)filePath), exception);
            return result;
        }
    }
}
