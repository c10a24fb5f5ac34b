using System;

namespace MelriNo.Io
{
    /// <summary>
    /// One entry of a device's file directory.
    /// </summary>
    public class FileEntryClass
    {
        public string Name { get; set; }

        public int Number { get; set; }

        public int Tag { get; set; }

        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Builds a file name from the pattern: {0} is the index, {1} the name, {2} the number and
        /// {3} the timestamp, e.g. "{1}-{2:00000}".
        /// </summary>
        public string GetNewFileName(int index, string pattern)
        {
            return string.Format(pattern, index, this.Name, this.Number, this.Timestamp);
        }
    }
}
