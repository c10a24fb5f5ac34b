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
    /// Ausführende Klasse für den Auftrag, Informationen über alle lesenden Werte aus dem Gerät zu empfangen.
    /// </summary>
    [Obsolete("HI-31")]
    public class ReceiveInternalReadValuesInformationJobClass : JobClass
    {
        private InternalValuesClass internalValues;



        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="device">Gerät</param>
        /// <param name="internalValues">Beschreibt 'internalValues'.</param>
        public ReceiveInternalReadValuesInformationJobClass(DeviceClass device, InternalValuesClass internalValues)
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
            connection.Writer.WriteByte(0);  // READING
            connection.Writer.WriteByte(0);  // INFORMATION
            
            connection.Transfer(1);                                           // InternalReadValues.READVALUECOUNT

            internalValues.ReadReadValuesCountFromBuffer(connection.Reader);  // internalValues.ReadValuesCount
            
            for (byte index = 0; index < internalValues.ReadValuesCount; index++)
            {
                connection.Prepare(device, MessageNumberEnum.InternalValues);
                connection.Writer.WriteByte(0);      // READING
                connection.Writer.WriteByte(0);      // INFORMATION
                connection.Writer.WriteByte(index);

                connection.Transfer(16);                                             // internalReadValues.List[..]
                
                internalValues.AddReadValuesListElementFromBuffer(connection.Reader);
            }
            
            progressValue = 1.0f;
            progressText = Texts.FinishedReadingInternalValuesInformation;
        }
    }
}
