using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using MelriNo.Graphic;

namespace MelriNo.Io
{
    /// <summary>
    /// Base for XML loaders, the counterpart of XmlWriterClass. Callers never create one
    /// themselves: the static Load methods build a reader on a file or stream and hand it to an
    /// XmlReadDelegate, which reads the document in the order it was written. Any exception in
    /// the delegate ends the load and is returned as an error result.
    /// </summary>
    public abstract class XmlReaderClass
    {
        #region Construction/Destruction
        protected XmlReaderClass()
        {
        }
        #endregion

        #region methods

        public abstract void ReadStartElement(string name, bool beginCrc);

        /// <summary>
        /// Reads a start element without CRC, the counterpart of XmlWriterClass.WriteStartElement(name).
        /// </summary>
        public void ReadStartElement(string name)
        {
            ReadStartElement(name, false);
        }

        public abstract void ReadEndElement(bool endCrc);

        /// <summary>
        /// Reads an end element without CRC.
        /// </summary>
        public void ReadEndElement()
        {
            ReadEndElement(false);
        }

        public abstract bool ReadBooleanElement(string name);
        public abstract bool ReadBoolean32Element(string name);
        public abstract uint ReadColorElement(string name);
        public abstract byte ReadByteElement(string name);
        public abstract ushort ReadUInt16Element(string name);
        public abstract int ReadInt32Element(string name);
        public abstract uint ReadUInt32Element(string name);
        public abstract ulong ReadUInt64Element(string name);
        public abstract string ReadStringElement(string name);
        public abstract string ReadStringElement(string name, int length);
        public abstract DateTime ReadDateTimeElement(string name);
        public abstract T ReadEnum32Element<T>(string name) where T : struct, IConvertible;
        public abstract RangeStruct ReadRangeElement(string name);
        public abstract MemoryStream ReadMemoryStreamElement(string name);

        /// <summary>
        /// The array readers fill the given array, whose length must equal the stored count.
        /// </summary>
        public abstract void ReadByteArrayElement(string name, byte[] values);
        public abstract void ReadInt32ArrayElement(string name, int[] values);
        public abstract void ReadInt64ArrayElement(string name, long[] values);
        public abstract void ReadSingleArrayElement(string name, float[] values);
        public abstract void ReadDoubleArrayElement(string name, double[] values);

        public abstract bool ReadBooleanAttribute(string name);
        public abstract T ReadEnum32Attribute<T>(string name) where T : struct, IConvertible;
        public abstract int ReadInt32Attribute(string name);
        public abstract uint ReadUInt32Attribute(string name);
        public abstract ulong ReadUInt64Attribute(string name);
        public abstract string ReadStringAttribute(string name);

        /// <summary>
        /// Runs the delegate on this reader and turns every exception into an error result.
        /// </summary>
        private ResultClass Run(XmlReadDelegate readMethod)
        {
            try
            {
                readMethod(this);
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
        /// Loads a document written by XmlWriterClass.SaveToTextStream.
        /// </summary>
        public static ResultClass LoadFromTextStream(Stream stream, XmlReadDelegate readMethod)
        {
            XmlDocument document = new XmlDocument();
            try
            {
                document.Load(stream);
            }
            catch (Exception e)
            {
                return new ResultClass(Texts.XmlLoadFromStreamError, e);
            }
            return new XmlTextReaderClass(document).Run(readMethod);
        }

        /// <summary>
        /// Loads a text file written by XmlWriterClass.SaveToTextFile.
        /// </summary>
        public static ResultClass LoadFromTextFile(PathClass filePath, XmlReadDelegate readMethod)
        {
            MemoryStream stream;
            ResultClass result = FileUtilities.ReadMemoryStream(filePath, out stream);
            if (result)
            {
                result = LoadFromTextStream(stream, readMethod);
            }
            return result;
        }

        /// <summary>
        /// Loads a document written by XmlWriterClass.SaveToBinaryStream, from the stream's position.
        /// </summary>
        public static ResultClass LoadFromBinaryStream(Stream stream, XmlReadDelegate readMethod)
        {
            return new XmlBinaryReaderClass(new BufferReaderClass(stream)).Run(readMethod);
        }

        /// <summary>
        /// Loads a binary file written by XmlWriterClass.SaveToBinaryFile.
        /// </summary>
        public static ResultClass LoadFromBinaryFile(PathClass filePath, XmlReadDelegate readMethod)
        {
            MemoryStream stream;
            ResultClass result = FileUtilities.ReadMemoryStream(filePath, out stream);
            if (result)
            {
                result = LoadFromBinaryStream(stream, readMethod);
            }
            return result;
        }

        #endregion
    }

    /// <summary>
    /// Binary form of XmlReaderClass; reads the format XmlBinaryWriterClass describes.
    /// </summary>
    internal sealed class XmlBinaryReaderClass : XmlReaderClass
    {
        private BufferReaderClass reader;

        internal XmlBinaryReaderClass(BufferReaderClass reader)
        {
            this.reader = reader;
        }

        public override void ReadStartElement(string name, bool beginCrc) { this.reader.ReadStartElement(name, beginCrc); }
        public override void ReadEndElement(bool endCrc) { this.reader.ReadEndElement(endCrc); }

        public override bool ReadBooleanElement(string name) { return this.reader.ReadBoolean(); }
        public override bool ReadBoolean32Element(string name) { return this.reader.ReadBoolean32(); }
        public override uint ReadColorElement(string name) { return this.reader.ReadUInt32(); }
        public override byte ReadByteElement(string name) { return this.reader.ReadByte(); }
        public override ushort ReadUInt16Element(string name) { return this.reader.ReadUInt16(); }
        public override int ReadInt32Element(string name) { return this.reader.ReadInt32(); }
        public override uint ReadUInt32Element(string name) { return this.reader.ReadUInt32(); }
        public override ulong ReadUInt64Element(string name) { return this.reader.ReadUInt64(); }
        public override string ReadStringElement(string name) { return this.reader.ReadString(StringStreamingEnum.Flex16); }
        public override string ReadStringElement(string name, int length) { return this.reader.ReadString(StringStreamingEnum.Fix16, length); }

        public override DateTime ReadDateTimeElement(string name)
        {
            return new DateTime(ValueUtilities.TicksUntil2000 + this.reader.ReadUInt32() * TimeSpan.TicksPerSecond);
        }

        public override T ReadEnum32Element<T>(string name) { return (T)Enum.ToObject(typeof(T), this.reader.ReadInt32()); }

        public override RangeStruct ReadRangeElement(string name)
        {
            double lower = this.reader.ReadDouble();
            return new RangeStruct(lower, this.reader.ReadDouble());
        }

        public override MemoryStream ReadMemoryStreamElement(string name) { return this.reader.ReadMemoryStream(); }

        public override void ReadByteArrayElement(string name, byte[] values)
        {
            for (int i = 0; i < values.Length; i++) values[i] = this.reader.ReadByte();
        }

        public override void ReadInt32ArrayElement(string name, int[] values)
        {
            for (int i = 0; i < values.Length; i++) values[i] = this.reader.ReadInt32();
        }

        public override void ReadInt64ArrayElement(string name, long[] values)
        {
            for (int i = 0; i < values.Length; i++) values[i] = this.reader.ReadInt64();
        }

        public override void ReadSingleArrayElement(string name, float[] values)
        {
            for (int i = 0; i < values.Length; i++) values[i] = this.reader.ReadSingle();
        }

        public override void ReadDoubleArrayElement(string name, double[] values)
        {
            for (int i = 0; i < values.Length; i++) values[i] = this.reader.ReadDouble();
        }

        public override bool ReadBooleanAttribute(string name) { return this.ReadBooleanElement(name); }
        public override T ReadEnum32Attribute<T>(string name) { return this.ReadEnum32Element<T>(name); }
        public override int ReadInt32Attribute(string name) { return this.ReadInt32Element(name); }
        public override uint ReadUInt32Attribute(string name) { return this.ReadUInt32Element(name); }
        public override ulong ReadUInt64Attribute(string name) { return this.ReadUInt64Element(name); }
        public override string ReadStringAttribute(string name) { return this.ReadStringElement(name); }
    }

    /// <summary>
    /// Text form of XmlReaderClass on a loaded XmlDocument. Each start element must be the next
    /// child element of the current one and have the given name; value elements are read the same
    /// way, attributes from the current element. CRC flags are ignored.
    /// </summary>
    internal sealed class XmlTextReaderClass : XmlReaderClass
    {
        private XmlNode current;
        private Stack<XmlNode> nextChild = new Stack<XmlNode>();
        private XmlNode next;

        internal XmlTextReaderClass(XmlDocument document)
        {
            this.current = document;
            this.next = document.FirstChild;
        }

        /// <summary>
        /// Moves to the next child element, which must have the given name.
        /// </summary>
        private XmlElement NextElement(string name)
        {
            while (this.next != null && this.next.NodeType != XmlNodeType.Element)
            {
                this.next = this.next.NextSibling;
            }
            if (this.next == null || this.next.Name != name)
            {
                throw new InvalidDataException("Missing element: " + name);
            }
            XmlElement element = (XmlElement)this.next;
            this.next = this.next.NextSibling;
            return element;
        }

        private string ElementText(string name)
        {
            return this.NextElement(name).InnerText;
        }

        private string AttributeText(string name)
        {
            XmlAttribute attribute = this.current.Attributes == null ? null : this.current.Attributes[name];
            if (attribute == null)
            {
                throw new InvalidDataException("Missing attribute: " + name);
            }
            return attribute.Value;
        }

        private static string[] SplitList(string text)
        {
            return text.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static T ParseEnum<T>(string text)
        {
            return (T)Enum.Parse(typeof(T), text);
        }

        public override void ReadStartElement(string name, bool beginCrc)
        {
            XmlElement element = this.NextElement(name);
            this.nextChild.Push(this.next);
            this.current = element;
            this.next = element.FirstChild;
        }

        public override void ReadEndElement(bool endCrc)
        {
            this.next = this.nextChild.Pop();
            this.current = this.current.ParentNode;
        }

        public override bool ReadBooleanElement(string name) { return XmlConvert.ToBoolean(ElementText(name)); }
        public override bool ReadBoolean32Element(string name) { return XmlConvert.ToBoolean(ElementText(name)); }
        public override uint ReadColorElement(string name) { return ElementText(name).ParseColor(); }
        public override byte ReadByteElement(string name) { return XmlConvert.ToByte(ElementText(name)); }
        public override ushort ReadUInt16Element(string name) { return XmlConvert.ToUInt16(ElementText(name)); }
        public override int ReadInt32Element(string name) { return XmlConvert.ToInt32(ElementText(name)); }
        public override uint ReadUInt32Element(string name) { return XmlConvert.ToUInt32(ElementText(name)); }
        public override ulong ReadUInt64Element(string name) { return XmlConvert.ToUInt64(ElementText(name)); }
        public override string ReadStringElement(string name) { return ElementText(name); }
        public override string ReadStringElement(string name, int length) { return ElementText(name); }
        public override DateTime ReadDateTimeElement(string name) { return XmlConvert.ToDateTime(ElementText(name), XmlDateTimeSerializationMode.RoundtripKind); }
        public override T ReadEnum32Element<T>(string name) { return ParseEnum<T>(ElementText(name)); }

        public override RangeStruct ReadRangeElement(string name)
        {
            string[] parts = SplitList(ElementText(name));
            return new RangeStruct(XmlConvert.ToDouble(parts[0]), XmlConvert.ToDouble(parts[1]));
        }

        public override MemoryStream ReadMemoryStreamElement(string name)
        {
            return new MemoryStream(Convert.FromBase64String(ElementText(name)), false);
        }

        /// <summary>
        /// Fills values from the element's space separated list.
        /// </summary>
        private void ReadArray<T>(string name, T[] values, Func<string, T> parse)
        {
            string[] parts = SplitList(ElementText(name));
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = parse(parts[i]);
            }
        }

        public override void ReadByteArrayElement(string name, byte[] values) { ReadArray(name, values, XmlConvert.ToByte); }
        public override void ReadInt32ArrayElement(string name, int[] values) { ReadArray(name, values, XmlConvert.ToInt32); }
        public override void ReadInt64ArrayElement(string name, long[] values) { ReadArray(name, values, XmlConvert.ToInt64); }
        public override void ReadSingleArrayElement(string name, float[] values) { ReadArray(name, values, XmlConvert.ToSingle); }
        public override void ReadDoubleArrayElement(string name, double[] values) { ReadArray(name, values, XmlConvert.ToDouble); }

        public override bool ReadBooleanAttribute(string name) { return XmlConvert.ToBoolean(AttributeText(name)); }
        public override T ReadEnum32Attribute<T>(string name) { return ParseEnum<T>(AttributeText(name)); }
        public override int ReadInt32Attribute(string name) { return XmlConvert.ToInt32(AttributeText(name)); }
        public override uint ReadUInt32Attribute(string name) { return XmlConvert.ToUInt32(AttributeText(name)); }
        public override ulong ReadUInt64Attribute(string name) { return XmlConvert.ToUInt64(AttributeText(name)); }
        public override string ReadStringAttribute(string name) { return AttributeText(name); }
    }
}
