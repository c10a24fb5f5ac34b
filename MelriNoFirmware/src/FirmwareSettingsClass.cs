/*
 * Holds one shared set of firmware-build settings (name, platform id, version, release, developer
 * flag, revision, languages, per-segment hex file paths and output path) and stores it as XML.
 * SaveToFile and LoadFromFile pass WriteToXml and ReadFromXml to the XML writer and reader
 * classes, and record FileName only when the result reports success. ReadFromXml must read
 * elements in the same order that WriteToXml writes them, and it rejects any file whose Version
 * attribute is not 2. SegmentCount and the path array change together, so a new count gives a new,
 * empty array.
 */
using System;
using System.Collections.Generic;
using MelriNo.Io;

namespace MelriNo.Firmware
{
    /// <summary>
    /// Settings used to build a firmware update file (singleton)
    /// </summary>
    public class FirmwareSettingsClass
    {
        /// <summary>
        /// Data structure version number
        /// </summary>
        private static readonly int Version = 2;

        /// <summary>
        /// Matches the length of segmentHexFilePaths; it changes only through SetSegmentCount.
        /// </summary>
        private int segmentCount;
        private PathClass[] segmentHexFilePaths;
        /// <summary>
        /// The single instance, created on the first GetInstance call.
        /// </summary>
        private static FirmwareSettingsClass firmwareSettings;
        private IList<LanguageClass> languages;
        public string FirmwareName { get; set; }
        public UInt16 ApplicationPlatformId { get; set; }
        public PathClass OutputPath { get; set; }
        public PathClass FileName { get; set; }
        public UInt32 FirmwareVersion { get; set; }
        public UInt32 FirmwareRelease { get; set; }
        public bool IsDeveloper { get; set; }
        public UInt32 SvnRevision { get; set; }

        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        private FirmwareSettingsClass()
        {
            // The list must exist before Clear runs, because Clear empties it.
            languages = new List<LanguageClass>();
            // Clear sets SegmentCount to 1, which allocates the path array, so the segment path
            // methods work right after construction.
            Clear();
        }

        #endregion

        #region Public

        /// <summary>
        /// Singleton access
        /// </summary>
        public static FirmwareSettingsClass GetInstance()
        {
            // The first call builds the instance and later calls return that same object, so every
            // caller reads and changes one shared set of settings.
            if (firmwareSettings == null)
            {
                firmwareSettings = new FirmwareSettingsClass();
            }
            return firmwareSettings;
        }

        /// <summary>
        /// language
        /// </summary>
        public int LanguageCount
        {
            get { return languages.Count; }
        }

        public void AddLanguage(LanguageClass language)
        {
            languages.Add(language);
        }

        public LanguageClass GetLanguage(int index)
        {
            // Checks the index against LanguageCount so that the exception message carries the
            // rejected index.
            if ((0 <= index) && (index < LanguageCount))
            {
                return languages[index];
            }
            else
            {
                string errorMessage = string.Format("The index {0} is out of range.", index);
                throw new IndexOutOfRangeException(errorMessage);
            }
        }

        public LanguageClass GetLanguage(string isoCode)
        {
            // Linear search with exact, case-sensitive string equality; if codes repeat, the first
            // match wins, and null means no language has that code.
            foreach (var language in languages)
            {
                if (language.IsoCode == isoCode)
                {
                    return language;
                }
            }
            return null;
        }

        /// <summary>
        /// segment count
        /// </summary>
        public int SegmentCount
        {
            get { return segmentCount; }
            set { SetSegmentCount(value); }
        }

        private void SetSegmentCount(int value)
        {
            // Only a changed count reallocates the array, and a new array holds only nulls. For
            // example, going from 2 to 3 segments drops both stored paths, while setting 2 again
            // keeps them.
            if (segmentCount != value)
            {
                segmentCount = value;
                segmentHexFilePaths = new PathClass[segmentCount];
            }
        }

        /// <summary>
        /// segment hex file path getter method
        /// </summary>
        public PathClass GetSegmentHexFilePath(int index)
        {
            // A slot that was never set holds null and comes back as an empty path, not null.
            string filePath = "";
            if ((0 <= index) && (index < segmentCount))
            {
                if (segmentHexFilePaths[index] != null)
                {
                    filePath = segmentHexFilePaths[index];
                }
                else
                {
                    filePath = "";
                }
            }
            else
            {
                string errorMessage = string.Format("The index {0} is out of range.", index);
                throw new IndexOutOfRangeException(errorMessage);
            }
            return filePath;
        }

        /// <summary>
        /// segment hex file path setter method
        /// </summary>
        public void SetSegmentHexFilePath(int index, PathClass filePath)
        {
            // A path can only be stored inside the current count, so SegmentCount must be set
            // before the paths are.
            if ((0 <= index) && (index < segmentCount))
            {
                segmentHexFilePaths[index] = filePath;
            }
            else
            {
                string errorMessage = string.Format("The index {0} is out of range.", index);
                throw new IndexOutOfRangeException(errorMessage);
            }
        }

        /// <summary>
        /// save configuration settings to file
        /// </summary>
        /// <param name="filePath">file path of configuration file</param>
        /// <returns>action result</returns>
        public ResultClass SaveToFile(PathClass filePath)
        {
            // FileName changes only when the save succeeds, so a failed save keeps the previous
            // name.
            ResultClass result = XmlWriterClass.SaveToTextFile(filePath, WriteToXml);
            if (result)
            {
                FileName = filePath;
            }
            return result;
        }

        /// <summary>
        /// load configuration settings from file
        /// </summary>
        /// <param name="filePath">file path of configuration file</param>
        /// <returns>action result</returns>
        public ResultClass LoadFromFile(PathClass filePath)
        {
            // As with saving, FileName changes only when the load succeeds.
            ResultClass result = XmlReaderClass.LoadFromTextFile(filePath, ReadFromXml);
            if (result)
            {
                FileName = filePath;
            }
            return result;
        }

        #endregion

        #region Private

        /// <summary>
        /// write configuration settings to xml file
        /// </summary>
        /// <param name="writer">xml writer</param>
        private void WriteToXml(XmlWriterClass writer)
        {
            // ReadFromXml reads these elements in this exact order: header, scalar values,
            // Languages, Segments, then OutputPath.
            writer.WriteStartElement("MelriNo-FirmwareSettings", true);
            writer.WriteInt32Attribute("Version", Version);
            writer.WriteUInt16Element("ApplicationPlatformId", ApplicationPlatformId);
            writer.WriteStringElement("FirmwareName", FirmwareName);

            writer.WriteUInt32Element("FirmwareVersion", FirmwareVersion);
            writer.WriteUInt32Element("FirmwareRelease", FirmwareRelease);
            writer.WriteBooleanElement("IsDeveloper", IsDeveloper);
            writer.WriteUInt32Element("SvnRevision", SvnRevision);

            writer.WriteStartElement("Languages");
            // The Count attribute tells the reader how many Language elements follow.
            writer.WriteInt32Attribute("Count", LanguageCount);
            for (int index = 0; index < LanguageCount; index++)
            {
                languages[index].WriteToXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Segments");
            // The reader passes this count to SegmentCount, which sizes the path array before the
            // Segment elements are read.
            writer.WriteInt32Attribute("Count", SegmentCount);
            for (int index = 0; index < SegmentCount; index++)
            {
                writer.WriteStartElement("Segment");
                writer.WriteStringAttribute("HexFilePath", segmentHexFilePaths[index]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStringElement("OutputPath", OutputPath);

            writer.WriteEndElement(true);
        }

        /// <summary>
        /// read configuration settings from xml file
        /// </summary>
        /// <param name="reader">xml reader</param>
        private void ReadFromXml(XmlReaderClass reader)
        {
            reader.ReadStartElement("MelriNo-FirmwareSettings", true);
            int version = reader.ReadInt32Attribute("Version");
            // Any version other than 2, older or newer, stops the load with a UserException.
            if (version != Version)
            {
                string errorMessage = string.Format(Texts.FwSettingsErrorFormatVersion, version);
                throw new UserException(errorMessage);
            }
            // The file stores a UInt16, but it is read through the 32-bit reader and cast down,
            // which keeps only the low 16 bits. For example, 70000 becomes 4464.
            ApplicationPlatformId = (UInt16)reader.ReadUInt32Element("ApplicationPlatformId");
            FirmwareName = reader.ReadStringElement("FirmwareName");

            FirmwareVersion = reader.ReadUInt32Element("FirmwareVersion");
            FirmwareRelease = reader.ReadUInt32Element("FirmwareRelease");
            IsDeveloper = reader.ReadBooleanElement("IsDeveloper");
            SvnRevision = reader.ReadUInt32Element("SvnRevision");

            reader.ReadStartElement("Languages");
            // Existing languages are removed first, so a load replaces the list instead of adding
            // to it.
            languages.Clear();
            int languageCount = reader.ReadInt32Attribute("Count");
            for (int index = 0; index < languageCount; index++)
            {
                languages.Add(LanguageClass.CreateFromXml(reader));
            }
            reader.ReadEndElement();

            reader.ReadStartElement("Segments");
            // Goes through SetSegmentCount, which reallocates only if the count differs; in both
            // cases the loop below overwrites every slot.
            SegmentCount = reader.ReadInt32Attribute("Count");
            for (int index = 0; index < SegmentCount; index++)
            {
                reader.ReadStartElement("Segment");
                segmentHexFilePaths[index] = reader.ReadStringAttribute("HexFilePath");
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
            // OutputPath comes after Segments, matching the order in which WriteToXml writes it.
            OutputPath = reader.ReadStringElement("OutputPath");
            reader.ReadEndElement(true);
        }

        /// <summary>
        /// clear content
        /// </summary>
        public void Clear()
        {
            FileName = "";
            ApplicationPlatformId = 0;
            FirmwareVersion = 0;
            FirmwareRelease = 0;
            FirmwareName = "";
            IsDeveloper = false;
            SvnRevision = 0;
            // Resetting keeps the same list object and only removes its entries.
            languages.Clear();
            OutputPath = "";
            // Setting 1 reallocates only if the count was not already 1. The loop then blanks the
            // path in both cases, so a cleared instance always has one segment with an empty path.
            SegmentCount = 1;
            for (int index = 0; index < SegmentCount; index++)
            {
                segmentHexFilePaths[index] = "";
            }
        }
        #endregion
    }
}
