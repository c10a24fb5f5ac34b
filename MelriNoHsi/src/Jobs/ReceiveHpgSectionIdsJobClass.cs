namespace MelriNo.Hsi.Jobs
{
    using System.Collections.Generic;
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;

    /// <summary>
    /// <c>JobClass</c> for reading IDs of IHD segments.
    /// </summary>
    public class ReceiveHpgSectionIdsJobClass : JobClass
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReceiveHpgSectionIdsJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        public ReceiveHpgSectionIdsJobClass(DeviceClass device)
            : base(device)
        {
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressText = Texts.ReadingIds;
            this.progressValue = 0.0f;

            connection.Prepare(this.device, MessageNumberEnum.HpgSectionIds);
            // The reply holds a 4-byte material number, a 2-byte group id, then one section id per
            // remaining byte. No bytes left gives an empty list.
            connection.Transfer(6);

            this.device.HpgManager.MaterialNumber = connection.Reader.ReadUInt32();
            this.device.HpgManager.GroupId = connection.Reader.ReadUInt16();
            IList<int> sectionIds = new List<int>();
            // The list is new, so this Clear has no effect.
            sectionIds.Clear();
            while (connection.Reader.UnreadBytes > 0)
            {
                sectionIds.Add(connection.Reader.ReadByte());
            }

            // This replaces the whole id list, so earlier ids are never merged in.
            this.device.HpgManager.SectionIds = sectionIds;

            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedReadingIds;
        }
    }
}
