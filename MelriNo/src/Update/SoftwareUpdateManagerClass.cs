using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using MelriNo.Io;

namespace MelriNo.Update
{
    /// <summary>
    /// Checks a local update source instead of an update server: the folder named by the entry
    /// UpdateSource of the settings section SoftwareUpdate holds the newest version's file, whose
    /// name carries its version (for example HmgWin_04.03.exe). Starting the update runs that
    /// file and asks the application to close; the next start reports whether the version then
    /// running is the one that was started.
    /// </summary>
    public class SoftwareUpdateManagerClass
    {
        public delegate void SuccessEventHandler(object sender, SuccessEventArgs e);

        public delegate void UpdateFailedEventHandler(object sender, UpdateFailEventArgs e);

        private const string SectionName = "SoftwareUpdate";

        // Identifies the product at the update source; a local folder serves one product only.
        private string productGuid;
        private Version runningVersion;
        private string newVersionFile;

        public SoftwareUpdateManagerClass(string guid)
        {
            productGuid = guid;
            CurrentUpdateStep = UpdateStepEnum.None;
        }

        public event SuccessEventHandler UpdateSuccessful;

        public event UpdateFailedEventHandler UpdateFailed;

        public event EventHandler CloseApplicationNow;

        public UpdateStepEnum CurrentUpdateStep { get; private set; }

        /// <summary>
        /// The newer version found by the last check, formatted like the version the check was
        /// given (major.minor with two digits each), or null when none was found.
        /// </summary>
        public string NewVersion { get; private set; }

        /// <summary>
        /// Takes the running program's product version; the settings file is not loaded yet here.
        /// </summary>
        public void Initialize()
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            runningVersion = new Version(versionInfo.ProductMajorPart, versionInfo.ProductMinorPart);
            CurrentUpdateStep = UpdateStepEnum.Initialized;
        }

        /// <summary>
        /// Runs once the settings file is loaded: an update started by an earlier run is reported
        /// as successful when its version (or a newer one) is running now, else as failed.
        /// </summary>
        public void FinishInitialize()
        {
            ApplicationSettings.Ini.SelectSection(SectionName);
            // Written back so the entry stands in the settings file for the user to fill in.
            ApplicationSettings.Ini.WriteString("UpdateSource", ApplicationSettings.Ini.ReadString("UpdateSource", ""));
            string pendingVersion = ApplicationSettings.Ini.ReadString("PendingVersion", "");
            if (pendingVersion != "")
            {
                ApplicationSettings.Ini.WriteString("PendingVersion", "");
                Version version;
                if (Version.TryParse(pendingVersion, out version) && (runningVersion >= version))
                {
                    UpdateSuccessful?.Invoke(this, new SuccessEventArgs(pendingVersion));
                }
                else
                {
                    UpdateFailed?.Invoke(this, new UpdateFailEventArgs(Texts.UpdateFailedTitle, string.Format(Texts.UpdateNotInstalled, pendingVersion)));
                }
            }
        }

        /// <summary>
        /// Looks for a version newer than currentVersion in the update source. The result is
        /// false only when the source cannot be read; NewVersion tells whether one was found.
        /// </summary>
        public ResultClass CheckForUpdates(string currentVersion)
        {
            NewVersion = null;
            newVersionFile = null;
            ApplicationSettings.Ini.SelectSection(SectionName);
            string updateSource = ApplicationSettings.Ini.ReadString("UpdateSource", "");
            if (updateSource == "")
            {
                CurrentUpdateStep = UpdateStepEnum.Failed;
                return new ResultClass(Texts.NoUpdateSource);
            }
            if (!Directory.Exists(updateSource))
            {
                CurrentUpdateStep = UpdateStepEnum.Failed;
                return new ResultClass(string.Format(Texts.UpdateSourceMissing, updateSource));
            }

            Version newest = Version.Parse(currentVersion);
            foreach (string file in Directory.GetFiles(updateSource))
            {
                // The version is the last dotted number in the file name without its extension.
                MatchCollection matches = Regex.Matches(Path.GetFileNameWithoutExtension(file), @"\d+(\.\d+)+");
                Version version;
                if ((matches.Count > 0) && Version.TryParse(matches[matches.Count - 1].Value, out version) && (version > newest))
                {
                    newest = version;
                    newVersionFile = file;
                }
            }

            if (newVersionFile != null)
            {
                NewVersion = string.Format("{0:00}.{1:00}", newest.Major, newest.Minor);
                CurrentUpdateStep = UpdateStepEnum.UpdateAvailable;
            }
            else
            {
                CurrentUpdateStep = UpdateStepEnum.NoUpdateAvailable;
            }
            return new ResultClass();
        }

        /// <summary>
        /// Runs the newer version's file found by the last check, notes its version for the next
        /// start and asks the application to close, so the file can replace it.
        /// </summary>
        public void StartUpdate()
        {
            try
            {
                Process.Start(newVersionFile);
            }
            catch (Exception exception)
            {
                CurrentUpdateStep = UpdateStepEnum.Failed;
                UpdateFailed?.Invoke(this, new UpdateFailEventArgs(Texts.UpdateFailedTitle, exception.Message));
                return;
            }
            ApplicationSettings.Ini.SelectSection(SectionName);
            ApplicationSettings.Ini.WriteString("PendingVersion", NewVersion);
            CurrentUpdateStep = UpdateStepEnum.UpdateComplete;
            CloseApplicationNow?.Invoke(this, EventArgs.Empty);
        }
    }
}
