/*
 * Fetches the input data of the device's test bench module over either a BP or an HCSI-P embedded
 * connection and passes the received bytes to device.TestBenchManager for parsing. Both paths skip
 * the transfer when GetInputDataSize is 0, yet still end with progress 1 and the completion text.
 * A FormatException while parsing becomes a UserException.
 */
using System;

namespace MelriNo.Hsi.Jobs
{
    public class ReceiveTestBenchInputDataJobClass : JobClass
    {
        public ReceiveTestBenchInputDataJobClass(Device.DeviceClass device)
            : base(device) { }

        /// <summary>
        /// Получает данные входов модуля тестового стенда из embedded bp
        /// </summary>
        public override void ExecuteEmbeddedBp(Connection.BpConnectionClass connection)
        {
            progressValue = 0.0f;

            // With an input size of 0, nothing is requested from the device.
            if (device.TestBenchManager.GetInputDataSize() > 0)
            {
                progressText = Texts.ReadingInputData;
                // Prepare has to come before Transfer; the transfer length is the size the test
                // bench manager reports.
                connection.Prepare(device, Connection.MessageNumberEnum.IoInput);
                connection.Transfer(device.TestBenchManager.GetInputDataSize());

                try
                {
                    // Parsing reads from connection.Reader, which holds the reply only after
                    // Transfer has run.
                    device.TestBenchManager.ReadInputDataFromBuffer(connection.Reader);
                }
                catch (FormatException e)
                {
                    // Buffer overflow etc.
                    throw new UserException(Texts.ReceivedDataDontFit, e);
                }
            }

            progressValue = 1.0f;
            progressText = Texts.ReceivedTestBenchInputData;
        }

        /// <summary>
        /// Code 0 returns quietly; 1 and 2 have their own messages; any other non-zero code is
        /// reported with its value appended.
        /// </summary>
        private void HandleResponse(byte response)
        {
            if (response == 1)
            {
                throw new UserException(Texts.TestStateError); // State is test
            }
            else if (response == 2)
            {
                throw new UserException(Texts.ErrorInvalidDataSize); // Invalid data size
            }
            else if (response > 0)
            {
                throw new UserException(
                    Texts.ErrorDeviceSendUnknownErrorCode + response.Format() + "."
                );
            }
        }

        public override void ExecuteEmbeddedHcsiP(Connection.HcsiPConnectionClass connection)
        {
            progressValue = 0.0f;

            if (device.TestBenchManager.GetInputDataSize() > 0)
            {
                progressText = Texts.ReadingInputData;
                // HCSI-P has no Prepare step; a single Transfer call with IoToMaster and 2 fetches
                // the data parsed below.
                connection.Transfer(Connection.HcsiPTransferMessageEnum.IoToMaster, 2);

                try
                {
                    device.TestBenchManager.ReadInputDataFromBuffer(connection.Reader);
                }
                catch (FormatException e)
                {
                    // Buffer overflow etc.
                    throw new UserException(Texts.ReceivedDataDontFit, e);
                }
            }

            progressValue = 1.0f;
            progressText = Texts.ReceivedTestBenchInputData;
        }
    }
}
