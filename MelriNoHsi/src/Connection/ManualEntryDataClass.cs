/*
 * Holds one hand-entered message and parses its text into Number and DataList. The entry is an
 * address, a message number given as text, data bytes given as hex or decimal text, and a
 * description. ConversionSuccessful keeps the parse result and is refreshed whenever the entry is
 * built or loaded. Entries are stored in XML or application settings with Number as a byte, and
 * the data text is parsed again after each load. GetPropertiesAsStringArray and ToString render
 * the entry for display.
 */
using System;
using System.Collections.Generic;
using MelriNo.Io;

namespace MelriNo.Hsi.Connection
{
    //------------------------------------------------------------------------------------------------------------
    //  ManualEntryDataClass
    //------------------------------------------------------------------------------------------------------------
    public class ManualEntryDataClass
    {
        //-Properties ----------------------------------------------------------------------------------------------
        public char Address { get; private set; }
        public byte Number { get; private set; }
        public string NumberAsString { get; private set; }
        public string DataString { get; private set; }
        public string Description { get; private set; }
        public bool AsHex { get; private set; }
        public ResultClass ConversionSuccessful { get; private set; }

        //-Data ----------------------------------------------------------------------------------------------------
        public List<byte> DataList = new List<byte>();

        //-Construction --------------------------------------------------------------------------------------------
        public ManualEntryDataClass(char address, string number, string dataString, bool asHex, string description)
        {
            Address = address;
            NumberAsString = number;
            DataString = dataString;
            AsHex = asHex;
            Description = description;
            ConversionSuccessful = ConvertData();
        }
        
        /// <summary>
        /// Leaves all properties at their defaults until one of the read methods fills and converts
        /// them.
        /// </summary>
        public ManualEntryDataClass()
        {
        }

        //-Converter Functions -------------------------------------------------------------------------------------
        public string[] GetPropertiesAsStringArray()
        {
            // Five display columns: address, formatted number, raw data text, a Hex or Dez label
            // that is empty when there are no data bytes, and description.
            string[] entries = new string[5];
            entries[0] = Address.ToString();
            entries[1] = Number.Format();
            entries[2] = DataString;
            string type = "";
            if (DataList.Count > 0)
            {
                if (AsHex)
                {
                    type = Texts.Hex;
                }
                else
                {
                    type = Texts.Dez;
                }
            }
            else
            {
                type = "";
            }
            entries[3] = type;
            entries[4] = Description;
            return entries;
        }

        private ResultClass ConvertData()
        {
            // A number that fails to parse returns at once, leaving Number and DataList as they
            // were. Otherwise the data text is parsed in the base chosen by AsHex.
            ResultClass result;

            byte number;
            result = NumberAsString.TryParseByte(out number);
            if (result) Number = number;
            else return result;

            if (AsHex)
            {
                result = ConvertHexData();
            }
            else
            {
                result = ConvertDezData();
            }
            return result;
        }

        private ResultClass ConvertHexData()
        {
            // Removes all spaces and takes the text two characters at a time, skipping '0x' pairs,
            // so '0x12 34' gives 0x12 and 0x34. A single leftover character sets HexConverterError
            // and drops the rest, so '123' yields 0x12 and then the error. A bad pair does not
            // stop parsing, and the last failure is returned.
            ResultClass result = new ResultClass();
            string data = DataString;
            string prefix;

            DataList.Clear();

            data = data.Trim();
            data = data.Replace(" ", "");
            while (data != "")
            {
                if (data.Length < 2)
                {
                    result.ErrorMessage = Texts.HexConverterError;
                    data = "";
                }
                else
                {
                    prefix = data.Substring(0, 2);
                    data = data.Substring(2, data.Length - 2);
                    if (prefix == "0x") continue;

                    byte number;
                    ResultClass pairResult = prefix.TryParseByte(out number, true);
                    if (pairResult)
                    {
                        DataList.Add(number);
                    }
                    else
                    {
                        result = pairResult;
                    }
                }
            }
            return result;
        }

        private ResultClass ConvertDezData()
        {
            // Splits at single spaces and skips empty pieces from repeated spaces, so '10  200'
            // gives 10 and 200. Each failed entry replaces the result while parsing continues.
            ResultClass result = new ResultClass();
            string entry;
            string data = DataString;

            DataList.Clear();

            data = data.Trim();
            while (data != "")
            {
                int index = data.IndexOf(' ');
                if (index == -1)
                {
                    entry = data;
                    data = "";
                }
                else
                {
                    entry = data.Substring(0, index);
                    data = data.Substring(index + 1, data.Length - index - 1);
                }

                if (entry.Length == 0) continue;

                byte number;
                ResultClass entryResult = entry.TryParseByte(out number);
                if (entryResult)
                {
                    DataList.Add(number);
                }
                else
                {
                    result = entryResult;
                }
            }
            return result;
        }

        //-Storage Functions -------------------------------------------------------------------------------------
        public void ReadFromXml(XmlReaderClass reader)
        {
            // Elements must come in the order WriteToXml writes them. The number text is rebuilt
            // from the stored byte before the data is converted again.
            reader.ReadStartElement("ManualData"); 
            Address = (char)reader.ReadByteElement("Address");
            Number = reader.ReadByteElement("Number");
            NumberAsString = Number.ToString();
            DataString = reader.ReadStringElement("DataString");
            AsHex = reader.ReadBooleanElement("AsHex");
            Description = reader.ReadStringElement("Description");
            reader.ReadEndElement ();
            ConversionSuccessful = ConvertData();
        }

        public void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("ManualData");
            writer.WriteByteElement("Address", (byte)Address);
            writer.WriteByteElement("Number", Number);
            writer.WriteStringElement("DataString", DataString);
            writer.WriteBooleanElement("AsHex", AsHex);
            writer.WriteStringElement("Description", Description);
            writer.WriteEndElement (); 
        }

        public void WriteToApplicationSettings(string prefix)
        {
            ApplicationSettings.Ini.WriteByte(prefix + "Address", (byte)Address);
            ApplicationSettings.Ini.WriteByte(prefix + "Number", Number);
            ApplicationSettings.Ini.WriteString(prefix + "DataString", DataString);
            ApplicationSettings.Ini.WriteBoolean(prefix + "AsHex", AsHex);
            ApplicationSettings.Ini.WriteString(prefix + "Description", Description);
        }

        public void ReadFromApplicationSettings(string prefix)
        {
            // Missing keys fall back to address 0, number 0, empty texts and hex mode.
            Address = (char)ApplicationSettings.Ini.ReadByte(prefix + "Address", 0);
            Number = ApplicationSettings.Ini.ReadByte(prefix + "Number", 0);
            NumberAsString = Number.ToString();
            DataString = ApplicationSettings.Ini.ReadString(prefix + "DataString", "");
            AsHex = ApplicationSettings.Ini.ReadBoolean(prefix + "AsHex", true);
            Description = ApplicationSettings.Ini.ReadString(prefix + "Description", "");
            ConversionSuccessful = ConvertData();
        }

        //-Other Functions ------------------------------------------------------------------------------------

        public override string ToString()
        {
            // Builds the address, the number padded to 3, and each data byte formatted in the
            // entry's base and padded to 3. A Hex or Dez suffix follows when there is data, then
            // the description.
            string result = "";
            result += Address.ToString();
            result += " ";
            result += Number.ToString().PadLeft(3);
            for (int i = 0; i < DataList.Count; i++)
            {
                result += " ";
                result += DataList[i].Format(AsHex).PadLeft(3);
            }
            if (DataList.Count > 0)
            {
                if (AsHex)
                {
                    result += Texts.HexExtension;
                }
                else
                {
                    result += Texts.DezExtension;
                }
            }

            result += " " + Description;
            return result;
        }

    }
}
