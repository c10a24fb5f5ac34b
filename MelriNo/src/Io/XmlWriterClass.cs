using System;
using System.Text;
using MelriNo.Graphic;
using System.IO;

namespace MelriNo.Io
{
    /// <summary>
    /// Base for XML savers. Callers never create one themselves. The static Save methods build a
    /// writer, open it on a stream and hand it to an XmlWriteDelegate, which writes the document
    /// through these methods.
    /// </summary>
    public abstract class XmlWriterClass
    {
        #region Construction/Destruction
        // Constructor
        protected XmlWriterClass()
        {
        }
        #endregion

        #region methods

        /// <summary>
        /// Creates a XML start element
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="beginCrc">flag to initiate crc calculation</param>
        public abstract void WriteStartElement(string name, bool beginCrc);

        /// <summary>
        /// Creates a XML start element
        /// </summary>
        /// <param name="name">element name</param>
        public void WriteStartElement(string name)
        {
            // false because the overload without the flag never starts a CRC.
            WriteStartElement(name, false);
        }

        /// <summary>
        /// Create a XML end element
        /// </summary>
        /// <param name="endCrc">flag to end and write crc calculation</param>
        public abstract void WriteEndElement(bool endCrc);

        /// <summary>
        /// Create a XML end element
        /// </summary>
        public void WriteEndElement()
        {
            // false because the overload without the flag never ends a CRC.
            WriteEndElement(false);
        }

        /// <summary>
        /// Create a XML element containing a boolean value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteBooleanElement(string name, bool value);

        /// <summary>
        /// Create a XML element containing a boolean value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteBoolean32Element(string name, bool value);

        /// <summary>
        /// Create a XML element containing a 32 Bit RGB color value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteColorElement(string name, uint value);

        /// <summary>
        /// Create a XML element containing a signed byte value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteSByteElement(string name, sbyte value);

        /// <summary>
        /// Create a XML element containing a byte value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteByteElement(string name, byte value);

        /// <summary>
        /// Create a XML element containing a signed short value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteInt16Element(string name, short value);

        /// <summary>
        /// Create a XML element containing an unsigned short value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteUInt16Element(string name, ushort value);

        /// <summary>
        /// Create a XML element containing a signed int value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteInt32Element(string name, int value);

        /// <summary>
        /// Create a XML element containing an unsigned int value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteUInt32Element(string name, uint value);

        /// <summary>
        /// Create a XML element containing a signed long value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteInt64Element(string name, long value);

        /// <summary>
        /// Create a XML element containing an unsigned long value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteUInt64Element(string name, ulong value);

        /// <summary>
        /// Create a XML element containing a float value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteSingleElement(string name, float value);

        /// <summary>
        /// Create a XML element containing a double value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteDoubleElement(string name, double value);

        /// <summary>
        /// Create a XML element containing a string value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteStringElement(string name, string value);

        /// <summary>
        /// Create a XML element containing a string value of the passed length
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteStringElement(string name, string value, int length);

        /// <summary>
        /// Writes text content into the current element
        /// </summary>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteString(string value);
        
        /// <summary>
        /// Create a XML element containing a date/time value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteDateTimeElement(string name, DateTime value);

        /// <summary>
        /// Create a XML element containing an 8 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteEnum8Element<T>(string name, T value) where T : struct, System.IConvertible;

        /// <summary>
        /// Create a XML element containing an 16 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteEnum16Element<T>(string name, T value) where T : struct, System.IConvertible;

        /// <summary>
        /// Create a XML element containing an 32 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteEnum32Element<T>(string name, T value) where T : struct, System.IConvertible; 

        /// <summary>
        /// Create a XML element containing an 64 Bit enumeration value 
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteEnum64Element<T>(string name, T value) where T : struct, System.IConvertible;

        /// <summary>
        /// Create a XML element containing a range value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteRangeElement(string name, RangeStruct value);

        /// <summary>
        /// Create a XML element containing a rectangle value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteRectangleElement(string name, RectangleStruct value);

        /// <summary>
        /// Create a XML element containing a line value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteLineElement(string name, LineStruct value);

        /// <summary>
        /// Create a XML element containing a point value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WritePointElement(string name, PointStruct value);

        /// <summary>
        /// Create a XML element containing a memory stream
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="stream">stream to be serialized</param>
        public abstract void WriteMemoryStreamElement(string name, MemoryStream stream);

        /// <summary>
        /// Create a XML element containing an array of signed bytes
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteSByteArrayElement(string name, sbyte[] values);

        /// <summary>
        /// Create a XML element containing an array of unsigned bytes
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteByteArrayElement(string name, byte[] values);
       
        /// <summary>
        /// Create a XML element containing an array of unsigned bytes
        /// plus fill bytes containing 0x00 at the end
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="values">values to be serialized</param>
        /// <param name="fillBytesCount">fill bytes count</param>
        public abstract void WriteByteArrayElement(string name, byte[] values, int fillByteCount);

        /// <summary>
        /// Create a XML element containing an array of signed short values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteInt16ArrayElement(string name, short[] values);

        /// <summary>
        /// Create a XML element containing an array of unsigned short values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteUInt16ArrayElement(string name, ushort[] values);

        /// <summary>
        /// Create a XML element containing an array of unsigned 32 bit values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteUInt32ArrayElement(string name, UInt32 [] values);

        /// <summary>
        /// Create a XML element containing an array of signed 32 bit values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteInt32ArrayElement(string name, int[] values);

        /// <summary>
        /// Create a XML element containing an array of signed long values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteInt64ArrayElement(string name, long[] values);

        /// <summary>
        /// Create a XML element containing an array of unsigned long values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteUInt64ArrayElement(string name, ulong[] values);

        /// <summary>
        /// Create a XML element containing an array of float values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteSingleArrayElement(string name, float[] values);

        /// <summary>
        /// Create a XML element containing an array of double values
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteDoubleArrayElement(string name, double[] values);

        /// <summary>
        /// Create a XML attribute containing a boolean value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteBooleanAttribute(string name, bool value);

        /// <summary>
        /// Create a XML attribute containing a boolean value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteBoolean32Attribute(string name, bool value);

        /// <summary>
        /// Create a XML attribute containing a 32 Bit RGB color value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteColorAttribute(string name, uint value);

        /// <summary>
        /// Create a XML attribute containing a 8 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteEnum8Attribute<T>(string name, T value) where T : struct, System.IConvertible;

        /// <summary>
        /// Create a XML attribute containing a 16 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteEnum16Attribute<T>(string name, T value) where T : struct, System.IConvertible;

        /// <summary>
        /// Create a XML attribute containing a 32 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteEnum32Attribute<T>(string name, T value) where T : struct, System.IConvertible;

        /// <summary>
        /// Create a XML attribute containing a 64 Bit enumeration value
        /// </summary>
        /// <param name="name">element name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteEnum64Attribute<T>(string name, T value) where T : struct, System.IConvertible;


        /// <summary>
        /// Create a XML attribute containing a signed byte value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteSByteAttribute(string name, sbyte value);

        /// <summary>
        /// Create a XML attribute containing an unsigned byte
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteByteAttribute(string name, byte value);

        /// <summary>
        /// Create a XML attribute containing a signed short
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteInt16Attribute(string name, short value);

        /// <summary>
        /// Create a XML attribute containing an unsigned short
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteUInt16Attribute(string name, ushort value);

        /// <summary>
        /// Create a XML attribute containing a signed integer value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteInt32Attribute(string name, int value);

        /// <summary>
        /// Create a XML attribute containing an unsigned integer value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteUInt32Attribute(string name, UInt32 value);

        /// <summary>
        /// Create a XML attribute containing a signed long
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteInt64Attribute(string name, long value);

        /// <summary>
        /// Create a XML attribute containing a unsigned long
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteUInt64Attribute(string name, ulong value);

        /// <summary>
        /// Create a XML attribute containing a float value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteSingleAttribute(string name, float value);

        /// <summary>
        /// Create a XML attribute containing a double value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteDoubleAttribute(string name, double value);

        /// <summary>
        /// Create a XML attribute containing a string value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteStringAttribute(string name, string value);

        /// <summary>
        /// Create a XML attribute containing a sized string value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteStringAttribute(string name, string value, int length);

        /// <summary>
        /// Create a XML attribute containing a date/time value
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="value">value to be serialized</param>
        public abstract void WriteDateTimeAttribute(string name, DateTime value);

        /// <summary>
        /// Saves the XML document to a stream.
        /// </summary>
        /// <param name="stream">target stream</param>
        /// <param name="writeMethod">write method</param>
        /// <returns>result object</returns>
        protected abstract ResultClass InternalSaveToStream(Stream stream, XmlWriteDelegate writeMethod);

        /// <summary>
        /// Saves the XML document to a file.
        /// </summary>
        /// <param name="filePath">target file path</param>
        /// <param name="writeMethod">write method</param>
        /// <returns>result object</returns>
        protected ResultClass InternalSaveToFile(PathClass filePath, XmlWriteDelegate writeMethod)
        {
            System.IO.FileStream pathStream = null;
            ResultClass result = true;

            try
            {
                // FileMode.Create overwrites an existing file and truncates it to zero first. A
                // failed save leaves a partial or empty file in its place.
                pathStream = new FileStream((string)filePath, FileMode.Create);
                // The stream form does not close the stream, so closing happens below for this
                // file.
                result = InternalSaveToStream(pathStream, writeMethod);
            }
            catch (Exception e)
            {
                // Failures opening the file, or an exception thrown by InternalSaveToStream
                // itself, are turned into a result here.
                result = FileUtilities.GetSaveToFileExceptionResult(e, filePath);
            }

            if (pathStream != null)
            {
                try
                {
                    // Close flushes FileStream buffers and can fail on its own, e.g. when the disk
                    // is full.
                    pathStream.Close();
                }
                catch (Exception e)
                {
                    // A close failure replaces any earlier result, including a successful save.
                    result = FileUtilities.GetSaveToFileExceptionResult(e, filePath);
                }
            }

            return result;
        }

        /// <summary>
        /// Saves the XML document to a stream. Text encoding will be UTF8.
        /// </summary>
        /// <param name="stream">target stream</param>
        /// <param name="writeMethod">write method</param>
        /// <returns>result object</returns>
        public static ResultClass SaveToTextStream(Stream stream, XmlWriteDelegate writeMethod)
        {
            // Encoding.UTF8 writes a byte order mark before the XML declaration.
            return SaveToTextStream(stream, writeMethod, Encoding.UTF8);
        }

        /// <summary>
        /// Saves the XML document to a stream.
        /// </summary>
        /// <param name="stream">target stream</param>
        /// <param name="writeMethod">write method</param>
        /// <param name="encoding">encoding</param>
        /// <returns>result object</returns>
        public static ResultClass SaveToTextStream(Stream stream, XmlWriteDelegate writeMethod, Encoding encoding)
        {
            // A new writer per call, so depth and writer state are never shared between saves.
            XmlTextWriterClass writer = new XmlTextWriterClass(encoding);
            // The stream is left open and still owned by the caller.
            return writer.InternalSaveToStream(stream, writeMethod);
        }

        /// <summary>
        /// Save the XML document to a text file.
        /// </summary>
        /// <param name="filePath">xml file path</param>
        /// <param name="writeMethod">write method</param>
        /// <returns>result object</returns>
        public static ResultClass SaveToTextFile(PathClass filePath, XmlWriteDelegate writeMethod)
        {
            // Same UTF-8 default, with byte order mark, as SaveToTextStream.
            return SaveToTextFile(filePath, writeMethod, Encoding.UTF8);
        }

        /// <summary>
        /// Save the XML document to a text file.
        /// </summary>
        /// <param name="filePath">xml file path</param>
        /// <param name="writeMethod">write method</param>
        /// <param name="encoding">text encoding</param>
        /// <returns>result object</returns>
        public static ResultClass SaveToTextFile(PathClass filePath, XmlWriteDelegate writeMethod, Encoding encoding)
        {
            // A new writer per call, the same as the stream form.
            XmlTextWriterClass writer = new XmlTextWriterClass(encoding);
            return writer.InternalSaveToFile(filePath, writeMethod);
        }


        /// <summary>
        /// Saves the XML document to a stream.
        /// </summary>
        /// <param name="stream">target stream</param>
        /// <param name="writeMethod">write method</param>
        /// <returns>result object</returns>
        public static ResultClass SaveToBinaryStream(Stream stream, XmlWriteDelegate writeMethod)
        {
            XmlBinaryWriterClass writer = new XmlBinaryWriterClass();
            return writer.InternalSaveToStream(stream, writeMethod);
        }

        /// <summary>
        /// Save the XML document to a binary file.
        /// </summary>
        /// <param name="filePath">xml file path</param>
        /// <param name="writeMethod">write method</param>
        /// <returns>result object</returns>
        public static ResultClass SaveToBinaryFile(PathClass filePath, XmlWriteDelegate writeMethod)
        {
            XmlBinaryWriterClass writer = new XmlBinaryWriterClass();
            return writer.InternalSaveToFile(filePath, writeMethod);
        }

        #endregion
    }
}
