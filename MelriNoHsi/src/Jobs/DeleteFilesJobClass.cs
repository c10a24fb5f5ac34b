/*
 * Deletes a set of files on a device over a Bp connection, one request per file, and removes each
 * successfully deleted entry from a caller-supplied directory list so that list stays in step with
 * the device. Progress moves from 0 to 1 as files are processed. The first delete the device
 * refuses stops the job with an error naming the file, its number and the returned status.
 */
using System.Collections.Generic;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Io;

namespace MelriNo.Hsi.Jobs
{
    public class DeleteFilesJobClass : JobClass
    {
        /// <summary>
        /// Entries to delete; each one's Tag is cast to short and sent as the file index.
        /// </summary>
        IList<FileEntryClass> deleteList;
        IList<FileEntryClass> directory;

        public DeleteFilesJobClass(DeviceClass device, IList<FileEntryClass> deleteList, IList<FileEntryClass> directory) : base(device)
        {
            this.deleteList = deleteList;
            this.directory = directory;
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.DeletingFiles;
            for (int s = deleteList.Count, i = 0; i < s; i++)
            {
                short tagIndex = (short)deleteList[i].Tag;
                connection.Prepare(this.device, MessageNumberEnum.DeleteFile);
                connection.Writer.WriteInt16(tagIndex);                        
                connection.Transfer(1);
                this.progressValue = (float)(i + 1) / s;
                byte deleteFileOk = connection.Reader.ReadByte();
                if (deleteFileOk != (byte)ExtendedDeviceStatusEnum.ExtendedStatusNoError)
                {
                    string fileName = deleteList[i].Name;
                    int fileNumber = deleteList[i].Number;
                    throw new UserException(string.Format(Texts.DeleteFileErrorWithState, fileName, fileNumber, deleteFileOk));
                }
                // The entry is removed only after the device reports success, so after a failure
                // the directory still holds the failed entry and every later one.
                directory.Remove(deleteList[i]);
            }
            this.progressValue = 1.0f;
            this.progressText = Texts.DeletedFiles;
        }
    }
}
