/*
 * Holds a recording's metadata, view manager, remarks, data, favorites and attachments, and saves
 * or loads them as one XML tree through XmlWriterClass and XmlReaderClass. LoadFromFile chooses
 * the reader by file extension: herf4 files go straight into ReadFromXml, while herf/hrf and hmg
 * files are read by V3RecordingClass or V1RecordingClass, re-saved into a memory stream and then
 * imported through the same ReadFromXml. Each favorite keeps its view as a stored stream, so every
 * channel or remark change is also applied to a temporary RecordingViewClass built from that
 * stream, and the result is written back. Modification tracking hashes part of the tree with MD5
 * after a successful save, load or import, and IsModified compares a fresh hash with that one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

using MelriNo.Document;
using MelriNo.Io;
using MelriNo.Recording.Attachments;
using MelriNo.Recording.Data;
using MelriNo.Recording.View;

namespace MelriNo.Recording
{
    public class RecordingClass : IDocument
    {
        /// <summary>
        /// Written as the Version attribute on save; ReadFromXml rejects any file whose version is
        /// higher than this.
        /// </summary>
        public const int CurrentFormatVersion = 600;

        public object MyRecordingLocker = new object();

        public readonly FavoritesClass Favorites = new FavoritesClass();
        public readonly AttachmentsClass Attachments = new AttachmentsClass();
        protected bool isRunning;
        protected RemarksClass remarks;
        protected RecordingDataClass data;
        private bool hasEverBeenSaved;
        /// <summary>
        /// MD5 of WriteForMd5 output, taken after the last successful save, load or import; while
        /// it is null, IsModified reports true.
        /// </summary>
        private byte[] LastMd5;

        /// <summary>
        /// Hooks remark deletion to DeleteRemarkInFavorites so that favorites follow the live
        /// remarks. WithRemarks starts true and is replaced by ReadFromXml according to the file
        /// version.
        /// </summary>
        public RecordingClass()
        {
            this.isRunning = false;
            this.MetaData = new Data.RecordingMetaDataClass(this);
            this.data = new RecordingDataClass(this);
            this.ViewManager = new RecordingViewManagerClass(this);
            this.remarks = new RemarksClass();
            this.remarks.RemarkDeleted += DeleteRemarkInFavorites;
            WithRemarks = true;
        }

        public bool WithRemarks { get; protected set; }
        
        public bool IsRunning { get { return isRunning; } }

        public RecordingMetaDataClass MetaData { get; protected set; }

        /// <summary>Gets (file)specific Remarks object</summary>
        public RemarksClass Remarks
        {
            get { return GetRemarks(); }
        }

        /// <summary>Gets track/device-specific Remarks object</summary>
        protected virtual RemarksClass GetRemarks()
        {
            return this.remarks;
        }

        public RecordingDataClass Data
        {
            get { return GetData(); }
        }
        protected virtual RecordingDataClass GetData()
        {
            return this.data;
        }

        public RecordingViewManagerClass ViewManager { get; protected set; }

        public PathClass FilePath { get; set; }
        
        /// <summary>
        /// Writes a State element with the fixed values Exists false and Key 0, the same values
        /// RecordingExample writes.
        /// </summary>
        protected void WriteStateMetaDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("State");
            writer.WriteBoolean32Element("Exists", false);
            writer.WriteUInt32Element("Key", 0);
            writer.WriteEndElement();  //<State>
        }
        
        protected void WriteTimeMetaDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Time");
            writer.WriteEnum32Element<TimeNotationEnum>("Notation", MetaData.Time.Notation);
            writer.WriteInt32Element("TicksPerSample", MetaData.Time.TicksPerSample);
            writer.WriteInt32Element("RecordNumberAtZero", MetaData.Time.RecordNumberAtZero);
            writer.WriteDateTimeElement("DateTimeAtZero", MetaData.Time.DateTimeAtZero);
            writer.WriteEnum32Element<RecordingDataTypeEnum>("DataType", MetaData.Time.DataType);
            writer.WriteEndElement();  //<Time>
        }

        /// <summary>
        /// ChannelCount, Info and Comment are written as fixed 0 and empty values; only
        /// RecordCount, MinMaxValues and StartTime come from the metadata.
        /// </summary>
        protected void WriteCommenMetaDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Common");
            writer.WriteInt32Element("ChannelCount", 0);
            writer.WriteInt32Element("RecordCount", MetaData.Common.RecordCount);
            writer.WriteBoolean32Element("MinMaxValues", MetaData.Common.HasMinMaxValues);
            writer.WriteDateTimeElement("StartTime", MetaData.Common.StartTime);
            writer.WriteStringElement("Info", "");
            writer.WriteStringElement("Comment", "");
            writer.WriteEndElement();  //<Common>
        }

        ///<summary>adds a channel dynamically (not import) and adjusts the views, data and remark objects to the changes</summary>
        public void AddChannel(string channelId, string channelName, uint color, RangeStruct range, string unit,
                               int decimals)
        {
            // Same as the full overload, with the channel data type set to Single.
            AddChannel(channelId, channelName, color, range, unit, decimals, RecordingDataTypeEnum.Single);
        }

        ///<summary>adds a channel dynamically (not import) and adjusts the views, data and remark objects to the changes</summary>
        public void AddChannel(string channelId, string channelName, uint color, RangeStruct range, string unit, int decimals, RecordingDataTypeEnum dataType)
        {
            // Each favorite is updated first: its stream is loaded into a fresh view bound to this
            // recording, the channel is added, and the stream is replaced. After that the live
            // metadata, data and view manager get the channel in that order.
            RecordingViewClass[] targetView = new RecordingViewClass[Favorites.Entries.Count];
            // save view positions
            for (int ii = 0; ii < Favorites.Entries.Count; ii++)
            {
                targetView[ii] = new RecordingViewClass(this);
                targetView[ii].SetData(this, false);  //versions o.k.!
                targetView[ii].SetMemoryStream(Favorites.Entries[ii].Data);
                targetView[ii].AddChannel(range, color, false);
                Favorites.Entries[ii].ReplaceData(targetView[ii].GetMemoryStream());
            }

            MetaData.AddChannel(channelId, channelName, range, unit, decimals, dataType);
            data.AddChannel();
            ViewManager.AddChannel(range, color);
        }

        ///<summary>adds a channel dynamically (also called during import) and adjusts the views, data and remark objects to the changes</summary>
        public void AddChannel(int originalChannelNumber, string name, uint color)
        {
            // Import variant: the channel is identified by its original channel number, and the
            // favorite views are filled from their streams without a SetData call first.
            RecordingViewClass[] targetView = new RecordingViewClass[Favorites.Entries.Count];
            // save view positions
            for (int ii = 0; ii < Favorites.Entries.Count; ii++)
            {
                targetView[ii] = new RecordingViewClass(this);
                targetView[ii].SetMemoryStream(Favorites.Entries[ii].Data);
                targetView[ii].AddChannel(originalChannelNumber, color, false);
                Favorites.Entries[ii].ReplaceData(targetView[ii].GetMemoryStream());
            }

            MetaData.AddChannel(originalChannelNumber, name);
            data.AddChannel();
            ViewManager.AddChannel(originalChannelNumber, color);
        }

        ///<summary>deletes channels dynamically (not during export) and adjusts the views, data and remark objects to the changes</summary>
        public void DeleteChannels(List<int> deleteChannelNumbers)
        {
            IList<string> infoTexts = new List<string>();

            // After Sort and Reverse the numbers run from highest to lowest, e.g. [3, 1, 4]
            // becomes [4, 3, 1], so each number is deleted before any lower one.
            deleteChannelNumbers.Sort(); // alles was später untersucht wird ist im kopierten objekt schon weg!
            deleteChannelNumbers.Reverse(); // damit weniger aufwand in Views

            // Delete channels
            for (int ii = 0; ii < deleteChannelNumbers.Count; ii++)
            {
                // The caption is read before DeleteChannel runs, because DeleteChannel removes the
                // channel's metadata at its end.
                infoTexts.Add(string.Format(Texts.InfoStrDeleted, MetaData.GetChannel(deleteChannelNumbers[ii]).Caption));
                DeleteChannel(deleteChannelNumbers[ii]);
            }
            // All deletions go into the info log as one entry with a single timestamp.
            MetaData.Common.AppandInfoString(DateTime.Now.Format(), infoTexts);
        }

        /// <summary>
        /// Logs an "added" entry with the caption of the channel at index; a non-empty details
        /// string is appended in parentheses, e.g. details "x" adds " (x)".
        /// </summary>
        public void FinishChannelAdded(int index, string details)
        {
            string infoText = string.Format("{0}", string.Format(Texts.InfoStrAdded, MetaData.GetChannel(index).Caption));
            if (details != "") infoText += string.Format(" ({0})", details);
            MetaData.Common.AppandInfoString(DateTime.Now.Format(), infoText);
        }

        ///<summary>deletes a channel dynamically (not import) and adjusts the views, data and remark objects to the changes</summary>
        public void DeleteChannel(int channelNumber)
        {
            // The temporary favorite views are created and bound to the recording before any data
            // changes, and their streams are loaded only after the live channel has been removed.
            RecordingViewClass[] targetView = new RecordingViewClass[Favorites.Entries.Count];
            for (int ii = 0; ii < Favorites.Entries.Count; ii++)
            {
                targetView[ii] = new RecordingViewClass(this);
                targetView[ii].SetData(this, false);  //versions o.k.!
            }

            data.DeleteChannel(channelNumber);
            // Remarks on the deleted channel are removed first, then UpdateChannel is called with
            // the same number for the remaining remarks.
            remarks.DeleteByChannelNumber(channelNumber);
            remarks.UpdateChannel(channelNumber);
            ViewManager.DeleteChannel(channelNumber);
            for (int ii = 0; ii < Favorites.Entries.Count; ii++)
            {
                targetView[ii].SetMemoryStream(Favorites.Entries[ii].Data);
                targetView[ii].DeleteChannel(channelNumber);
                Favorites.Entries[ii].ReplaceData(targetView[ii].GetMemoryStream());
            }

            // Metadata is removed last, so the channel's metadata is still present while data,
            // remarks, views and favorites are updated.
            MetaData.DeleteChannel(channelNumber);
        }

        /// <summary>Favorites are always V6.00</summary>
        private void DeleteRemarkInFavorites(int index)
        {
            // Runs on remarks.RemarkDeleted: each favorite's stored view applies the same deleted
            // index to its own remarks, and its stream is written back.
            RecordingViewClass[] targetView = new RecordingViewClass[Favorites.Entries.Count];
            for (int ii = 0; ii < Favorites.Entries.Count; ii++)
            {
                targetView[ii] = new RecordingViewClass(this);
                targetView[ii].SetMemoryStream(Favorites.Entries[ii].Data);
                targetView[ii].Remarks.RemarkDeleted(index);
                Favorites.Entries[ii].ReplaceData(targetView[ii].GetMemoryStream());
            }
        }

        /// <summary>
        /// True when no baseline hash exists yet or the current hash differs from it.
        /// </summary>
        public bool IsModified()
        {
            return !CheckMd5();
        }

        public bool HasEverBeenSaved
        {
            get { return hasEverBeenSaved; }
        }

        /// <summary>
        /// Only metadata, views, remarks and attachments are hashed; favorites and recorded data
        /// are left out, so a change to those alone does not make IsModified true.
        /// </summary>
        private void WriteForMd5(XmlWriterClass writer)
        {
            MetaData.WriteToXml(writer);
            ViewManager.WriteToXml(writer);
            Remarks.WriteToXml(writer);
            Attachments.WriteToXml(writer);
        }

        private byte[] GetCurrentMd5()
        {
            // The shared stream is reset in position and length so that no bytes from an earlier,
            // longer hash run remain, then rewound so ComputeHash reads from the start.
            md5Stream.Position = 0;
            md5Stream.SetLength(0);
            XmlWriterClass.SaveToBinaryStream(md5Stream, WriteForMd5);
            md5Stream.Position = 0;
            byte[] newMd5;
            using (var md5 = MD5.Create())
            {
                newMd5 = md5.ComputeHash(md5Stream);
            }
            return newMd5;
        }

        /// <summary>
        /// Returns false when there is no baseline; otherwise it compares the stored hash and the
        /// current hash byte by byte over the stored length (16 bytes for MD5) and stops at the
        /// first difference.
        /// </summary>
        private bool CheckMd5()
        {
            bool isEqual = false;
            if (!(LastMd5 == null))
            {
                isEqual = true;
                byte[] res = GetCurrentMd5();
                for (int ii = 0; ii < LastMd5.Length; ii++)
                {
                    if (LastMd5[ii] != res[ii])
                    {
                        isEqual = false;
                        break;
                    }
                }
            }
            return isEqual;
        }

        /// <summary>
        /// Reused by every GetCurrentMd5 call; 1024 is only the initial capacity and the stream
        /// grows as needed.
        /// </summary>
        private MemoryStream md5Stream = new MemoryStream(1024);
        /// <summary>
        /// Needs FilePath to be set. A recording that was never saved or loaded gets a leading "*",
        /// e.g. "a.herf4" becomes "*a.herf4".
        /// </summary>
        public override string ToString()
        {
            string name = FilePath.FileName.ToString();
            if (!HasEverBeenSaved) name = "*" + name;
            return name;
        }

        /// <summary>
        /// Element order is MetaData, Views, Favorites, Remarks, Data, Attachments; ReadFromXml
        /// reads in the same order, so a change here must be matched there.
        /// </summary>
        protected void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("MelriNo-Recording");
            writer.WriteInt32Attribute("Version", CurrentFormatVersion);

            MetaData.WriteToXml(writer);
            ViewManager.WriteToXml(writer);
            WriteFavoritesToXml(writer);
            Remarks.WriteToXml(writer);
            Data.WriteToXml(writer);

            /* 2017-04-13: @06.01 */
            Attachments.WriteToXml(writer);
            /* 2017-04-13: @06.01 */

            writer.WriteEndElement();  //<MelriNo-Recording>
        }

        protected void WriteFavoritesToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Favorites", true);
            writer.WriteInt32Attribute("Count", Favorites.Count);
            foreach (FavoritesClass.EntryClass index in Favorites.Entries)
            {
                writer.WriteStartElement("Favorite", false);
                writer.WriteStringElement("Caption", index.Name);

                // A favorite is kept only as a stream, so it is loaded into a temporary view to be
                // written as XML.
                RecordingViewClass recordingView = new RecordingViewClass(this);
                recordingView.SetMemoryStream(index.Data);
                recordingView.WriteToXml(writer);

                writer.WriteEndElement(false);  //<Favorite>
            }
            writer.WriteEndElement(true);  //<Favorites>
        }

        protected void ReadFromXml(XmlReaderClass reader)
        {
            reader.ReadStartElement("MelriNo-Recording");

            // A higher version raises a UserException; an equal or lower version is read.
            int version = reader.ReadInt32Attribute("Version");
            if (version > CurrentFormatVersion)
            {
                throw new UserException(Texts.VersionErrorMask.Format(version));
            }
            // Remarks, both in the recording and in the favorites' views, are read only for
            // versions above 510, e.g. 510 gives false and 600 gives true; attachments use the
            // same flag.
            WithRemarks = version > 510; /* @5.11.0 Generally Remarks reading (for old files) */

            /* 2017-04-13: @06.01: standard: remarks at the end and always read attachments; in between we want: only as long as there are remarks.
             * First read Met-Data and ViewManager, then if V6 then Attachment in order to read Remarks later */            
            bool withAttachment = WithRemarks;

            MetaData.ReadFromXml(reader);
            ViewManager.ReadFromXml(reader);
            ReadFavoritesFromXml(reader);

            if (WithRemarks)
            {
                Remarks.ReadFromXml(reader);
            }

            data.ReadFromXml(reader);

            // Called after the data has been read, so the views are bound to the loaded data.
            ViewManager.SetData();
            if (withAttachment) Attachments.ReadFromXml(reader);
            reader.ReadEndElement();
        }

        protected void ReadFavoritesFromXml(XmlReaderClass reader)
        {
            // Cleared first so that loading into an existing recording replaces its favorites
            // rather than appending to them.
            Favorites.Clear();
            reader.ReadStartElement("Favorites", true);
            int count = 0;
            // Count drives the loop, so the number of Favorite elements must match the attribute.
            count = reader.ReadInt32Attribute("Count");
            for (int ii = 0; ii < count; ii++)
            {
                reader.ReadStartElement("Favorite", false);
                string name = reader.ReadStringElement("Caption");
                RecordingViewClass recordingView = new RecordingViewClass(this);
                recordingView.ReadFromXml(reader,WithRemarks);
                reader.ReadEndElement(false);
                Favorites.Add(name, recordingView.GetMemoryStream());
            }
            reader.ReadEndElement(true);
        }

        /// <summary>
        /// The legacy extensions herf, hrf and hmg are renamed to herf4, so these files are saved
        /// in the current format under a new name. Only a successful save updates the hash baseline
        /// and the saved flag.
        /// </summary>
        public ResultClass SaveToFile()
        {
            ResultClass result;
            string extension = FilePath.Extension.ToLower();
            if (extension == FileExtensions.WithDot("herf") || extension == FileExtensions.WithDot("hrf") || extension == FileExtensions.WithDot("hmg"))
            {
                FilePath = FilePath.ReplaceExtension("herf4");
                extension = FilePath.Extension;
            }
            if (extension == FileExtensions.WithDot("herf4"))
            {
                result = XmlWriterClass.SaveToBinaryFile(FilePath, WriteToXml);
            }
            else
            {
                throw new FormatException("unknown File extension");
            }
            if (result)
            {
                LastMd5 = GetCurrentMd5();
                hasEverBeenSaved = true;
            }
            return result;
        }

        /// <summary>
        /// Stores the new path, which later saves and ToString also use, then saves.
        /// </summary>
        public ResultClass SaveToFile(PathClass FilePath)
        {
            this.FilePath = FilePath;
            return SaveToFile();
        }

        /// <summary>
        /// The extension chooses the reader; an unknown extension throws FormatException. A
        /// successful load marks the document as saved and unmodified.
        /// </summary>
        public ResultClass LoadFromFile()
        {
            ResultClass result;
            string extension = FilePath.Extension.ToLower();
            if (extension == FileExtensions.WithDot("herf4"))
            {
                result = XmlReaderClass.LoadFromBinaryFile(FilePath, ReadFromXml);
            }
            else if (extension == FileExtensions.WithDot("herf") || extension == FileExtensions.WithDot("hrf"))
            {
                result = ReadV3Recording(FilePath);
            }
            else if (extension == FileExtensions.WithDot("hmg"))
            {
                result = ReadV1Recording(FilePath);
            }
            else
            {
                throw new FormatException("Unknown File extension");
            }
            if (result)
            {
                LastMd5 = GetCurrentMd5();
                hasEverBeenSaved = true;
            }
            return result;
        }

        public event DamagedImportedRecordingHandler ImportedRecordingDamaged;
        /// <summary>
        /// When the V3 records are damaged and a handler is subscribed, the handler gets an error
        /// text chosen by the load state, and it repairs the recording only if it returns true.
        /// With no subscriber the damaged records are imported as they are. Either way the
        /// recording is re-saved to a memory stream in the current format and imported.
        /// </summary>
        private bool ReadV3Recording(PathClass filePath)
        {
            V3RecordingClass v3Recording = new V3RecordingClass();
            bool res = v3Recording.LoadFromFile(filePath);
            if (res)
            {
                if (v3Recording.RecordsAreDamaged()) // datensätze zu lang, oder zeitstempel nicht da wo erwartet
                {
                    if (ImportedRecordingDamaged != null)
                    {
                        string errorText;
                        if (v3Recording.LoadRecordingState == V3RecordingClass.LoadRecordingStateEnum.CorruptedRecords)
                        {
                            errorText = Texts.MissingDataSetError;
                        }
                        else
                        {
                            errorText = Texts.MissingTimeStampError;
                        }
                        if (ImportedRecordingDamaged(this, errorText))
                        {
                            v3Recording.RepairDamagedRecording();
                        } 
                    }
                }
                Stream stream = new MemoryStream();
                res = v3Recording.SaveToBinaryStream(stream);
                if (res)
                {
                    res = ImportBinary(stream);
                    // Appends the created info text to the existing Info after the import has
                    // replaced the metadata.
                    MetaData.Common.SetInfo(MetaData.Common.Info + MetaData.Common.CreateInfos());
                }
            }
            return res;
        }

        private ResultClass ReadV1Recording(PathClass filePath)
        {
            V1RecordingClass v1Recording = new V1RecordingClass();
            bool res = v1Recording.LoadFromFile(filePath);
            if (res)
            {
                Stream stream = new MemoryStream();
                res = v1Recording.SaveToBinaryStream(stream);
                if (res)
                {
                    res = ImportBinary(stream);
                    MetaData.Common.SetInfo(MetaData.Common.Info + MetaData.Common.CreateInfos());
                }
            }
            return res;
        }

        /// <summary>
        /// Rewinds the stream so that a stream just written by a converter is read from the start.
        /// The hash baseline is reset whatever the result is; hasEverBeenSaved is not changed.
        /// </summary>
        public ResultClass ImportBinary(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            ResultClass result = XmlReaderClass.LoadFromBinaryStream(stream, ReadFromXml);
            LastMd5 = GetCurrentMd5();
            return result;
        }

        /// <summary>
        /// Writes the full tree, favorites and data included, from the start of the stream; the
        /// hash baseline and saved flag stay as they are.
        /// </summary>
        public bool ExportBinary(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            return XmlWriterClass.SaveToBinaryStream(stream, WriteToXml);
        }

        public void Close()
        {
        } // ist ein interface member - demnach Muss das Method sein

        /// <summary>
        /// Always reports success, so this class never blocks closing.
        /// </summary>
        public ResultClass CanClose()
        {
            return new ResultClass(true); // ist ein interface member - demnach Muss das Method sein
        }
    }
}
