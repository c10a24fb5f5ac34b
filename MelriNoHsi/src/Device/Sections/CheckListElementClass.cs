using System;
using System.Collections.Generic;
using System.Linq;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// A CheckListElement holds a array of CheckListItemElements that have a boolean value that
    /// can be modified by user. Only one CheckListItem can be checked/true at the same time - so it's like a ListElement.
    /// In the DataSection it's represented as a Byte where every number is represented by one CheckListItemElement.
    /// Data is represented as 0x01 for Item 0, 0x02 for Item 1, 0x04 for Item 2, and so on, like a normal
    /// Byte-Bitfield, just only one flag at the same time is allowed.
    /// If the data is in the expert section the values 00 and values between 09 and FF are neither true nor false (undefined).
    /// </summary>
    public sealed class CheckListElementClass : ElementClass
    {
        private List<CheckListItemElementClass> itemList = new List<CheckListItemElementClass>();
        private List<bool> hiddenList = new List<bool>();

        /// <summary>
        /// Sized by Count, not by the number of added items, so Count has to cover every added
        /// item.
        /// </summary>
        private int[] toVisibleIndex;    //Used to map ItemIndex to VisibleItemIndex
        private int[] fromVisibleIndex;  //Used to map VisibleItemIndex to ItemIndex
        private List<CheckListItemElementClass> visibleItems;

        private byte data;

        /// <summary>
        /// Contains the items of the checklist that are not hidden.
        /// Is empty until <see cref="BuildVisibleItems"/> is called.
        /// </summary>
        public IList<CheckListItemElementClass> VisibleItems
        {
            get
            {
                // Throws NullReferenceException until BuildVisibleItems has created the list.
                return this.visibleItems.AsReadOnly();
            }
        }

        /// <summary>
        /// Number of items in the checklist. Must be 0 to 8.
        /// Is only valid if this object was created using <see cref="ElementClass.CreateFromXmlV03"/>.
        /// </summary>
        public int Count
        {
            get
            {
                // Count is taken from AdditionalInfo (the XML "Length", 0 to 8), not from how many
                // items were added.
                return AdditionalInfo;   //Count = AddInfo
            }
        }

        /// <summary>
        /// Adds an item to the checklist.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <param name="isHidden">Indicates whether the item is hidden.</param>
        public void AddItem(CheckListItemElementClass item, bool isHidden)
        {
            this.itemList.Add(item);
            this.hiddenList.Add(isHidden);
        }

        public void Clear()
        {
            this.itemList.Clear();
            this.hiddenList.Clear();
        }

        /// <summary>
        /// Must be called after all <see cref="CheckListItemElementClass"/>s are added using <see cref="AddItem"/>.
        /// Calulates bidirectional mapping between VisibleItems and Items.
        /// Must be called befor <see cref="SetValue"/> or <see cref="GetValue"/>.
        /// </summary>
        public void BuildVisibleItems()
        {
            //Determine number of visible Items
            int visibleCount = 0;
            foreach (bool isHidden in hiddenList)
            {
                if (!isHidden)
                {
                    visibleCount++;
                }
            }
            // The visible count is worked out first so both arrays can be made at their exact
            // size.
            this.visibleItems = new List<CheckListItemElementClass>(visibleCount);
            this.fromVisibleIndex = new int[visibleCount];
            // Entries for hidden items keep the default 0, so their mapping points at visible
            // index 0.
            this.toVisibleIndex = new int[this.Count];

            int noOfVisibleSoFar = 0;
            for (int index = 0; index < this.itemList.Count; index++)
            {
                if (!this.hiddenList[index])
                {
                    this.visibleItems.Add(this.itemList[index]);
                    // Example: hidden flags [false, true, false] give toVisibleIndex [0, 0, 1] and
                    // fromVisibleIndex [0, 2].
                    this.toVisibleIndex[index] = noOfVisibleSoFar;  //Mapping ItemIndex to VisibleItemIndex
                    this.fromVisibleIndex[noOfVisibleSoFar] = index;  //Mapping VisibleItemIndex to ItemIndex
                    noOfVisibleSoFar++;
                }
            }
        }

        /// <inheritdoc/>
        public override ResultClass ValidateData(string data)
        {
            // Only strings that SetData can parse as a byte are accepted.
            try
            {
                data.ParseByte();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <inheritdoc/>
        public override int GetDataSize()
        {
            return 1;   //Data of checklist is a byte
        }

        internal override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            this.data = reader.ReadByte();
            for (int i = 0; i < this.itemList.Count; ++i)
            {
                // Bit i of the byte sets item i; bits above the item count are never copied into
                // any item.
                if (BitCoding.Get(data, i))
                {
                    this.itemList[i].Data = "true";
                }
                else
                {
                    this.itemList[i].Data = "false";
                }
            }
        }

        internal override void WriteDataToBuffer(BufferWriterClass writer)
        {
            for (int i = 0; i < this.itemList.Count; i++)
            {
                var item = this.itemList[i];
                var checkState = item.Data.ParseBoolean();
                // Only bits 0 to itemList.Count-1 are changed; higher bits from the last read or
                // set stay in the byte that is written.
                this.data = BitCoding.Set(data, i, checkState);
            }

            writer.WriteByte(this.data);
        }

        /// <summary>
        /// Returns the data of the ElementClass as string.
        /// No conversion is done.
        /// </summary>
        /// <returns>The data as string</returns>
        protected override string GetData()
        {
            return this.data.ToString();
        }

        /// <inheritdoc/>
        public override string GetPrintData()
        {
            // Example: data 5 prints as "0x05".
            return "0x" + this.data.ToString("X2");
        }

        /// <summary>
        /// Trys to convert the given datastring to the dataformat used by the ElementClass.
        /// No conversion is done. This method
        /// is used to convert the data (directly) from users unit.
        /// </summary>
        /// <param name = "value"> A string containing the data in users unit </param>
        protected override void SetData(string value)
        {
            data = value.ParseByte();
        }

        /// <summary>
        /// Retrieves the index of the visible item with the name <paramref name="listItemName"/> or -1 if there is none.
        /// </summary>
        private int GetVisibleItemIndex(string listItemName)
        {
            for (int i = 0; i < this.visibleItems.Count; ++i)
            {
                if (this.visibleItems[i].Name == listItemName)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Sets the currently selected item to the one identified by the name <paramref name="listItemName"/>.
        /// <see cref="BuildVisibleItems"/> must be called before this method.
        /// </summary>
        public void SetValue(string listItemName)
        {
            int itemIndex = this.GetVisibleItemIndex(listItemName);

            if (itemIndex == -1)
            {
                throw new ArgumentOutOfRangeException(listItemName);
            }

            // Data becomes the one-bit-per-item flag that ReadDataFromBuffer and
            // WriteDataToBuffer use.
            this.data = (byte)(1 << this.fromVisibleIndex[itemIndex]);
        }

        /// <summary>
        /// Retrieves the name of the Item that is currently selected.
        /// <see cref="BuildVisibleItems"/> must be called before this method.
        /// </summary>
        /// <returns>Name of the currently selected item.</returns>
        public string GetValue()
        {
            // The single set flag in data gives the item index into toVisibleIndex; a value that is
            // not a single flag below Count throws IndexOutOfRangeException.
            int itemIndex = 0;
            while (itemIndex < this.toVisibleIndex.Length && this.data != (1 << itemIndex))
            {
                itemIndex++;
            }
            return this.visibleItems[this.toVisibleIndex[itemIndex]].Name;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Id + ": " + Data;
        }
    }
}
