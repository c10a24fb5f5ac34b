namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;
    using MelriNo.Hsi.Device.Hpg;

    /// <summary>
    /// <c>JobClass</c> for reading measurement ranges of IHD segments.
    /// </summary>
    public class ReceiveHpgMeasurementRangesJobClass : MultiJobClass
    {
        /// <summary>
        /// Number of bytes read from device.
        /// </summary>
        private int count;

        /// <summary>
        /// IDs of the segments.
        /// </summary>
        private int[] sectionIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReceiveHpgMeasurementRangesJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        public ReceiveHpgMeasurementRangesJobClass(DeviceClass device)
            : base(device)
        {
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.ReadingMeasurementRange;

            // The number of section ids equals the reply length in bytes, so this count sizes the
            // ranges array.
            this.ReceiveSectionIds(connection);
            this.device.HpgManager.MeasurementRanges = new MeasurementRangeClass[this.count];
            for (int i = 0; i < this.count; i++)
            {
                // A failed section stops the job with its error.
                ResultClass sectionResult = this.ReceiveSection(connection, i);
                if (!sectionResult)
                {
                    throw new UserException(sectionResult);
                }
            }

            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedReadinMeasurementRange;
        }

        /// <summary>
        /// Receives the IDs of IHD segments from device.
        /// </summary>
        /// <param name="connection"><c>BpConnectionClass</c> to use.</param>
        private void ReceiveSectionIds(BpConnectionClass connection)
        {
            connection.Prepare(this.device, MessageNumberEnum.HpgMeasurementRanges);
            connection.Transfer(1);

            this.count = connection.Reader.UnreadBytes;
            this.sectionIds = new int[this.count];
            for (int i = 0; i < this.count; i++)
            {
                this.sectionIds[i] = connection.Reader.ReadByte();
            }
        }

        /// <summary>
        /// Receives one section (segment).
        /// </summary>
        /// <param name="connection"><c>BpConnectionClass</c> to use.</param>
        /// <param name="index">Index in <c>sectionIds</c>.</param>
        /// <returns><c>ResultClass</c> holding state.</returns>
        private ResultClass ReceiveSection(BpConnectionClass connection, int index)
        {
            byte sectionId = (byte)this.sectionIds[index];
            connection.Prepare(this.device, MessageNumberEnum.SectionDataToMaster);
            connection.Writer.WriteByte(sectionId);
            connection.Transfer(10);
            MeasurementRangeClass range = new MeasurementRangeClass();
            try
            {
                // The range is stored only after a full read, so a failed parse never leaves a
                // half-filled range behind.
                range.ReadFromBuffer(connection.Reader);
                this.device.HpgManager.MeasurementRanges[index] = range;
            }
            catch (System.Exception e)
            {
                return new ResultClass(Texts.ReadingMeasuremntRangeError, e);
            }

            return true;
        }
    }
}
