using System;
using System.IO;
using MelriNo.Graphic;

namespace MelriNo.Io
{
    /// <summary>
    /// Binary form of XmlWriterClass on BufferWriterClass. Only start elements carry a tag (the
    /// CRC32 of the name, Crc32Class.CalculateString16); an end element writes the CRC of the
    /// section when one was requested, else four zero bytes. Values of elements and attributes are
    /// written without names, little endian: booleans as 1 byte (Boolean32 as 4), strings as Flex16
    /// (with a length as Fix16), date/time as UInt32 seconds since 2000, ranges as two doubles,
    /// points/lines/rectangles as singles, arrays as their values without a count, and memory
    /// streams with an Int32 length. XmlReaderClass.LoadFromBinary... reads the same format.
    /// </summary>
    internal sealed class XmlBinaryWriterClass : XmlWriterClass
    {
        private BufferWriterClass writer;

        internal XmlBinaryWriterClass()
        {
        }

        protected override ResultClass InternalSaveToStream(Stream stream, XmlWriteDelegate writeMethod)
        {
            ResultClass result = true;
            try
            {
                this.writer = new BufferWriterClass(stream);
                writeMethod(this);
                stream.Flush();
            }
            catch (UserException e)
            {
                result = new ResultClass(e);
            }
            catch (Exception e)
            {
                result.AssignException(Texts.XmlTextSaveToStreamNonSpecificError, e);
            }
            return result;
        }

        public override void WriteStartElement(string name, bool beginCrc)
        {
            this.writer.WriteStartElement(name, beginCrc);
        }

        public override void WriteEndElement(bool endCrc)
        {
            if (endCrc)
            {
                this.writer.WriteEndElement(true);
            }
            else
            {
                this.writer.WriteEndElement();
            }
        }

        public override void WriteBooleanElement(string name, bool value) { this.writer.WriteBoolean(value); }
        public override void WriteBoolean32Element(string name, bool value) { this.writer.WriteBoolean32(value); }
        public override void WriteColorElement(string name, uint value) { this.writer.WriteUInt32(value); }
        public override void WriteSByteElement(string name, sbyte value) { this.writer.WriteSByte(value); }
        public override void WriteByteElement(string name, byte value) { this.writer.WriteByte(value); }
        public override void WriteInt16Element(string name, short value) { this.writer.WriteInt16(value); }
        public override void WriteUInt16Element(string name, ushort value) { this.writer.WriteUInt16(value); }
        public override void WriteInt32Element(string name, int value) { this.writer.WriteInt32(value); }
        public override void WriteUInt32Element(string name, uint value) { this.writer.WriteUInt32(value); }
        public override void WriteInt64Element(string name, long value) { this.writer.WriteInt64(value); }
        public override void WriteUInt64Element(string name, ulong value) { this.writer.WriteUInt64(value); }
        public override void WriteSingleElement(string name, float value) { this.writer.WriteSingle(value); }
        public override void WriteDoubleElement(string name, double value) { this.writer.WriteDouble(value); }
        public override void WriteStringElement(string name, string value) { this.writer.WriteString(value, StringStreamingEnum.Flex16); }
        public override void WriteStringElement(string name, string value, int length) { this.writer.WriteString(value, StringStreamingEnum.Fix16, length); }
        public override void WriteString(string value) { this.writer.WriteString(value, StringStreamingEnum.Flex16); }
        public override void WriteDateTimeElement(string name, DateTime value) { this.writer.WriteUInt32(ToSeconds2000(value)); }

        public override void WriteEnum8Element<T>(string name, T value) { this.writer.WriteByte((byte)Convert.ToInt64(value)); }
        public override void WriteEnum16Element<T>(string name, T value) { this.writer.WriteUInt16((ushort)Convert.ToInt64(value)); }
        public override void WriteEnum32Element<T>(string name, T value) { this.writer.WriteInt32((int)Convert.ToInt64(value)); }
        public override void WriteEnum64Element<T>(string name, T value) { this.writer.WriteInt64(Convert.ToInt64(value)); }

        public override void WriteRangeElement(string name, RangeStruct value)
        {
            this.writer.WriteDouble(value.LowerValue);
            this.writer.WriteDouble(value.UpperValue);
        }

        public override void WriteRectangleElement(string name, RectangleStruct value)
        {
            this.writer.WriteSingle(value.Left);
            this.writer.WriteSingle(value.Top);
            this.writer.WriteSingle(value.Width);
            this.writer.WriteSingle(value.Height);
        }

        public override void WriteLineElement(string name, LineStruct value)
        {
            this.writer.WriteSingle(value.P1.X);
            this.writer.WriteSingle(value.P1.Y);
            this.writer.WriteSingle(value.P2.X);
            this.writer.WriteSingle(value.P2.Y);
        }

        public override void WritePointElement(string name, PointStruct value)
        {
            this.writer.WriteSingle(value.X);
            this.writer.WriteSingle(value.Y);
        }

        public override void WriteMemoryStreamElement(string name, MemoryStream stream) { this.writer.WriteMemoryStream(stream); }

        public override void WriteSByteArrayElement(string name, sbyte[] values)
        {
            foreach (sbyte value in values) this.writer.WriteSByte(value);
        }

        public override void WriteByteArrayElement(string name, byte[] values)
        {
            this.writer.WriteData(values, 0, values.Length);
        }

        public override void WriteByteArrayElement(string name, byte[] values, int fillByteCount)
        {
            this.writer.WriteData(values, 0, values.Length);
            for (int i = 0; i < fillByteCount; i++) this.writer.WriteByte(0);
        }

        public override void WriteInt16ArrayElement(string name, short[] values)
        {
            foreach (short value in values) this.writer.WriteInt16(value);
        }

        public override void WriteUInt16ArrayElement(string name, ushort[] values)
        {
            foreach (ushort value in values) this.writer.WriteUInt16(value);
        }

        public override void WriteUInt32ArrayElement(string name, uint[] values)
        {
            foreach (uint value in values) this.writer.WriteUInt32(value);
        }

        public override void WriteInt32ArrayElement(string name, int[] values)
        {
            foreach (int value in values) this.writer.WriteInt32(value);
        }

        public override void WriteInt64ArrayElement(string name, long[] values)
        {
            foreach (long value in values) this.writer.WriteInt64(value);
        }

        public override void WriteUInt64ArrayElement(string name, ulong[] values)
        {
            foreach (ulong value in values) this.writer.WriteUInt64(value);
        }

        public override void WriteSingleArrayElement(string name, float[] values)
        {
            foreach (float value in values) this.writer.WriteSingle(value);
        }

        public override void WriteDoubleArrayElement(string name, double[] values)
        {
            foreach (double value in values) this.writer.WriteDouble(value);
        }

        public override void WriteBooleanAttribute(string name, bool value) { this.writer.WriteBoolean(value); }
        public override void WriteBoolean32Attribute(string name, bool value) { this.writer.WriteBoolean32(value); }
        public override void WriteColorAttribute(string name, uint value) { this.writer.WriteUInt32(value); }
        public override void WriteEnum8Attribute<T>(string name, T value) { this.WriteEnum8Element(name, value); }
        public override void WriteEnum16Attribute<T>(string name, T value) { this.WriteEnum16Element(name, value); }
        public override void WriteEnum32Attribute<T>(string name, T value) { this.WriteEnum32Element(name, value); }
        public override void WriteEnum64Attribute<T>(string name, T value) { this.WriteEnum64Element(name, value); }
        public override void WriteSByteAttribute(string name, sbyte value) { this.writer.WriteSByte(value); }
        public override void WriteByteAttribute(string name, byte value) { this.writer.WriteByte(value); }
        public override void WriteInt16Attribute(string name, short value) { this.writer.WriteInt16(value); }
        public override void WriteUInt16Attribute(string name, ushort value) { this.writer.WriteUInt16(value); }
        public override void WriteInt32Attribute(string name, int value) { this.writer.WriteInt32(value); }
        public override void WriteUInt32Attribute(string name, uint value) { this.writer.WriteUInt32(value); }
        public override void WriteInt64Attribute(string name, long value) { this.writer.WriteInt64(value); }
        public override void WriteUInt64Attribute(string name, ulong value) { this.writer.WriteUInt64(value); }
        public override void WriteSingleAttribute(string name, float value) { this.writer.WriteSingle(value); }
        public override void WriteDoubleAttribute(string name, double value) { this.writer.WriteDouble(value); }
        public override void WriteStringAttribute(string name, string value) { this.WriteStringElement(name, value); }
        public override void WriteStringAttribute(string name, string value, int length) { this.WriteStringElement(name, value, length); }
        public override void WriteDateTimeAttribute(string name, DateTime value) { this.WriteDateTimeElement(name, value); }

        /// <summary>
        /// Seconds since 2000-01-01, the binary form of a date/time; earlier dates give 0.
        /// </summary>
        internal static uint ToSeconds2000(DateTime value)
        {
            long seconds = (value.Ticks - ValueUtilities.TicksUntil2000) / TimeSpan.TicksPerSecond;
            return seconds < 0 ? 0u : (uint)seconds;
        }
    }
}
