namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;
    using MelriNo.Hsi.Device.Hpg;

    /// <summary>
    /// <c>JobClass</c> for transmitting data of IHD menus.
    /// </summary>
    public class TransmitHpgMenuDataJobClass : JobClass
    {
        /// <summary>
        /// Menu item with data to transmit.
        /// </summary>
        private MenuItemClass item;

        /// <summary>
        /// Menu entry's ID.
        /// </summary>
        private int entryId;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransmitHpgMenuDataJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        /// <param name="entryId">Menu entry's ID.</param>
        /// <param name="item">Menu item with data to transmit.</param>
        public TransmitHpgMenuDataJobClass(DeviceClass device, int entryId, MenuItemClass item)
            : base(device)
        {
            this.item = item;
            this.entryId = entryId;
        }

        /// <summary>
        /// Gets the ID of the response text.
        /// </summary>
        public int ResponseTextId
        {
            get;
            private set;
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressText = Texts.WritingData;
            this.progressValue = 0.0f;

            connection.Prepare(this.device, MessageNumberEnum.HpgChangeValue);
            // The entry id is cut to one byte, so ids above 255 wrap around.
            connection.Writer.WriteByte((byte)this.entryId);
            this.item.WriteValueToBuffer(connection.Writer);
            connection.Transfer(1);
            // One reply byte gives the id of the text the device shows in response, and it is not
            // checked here.
            this.ResponseTextId = connection.Reader.ReadByte();

            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedWritingData;
        }
    }
}
