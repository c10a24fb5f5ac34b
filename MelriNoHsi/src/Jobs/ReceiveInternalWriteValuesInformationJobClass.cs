using System;
using System.Collections.Generic;

using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Firmware;



namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Ausführende Klasse für den Auftrag, Informationen über alle schreibenden Werte vom Gerät zu empfangen.
    /// </summary>
    [Obsolete("HI-31")]
    public class ReceiveInternalWriteValuesInformationJobClass : JobClass
    {
        private InternalValuesClass internalValues;



        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="device">Gerät</param>
        /// <param name="internalValues">Beschreibt 'internalValues'.</param>
        public ReceiveInternalWriteValuesInformationJobClass(DeviceClass device, InternalValuesClass internalValues)
            : base(device)
        {
            this.internalValues = internalValues;
        }



        /// <summary>
        /// Überschrieben. Führt diesen Job aus.
        /// </summary>
        /// <param name="connection">Gerätekommunikation</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.ReadingInternalValuesInfromation;
                        
            connection.Prepare(device, MessageNumberEnum.InternalValues);
            connection.Writer.WriteByte(1);  // WRITING
            connection.Writer.WriteByte(0);  // INFORMATION

            connection.Transfer(1);  // internalValues.WriteValuesCount
            
            internalValues.ReadWriteValuesCountFromBuffer(connection.Reader);  // internalValues.WriteValuesCount
            
            for (byte index = 0; index < internalValues.WriteValuesCount; index++)
            {
                connection.Prepare(device, MessageNumberEnum.InternalValues);
                connection.Writer.WriteByte(1);      // WRITING
                connection.Writer.WriteByte(0);      // INFORMATION
                connection.Writer.WriteByte(index);

                connection.Transfer(16);             // internalValues.List[..]
                
                internalValues.AddWriteValuesListElementFromBuffer(connection.Reader);
            }
            
            progressValue = 1.0f;
            progressText = Texts.FinishedReadingInternalValuesInformation;
        }
    }
}
