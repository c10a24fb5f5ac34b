using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;
using MelriNo.Hsi.Device.Firmware;
using MelriNo.Firmware;


namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// This class executes the jobs of the interface "Ceck and supervision values".
    /// </summary>
    public class TransmitInternalWriteValuesJobClass : JobClass
    {
        private InternalValuesClass internalValues;



        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="device">Device on which this job is to be executed.</param>
        /// <param name="internalValues">The values which are to be written.</param>
        public TransmitInternalWriteValuesJobClass(DeviceClass device, InternalValuesClass internalValues)
            : base(device)
        {
            this.internalValues = internalValues;
        }



        /// <summary>
        /// Overridden. Executes this job.
        /// </summary>
        /// <param name="connection">Device communication</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.TransmittingInternalValues;


            connection.Prepare(device, MessageNumberEnum.InternalValues);
			connection.Writer.WriteByte(1);  // WRITING
            connection.Writer.WriteByte(1);  // VALUES

            for (int i = 0; i < internalValues.WriteValuesCount; i++)
            {
                internalValues.WriteValuesList[i].WriteValueToBuffer(connection.Writer);
            }

            connection.Transfer(1);  // result
            byte result = connection.Reader.ReadByte();
            if (result != 0)
            {
				ResultClass errorResult = new ResultClass(Texts.TranmitInternalValuesError, string.Format(Texts.StateDetailMask, result));
                throw new UserException(errorResult);
            }



            progressValue = 1.0f;
            progressText = Texts.BusAddressTransmitted;
        }
    }
}
