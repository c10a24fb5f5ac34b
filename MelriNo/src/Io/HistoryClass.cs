/*
 * Stores MemoryStream snapshots in a fixed array, with currentIndex as the cursor and maxIndex as
 * the last reachable slot. Add writes into the slot after the cursor, and GoBack and GoForward
 * move the cursor. All three readers return the stream through GetCurrentItem, which rewinds it to
 * the start.
 */
using System.IO;
using System.Text;


namespace MelriNo.Io
{ 
    public class HistoryClass
    {
    private const int HistoryLength = 100;
    private MemoryStream[] history = new MemoryStream[HistoryLength];
    /// <summary>
    /// Separates an empty history from a single entry in slot 0, since both leave currentIndex and
    /// maxIndex at 0.
    /// </summary>
    private bool hasEntry;
    private int currentIndex;
    private int maxIndex;
    private bool isEnabled = true;


    public HistoryClass()
    {
    }


    public bool IsEnabled
    {
        get { return isEnabled; }
        set { isEnabled = value; }
    }


    public bool BackIsPossible
    {
        get { return currentIndex > 0; }
    }


    public bool ForwardIsPossible
    {
        get { return currentIndex < maxIndex; }
    }


    public MemoryStream GetCurrentItem()
    {
        MemoryStream item = null;

        if (hasEntry)
        {
            item = history[currentIndex];
            // Rewinds the stream so callers, and IsNewItem, read the snapshot from its first byte.
            item.Seek(0, SeekOrigin.Begin);
        }

        return item;
    }


    public MemoryStream GoBack()
    {
        if (BackIsPossible)
            currentIndex--;

        return GetCurrentItem();
    }


    public MemoryStream GoForward()
    {
        if (ForwardIsPossible)
            currentIndex++;

        return GetCurrentItem();
    }


    public void Clear()
    {
        currentIndex = 0;
        maxIndex = 0;
        hasEntry = false;
        for (int i = 0; i < HistoryLength; i++)
            history[i] = null;
    }


    /// <summary>
    /// Returns true when there is no current item or the lengths differ. Otherwise it compares the
    /// two streams byte by byte from position 0, which leaves both positions advanced.
    /// </summary>
    private bool IsNewItem(MemoryStream item)
    {
        bool isNewItem = true;
        MemoryStream currentItem = GetCurrentItem();

        if (currentItem != null)
        {
            item.Seek(0, SeekOrigin.Begin);
            if (item.Length == currentItem.Length)
            {
                isNewItem = false;
                for (int i = 0; i < item.Length; i++)
                {
                    if (item.ReadByte() != currentItem.ReadByte())
                    {
                        isNewItem = true;
                        break;
                    }
                }
            }
        }

        return isNewItem;
    }


    public void Add(MemoryStream item)
    {
        if (isEnabled)
        {
            if (IsNewItem(item))
            {
                // After going back, the new item overwrites the next slot, and setting maxIndex to
                // currentIndex below drops the forward entries.
                if (currentIndex < maxIndex)
                    currentIndex++;
                else if (currentIndex == HistoryLength - 1)
                {
                    // With the cursor on slot 99, every entry shifts down one place, slot 0 is
                    // lost, and the new item goes into slot 99.
                    for (int i = 0; i < currentIndex; i++)
                        history[i] = history[i + 1];
                }
                else
                {
                    // The first item stays in slot 0, and later items go into the next slot.
                    if (hasEntry)
                        currentIndex++;
                }

                history[currentIndex] = item;
                maxIndex = currentIndex;
                hasEntry = true;
            }
        }
    }


    public override string ToString()
    {
        StringBuilder text = new StringBuilder();
        if (!hasEntry)
            text.Append("No entries.");
        else
        {
            text.Append("Current Entry=");
            text.Append(currentIndex);
            text.Append(" Max Entry=");
            text.Append(maxIndex);
            text.Append(" Enabled=");
            text.Append(isEnabled);
        }

        return text.ToString();
    }
    }
}
