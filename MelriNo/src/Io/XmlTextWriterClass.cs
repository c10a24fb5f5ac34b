using System;
using System.Text;
using System.Xml;
using System.IO;

namespace MelriNo.Io
{
    /// <summary>
    /// Text form of XmlWriterClass that writes indented XML through an XmlWriter. The CRC flags are
    /// ignored. paddingLevel tracks element depth and is used only to indent the contents of number
    /// arrays.
    /// </summary>
    internal sealed class XmlTextWriterClass : XmlWriterClass
    {
        #region Construction/Destruction

        // Constructor
        internal XmlTextWriterClass(Encoding encoding)
        {
            // Passed to XmlWriterSettings.Encoding when a save starts, so it also sets the
            // encoding named in the XML declaration.
            this.encoding = encoding;
        }
        #endregion
        #region methods
        /// <summary>
        /// Creates a XML start element
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="beginCrc">ignored</param>
        public override void WriteStartElement(string name, bool beginCrc)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // baseWriter exists only while InternalSaveToStream is running writeMethod. Calling
            // this outside a save has no writer to use.
            baseWriter.WriteStartElement(name);
            // Each start element must be matched by WriteEndElement, or paddingLevel drifts and
            // array contents are indented at the wrong depth.
            this.paddingLevel++;
        }

        /// <summary>
        /// Create a XML end element
        /// </summary>
        /// <param name="endCrc">ignored</param>
        public override void WriteEndElement(bool endCrc)
        {
            baseWriter.WriteEndElement();
            // Decrements even when the writer rejects an unmatched end, so nesting must stay
            // balanced by the caller.
            this.paddingLevel--;
        }

        /// <summary>
        /// Create a XML element containing a boolean value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteBooleanElement(string name, bool value)
        {
            baseWriter.WriteStartElement(name);
            baseWriter.WriteValue(value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing a boolean value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteBoolean32Element(string name, bool value)
        {
            WriteBooleanElement(name, value);
        }

        /// <summary>
        /// Create a XML element containing an integer value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteInt32Element(string name, int value)
        {
            baseWriter.WriteStartElement(name);
            baseWriter.WriteValue(value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing an unsigned integer value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteUInt32Element(string name, UInt32 value)
        {
            baseWriter.WriteStartElement(name);
            // XmlWriter.WriteValue has no uint overload. Widening to long keeps the full range
            // 0..4294967295 without a sign change.
            baseWriter.WriteValue((long)value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing a signed byte value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteSByteElement(string name, sbyte value)
        {
            baseWriter.WriteStartElement(name);
            // Widened to int because WriteValue has no sbyte, byte, short or ushort overloads. The
            // text is the same decimal number, e.g. -5 stays "-5".
            baseWriter.WriteValue((int)value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing a byte value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteByteElement(string name, byte value)
        {
            baseWriter.WriteStartElement(name);
            baseWriter.WriteValue((int)value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing a signed short value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteInt16Element(string name, short value)
        {
            baseWriter.WriteStartElement(name);
            baseWriter.WriteValue((int)value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing an unsigned short value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteUInt16Element(string name, ushort value)
        {
            baseWriter.WriteStartElement(name);
            baseWriter.WriteValue((int)value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing a signed long value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteInt64Element(string name, long value)
        {
            baseWriter.WriteStartElement(name);
            baseWriter.WriteValue(value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing an unsigned long value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteUInt64Element(string name, ulong value)
        {
            baseWriter.WriteStartElement(name);
            // A ulong above long.MaxValue would not fit in long. Decimal holds every ulong
            // exactly, so 18446744073709551615 is written in full.
            baseWriter.WriteValue((Decimal)value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing a float value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteSingleElement(string name, float value)
        {
            baseWriter.WriteStartElement(name);
            baseWriter.WriteValue(value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing a double value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteDoubleElement(string name, double value)
        {
            baseWriter.WriteStartElement(name);
            baseWriter.WriteValue(value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing a string value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteStringElement(string name, string value)
        {
            // The start tag is written before value is checked, so a null value throws with this
            // element already open. The save then ends through the catch in InternalSaveToStream.
            baseWriter.WriteStartElement(name);
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Line breaks are kept as they are: the writer's entitized new lines write the CR of a
            // CR LF pair as "&#xD;", so "a\r\nb" reads back unchanged.
            baseWriter.WriteValue(value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing a sized string value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteStringElement(string name, string value, int length)
        {
            // length is ignored by this text form. The whole string is written.
            WriteStringElement(name, value);
        }

        /// <summary>
        /// Writes text content into the current element
        /// </summary>
        /// <param name="value">value to be serialized</param>
        public override void WriteString(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Writes raw text into the currently open element, with no CR LF collapsing, unlike
            // WriteStringElement.
            baseWriter.WriteString(value);
        }

        /// <summary>
        /// Create a XML element containing a date/time value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteDateTimeElement(string name, DateTime value)
        {
            baseWriter.WriteStartElement(name);
            baseWriter.WriteValue(value);
            baseWriter.WriteEndElement();
        }

        /// <summary>
        /// Create a XML element containing a 32 Bit RGB color value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteColorElement(string name, uint value)
        {
            // Written as a string element, so the stored text is whatever FormatColor returns for
            // the 32 bit value.
            string s = value.FormatColor();
            WriteStringElement(name, s);
        }

        /// <summary>
        /// Create a XML element containing an 8 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteEnum8Element<T>(string name, T value)
        {
            // The constraint only requires a struct implementing IConvertible, and numeric types
            // also match it. This runtime check is what limits T to enums.
            if (!typeof(T).IsEnum) throw new ArgumentException("T must be an enumerated type");
            // Enum.ToString writes the member name. Combined flags give a comma-separated list,
            // and an undefined value gives its number.
            WriteStringElement(name, value.ToString());
        }

        /// <summary>
        /// Create a XML element containing an 16 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteEnum16Element<T>(string name, T value)
        {
            // The width in the method name does not matter here. All enum widths share the 8 bit
            // path and are written by name.
            this.WriteEnum8Element<T>(name, value);
        }

        /// <summary>
        /// Create a XML element containing an 32 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteEnum32Element<T>(string name, T value)
        {
            this.WriteEnum8Element<T>(name, value);
        }

        /// <summary>
        /// Create a XML element containing an 64 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteEnum64Element<T>(string name, T value)
        {
            this.WriteEnum8Element<T>(name, value);
        }

        /// <summary>
        /// Create a XML element containing a range value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteRangeElement(string name, RangeStruct value)
        {
            // Single space separated, in the invariant XmlConvert format, e.g. lower 1.5 and upper
            // 3 give "1.5 3". A reader must split on the space in this order.
            string s = XmlConvert.ToString(value.LowerValue) + " " + XmlConvert.ToString(value.UpperValue);
            WriteStringElement(name, s);
        }

        /// <summary>
        /// Create a XML element containing a line value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteLineElement(string name, Graphic.LineStruct value)
        {
            // Order is P1.X, P1.Y, P2.X, P2.Y, separated by single spaces.
            string s = XmlConvert.ToString(value.P1.X) + " " + XmlConvert.ToString(value.P1.Y) + " " + XmlConvert.ToString(value.P2.X) + " " + XmlConvert.ToString(value.P2.Y);
            WriteStringElement(name, s);
        }

        /// <summary>
        /// Create a XML element containing a rectangle value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteRectangleElement(string name, Graphic.RectangleStruct value)
        {
            // Order is Left, Top, Width, Height, stored as size rather than a second corner.
            string s = XmlConvert.ToString(value.Left) + " " + XmlConvert.ToString(value.Top) + " " + XmlConvert.ToString(value.Width) + " " + XmlConvert.ToString(value.Height);
            WriteStringElement(name, s);
        }

        /// <summary>
        /// Create a XML element containing a point value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WritePointElement(string name, Graphic.PointStruct value)
        {
            // Order is X then Y, e.g. "10 20".
            string s = XmlConvert.ToString(value.X) + " " + XmlConvert.ToString(value.Y);
            WriteStringElement(name, s);
        }

        /// <summary>
        /// Create a XML element containing a memory stream
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="stream">stream to be serialized</param>
        public override void WriteMemoryStreamElement(string name, MemoryStream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // ToArray copies the whole contents whatever the stream Position is, so the caller
            // need not rewind.
            byte[] data = stream.ToArray();
            // InsertLineBreaks breaks the Base64 text every 76 characters. Those line breaks go
            // through WriteStringElement like any other text.
            string s = Convert.ToBase64String(data, Base64FormattingOptions.InsertLineBreaks);
            WriteStringElement(name, s);
        }

        /// <summary>
        /// Adds the separator placed before list item i. Every 20th item (i = 0, 20, 40, ...)
        /// starts a new line indented by 2 spaces per level, to match IndentChars. Other items get
        /// a single space.
        /// </summary>
        private void  DoListPadding(StringBuilder sb, int i, int paddingLevel)
        {
            if (sb == null)
            {
                throw new ArgumentNullException("sb");
            }

            // With 45 values this gives three lines holding items 0-19, 20-39 and 40-44.
            if (i % 20 == 0)
            {
                sb.Append("\n");
                sb.Append(' ', paddingLevel * 2);
            }
            else
            {
                sb.Append(' ');
            }
        }

        /// <summary>
        /// Create a XML element containing an array of unsigned 32 bit values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteUInt32ArrayElement(string name, UInt32 [] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < values.Length;i++)
            {
                // Items sit one level deeper than the element that holds them, hence paddingLevel
                // + 1.
                this.DoListPadding(sb, i, this.paddingLevel + 1);
                sb.Append(XmlConvert.ToString(values[i]));
            }

            // Index 0 forces a final newline indented at the element's own level, so the closing
            // tag lines up. An empty array produces only this newline and indent.
            this.DoListPadding(sb, 0, this.paddingLevel);

            WriteStringElement(name, sb.ToString());
        }

        /// <summary>
        /// Create a XML element containing an array of signed 32 bit values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteInt32ArrayElement(string name, int[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < values.Length; i++)
            {
                this.DoListPadding(sb, i, this.paddingLevel + 1);
                sb.Append(XmlConvert.ToString(values[i]));
            }

            this.DoListPadding(sb, 0, this.paddingLevel);

            WriteStringElement(name, sb.ToString());
        }

        /// <summary>
        /// Create a XML element containing an array of unsigned bytes
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteByteArrayElement(string name, byte[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < values.Length; i++)
            {
                this.DoListPadding(sb, i, this.paddingLevel + 1);
                sb.Append(XmlConvert.ToString(values[i]));
            }

            this.DoListPadding(sb, 0, this.paddingLevel);

            WriteStringElement(name, sb.ToString());
        }

        /// <summary>
        /// Create a XML element containing an array of unsigned bytes
        /// plus fill bytes containing 0x00 at the end
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="values">values to be serialized</param>
        /// <param name="fillBytesCount">fill bytes count</param>
        public override void WriteByteArrayElement(string name, byte[] values, int fillBytesCount)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < values.Length; i++)
            {
                this.DoListPadding(sb, i, this.paddingLevel + 1);
                sb.Append(XmlConvert.ToString(values[i]));
            }
            // Fill entries continue the item index after the real values, so line wrapping carries
            // on without a break. A zero or negative fillBytesCount adds nothing.
            for (int i = 0; i < fillBytesCount; i++)
            {
                this.DoListPadding(sb, values.Length + i, this.paddingLevel + 1);
                // The int overload is used, so each fill entry is written as "0".
                sb.Append(XmlConvert.ToString(0x00));
            }

            this.DoListPadding(sb, 0, this.paddingLevel);

            WriteStringElement(name, sb.ToString());
        }

        /// <summary>
        /// Create a XML element containing an array of signed bytes
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteSByteArrayElement(string name, sbyte[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            StringBuilder sb = new StringBuilder();
            
            for (int i = 0; i < values.Length; i++)
            {
                this.DoListPadding(sb, i, this.paddingLevel + 1);
                sb.Append(XmlConvert.ToString(values[i]));
            }

            this.DoListPadding(sb, 0, this.paddingLevel);

            WriteStringElement(name, sb.ToString());
        }

        /// <summary>
        /// Create a XML element containing an array of unsigned short values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteUInt16ArrayElement(string name, ushort[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < values.Length; i++)
            {
                this.DoListPadding(sb, i, this.paddingLevel + 1);
                sb.Append(XmlConvert.ToString(values[i]));
            }

            this.DoListPadding(sb, 0, this.paddingLevel);

            WriteStringElement(name, sb.ToString());
        }

        /// <summary>
        /// Create a XML element containing an array of signed short values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteInt16ArrayElement(string name, short[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < values.Length; i++)
            {
                this.DoListPadding(sb, i, this.paddingLevel + 1);
                sb.Append(XmlConvert.ToString(values[i]));
            }

            this.DoListPadding(sb, 0, this.paddingLevel);

            WriteStringElement(name, sb.ToString());
        }

        /// <summary>
        /// Create a XML element containing an array of signed long values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteInt64ArrayElement(string name, long[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < values.Length; i++)
            {
                this.DoListPadding(sb, i, this.paddingLevel + 1);
                sb.Append(XmlConvert.ToString(values[i]));
            }

            this.DoListPadding(sb, 0, this.paddingLevel);

            WriteStringElement(name, sb.ToString());
        }

        /// <summary>
        /// Create a XML element containing an array of unsigned long values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteUInt64ArrayElement(string name, ulong[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < values.Length; i++)
            {
                this.DoListPadding(sb, i, this.paddingLevel + 1);
                sb.Append(XmlConvert.ToString(values[i]));
            }

            this.DoListPadding(sb, 0, this.paddingLevel);

            WriteStringElement(name, sb.ToString());
        }

        /// <summary>
        /// Create a XML element containing an array of float values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteSingleArrayElement(string name, float[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < values.Length; i++)
            {
                this.DoListPadding(sb, i, this.paddingLevel + 1);
                sb.Append(XmlConvert.ToString(values[i]));
            }

            this.DoListPadding(sb, 0, this.paddingLevel);

            WriteStringElement(name, sb.ToString());
        }

        /// <summary>
        /// Create a XML element containing an array of double values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteDoubleArrayElement(string name, double[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            StringBuilder sb = new StringBuilder();
           
            for (int i = 0; i < values.Length; i++)
            {
                this.DoListPadding(sb, i, this.paddingLevel + 1);
                sb.Append(XmlConvert.ToString(values[i]));
            }

            this.DoListPadding(sb, 0, this.paddingLevel);

            WriteStringElement(name, sb.ToString());
        }

        /// <summary>
        /// Create a XML attribute containing a boolean value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteBooleanAttribute(string name, bool value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // Attributes must be written while a start tag is still open, i.e. before any content
            // or child element of that element.
            baseWriter.WriteStartAttribute(name);
            baseWriter.WriteValue(value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Create a XML attribute containing a boolean value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteBoolean32Attribute(string name, bool value)
        {
            // Same output as WriteBooleanAttribute. The 32 bit form adds nothing in text.
            WriteBooleanAttribute(name, value);
        }

        /// <summary>
        /// Create a XML attribute containing a 32 Bit RGB color value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteColorAttribute(string name, uint value)
        {
            string s = value.FormatColor();
            WriteStringAttribute(name, s);
        }

        /// <summary>
        /// Create a XML attribute containing an 8 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteEnum8Attribute<T>(string name, T value)
        {
            // Same enum-only runtime check as WriteEnum8Element. The value is written by name.
            if (!typeof(T).IsEnum) throw new ArgumentException("T must be an enumerated type");
            WriteStringAttribute(name, value.ToString());
        }

        /// <summary>
        /// Create a XML attribute containing an 16 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteEnum16Attribute<T>(string name, T value)
        {
            this.WriteEnum8Attribute<T>(name, value);
        }

        /// <summary>
        /// Create a XML attribute containing an 32 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteEnum32Attribute<T>(string name, T value)
        {
            this.WriteEnum8Attribute<T>(name, value);
        }

        /// <summary>
        /// Create a XML attribute containing an 64 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteEnum64Attribute<T>(string name, T value)
        {
            this.WriteEnum8Attribute<T>(name, value);
        }
        
        /// <summary>
        /// Create a XML attribute containing a signed integer value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteInt32Attribute(string name, int value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            baseWriter.WriteStartAttribute(name);
            baseWriter.WriteValue(value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Create a XML attribute containing an unsigned integer value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteUInt32Attribute(string name, UInt32 value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            baseWriter.WriteStartAttribute(name);
            // Widened to long because WriteValue has no uint overload.
            baseWriter.WriteValue((long)value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Create a XML attribute containing a float value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteSingleAttribute(string name, float value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            baseWriter.WriteStartAttribute(name);
            baseWriter.WriteValue(value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Create a XML attribute containing a double value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteDoubleAttribute(string name, double value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            baseWriter.WriteStartAttribute(name);
            baseWriter.WriteValue(value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Create a XML attribute containing a string value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteStringAttribute(string name, string value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // The attribute is opened before value is checked, so a null value throws with the
            // attribute open. The save then ends through the catch in InternalSaveToStream.
            baseWriter.WriteStartAttribute(name);
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            baseWriter.WriteValue(value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Create a XML attribute containing a sized string value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteStringAttribute(string name, string value, int length)
        {
            // length is ignored by this text form.
            WriteStringAttribute(name, value);
        }

        /// <summary>
        /// Create a XML attribute containing a date/time value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteDateTimeAttribute(string name, DateTime value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            baseWriter.WriteStartAttribute(name);
            baseWriter.WriteValue(value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Create a XML attribute containing a signed byte value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteSByteAttribute(string name, sbyte value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            baseWriter.WriteStartAttribute(name);
            baseWriter.WriteValue((int)value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Create a XML attribute containing an unsigned byte
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteByteAttribute(string name, byte value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            baseWriter.WriteStartAttribute(name);
            baseWriter.WriteValue((int)value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Create a XML attribute containing a signed short
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteInt16Attribute(string name, short value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            baseWriter.WriteStartAttribute(name);
            baseWriter.WriteValue((int)value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Create a XML attribute containing an unsigned short
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteUInt16Attribute(string name, ushort value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            baseWriter.WriteStartAttribute(name);
            baseWriter.WriteValue((int)value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Create a XML attribute containing a signed long
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteInt64Attribute(string name, long value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            baseWriter.WriteStartAttribute(name);
            baseWriter.WriteValue(value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Create a XML attribute containing a unsigned long
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public override void WriteUInt64Attribute(string name, ulong value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            baseWriter.WriteStartAttribute(name);
            // Decimal keeps ulong values above long.MaxValue exact.
            baseWriter.WriteValue((Decimal)value);
            baseWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Picks the message by exception type. ArgumentNullException must be tested before falling
        /// back to the general branch, and InvalidOperationException typically comes from XmlWriter
        /// when elements are out of order. The exception itself is attached to the result.
        /// </summary>
        private static ResultClass GetSaveToStreamExceptionResult(Exception e)
        {
            ResultClass result = true;
            string messageText;

            if (e is ArgumentNullException)
            {
                messageText = Texts.XmlTextSaveToStreamArgumentNullException;
            }
            else if (e is InvalidOperationException)
            {
                messageText = Texts.XmlTextSaveToStreamInvalidOperationException;
            }
            else
            {
                messageText = Texts.XmlTextSaveToStreamNonSpecificError;
            }

            result.AssignException(messageText, e);
            return result;
        }

        protected override ResultClass InternalSaveToStream(System.IO.Stream stream, XmlWriteDelegate writeMethod)
        {
            ResultClass result = true;

            try
            {
                // IndentChars of two spaces matches the 2 spaces per level used by DoListPadding,
                // so array contents line up with the surrounding tags.
                XmlWriterSettings writerSettings = new XmlWriterSettings();
                writerSettings.Indent = true;
                writerSettings.IndentChars = "  ";
                writerSettings.Encoding = this.encoding;
                // Entitize writes line breaks in text as character references, so they survive
                // reading the file back instead of being normalised.
                writerSettings.NewLineHandling = NewLineHandling.Entitize;

                try
                {
                    // CloseOutput is left at its default of false, so closing this XmlWriter does
                    // not close the stream. The caller keeps ownership of it.
                    XmlWriter baseWriter_ = XmlWriter.Create(stream, writerSettings);
                    // Stored in the field before writeMethod runs, because every Write method
                    // reaches the writer through this field.
                    this.baseWriter = baseWriter_;
                    this.paddingLevel = 0;
                    writeMethod(this);
                    // Flush is needed so buffered output reaches the stream before the result is
                    // returned.
                    this.baseWriter.Flush();
                }
                finally
                {
                    // Null when XmlWriter.Create threw on the first save with this instance.
                    if (this.baseWriter != null)
                    {
                        this.baseWriter.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // Every exception from writer creation, writeMethod or flushing is returned in the
                // result instead of being rethrown.
                result = XmlTextWriterClass.GetSaveToStreamExceptionResult(e);
            }

            return result;
        }
        #endregion

        #region Member Variables
        private Encoding encoding;
        private XmlWriter baseWriter;
        int paddingLevel = 0;
        #endregion
    }
}
