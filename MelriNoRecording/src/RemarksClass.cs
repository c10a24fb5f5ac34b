/*
 * Keeps remarks in insertion order in one list and, in a second list, their storage indices
 * ordered by the first record number, so a remark can be addressed either by storage index or by
 * visible position. Every add, delete or update keeps the index list in step with the storage
 * list, and a deletion shifts the stored indices so they keep pointing at the same remarks.
 * Deletions raise RemarkDeleted only once both lists are consistent. When a channel is deleted,
 * remarks on it are removed first and higher channel numbers are then lowered. XML holds a count
 * followed by each remark, and reading rebuilds both lists from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using MelriNo.Recording;

namespace MelriNo.Recording
{
    public class RemarksClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Enforced only by the two Add overloads that create the remark.
        /// </summary>
        public const int MaxRemarkCount = 32;

        #region IPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Linear scan for the visible position of a storage index; returns -1 when no entry holds
        /// it.
        /// </summary>
        public int GetVisibleRemarkNumber(int index)
        {
            for (int i = 0; i < remarkTimeList.Count; i++ )
            {
                if (remarkTimeList[i] == index)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Inverse of GetVisibleRemarkNumber; a position outside the index list throws from List
        /// indexing.
        /// </summary>
        public int GetIndex(int visibleRemarkNumber)
        {
            return remarkTimeList[visibleRemarkNumber];
        }

        

        #endregion

        #region List methods - properties

        public int Count
        {
            get { return remarkList.Count;  }
        }

        public RemarkClass this[int index]
        {
            get { return remarkList[index] ; }
        }

        /// <summary>
        /// Storage order is insertion order, and indices into this list are what Delete, Update and
        /// RemarkDeleted use.
        /// </summary>
        protected readonly IList<RemarkClass> remarkList = new List<RemarkClass>();
        /// <summary>
        /// Indices into remarkList, each present once, ordered by RecordNumber1 ascending; equal
        /// record numbers keep insertion order because insertion happens only before a strictly
        /// greater entry.
        /// </summary>
        protected List<int> remarkTimeList = new List<int>();

        #region Methods

        // --------------------------------------------------------------------------------------------------

        /// <summary> list method to add
        /// </summary>
        /// <param name="recordNumber">Record number</param>
        /// <returns>newly created remark, or null if the list is full</returns>
        public virtual RemarkClass Add(int recordNumber)
        {
            RemarkClass remark = null;

            // With 32 remarks stored, nothing is created and null is returned, so callers must
            // check the result.
            if (remarkList.Count < MaxRemarkCount)
            {
               remark = new RemarkClass(recordNumber);

               // add in list
               Add(remark);
            }

            return remark;
        }

        // --------------------------------------------------------------------------------------------------

        /// <summary> list method to add
        /// </summary>
        /// <param name="recordNumber1">First record number</param>
        /// <param name="recordNumber2">Second record number</param>
        /// <returns>newly created remark, or null if the list is full</returns>
        public virtual RemarkClass Add(int recordNumber1, int recordNumber2)
        {
            RemarkClass remark = null;

            if (remarkList.Count < MaxRemarkCount)
            {
                remark = new RemarkClass(recordNumber1, recordNumber2);

                // add in list
                Add(remark);
            }

            return remark;
        }

        // --------------------------------------------------------------------------------------------------
        public void Add(RemarkClass remark)
        {
            // Appends without checking MaxRemarkCount; ReadFromXml calls this overload directly.
            // The new remark's storage index is Count-1 after this line.
            remarkList.Add(remark);

            // insert into sortlist by remark.RecordNumber1 sorted 
            for (int i = 0; i < remarkTimeList.Count; i++)
            {
                // Example: record numbers 10 and 30 at indices 0 and 1 give [0,1]; adding 20 as
                // index 2 inserts it before the entry for 30, giving [0,2,1].
                if (remarkList[remarkTimeList[i]].RecordNumber1 > remark.RecordNumber1)
                {
                    remarkTimeList.Insert(i, remarkList.Count-1);
                    return;
                }
            }

            // No greater record number was found, which includes the empty list, so the remark
            // goes last.
            remarkTimeList.Add(remarkList.Count-1);
        }

        // --------------------------------------------------------------------------------------------------
        public void Delete(int index)
        {
            if (index < remarkList.Count)
            {
                // Removing shifts every later remark down by one, so the index list is repaired in
                // the two passes below.
                remarkList.RemoveAt(index);

                for (int i = 0; i < remarkTimeList.Count; i++)
                {
                    if (remarkTimeList[i] == index)
                    {
                        remarkTimeList.RemoveAt(i);
                        break;
                    }
                }

                // Entries above the removed index are decremented so they still refer to the same
                // remarks, and their order is kept. Example: [0,2,1] after deleting index 0
                // becomes [2,1], then [1,0].
                for (int i = 0; i < remarkTimeList.Count; i++)
                {
                    if (remarkTimeList[i] > index)
                    {
                        remarkTimeList[i]--;
                    }
                }

                // Passes the index the remark had before removal.
                NotifyRemarkDeleted(index);
            }
          }

        // --------------------------------------------------------------------------------------------------

        public void Delete(RemarkClass remark)
        {
            // A remark not found by IndexOf is ignored without an event.
            int index = remarkList.IndexOf(remark);

            if (index >= 0)
            {
                Delete(index);
            }
        }

        public int GetIndex(RemarkClass remark)
        {
            return remarkList.IndexOf(remark);
        }
        #endregion
        #endregion

        #region Methods
        // --------------------------------------------------------------------------------------------------

        public void Update(int index)
        {
            // delete index-entry in index-list
            for (int i = 0; i < remarkTimeList.Count; i++)
            {
                // Drops the remark's current entry so it can be placed again by its possibly
                // changed RecordNumber1; its storage index stays the same, and index must be valid
                // or the lookup below throws.
                if (remarkTimeList[i] == index)
                {
                    remarkTimeList.RemoveAt(i);
                    break;
                }
            }

            RemarkClass remark = remarkList[index];

            // insert into sortlist by remark.RecordNumber1 sorted 
            for (int i = 0; i < remarkTimeList.Count; i++)
            {
                // Same placement rule as Add: before the first strictly greater record number,
                // otherwise at the end.
                if (remarkList[remarkTimeList[i]].RecordNumber1 > remark.RecordNumber1)
                {
                    remarkTimeList.Insert(i, index);
                    return;
                }
            }

            remarkTimeList.Add(index);
        }
        #endregion

        #region XML
        public void ReadFromXml(MelriNo.Io.XmlReaderClass reader)
        {
            RemarkClass importRemark;

            // Both lists are cleared without raising RemarkDeleted, and each remark read goes
            // through Add so the ordered index list is rebuilt.
            remarkList.Clear();
            remarkTimeList.Clear();

            reader.ReadStartElement("Remarks", true);
            int count = 0;
            // Tells how many RemarkClass.ReadFromXml calls follow, matching what WriteToXml
            // writes.
            count = reader.ReadInt32Element("Count");

            for (int i = 0; i < count; i++)
            {
                importRemark = new RemarkClass();
                importRemark.ReadFromXml(reader);
                Add(importRemark);
            }

            reader.ReadEndElement(true);
        }

        public void WriteToXml(MelriNo.Io.XmlWriterClass writer)
        {
            writer.WriteStartElement("Remarks", true);

            // Remarks are written in storage order, so reading them back in sequence restores the
            // same storage indices.
            writer.WriteInt32Element("Count", remarkList.Count);

            foreach (RemarkClass remark in remarkList)
            {
                remark.WriteToXml(writer);
            }

            writer.WriteEndElement(true);
        }
        #endregion

        #region Event Fkt
        public event RemarkDeletedEventHandler RemarkDeleted;
        private void NotifyRemarkDeleted(int index)
        {
            if (RemarkDeleted != null)
                RemarkDeleted(index);
        }
        #endregion

        #region ChannelStuff
        public void DeleteByChannelNumber(int channelNumber)
        {
            // Walks backwards so that Delete shifting later remarks down cannot skip one. Only
            // remarks tied to a single channel are checked, and each deletion raises
            // RemarkDeleted.
            for (int i = Count - 1; i >= 0; i--)
            {
                if (remarkList[i].ChannelOption == ChannelOptionEnum.One)
                {
                    if (remarkList[i].Channel == channelNumber)
                    {
                        Delete(i);
                    }
                }
            }
        }

        public void UpdateChannel(int deletedChannelNumber)
        {
            // Lowers higher channel numbers after a channel is removed; for example, deleting
            // channel 3 moves a remark on channel 5 to 4 and leaves channel 2 unchanged. Remarks
            // on the deleted channel itself are untouched, so DeleteByChannelNumber must run
            // first. In the other order, remarks on channel 4 would become 3 and then be deleted.
            for (int i = 0; i < Count; i++)
            {
                if (remarkList[i].ChannelOption == ChannelOptionEnum.One)
                {
                    if (remarkList[i].Channel > deletedChannelNumber)
                    {
                        //a remark with a higher index than the deleted channel number ->
                        //the index must be lowered by one 

                        remarkList[i].Channel--;
                    }
                }
            }
        }
        #endregion
    }
}
