namespace MelriNo.Hsi.Jobs
{
    using System.Collections.Generic;
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;
    using MelriNo.Hsi.Device.Hpg;

    /// <summary>
    /// <c>JobClass</c> for reading data of IHD menu.
    /// </summary>
    public class ReceiveHpgMenuJobClass : JobClass
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReceiveHpgMenuJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        public ReceiveHpgMenuJobClass(DeviceClass device)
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
            this.progressText = Texts.ReadingMenus;

            // The entry ids must be read first; GetEntryIds depends on both the standard and the
            // user menu lists.
            this.ReceiveMenusIds(connection);
            this.ReceiveMenuItems(connection, this.device.HpgManager.Menu.GetEntryIds());
        }

        /// <summary>
        /// Receives the IDs of the menus from device.
        /// </summary>
        /// <param name="connection"><c>BpConnectionClass</c> to use.</param>
        private void ReceiveMenusIds(BpConnectionClass connection)
        {
            connection.Prepare(this.device, MessageNumberEnum.HpgMenu);
            // Selector 0 asks for the standard menus and selector 1 for the user menus; both are
            // read into the same Menu object.
            connection.Writer.WriteByte(0); // 0: Standard Menus
            connection.Transfer(0);
            try
            {
                this.device.HpgManager.Menu.ReadStandarEntriesFromBuffer(connection.Reader);
            }
            catch (System.Exception e)
            {
                throw new UserException(Texts.ReadingMenusErrorStartMenu, e);
            }

            connection.Prepare(this.device, MessageNumberEnum.HpgMenu);
            connection.Writer.WriteByte(1); // 1: User Menus
            connection.Transfer(0);
            try
            {
                this.device.HpgManager.Menu.ReadExtendedEntriesFromBuffer(connection.Reader);
            }
            catch (System.Exception e)
            {
                throw new UserException(Texts.ReadingMenusErrorExtenedMenu, e);
            }
        }

        /// <summary>
        /// Receives the menu, each time one enty (Item) at a time.
        /// </summary>
        /// <param name="connection"><c>BpConnectionClass</c> to use.</param>
        /// <param name="entryIds">IDs of menu entries.</param>
        protected void ReceiveMenuItems(BpConnectionClass connection, IList<int> entryIds)
        {
            for (int i = 0; i < entryIds.Count; i++)
            {
                // Progress is set before each request, so it shows the item being fetched; e.g.
                // the second of 4 items gives 0.5. An empty list goes straight to 1.0.
                this.progressValue = (float)(i + 1) / entryIds.Count;

                connection.Prepare(this.device, MessageNumberEnum.HpgMenuItem);
                // Entry ids are sent as single bytes.
                connection.Writer.WriteByte((byte)entryIds[i]);
                connection.Transfer(2);
                MenuItemClass item = MenuItemClass.CreateFromBuffer(connection.Reader, this.device.HpgManager);
                this.device.HpgManager.Menu.SetMenuItem(entryIds[i], item);
            }

            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedReadingMenus;
        }
    }
}
