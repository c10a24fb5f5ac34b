/*
 * Selection element stored as one byte that holds an index into the full item list, while callers
 * work with indices into the visible items only. BuildVisibleItems builds the maps between the two
 * kinds of index. It must run after items are added and before data is read, set or shown.
 */
using System;
using System.Collections.Generic;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  public sealed class ListElementClass : ElementClass
  {
    // Enthält alle ListItems
    private List<ListItemElementClass> itemList = new List<ListItemElementClass>();


    // Enthält Informationen, ob das LisItem mit dem gleichen Index versteckt ist oder nicht
    private List<bool> hiddenList = new List<bool>();


    /// <summary>
    /// toVisibleIndex maps a full-list index to its visible index, and hidden positions stay 0;
    /// fromVisibleIndex maps back. Example with Count 3 and hidden flags false, true, false:
    /// visible items 0 and 2, fromVisibleIndex [0, 2], toVisibleIndex [0, 0, 1].
    /// </summary>
    private Int32[] toVisibleIndex;
    private Int32[] fromVisibleIndex;
    private List<ListItemElementClass> visibleItems;
    /// <summary>
    /// Index into itemList, not into visibleItems.
    /// </summary>
    private Int32 data;


    public IList<ListItemElementClass> VisibleItems
    {
      get { return this.visibleItems.AsReadOnly(); }
    }


    public Int32 Count
    {
      get { return AdditionalInfo; }
    }


    /// <summary>
    /// Fügt ein neues ListItem hinzu
    /// </summary>
    /// <param name="item">input value</param>
    public void AddItem(ListItemElementClass item, Boolean isHidden)
    {
      this.itemList.Add(item);
      this.hiddenList.Add(isHidden);
    }


    /// <summary>
    /// Löscht alle ListItems
    /// </summary>
    public void Clear()
    {
      this.itemList.Clear();
      this.hiddenList.Clear();
    }

    public void BuildVisibleItems()
    {
      Int32 visibleCount = 0;


      foreach (Boolean hidden in this.hiddenList)
      {
        if (hidden == false) visibleCount++;
      }


      this.visibleItems = new List<ListItemElementClass>(visibleCount);
      this.fromVisibleIndex = new int[visibleCount];
      // Sized by Count, which is AdditionalInfo, not by the number of added items.
      this.toVisibleIndex = new Int32[this.Count];


      int visbleIndex = 0;
      for (int loop = 0; loop < this.itemList.Count; loop++)
      {
        if (this.hiddenList[loop] == false)
        {
          this.visibleItems.Add(this.itemList[loop]);
          this.toVisibleIndex[loop] = visbleIndex;
          this.fromVisibleIndex[visbleIndex] = loop;
          visbleIndex++;
        }
      }
    }

    /// <param name="data">input value</param>
    /// <returns>return value</returns>
    public override ResultClass ValidateData(String data)
    {
      return true;
    }


    /// <returns>return value</returns>
    public override Int32 GetDataSize()
    {
      return sizeof(Byte);
    }


    internal override void ReadDataFromBuffer(BufferReaderClass reader)
    {
      this.data = reader.ReadByte();
      // A byte past the map is rejected only for a visible element; data is reset to 0 before the
      // throw.
      if (this.data >= this.toVisibleIndex.Length && this.Hidden == false)
      {
        this.data = 0;
        throw new IndexOutOfRangeException("listIndex is out of range");
      }
    }


    internal override void WriteDataToBuffer(BufferWriterClass writer)
    {
      writer.WriteByte((Byte)this.data);
    }


    protected override String GetData()
    {
      // Exposes the visible index of the stored item.
      return this.toVisibleIndex[this.data].ToString();
    }


    /// <param name="value">input value</param>
    protected override void SetData(string value)
    {
      // Takes a visible index and stores the matching full-list index.
      Int32 listIndex = Convert.ToInt32(value);
      this.data = this.fromVisibleIndex[listIndex];
    }


    private Int32 GetVisibleItemIndex(string listItemName)
    {
      Int32 result = -1;
      for (Int32 loop = 0; loop < this.visibleItems.Count; loop++)
      {
        if (this.visibleItems[loop].Name == listItemName)
        {
          result = loop;
          break;
        }
      }

      return result;
    }


    public void SetValue(String listItemName)
    {
      Int32 index = GetVisibleItemIndex(listItemName);
      // Names are matched only among visible items.
      if (index == -1) throw new ArgumentOutOfRangeException(listItemName);
      
      this.data = this.fromVisibleIndex[index];      
    }


    public String GetValue()
    {
      return this.visibleItems[this.toVisibleIndex[this.data]].Name;
    }

    public override String ToString()
    {
      return this.Id + ": " + this.Data;
    }


    public override String GetPrintData()
    {
      // Prints the caption of the stored item, looked up by its full-list index.
      return this.itemList[this.data].ToString();
    }
  }
}
