namespace MelriNo.HmgWin.CanTools
{
    #region 'using'


    using MelriNo.Io;

    #endregion 'using'

    /// <summary>
    /// Representation of a CAN-Open-ID-List-Entry.
    /// </summary>
    public class IdListEntryClass : CanMessageClass
    {
        #region 'Properties'

        /// <summary>
        /// Gets the cycle time.
        /// </summary>
        public uint CycleTime { get; private set; }

        /// <summary>
        /// Gets the count.
        /// </summary>
        public int Count { get; private set; }

        #endregion 'Properties'

        #region 'Methods'

        /// <summary>
        /// Creates the can id list entry from XML.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        /// <returns>Creates an instance of the class as defined in the XML reader.</returns>
        public static IdListEntryClass CreateIdListEntryFromXml(XmlReaderClass reader)
        {
            IdListEntryClass result = new IdListEntryClass();
            result.ReadFromXml(reader);
            return result;
        }

        /// <summary>
        /// Reads from XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        private void ReadFromXml(XmlReaderClass reader)
        {
            // Attributes are read from the current element only; the caller moves the reader
            // between entries.
            this.Id = reader.ReadUInt32Attribute("Id");
            this.Length = reader.ReadInt32Attribute("Length");
            this.Data = reader.ReadUInt64Attribute("Data");
            this.TimeStamp = reader.ReadUInt32Attribute("TimeStamp");
            this.Direction = reader.ReadUInt32Attribute("Direction");
            this.CycleTime = reader.ReadUInt32Attribute("CycleTime");
            this.Count = reader.ReadInt32Attribute("Count");
        }

        #endregion 'Methods'
    }
}
