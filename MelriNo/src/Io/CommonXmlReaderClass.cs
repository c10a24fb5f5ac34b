using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace MelriNo.Io
{
    /// <summary>
    /// Forward-only reader for plain XML files of other programs. ReadElement steps to the next
    /// start or end tag and returns its name, an end tag with a leading backslash ("\Group").
    /// An empty element (&lt;a/&gt;) gives no end tag. Attributes are read from the element last
    /// stepped to.
    /// </summary>
    public class CommonXmlReaderClass
    {
        private XmlReader reader;
        private bool holdCurrent;

        /// <summary>
        /// The kind of node the reader stands on.
        /// </summary>
        public XmlNodeType CurrentNodeType
        {
            get { return this.reader.NodeType; }
        }

        public ResultClass LoadFromFile(PathClass filePath, CommonXmlReadDelegate readMethod)
        {
            return this.LoadFromFile(filePath, readMethod, Encoding.UTF8);
        }

        public ResultClass LoadFromFile(PathClass filePath, CommonXmlReadDelegate readMethod, Encoding encoding)
        {
            MemoryStream stream;
            ResultClass result = FileUtilities.ReadMemoryStream(filePath, out stream);
            if (result)
            {
                result = this.LoadFromStream(stream, readMethod, encoding);
            }
            return result;
        }

        public ResultClass LoadFromStream(Stream stream, CommonXmlReadDelegate readMethod)
        {
            return this.LoadFromStream(stream, readMethod, Encoding.UTF8);
        }

        /// <summary>
        /// Reads the stream with the delegate; any exception ends the load and is returned as an
        /// error result.
        /// </summary>
        public ResultClass LoadFromStream(Stream stream, CommonXmlReadDelegate readMethod, Encoding encoding)
        {
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreProcessingInstructions = true;
                settings.DtdProcessing = DtdProcessing.Ignore;
                using (StreamReader textReader = new StreamReader(stream, encoding, true))
                using (this.reader = XmlReader.Create(textReader, settings))
                {
                    this.holdCurrent = false;
                    readMethod(this);
                }
                return true;
            }
            catch (UserException e)
            {
                return new ResultClass(e);
            }
            catch (Exception e)
            {
                return new ResultClass(Texts.XmlLoadFromStreamError, e);
            }
        }

        /// <summary>
        /// Steps to the next start or end tag and returns its name; end tags start with a
        /// backslash. At the end of the document an empty string is returned.
        /// </summary>
        public string ReadElement()
        {
            if (!this.holdCurrent || (this.reader.NodeType != XmlNodeType.Element && this.reader.NodeType != XmlNodeType.EndElement))
            {
                do
                {
                    if (!this.reader.Read())
                    {
                        return string.Empty;
                    }
                }
                while (this.reader.NodeType != XmlNodeType.Element && this.reader.NodeType != XmlNodeType.EndElement);
            }
            this.holdCurrent = false;
            if (this.reader.NodeType == XmlNodeType.EndElement)
            {
                return "\\" + this.reader.Name;
            }
            return this.reader.Name;
        }

        /// <summary>
        /// Steps to the next tag, which must be a start tag with the given name.
        /// </summary>
        /// <returns>True for an empty element, which has no end tag.</returns>
        public bool ReadStartElement(string name)
        {
            string tag = this.ReadElement();
            if (tag != name)
            {
                throw new FormatException("Expected element " + name + " instead of " + tag);
            }
            return this.reader.IsEmptyElement;
        }

        /// <summary>
        /// Steps to the next tag, which must be an end tag.
        /// </summary>
        public void ReadEndElement()
        {
            string tag = this.ReadElement();
            if (!tag.StartsWith("\\"))
            {
                throw new FormatException("Expected end element instead of " + tag);
            }
        }

        /// <summary>
        /// The text content of the current element; its end tag is read too, so the next
        /// ReadElement returns the tag after it (a V3 configuration's group list needs this).
        /// </summary>
        public string ReadStringContent()
        {
            if (this.reader.NodeType == XmlNodeType.Element && this.reader.IsEmptyElement)
            {
                return string.Empty;
            }
            string text = this.reader.ReadString();
            if (this.reader.NodeType == XmlNodeType.EndElement)
            {
                this.reader.Read();
            }
            this.holdCurrent = true;
            return text;
        }

        public string ReadStringAttribute(string name)
        {
            string value = this.reader.GetAttribute(name);
            if (value == null)
            {
                throw new FormatException("Missing attribute " + name);
            }
            return value;
        }

        public string ReadStringAttribute(string name, string defaultValue)
        {
            return this.reader.GetAttribute(name) ?? defaultValue;
        }

        public int ReadIntAttribute(string name)
        {
            return int.Parse(this.ReadStringAttribute(name), CultureInfo.InvariantCulture);
        }

        public int ReadIntAttribute(string name, int defaultValue)
        {
            string value = this.reader.GetAttribute(name);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public bool ReadBooleanAttribute(string name, bool defaultValue)
        {
            string value = this.reader.GetAttribute(name);
            return value == null ? defaultValue : value.ParseBoolean();
        }

        public double ReadDoubleAttribute(string name, double defaultValue)
        {
            string value = this.reader.GetAttribute(name);
            return value == null ? defaultValue : double.Parse(value, CultureInfo.InvariantCulture);
        }

        public DateTime ReadDateTimeAttribute(string name, DateTime defaultValue)
        {
            string value = this.reader.GetAttribute(name);
            return value == null ? defaultValue : DateTime.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
