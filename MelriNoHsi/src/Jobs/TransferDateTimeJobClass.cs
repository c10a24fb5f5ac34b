using System;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Reads or sets the clock of the device: the DateTime message with the time as UInt32
    /// seconds (ConvertExtensions.ToUInt32) sets it, without data reads it; the device answers
    /// with its time in the same form.
    /// </summary>
    public class TransferDateTimeJobClass : JobClass
    {
        private readonly DateTime? dateTime;

        public TransferDateTimeJobClass(DeviceClass device)
            : base(device)
        {
        }

        public TransferDateTimeJobClass(DeviceClass device, DateTime dateTime)
            : base(device)
        {
            this.dateTime = dateTime;
        }

        /// <summary>
        /// The time of the device after the transfer.
        /// </summary>
        public DateTime DeviceDateTime { get; private set; }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.TransferringDateTime;
            connection.Prepare(device, MessageNumberEnum.DateTime);
            if (dateTime.HasValue)
            {
                connection.Writer.WriteUInt32(dateTime.Value.ToUInt32());
            }
            connection.Transfer(4);
            DeviceDateTime = connection.Reader.ReadUInt32().ToDateTime();
            progressValue = 1.0f;
        }
    }
}
