using System;
using System.IO;
using MelriNo;
using MelriNo.Io;
using Xunit;

namespace MelriNo.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ElementTagsMatchTheRecordingFormatConstants()
        {
            // Tag constants of the recording file reader (MelriNoRecording RecordingReadExample.cs).
            Assert.Equal(0x2C5CB6B2u, Crc32Class.CalculateString16("MetaData"));
            Assert.Equal(0x7B7BF400u, Crc32Class.CalculateString16("Common"));
            Assert.Equal(0xCE37216Cu, Crc32Class.CalculateString16("Channel"));
            Assert.Equal(0x998E3F6Fu, Crc32Class.CalculateString16("Attachment"));
        }

        private static void WriteSample(XmlWriterClass writer)
        {
            writer.WriteStartElement("Common", true);
            writer.WriteInt32Attribute("Count", 2);
            writer.WriteStringElement("Caption", "Pressure");
            writer.WriteStringElement("Unit", "bar", 13);
            writer.WriteRangeElement("Range", new RangeStruct(-1.5, 400));
            writer.WriteDoubleArrayElement("Values", new double[] { 1.25, -3 });
            writer.WriteEndElement(true);
        }

        private static void ReadSample(XmlReaderClass reader)
        {
            reader.ReadStartElement("Common", true);
            Assert.Equal(2, reader.ReadInt32Attribute("Count"));
            Assert.Equal("Pressure", reader.ReadStringElement("Caption"));
            Assert.Equal("bar", reader.ReadStringElement("Unit", 13));
            RangeStruct range = reader.ReadRangeElement("Range");
            Assert.Equal(400, range.UpperValue);
            double[] values = new double[2];
            reader.ReadDoubleArrayElement("Values", values);
            Assert.Equal(new double[] { 1.25, -3 }, values);
            reader.ReadEndElement(true);
        }

        [Fact]
        public void BinaryElementsReadBackAndCorruptionIsDetected()
        {
            MemoryStream stream = new MemoryStream();
            Assert.True(XmlWriterClass.SaveToBinaryStream(stream, WriteSample));
            byte[] data = stream.ToArray();
            Assert.Equal(0x7B7BF400u, BitConverter.ToUInt32(data, 0));

            ResultClass result = XmlReaderClass.LoadFromBinaryStream(new MemoryStream(data), ReadSample);
            Assert.True(result, result.ToString());

            // A padding byte of the "Unit" field: the value still reads "bar", only the CRC fails.
            data[42] ^= 0xFF;
            Assert.False(XmlReaderClass.LoadFromBinaryStream(new MemoryStream(data), ReadSample));
        }

        [Fact]
        public void TextElementsReadBack()
        {
            MemoryStream stream = new MemoryStream();
            Assert.True(XmlWriterClass.SaveToTextStream(stream, WriteSample));
            stream.Position = 0;
            ResultClass result = XmlReaderClass.LoadFromTextStream(stream, ReadSample);
            Assert.True(result, result.ToString());

            stream = new MemoryStream();
            Assert.True(XmlWriterClass.SaveToTextStream(stream, writer => writer.WriteStringElement("Text", "a\r\nb")));
            stream.Position = 0;
            string text = null;
            Assert.True(XmlReaderClass.LoadFromTextStream(stream, reader => text = reader.ReadStringElement("Text")));
            Assert.Equal("a\r\nb", text);
        }

        [Fact]
        public void CommonXmlReaderStepsThroughTagsAndContent()
        {
            byte[] xml = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><Texts Version=\"2\"><TextItem Id=\"3\">Hello</TextItem><Empty/></Texts>");
            string log = "";
            ResultClass result = new CommonXmlReaderClass().LoadFromStream(new MemoryStream(xml), reader =>
            {
                Assert.False(reader.ReadStartElement("Texts"));
                log += reader.ReadIntAttribute("Version", 0) + reader.ReadElement() + reader.ReadIntAttribute("Id", -1);
                log += reader.ReadStringContent();
                Assert.True(reader.ReadStartElement("Empty"));
                reader.ReadEndElement();
            });
            Assert.True(result, result.ToString());
            Assert.Equal("2TextItem3Hello", log);
        }

        [Fact]
        public void IniFileWritesAndReadsBack()
        {
            string path = Path.GetTempFileName();
            try
            {
                IniFileClass ini = new IniFileClass();
                ini.FilePath = path;
                ini.SelectSection("RecentFiles");
                ini.WriteInt32("Count", 2);
                ini.WriteString("File1", "a\r\nb");
                Assert.True(ini.SaveToFile());

                IniFileClass loaded = new IniFileClass();
                loaded.FilePath = path;
                Assert.True(loaded.LoadFromFile());
                loaded.SelectSection("RecentFiles");
                Assert.Equal(2, loaded.ReadInt32("Count", 0));
                Assert.Equal("a\r\nb", loaded.ReadString("File1", ""));

                File.WriteAllText(path, "[Main\nCount = 1\n");
                ResultClass result = loaded.LoadFromFile();
                Assert.False(result);

                File.WriteAllText(path, "[Main]\nbroken\nCount = 1\n");
                result = loaded.LoadFromFile();
                Assert.False(result);   // a failed line is reported though the lines after it are good
                Assert.Equal(result.ErrorMessage + Environment.NewLine, result.Details);
                loaded.SelectSection("Main");
                Assert.Equal(1, loaded.ReadInt32("Count", 0));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void IniDeletesAreChangesAndAWriteCreatesTheSelectedSectionAgain()
        {
            IniClass ini = new IniClass();
            ini.LoadFromStream(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("[Main]\nA = 1\n[Other]\nB = 2\n")));
            ini.SelectSection("Main");
            ini.DeleteEntry("A");
            Assert.True(ini.IsModified());
            ini.SaveToStream(new MemoryStream());   // a save clears the flag and removes the now empty Main
            ini.DeleteSection("Other");
            Assert.True(ini.IsModified());
            ini.SaveToStream(new MemoryStream());
            ini.DeleteAll();
            Assert.True(ini.IsModified());

            Assert.True(ini.WriteString("C", null));
            ini.SaveToStream(new MemoryStream());
            Assert.True(ini.EntryExists("C"));
            Assert.Equal("", ini.ReadString("C", "x"));
        }

        [Fact]
        public void FavoriteNumbersStayUniqueWhenAnotherListIsCleared()
        {
            FavoritesClass first = new FavoritesClass(), second = new FavoritesClass();
            first.Clear();   // as when its recording's favourites are read again
            first.Add("a", new MemoryStream());
            first.Add("b", new MemoryStream());
            second.Clear();
            first.Add("c", new MemoryStream());
            first.Remove(first.Entries[2].Number);
            Assert.Equal(new[] { "a", "b" }, new[] { first.Entries[0].Name, first.Entries[1].Name });
        }

        [Fact]
        public void CsvPartsSkipEmptyFields()
        {
            Assert.Equal(3, CsvParserClass.CountCsvValues(';', " 1; 2;;3 "));
            Assert.Equal("3", CsvParserClass.GetCsvPart(';', " 1; 2;;3 ", 2));
            Assert.Throws<ArgumentOutOfRangeException>(() => CsvParserClass.GetCsvPart(';', "1;2", 2));
        }
    }
}
