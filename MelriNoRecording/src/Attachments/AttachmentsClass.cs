using System;
using System.Collections.Generic;
using System.Linq;
using MelriNo.Io;

namespace MelriNo.Recording.Attachments
{
    /// <summary>
    /// Files attached to a recording: each with its name and its content, written after the data.
    /// </summary>
    public class AttachmentsClass
    {
        private readonly List<KeyValuePair<string, byte[]>> entries = new List<KeyValuePair<string, byte[]>>();

        public int Count
        {
            get { return entries.Count; }
        }

        /// <summary>
        /// The file names of the attachments, in their order.
        /// </summary>
        public IList<string> Names
        {
            get { return entries.Select(e => e.Key).ToList(); }
        }

        /// <summary>
        /// Attaches the file under its file name.
        /// </summary>
        public ResultClass Add(PathClass filePath)
        {
            System.IO.MemoryStream content;
            ResultClass result = FileUtilities.ReadMemoryStream(filePath, out content);
            if (result)
            {
                entries.Add(new KeyValuePair<string, byte[]>(filePath.FileName, content.ToArray()));
            }
            return result;
        }

        public void Remove(int index)
        {
            entries.RemoveAt(index);
        }

        /// <summary>
        /// Writes the attachment's content to the file.
        /// </summary>
        public ResultClass SaveToFile(int index, PathClass filePath)
        {
            return FileUtilities.WriteMemoryStream(filePath, new System.IO.MemoryStream(entries[index].Value));
        }

        public void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Attachments");
            writer.WriteInt32Attribute("Count", entries.Count);
            foreach (KeyValuePair<string, byte[]> entry in entries)
            {
                writer.WriteStartElement("Attachment");
                writer.WriteStringElement("Name", entry.Key);
                // The content is kept as 32-bit words after its length in bytes.
                int[] words = new int[(entry.Value.Length + 3) / 4];
                Buffer.BlockCopy(entry.Value, 0, words, 0, entry.Value.Length);
                writer.WriteInt32Element("Length", entry.Value.Length);
                writer.WriteInt32ArrayElement("Content", words);
                writer.WriteEndElement();  //<Attachment>
            }
            writer.WriteEndElement();  //<Attachments>
        }

        public void ReadFromXml(XmlReaderClass reader)
        {
            entries.Clear();
            reader.ReadStartElement("Attachments");
            int count = reader.ReadInt32Attribute("Count");
            for (int i = 0; i < count; i++)
            {
                reader.ReadStartElement("Attachment");
                string name = reader.ReadStringElement("Name");
                byte[] content = new byte[reader.ReadInt32Element("Length")];
                int[] words = new int[(content.Length + 3) / 4];
                reader.ReadInt32ArrayElement("Content", words);
                Buffer.BlockCopy(words, 0, content, 0, content.Length);
                entries.Add(new KeyValuePair<string, byte[]>(name, content));
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
        }
    }
}
