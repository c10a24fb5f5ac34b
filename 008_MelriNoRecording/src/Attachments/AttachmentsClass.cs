using System.Collections.Generic;
using MelriNo.Io;

namespace MelriNo.Recording.Attachments
{
    /// <summary>
    /// Files attached to a recording: each with its name and its content, written after the data.
    /// </summary>
    public class AttachmentsClass
    {
        private readonly List<KeyValuePair<string, int[]>> entries = new List<KeyValuePair<string, int[]>>();

        public int Count
        {
            get { return entries.Count; }
        }

        public void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Attachments");
            writer.WriteInt32Attribute("Count", entries.Count);
            foreach (KeyValuePair<string, int[]> entry in entries)
            {
                writer.WriteStartElement("Attachment");
                writer.WriteStringElement("Name", entry.Key);
                // The content is kept as 32-bit words after its length in bytes.
                writer.WriteInt32Element("Length", entry.Value.Length * 4);
                writer.WriteInt32ArrayElement("Content", entry.Value);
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
                int[] content = new int[(reader.ReadInt32Element("Length") + 3) / 4];
                reader.ReadInt32ArrayElement("Content", content);
                entries.Add(new KeyValuePair<string, int[]>(name, content));
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
        }
    }
}
