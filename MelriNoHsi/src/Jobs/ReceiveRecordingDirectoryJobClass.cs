using System.Collections.Generic;

using MelriNo.Io;

using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Class that executes the jobs of the interface "Recording directory".
    /// </summary>
    public class ReceiveRecordingDirectoryJobClass : JobClass
    {
        private BpConnectionClass bpConnection = null;


        public ReceiveRecordingDirectoryJobClass(DeviceClass device) : base(device)
        {
        }



        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            device.RecordingDirectoryEntries = new List<FileEntryClass>();

            progressValue = 0.0f;
            progressText = Texts.ReadingRecordingDirectory;

            #region Erstellen des Verzeichnisses 
            connection.Prepare(device, MessageNumberEnum.CreateDirectory);
            connection.Writer.WriteUInt32(1);           //Mapping ID
            connection.Transfer(2);

            #endregion Erstellen des Verzeichnisses 


            int entriesCount = connection.Reader.ReadUInt16();

            bpConnection = connection;

            #region Lesen des Verzeichnisses als Ganzes
            connection.Prepare(device, MessageNumberEnum.DirectoryEntry);
            connection.ReceiveMultipacket(entriesCount * 44);

            for (int i = 0; i < entriesCount; i++)
            {
                FileEntryClass fileEntry = new FileEntryClass();

                fileEntry.Tag = connection.Reader.ReadInt16();
                connection.Reader.ReadInt16();
                fileEntry.Name = connection.Reader.ReadString(StringStreamingEnum.Block, 32);
                fileEntry.Number = connection.Reader.ReadInt32();
                fileEntry.Timestamp = connection.Reader.ReadUInt32().ToDateTime();
                
                device.RecordingDirectoryEntries.Add(fileEntry);
            }

            progressValue = 1.0f;
            progressText = Texts.FinishedReadingRecoringDirectory;
            #endregion Lesen des Verzeichnisses als Ganzes

        }


        public override float ProgressValue
        {
            get
            {
                if (bpConnection != null)
                {
                    return bpConnection.ProgressValue;
                }
                else
                {
                    return progressValue;
                }
            }
        }





    }
}
