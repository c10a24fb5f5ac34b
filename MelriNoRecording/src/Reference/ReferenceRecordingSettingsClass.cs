using MelriNo.Io;

namespace MelriNo.Recording.Reference
{
    /// <summary>
    /// The chosen reference recording and whether it is laid over every recording that is
    /// opened; kept in the settings file.
    /// </summary>
    public class ReferenceRecordingSettingsClass
    {
        public PathClass ReferenceRecordingPath { get; set; }

        public bool ApplyReferenceRecordingAutomatic { get; set; }

        public void ReadFromApplicationSettings(string sectionName, string prefix)
        {
            ApplicationSettings.Ini.SelectSection(sectionName);
            ReferenceRecordingPath = (PathClass)ApplicationSettings.Ini.ReadString(prefix + "ReferenceRecordingPath", "");
            ApplyReferenceRecordingAutomatic = ApplicationSettings.Ini.ReadBoolean(prefix + "ApplyReferenceRecordingAutomatic", false);
        }

        public void WriteToApplicationSettings(string sectionName, string prefix)
        {
            ApplicationSettings.Ini.SelectSection(sectionName);
            ApplicationSettings.Ini.WriteString(prefix + "ReferenceRecordingPath", PathClass.IsNullOrEmpty(ReferenceRecordingPath) ? "" : (string)ReferenceRecordingPath);
            ApplicationSettings.Ini.WriteBoolean(prefix + "ApplyReferenceRecordingAutomatic", ApplyReferenceRecordingAutomatic);
        }
    }
}
