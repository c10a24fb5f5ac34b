using System;
using System.IO;

namespace MelriNo.Io
{
    /// <summary>
    /// Directories of the application's data files, below the directory of the program.
    /// Each path ends with a separator.
    /// </summary>
    public static class DirectoryConstants
    {
        public static string XmlPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Xml") + Path.DirectorySeparatorChar; }
        }

        public static string LocalXmlPath
        {
            get { return XmlPath; }
        }

        public static string HtmlPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Html") + Path.DirectorySeparatorChar; }
        }
    }

    /// <summary>
    /// File extension helpers.
    /// </summary>
    public static class FileExtensions
    {
        /// <summary>
        /// The extension with a leading dot, e.g. "herf4" gives ".herf4".
        /// </summary>
        public static string WithDot(string extension)
        {
            return extension.StartsWith(".") ? extension : "." + extension;
        }
    }
}
