using System;
using System.IO;
using System.Windows.Forms;

namespace MelriNo.Io.Forms
{
    /// <summary>
    /// Loads and saves the settings ini file that ApplicationSettings.Ini serves. The file is
    /// &lt;application data&gt;\&lt;product name&gt;\&lt;product name&gt;.ini of the current user.
    /// </summary>
    public abstract class FormsApplicationSettings : ApplicationSettings
    {
        /// <summary>
        /// Path of the settings file.
        /// </summary>
        public static PathClass FilePath
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Application.ProductName);
                return new PathClass(Path.Combine(folder, Application.ProductName + ".ini"));
            }
        }

        /// <summary>
        /// Reads the settings file into ApplicationSettings.Ini once per process, so a second main
        /// window keeps the changes made since. A missing or unreadable file leaves the settings
        /// empty, so every value takes its default.
        /// </summary>
        public static ResultClass LoadFromFile()
        {
            if (ini is IniFileClass && ((IniFileClass)ini).FilePath == FilePath)
            {
                return true;
            }
            IniFileClass file = new IniFileClass();
            file.FilePath = FilePath;
            ini = file;
            ResultClass result = true;
            if (File.Exists(file.FilePath))
            {
                result = file.LoadFromFile();
            }
            return result;
        }

        /// <summary>
        /// Writes ApplicationSettings.Ini to the settings file, creating its folder if needed.
        /// </summary>
        public static ResultClass SaveToFile()
        {
            IniFileClass file = (IniFileClass)ini;
            ResultClass result = DirectoryUtilities.CreateDirectory(file.FilePath.Directory);
            if (result)
            {
                result = file.SaveToFile();
            }
            return result;
        }
    }
}
