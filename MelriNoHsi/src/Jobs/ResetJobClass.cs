/*
 * Resets the device over a BP connection: the request carries the one-byte number given at
 * construction, and the device must answer with a zero byte, otherwise UserException is raised.
 */
using System;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Job zum ausführen eines reset
    /// </summary>
    public class ResetJobClass : JobClass
    {
        /// <summary>
        /// Stays TimeSpan.Zero when the two-argument constructor is used, and is passed to Prepare
        /// either way.
        /// </summary>
        private TimeSpan timeout;
        private byte number;

        public ResetJobClass(Device.DeviceClass device, byte number)
            : base(device)
        {
            this.number = number;
        }

        public ResetJobClass(Device.DeviceClass device, byte number, TimeSpan timeout)
            : base(device)
        {
            this.number = number;
            this.timeout = timeout;
        }

        public override void ExecuteEmbeddedBp(Connection.BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.ResettingDevice;

            connection.Prepare(device, Connection.MessageNumberEnum.Reset, timeout);
            // The number is written between Prepare and Transfer so it travels with the reset
            // request.
            connection.Writer.WriteByte(number);
            connection.Transfer(1);

            if (connection.Reader.ReadByte() != 0)
            {
                throw new UserException(Texts.ErrorReceivedInvalidData);
            }

            progressValue = 1.0f;
            progressText = Texts.FinishedReset;
        }
    }
}
