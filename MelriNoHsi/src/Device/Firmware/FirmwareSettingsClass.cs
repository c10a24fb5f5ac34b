using System.Collections.Generic;
using System.IO;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Firmware
{
    /// <summary>
    /// What a firmware file of an HSI device is built from (FirmwareUpdateFileClass): name,
    /// version, release, developer flag and add-on of the firmware, the platform it runs on, the
    /// message shown before the update, one hex file per image of the platform and the output
    /// folder. The segment-based settings of MelriNo.Firmware are a different, later format.
    /// </summary>
    public class FirmwareSettingsClass
    {
        private readonly List<string> hexFiles = new List<string>();

        public FirmwareSettingsClass()
        {
            FirmwareName = "";
            AddOn = "";
            MessageTitle = "";
            MessageText = "";
            OutputPath = "";
        }

        public string FirmwareName { get; set; }
        public uint Version { get; set; }
        public uint Release { get; set; }
        public bool IsDeveloper { get; set; }

        /// <summary>
        /// Appended to the file name of a developer firmware.
        /// </summary>
        public string AddOn { get; set; }

        public ushort PlatformId { get; set; }
        public MessageKindEnum MessageKind { get; set; }
        public string MessageTitle { get; set; }
        public string MessageText { get; set; }
        public PathClass OutputPath { get; set; }

        /// <summary>
        /// Number of hex files; a larger count adds empty paths, a smaller one drops the last.
        /// </summary>
        public int HexFileCount
        {
            get { return hexFiles.Count; }
            set
            {
                while (hexFiles.Count < value) hexFiles.Add("");
                if (hexFiles.Count > value) hexFiles.RemoveRange(value, hexFiles.Count - value);
            }
        }

        public PathClass GetHexFile(int index)
        {
            return hexFiles[index];
        }

        public void SetHexFile(int index, string filePath)
        {
            hexFiles[index] = filePath;
        }
    }

    /// <summary>
    /// Places and file filter of firmware update files.
    /// </summary>
    public static class FirmwareUpdateDefinitions
    {
        /// <summary>
        /// File dialog filter of firmware files.
        /// </summary>
        public static string Filter
        {
            get { return Texts.FirmwareFileFilter + " (*.hefwf)|*.hefwf"; }
        }

        /// <summary>
        /// Shared folder of the platform settings files "Platform-&lt;id&gt;.xml", with a trailing
        /// separator: the Platforms folder below the application's XML folder.
        /// </summary>
        public static string PlatformFileNetworkPath
        {
            get { return Path.Combine(DirectoryConstants.XmlPath, "Platforms") + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// Local folder of the platform settings files, with a trailing separator; created when missing.
        /// </summary>
        public static PathClass PlatformFileLocalPath
        {
            get { return Directory.CreateDirectory(Path.Combine(DirectoryConstants.LocalXmlPath, "Platforms")).FullName + Path.DirectorySeparatorChar; }
        }
    }

    /// <summary>
    /// Firmware update procedures (FirmwareUpdateManagerClass.ProcedureId) that enable the update
    /// with the "Upd" block.
    /// </summary>
    public static class FirmwareUpdateProcedureIdEnum
    {
        public const ushort ProcedureStandard = 3;
        public const ushort ProcedureHial = 8;
    }
}
