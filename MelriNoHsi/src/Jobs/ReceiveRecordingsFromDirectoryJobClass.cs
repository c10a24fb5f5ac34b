namespace MelriNo.Hsi.Jobs
{
    using System.Collections.Generic;
    using System.IO;
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;
    using MelriNo.Io;
    using MelriNo.Recording;

    /// <summary>
    /// <c>JobClass</c> for receiving recordings.
    /// </summary>
    public class ReceiveRecordingsFromDirectoryJobClass : MultiJobClass
    {
        /// <summary>
        /// Iff true: open recordings in a viewer, false: write file to disk.
        /// </summary>
        private bool openRecordings;

        /// <summary>
        /// Recordings read from bp.
        /// </summary>
        private List<RecordingClass> recordings = new List<RecordingClass>();

        /// <summary>
        /// Manages saving of recordings to disk.
        /// </summary>
        private SaveToFileManagerClass saveToFileManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReceiveRecordingsFromDirectoryJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        /// <param name="saveToFileManager">
        /// The <c>SaveToFileManagerClass</c> managing the process.
        /// </param>
        public ReceiveRecordingsFromDirectoryJobClass(DeviceClass device, SaveToFileManagerClass saveToFileManager)
            : base(device)
        {
            this.openRecordings = false;
            this.saveToFileManager = saveToFileManager;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReceiveRecordingsFromDirectoryJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        /// <param name="saveToFileManager">
        /// The <c>SaveToFileManagerClass</c> managing the process.
        /// </param>
        /// <param name="openRecordings">Iff true: open recordings in a viewer.</param>
        public ReceiveRecordingsFromDirectoryJobClass(DeviceClass device, SaveToFileManagerClass saveToFileManager, bool openRecordings)
            : base(device)
        {
            this.openRecordings = openRecordings;
            this.saveToFileManager = saveToFileManager;
        }

        /// <summary>
        /// Gets a value indicating whether iff true: open recordings in a viewer.
        /// </summary>
        public bool OpenRecording
        {
            get
            {
                return this.openRecordings;
            }
        }

        /// <summary>
        /// Gets recordings read from bp.
        /// </summary>
        public IList<RecordingClass> Recordings
        {
            get
            {
                return this.recordings.AsReadOnly();
            }
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;

            // One share per file plus one spare, so the loop never reaches 1.0 by itself; e.g. 3
            // files give steps of 0.25 and end at 0.75 before the final assignment sets 1.0. With
            // no file entries the factor is 1.0 and the loop is skipped.
            float progressScaleFactor = 1.0f / (this.saveToFileManager.FileEntries.Count + 1);
            for (int i = 0; i < this.saveToFileManager.FileEntries.Count; i++)
            {
                // In viewer mode the recording is never saved, so this temp path is only a default
                // that save mode replaces.
                PathClass newFileName = FileUtilities.GetTempPath();
                if (!this.openRecordings)
                {
                    // NewFileNames is indexed in step with FileEntries, so both lists must have
                    // the same order and at least as many items.
                    newFileName = this.saveToFileManager.NewFileNames[i];
                    if (this.saveToFileManager.NewFileNameHasConflict(i))
                    {
                        ConflictResolveEnum resolve = (ConflictResolveEnum)this.saveToFileManager.ResolveConflict;
                        // Overwrite keeps the conflicting name unchanged; SaveToFile then writes
                        // over the existing file.
                        if (resolve == ConflictResolveEnum.Overwrite)
                        {
                        }
                        else if (resolve == ConflictResolveEnum.Cancel)
                        {
                            // Cancel stops the loop, but files saved earlier stay on disk and the
                            // progress still ends at 1.0 with the finished text.
                            break;
                        }
                        else if (this.saveToFileManager.NewFileNameHasConflict(i))
                        {
                            // The conflict is checked again because the resolve choice may have
                            // been made without the name still colliding.
                            newFileName = FileUtilities.RenameBecauseOfCollision(newFileName);
                        }
                    }
                }

                FileEntryClass fileEntry = this.saveToFileManager.FileEntries[i];
                // Gives "Name-00042" for number 42; the number is padded to five digits.
                string recordingName = string.Format("{0}-{1:d5}", fileEntry.Name, fileEntry.Number);
                this.progressText = string.Format(Texts.ReadingFileMask, recordingName);

                // Each file needs two request and receive rounds: first the header with selector
                // 0, then the data with selector 1. The header gives RecordingDataSize, so the
                // order cannot be swapped.
                connection.Prepare(this.device, MessageNumberEnum.RequestFile);
                connection.Writer.WriteInt16((short)fileEntry.Tag);

                // Upper bit:0 => HsiLog
                connection.Writer.WriteInt16(0);
                // The reply holds one state byte, and any value other than NoError aborts the
                // whole job.
                connection.Transfer(1);

                byte state = connection.Reader.ReadByte();
                if (state != (byte)ErrorCodeEnum.NoError)
                {
                    throw new UserException(string.Format(Texts.ReadFileErrorWithState, recordingName, state));
                }

                connection.Prepare(this.device, MessageNumberEnum.FileToMaster);
                // The header is read as a multipacket of 50.
                connection.ReceiveMultipacket((ushort)50);

                HsiLogClass hsiLog = new HsiLogClass();
                hsiLog.StartTime = fileEntry.Timestamp;
                hsiLog.Name = fileEntry.Name;

                hsiLog.Number = fileEntry.Number;
                // Sensor id and entry metadata are set before the header is parsed; the header
                // read may rely on them.
                hsiLog.SensorId = this.device.Id.Value;

                ResultClass result = hsiLog.ReadHeaderFromBuffer(connection.Reader);
                if (!result)
                {
                    throw new UserException(result);
                }

                connection.Prepare(this.device, MessageNumberEnum.RequestFile);
                connection.Writer.WriteInt16((short)fileEntry.Tag);

                // Upper bit:1 => Recording-Data
                connection.Writer.WriteInt16(1);
                connection.Transfer(1);

                state = connection.Reader.ReadByte();
                if (state != (byte)ErrorCodeEnum.NoError)
                {
                    throw new UserException(string.Format(Texts.ReadFileErrorWithState, recordingName, state));
                }

                connection.Prepare(this.device, MessageNumberEnum.FileToMaster);
                // The data size comes from the header parsed just before.
                connection.ReceiveMultipacket(hsiLog.RecordingDataSize);

                result = hsiLog.ReadDataFromBuffer(connection.Reader);
                if (!result)
                {
                    throw new UserException(result);
                }

                // The log is turned into a RecordingClass by writing it to a binary stream and
                // importing that stream.
                Stream stream = new MemoryStream();
                hsiLog.SaveToBinaryStream(stream);
                RecordingClass recording = new RecordingClass();
                recording.ImportBinary(stream);

                if (!this.openRecordings)
                {
                    recording.FilePath = newFileName;
                    result = recording.SaveToFile();
                    if (!result)
                    {
                        throw new UserException(result);
                    }
                }
                else
                {
                    // Recordings are kept in memory only in viewer mode; in save mode the list
                    // stays empty.
                    this.recordings.Add(recording);
                }

                this.progressValue += progressScaleFactor;
            }

            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedReadingFile;
        }

        /// <summary>
        /// Gets value indicating a percentage number associated with the progress of <c>
        /// Method</c>, in range [0,1].
        /// </summary>
        public override float ProgressValue
        {
            get
            {
                return this.progressValue;
            }
        }

        /// <summary>
        /// Gets text associated with the progress of <c>Method</c>.
        /// </summary>
        public override string ProgressText
        {
            get
            {
                return this.progressText;
            }
        }
    }
}
