using System.Collections.Generic;
using MelriNo.Io;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Job-ausführende Klasse für die Manuelle-Eingabe-Funktion.
    /// </summary>
    public class TransmitManualEntryJobClass : JobClass
    {
        private ManualEntryDataClass manualEntryData;
        
        private List<byte> answer;



        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="device">Gerät</param>
        /// <param name="manualEntryData">Beschreibt 'manualEntryData'.</param>
        /// <param name="answer">Liste, in die die Antwort des Geräts eingelesen wird.</param>
        public TransmitManualEntryJobClass(DeviceClass device, ManualEntryDataClass manualEntryData, List<byte> answer)
            :base(device)
        {
            this.manualEntryData = manualEntryData;
            this.answer = answer;
        }



        /// <summary>
        /// Overridden. Executes this job.
        /// </summary>
        /// <param name="connection">Device communication</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            device.Address = manualEntryData.Address;
            
            connection.Prepare(device, (MessageNumberEnum)manualEntryData.Number);

            for (int i = 0; i < manualEntryData.DataList.Count; i++)
            {
                connection.Writer.WriteByte(manualEntryData.DataList[i]);
            }


            // Keine feste Lesedatengröße, es wird bis zum Ende der Antwort gelesen
            connection.Transfer();
            
            ReadManualEntryAnswer(connection.Reader);
        }

        /// <summary>
        /// Liest die Antwort des Geräts byteweise in die Antwortliste ein.
        /// </summary>
        /// <param name="reader">Puffer mit der Antwort</param>
        private void ReadManualEntryAnswer(BufferReaderClass reader)
        {
            answer.Clear();

            while (reader.UnreadBytes > 0)
            {
                answer.Add(reader.ReadByte());
            }
        }
    }
}
