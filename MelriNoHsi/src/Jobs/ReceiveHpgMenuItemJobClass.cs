namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;
    using MelriNo.Hsi.Device.Hpg;

    /// <summary>
    /// <c>JobClass</c> for reading IHD menu item.
    /// </summary>
    public class ReceiveHpgMenuItemJobClass : JobClass
    {
        /// <summary>
        /// The entry holding the ite to send/receive.
        /// </summary>
        private MenuEntryClass entry;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReceiveHpgMenuItemJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        /// <param name="entry">The entry holding the item to send/receive.</param>
        public ReceiveHpgMenuItemJobClass(DeviceClass device, MenuEntryClass entry)
            : base(device)
        {
            this.entry = entry;
        }

        /// <summary>
        /// Gets the entry holding the item.
        /// </summary>
        public MenuEntryClass Entry
        {
            get
            {
                return this.entry;
            }
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressText = Texts.ReadingMenuItems;
            this.progressValue = 0.0f;

            connection.Prepare(this.device, MessageNumberEnum.HpgMenuItem);
            connection.Writer.WriteByte((byte)this.entry.EntryId);
            connection.Transfer(2);
            byte typeId = connection.Reader.ReadByte();
            // Only the low 5 bits are compared with the expected type; the upper bits may carry
            // flags.
            if ((typeId & 0x1F) != this.entry.Item.TypeId)
            {
                throw new UserException(Texts.ReadingMenuItemsError);
            }

            // The item is updated in place, so anything holding this entry sees the new value.
            this.entry.Item.ReadFromBuffer(connection.Reader);

            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedReadingMenuItmens;
        }
    }
}
