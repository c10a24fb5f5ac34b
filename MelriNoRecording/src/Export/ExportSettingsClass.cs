/*
 * Holds every option of an export, persists the options as prefixed keys in a section of the
 * application's INI settings, and maps list indexes to delimiter, quotation and encoding. Index
 * and string pairs are stored separately. ExportClass writes the Quotation and Delimiter strings
 * into the file and uses the indexes only for widths and encoding, so both halves of a pair must
 * be kept consistent. Reading and writing must use the same section name and prefix to round-trip.
 */
namespace MelriNo.Recording.Export {
    using MelriNo.Document;
    using MelriNo.Io;
    using System;
    using System.Globalization;
    using System.Text;
    
    public class ExportSettingsClass {
        
        public ModeEnum Mode {
            get;
            set;
        }
        
        public ExportRangeEnum ExportRange {
            get;
            set;
        }
        
        public DataFormatEnum DataFormat {
            get;
            set;
        }
        
        /// <summary>
        /// -1 marks a custom Quotation; 0 to 2 map through GetQuotationFromIndex.
        /// </summary>
        public int QuotationIndex {
            get;
            set;
        }
        
        /// <summary>
        /// The text written around every exported header and cell, whatever QuotationIndex says.
        /// </summary>
        public string Quotation {
            get;
            set;
        }
        
        public int DelimiterIndex {
            get;
            set;
        }

        /// <summary>
        /// Written verbatim between cells and may be empty.
        /// </summary>
        public string Delimiter {
            get;
            set;
        }
        
        /// <summary>
        /// 0 means no padding, -1 means automatic width but at least ColumnWidth, and any other
        /// value means automatic width.
        /// </summary>
        public int ColumnWidthIndex {
            get;
            set;
        }

        public int ColumnWidth {
            get;
            set;
        }
        
        public UnitSettingsEnum UnitSettings {
            get;
            set;
        }
        
        public TimeSettingsEnum TimeSettings {
            get;
            set;
        }
        
        /// <summary>
        /// Affects the time column only when the recording's metadata allows absolute times.
        /// </summary>
        public bool WithDate {
            get;
            set;
        }
        
        public int EncodingIndex {
            get;
            set;
        }

        /// <summary>
        /// Target file. The export job replaces its file name per recording, and only its directory
        /// is persisted.
        /// </summary>
        public PathClass Path {
            get;
            set;
        }

        /// <summary>
        /// Searched for recording files in folder mode; not persisted.
        /// </summary>
        public PathClass ExportFolder {
            get;
            set;
        }
        
        /// <summary>
        /// Not persisted. It must be set before the job runs in current-recording or
        /// open-recordings mode.
        /// </summary>
        public DocumentManagerClass DocumentManager {
            get;
            set;
        }
        
        public FileNameEnum FileNameSettings {
            get;
            set;
        }
        
        public string Extension {
            get;
            set;
        }
        
        /// <summary>
        /// SelectSection must come first, because each following write goes to the selected section
        /// of the shared INI object. ExportFolder, DocumentManager and FileNameSettings are not
        /// written.
        /// </summary>
        public void WriteToApplicationSettings(string sectionName, string prefix) {
            ApplicationSettings.Ini.SelectSection(sectionName);
            ApplicationSettings.Ini.WriteEnum(prefix + nameof(this.Mode), this.Mode);
            ApplicationSettings.Ini.WriteEnum(prefix + nameof(this.ExportRange),  this.ExportRange);
            ApplicationSettings.Ini.WriteEnum(prefix + nameof(this.DataFormat), this.DataFormat);
            ApplicationSettings.Ini.WriteInt32(prefix + nameof(this.QuotationIndex), this.QuotationIndex);
            ApplicationSettings.Ini.WriteString(prefix + nameof(this.Quotation), this.Quotation);
            ApplicationSettings.Ini.WriteInt32(prefix + nameof(this.DelimiterIndex), this.DelimiterIndex);
            ApplicationSettings.Ini.WriteString(prefix + nameof(this.Delimiter), this.Delimiter);
            // The "ColumWith" spellings must match the reader; changing them loses settings
            // already stored.
            ApplicationSettings.Ini.WriteInt32(prefix + "ColumWithIndex", this.ColumnWidthIndex);
            ApplicationSettings.Ini.WriteInt32(prefix + "ColumWith", this.ColumnWidth);
            ApplicationSettings.Ini.WriteEnum(prefix + nameof(this.UnitSettings), this.UnitSettings);
            ApplicationSettings.Ini.WriteEnum(prefix + nameof(this.TimeSettings), this.TimeSettings);
            ApplicationSettings.Ini.WriteBoolean(prefix + nameof(this.WithDate), this.WithDate);
            ApplicationSettings.Ini.WriteInt32(prefix + nameof(this.EncodingIndex), this.EncodingIndex);
            // Only the directory is stored, so reading restores a directory path, not the last
            // file.
            ApplicationSettings.Ini.WriteString(prefix + nameof(this.Path), this.Path.Directory.ToString());
            ApplicationSettings.Ini.WriteString(prefix + nameof(this.Extension), this.Extension);
        }
        
        /// <summary>
        /// Each missing key falls back to a default that agrees with the index tables below. For
        /// example, DelimiterIndex 1 pairs with a tab Delimiter, QuotationIndex 0 with an empty
        /// Quotation, and EncodingIndex 0 with UTF-8.
        /// </summary>
        public void ReadFromApplicationSettings(string sectionName, string prefix) {
            ApplicationSettings.Ini.SelectSection(sectionName);
            this.Mode = ApplicationSettings.Ini.ReadEnum<ModeEnum>(prefix + nameof(this.Mode), ModeEnum.CurrentRecording);
            this.ExportRange = ApplicationSettings.Ini.ReadEnum<ExportRangeEnum>(prefix + nameof(this.ExportRange), ExportRangeEnum.CompleteRecording);
            this.DataFormat = ApplicationSettings.Ini.ReadEnum<DataFormatEnum>(prefix + nameof(this.DataFormat), DataFormatEnum.TabStop);
            this.QuotationIndex = ApplicationSettings.Ini.ReadInt32(prefix + nameof(this.QuotationIndex), 0);
            this.Quotation = ApplicationSettings.Ini.ReadString(prefix + nameof(this.Quotation), "");
            this.DelimiterIndex = ApplicationSettings.Ini.ReadInt32(prefix + nameof(this.DelimiterIndex), 1);
            // Character 9 is the tab, the same string GetDelimiterFromIndex returns for index 1.
            this.Delimiter = ApplicationSettings.Ini.ReadString(prefix + nameof(this.Delimiter), Convert.ToChar(9).ToString());
            this.ColumnWidthIndex = ApplicationSettings.Ini.ReadInt32(prefix + "ColumWithIndex", 0);
            this.ColumnWidth = ApplicationSettings.Ini.ReadInt32(prefix + "ColumWith", 0);
            this.UnitSettings = ApplicationSettings.Ini.ReadEnum<UnitSettingsEnum>(prefix + nameof(this.UnitSettings), UnitSettingsEnum.NoUnit);
            this.TimeSettings = ApplicationSettings.Ini.ReadEnum<TimeSettingsEnum>(prefix + nameof(this.TimeSettings), TimeSettingsEnum.Seconds);
            this.WithDate = ApplicationSettings.Ini.ReadBoolean(prefix + nameof(this.WithDate), false);
            this.EncodingIndex = ApplicationSettings.Ini.ReadInt32(prefix + nameof(this.EncodingIndex), 0);
            PathClass path;
            // The current directory is only the fallback for a missing key, and this call's result
            // is not checked.
            DirectoryUtilities.GetCurrentDirectory(out path);
            this.Path = (PathClass)ApplicationSettings.Ini.ReadString(prefix + nameof(this.Path), (string)path);
            this.Extension = ApplicationSettings.Ini.ReadString(prefix + nameof(this.Extension), "");
        }
        
        /// <summary>
        /// 0 and unknown indexes give no delimiter, 1 gives a tab and 2 a space. 3 gives the
        /// current culture's list separator, read at call time, for example "," under en-US and ";"
        /// under de-DE.
        /// </summary>
        public static string GetDelimiterFromIndex(int delimiterIndex) {
            string delimiter = "";
            switch (delimiterIndex) {
                case 0:
                    delimiter = "";
                    break;
                case 1:
                    delimiter = Convert.ToChar(9).ToString();
                    break;
                case 2:
                    delimiter = " ";
                    break;
                case 3:
                    delimiter = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                    break;
                default:
                    delimiter = "";
                    break;
            }
            return delimiter;
        }
        
        /// <summary>
        /// 1 gives a single quote and 2 a double quote; 0, -1 and any other index give an empty
        /// string.
        /// </summary>
        public static string GetQuotationFromIndex(int quotationIndex) {
            string quotation = "";
            switch (quotationIndex) {
                case 0:
                    quotation = "";
                    break;
                case 1:
                    quotation = "'";
                    break;
                case 2:
                    quotation = "\"";
                    break;
                default:
                    quotation = "";
                    break;
            }
            return quotation;
        }
        
        /// <summary>
        /// 1 gives Encoding.Default, whose code page depends on the runtime and system; 0 and every
        /// other index give UTF-8.
        /// </summary>
        public static Encoding GetEncoding(int EncodingIndex) {
            Encoding encoding = Encoding.UTF8;
            switch (EncodingIndex) {
                case 0:
                    encoding = Encoding.UTF8;
                    break;
                case 1:
                    encoding = Encoding.Default;
                    break;
            }
            return encoding;
        }
    }
}
