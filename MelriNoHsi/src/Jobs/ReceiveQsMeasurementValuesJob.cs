using System.Collections.Generic;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Reads the quality check measured values: the QsMeasuredValues message; the device answers
    /// with Single values one after the other.
    /// </summary>
    public class ReceiveQsMeasurementValuesJob : JobClass
    {
        public ReceiveQsMeasurementValuesJob(DeviceClass device)
            : base(device)
        {
        }

        public List<float> MeasurementValues { get; private set; }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.ReadingMeasuredValues;
            connection.Prepare(device, MessageNumberEnum.QsMeasuredValues);
            connection.Transfer(0);
            List<float> values = new List<float>();
            while (connection.Reader.UnreadBytes >= 4)
            {
                values.Add(connection.Reader.ReadSingle());
            }
            MeasurementValues = values;
            progressValue = 1.0f;
        }
    }

    /// <summary>
    /// Puts the device back into its delivery state: the QsRestoreDeliveryStatus message; the
    /// device answers with a status byte.
    /// </summary>
    public class QsRestoreDeliveryStatusJob : JobClass
    {
        public QsRestoreDeliveryStatusJob(DeviceClass device)
            : base(device)
        {
        }

        public byte Status { get; private set; }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.RestoringDeliveryStatus;
            connection.Prepare(device, MessageNumberEnum.QsRestoreDeliveryStatus);
            connection.Transfer(1);
            Status = connection.Reader.ReadByte();
            progressValue = 1.0f;
        }
    }
}
