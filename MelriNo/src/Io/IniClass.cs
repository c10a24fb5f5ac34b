#region Using Directives

using System;
using System.IO;
using System.Text;

using System.Collections.Generic;

#endregion

namespace MelriNo.Io
{
   /// <summary> This class implements a simple class to store simple data</summary>
   public class IniClass
   {
      #region Private definitions

      /// <summary>
      /// Loading stops once this many lines have failed; SetMaxErrorCount only accepts values of
      /// one or more.
      /// </summary>
      private int maxErrorCount = 20;
      
      /// <summary>
      /// While false, failed reads still return their default value but nothing is added to the
      /// error list.
      /// </summary>
      private bool logErrors = false;
      private List<string> errors = new List<string>();

      /// <summary>
      /// Empty until SelectSection succeeds; EntryExists throws while it is empty, so every read
      /// and write needs a selected section first.
      /// </summary>
      private string selectedSection = "";

      private bool isModified = false;
      /// <summary>
      /// Section names are compared ignoring case with the invariant culture, so "Main" and "MAIN"
      /// are the same section; each section's entry dictionary is built the same way.
      /// </summary>
      private Dictionary<string, Dictionary<string, string>> sections =
         new Dictionary<string, Dictionary<string, string>>(StringComparer.InvariantCultureIgnoreCase);

      /// <summary>
      /// While true, entry lines are skipped; it is set after a bad or duplicated section header so
      /// that section's entries are not added to the one selected before it.
      /// </summary>
      private bool ignoreSection = false;

      #endregion

      #region Public methods

      /// <summary> This method sets the maximum number of errors after which loading is aborted</summary>
      public void SetMaxErrorCount(int value)
      {
         // Zero or a negative count would stop loading at the first failed line, so such values
         // are rejected.
         if (value <= 0) throw new ArgumentException("Value out of Range", "value");
         this.maxErrorCount = value;
      }
      #endregion


      #region Public methods

      /// <summary> This method returns true if the file contains unsaved modifications</summary>
      public bool IsModified()
      {
         return this.isModified;
      }

      /// <summary> This property defines whether dates and floating point values use the ISO format</summary>
      public bool IsoFormat { get; set; }
      #endregion


      #region Private methods

      /// <summary> This property returns the logged read errors</summary>
      public IList<string> Errors { get { return errors.AsReadOnly(); } }

      /// <summary> This method clears the error list and starts logging read errors</summary>
      public void BeginErrorLog()
      {
         // Starting a new log drops the messages of any earlier log.
         errors.Clear();
         logErrors = true;
      }

      /// <summary> This method stops logging read errors and returns true if no error was logged</summary>
      public bool EndErrorLog()
      {
         logErrors = false;
         // The messages stay in Errors after logging stops, until the next BeginErrorLog.
         return errors.Count == 0;
      }

      private void LogError(string key, Type type)
      {
         // Each message has the form "section.entry (type)", for example "Main.Width
         // (System.Int32)".
         if (logErrors) errors.Add(string.Format("{0}.{1} ({2})", selectedSection, key, type));
      }

      #endregion

      #region Public methods

      /// <summary> This method returns the names of all sections</summary>
      public IList<string> GetSectionNames()
      {
         // Copies the keys so that adding or removing sections later cannot break a caller looping
         // over the list.
         return new List<string>(sections.Keys).AsReadOnly();
      }

      /// <summary> This method returns the names of all entries of a section</summary>
      public IList<string> GetSectionEntryNames(string sectionName)
      {
         // Throws KeyNotFoundException when the section does not exist, because the dictionary
         // indexer is used directly.
         return new List<string>(sections[sectionName].Keys).AsReadOnly();
      }

      /// <summary> This method reads a string value from the selected section</summary>
      public string ReadString(string entryName, string defaultValue)
      {
         //check entry name for errors
         ResultClass result = ValidateEntryName(entryName);
         //default value
         string value = defaultValue;

         // An invalid name is never looked up, so the default value is returned.
         if (result)
         {
            //does the entry exist
            if (this.EntryExists(entryName))
            {
               // The stored text already has its line breaks restored, so it can differ from the
               // raw line in the file.
               value = (sections[selectedSection])[entryName];
            }
            else
            {
               LogError(entryName, typeof(string));
            }
         }
         else
         {
            // For an invalid name the logged type is that of the validation result, not string.
            LogError(entryName, result.GetType());
         }

         return value;
      }

      /// <summary> This method reads an enumeration value from the selected section</summary>
      public T ReadEnum<T>(string entryName, T defaultValue)
      {
         //check entry name for errors
         ResultClass result = ValidateEntryName(entryName);
         //default value
         T value = defaultValue;

         //is a valid entry name an the entry exist
         if ((result == true) && (EntryExists(entryName)))
         {
            // Parsing is case-sensitive, so "red" does not match a member named Red and the
            // default value is used.
            string enumString = (sections[selectedSection])[entryName];

            try
            {
               value = (T)Enum.Parse(typeof(T), enumString, false);
            }
            catch
            {
               value = defaultValue;
               // Logs the type of the default value; when T is a reference type and the default is
               // null, GetType throws.
               LogError(entryName, value.GetType());
            }
         }
         else
         {
            // Also reached when the entry name is invalid; the same null default issue applies
            // here.
            LogError(entryName, value.GetType());
         }

         return value;
      }
      
      /// <summary> This method reads a [bool] value from the selected section</summary>
      public bool ReadBoolean(string entryName, bool defaultValue)
      {
         bool value = defaultValue;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         // A missing entry arrives here as an empty string, fails to parse and is logged, so a
         // missing entry is logged twice, once by ReadString and once here.
         if (valueString.TryParseBoolean(out value) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads a [byte] value from the selected section</summary>
      public byte ReadByte(string entryName, byte defaultValue)
      {
         byte value = defaultValue;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         if (valueString.TryParseByte(out value) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads a [sbyte] value from the selected section</summary>
      public sbyte ReadSByte(string entryName, sbyte defaultValue)
      {
         sbyte value = defaultValue;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         if (valueString.TryParseSByte(out value) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads a [Int16] value from the selected section</summary>
      public short ReadInt16(string entryName, short defaultValue)
      {
         short value = defaultValue;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         if (valueString.TryParseInt16(out value) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads a [UInt16] value from the selected section</summary>
      public ushort ReadUInt16(string entryName, ushort defaultValue)
      {
         ushort value = defaultValue;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         if (valueString.TryParseUInt16(out value) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads an [int] value from the selected section</summary>
      public int ReadInt32(string entryName, int defaultValue)
      {
         int value = defaultValue;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         if (valueString.TryParseInt32(out value) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads a [UInt32] value from the selected section</summary>
      public uint ReadUInt32(string entryName, uint defaultValue)
      {
         uint value = defaultValue;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         if (valueString.TryParseUInt32(out value) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads a [Int64] value from the selected section</summary>
      public Int64 ReadInt64(string entryName, Int64 defaultValue)
      {
         Int64 value = defaultValue;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         if (valueString.TryParseInt64(out value) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads a [UInt64] value from the selected section</summary>
      public UInt64 ReadUInt64(string entryName, UInt64 defaultValue)
      {
         UInt64 value = defaultValue;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         if (valueString.TryParseUInt64(out value) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      #region DateTime

      /// <summary> This method reads a [DateTime] value from the selected section</summary>
      public DateTime ReadDateTime(string entryName, DateTime defaultValue)
      {
         DateTime value = defaultValue;
         //Get string value 
         string valueString = this.ReadString(entryName, "");

         // The same IsoFormat setting must be used for reading and writing, or a date written in
         // one format will not parse.
         if (valueString.TryParseDateTime(out value, this.IsoFormat) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads a [DateTime] value in the given format from the selected section</summary>
      public DateTime ReadDateTime(string entryName, string format, DateTime defaultValue)
      {
         DateTime value = defaultValue;
         //Get string value 
         string valueString = this.ReadString(entryName, "");

         // The format string must match the one given to WriteDateTime, or the default value is
         // returned.
         if (valueString.TryParseDateTime(out value, format) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads a [DateTime] value in one of the given formats from the selected section</summary>
      public DateTime ReadDateTime(string entryName, string[] format, DateTime defaultValue)
      {
         DateTime value = defaultValue;
         //Get string value 
         string valueString = this.ReadString(entryName, "");

         if (valueString.TryParseDateTime(out value, format) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      #endregion

      /// <summary> This method reads a [Single] value from the selected section</summary>
      public Single ReadSingle(string entryName, Single defaultValue)
      {
         Single value = defaultValue;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         // Floating point values are parsed without IsoFormat, although WriteSingle formats them
         // with it.
         if (valueString.TryParseSingle(out value) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads a [Double] value from the selected section</summary>
      public double ReadDouble(string entryName, double defaultValue)
      {
         double value = defaultValue;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         if (valueString.TryParseDouble(out value) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads a [Decimal] value from the selected section</summary>
      public decimal ReadDecimal(string entryName, decimal defaultValue)
      {
         decimal value = defaultValue;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         if (valueString.TryParseDecimal(out value) == false)
         {
            value = defaultValue;
            LogError(entryName, value.GetType());
         }

         return value;
      }

      /// <summary> This method reads a base64 encoded memory stream from the selected section</summary>
      public MemoryStream ReadMemoryStream(string entryName)
      {
         MemoryStream value = null;
         //get string value from entry
         string valueString = this.ReadString(entryName, "");

         // A missing or empty entry returns null instead of an empty stream.
         if (valueString != "")
         {
            try
            {
               byte[] textArray = Convert.FromBase64String(valueString);
               // The stream is read-only because it is created with writable set to false.
               value = new MemoryStream(textArray, false);
            }
            catch
            {
               //error
               value = null;
            }
         }

         // Text that is not valid base64 also returns null, and nothing is logged.
         return value;
      }
      #endregion
      /// <summary> This method checks whether a section and, if given, an entry of it exist</summary>
      public bool Exists(string sectionName, string entryName)
      {
         bool result = false;

         // Throws NullReferenceException for a null section or entry name; an empty entry name
         // checks only the section.
         if (sectionName.Trim() != string.Empty)
         {
            result = sections.ContainsKey(sectionName.Trim());
            if (result)
            {
               if (entryName.Trim() != string.Empty)
               {
                  result = sections[sectionName.Trim()].ContainsKey(entryName.Trim());
               }
            }
         }

         return result;
      }

      #region Loading and Saving

      /// <summary> This method loads the content of a [*.ini] file from stream</summary>
      public ResultClass LoadFromStream(Stream stream)
      {
         return this.LoadFromStream(stream, Encoding.UTF8);
      }

      /// <summary> This method loads the content of a [*.ini] file from stream</summary>
      public ResultClass LoadFromStream(Stream stream, Encoding encoding)
      {
         // Stays true when every line is read; otherwise it holds the result of the last failed
         // line, with the messages of all failed lines in its details.
         ResultClass result = true;
         StringBuilder detailStr = new StringBuilder();
         //temporary stream reader
         StreamReader reader = null;

         //ignore first section until this will be overwritten
         ignoreSection = true;

         //clear sections
         sections.Clear();

         reader = new StreamReader(stream, encoding);
         string currLine = "";
         int rowNumber = 0;
         int errCount = 0;

         while ((currLine = reader.ReadLine()) != null)
         {
            //line number
            rowNumber += 1;

            //process a single line
            ResultClass lineResult = LoadLineString(currLine, rowNumber);
            // Each failed line adds its message to the details; the default limit of 20 ends
            // loading at the twentieth failed line.
            if (lineResult == false)
            {
               result = lineResult;
               detailStr.AppendLine(result.ErrorMessage);
               errCount += 1;

               if (errCount >= maxErrorCount)
               {
                  // When loading is aborted the last line's message is replaced by a general
                  // message, and the details list each failed line.
                  result.ErrorMessage = Texts.IniReaderErrorNoValidIniFormat;
                  result.Details = detailStr.ToString();
                  break;
               }
            }
         }
         if (result == true)
         {
            // An empty file succeeds but comes back with a message saying there are no entries.
            if (sections.Count == 0)
            {
               result.ErrorMessage = Texts.IniReaderErrorNoEntrysInFile;
            }
         }
         else
         {
            result.Details = detailStr.ToString();
         }

         //new values must be written explicit
         this.isModified = false;

         return result;
      }

      /// <summary> This function loads a single line of the ini character sequence</summary>
      private ResultClass LoadLineString(String str, int rowNumber)
      {
         ResultClass result = true;
         string line = str.Trim();

         if (line != string.Empty)
         {
            switch (line[0])
            {
               case ';':
               case '#': // ignore comments
                  break;
               case '[':
                  // A header such as "[Main" without a closing bracket fails, and its entries are
                  // still added to the section selected before it.
                  if (line[line.Length - 1] != ']')
                  {
                     result.ErrorMessage = String.Format(Texts.IniReaderErrorClosedBracket, rowNumber);
                  }
                  else
                  {
                     // For "[ Main ]" this gives "Main"; the inner text is trimmed again by
                     // SelectSection.
                     string sectionName = line.Substring(1, line.Length - 2).Trim();

                     //Ignore any entrys if an error occur in this section
                     ignoreSection = true;

                     if (sectionName == string.Empty)
                     {
                        result.ErrorMessage = string.Format(Texts.IniReaderErrorNoSectionName, rowNumber);
                     }
                     else if (SectionExists(sectionName) == true)
                     {
                        result.ErrorMessage = string.Format(Texts.IniReaderErrorDuplicatedSectionName, rowNumber);
                     }
                     else
                     {
                        result = SelectSection(sectionName);
                        // When SelectSection fails the selected section is unchanged, so the
                        // entries are skipped instead of going into the previous section.
                        ignoreSection = !result;
                     }
                  }
                  break;
               default:
                  if (ignoreSection == false)
                  {
                     //locate the index of the equal sign ('=')
                     int sepIndex = line.IndexOf('=');
                     // A line with no '=' fails; a line such as "=5" fails because it has no entry
                     // name.
                     if (sepIndex == -1)
                     {
                        result.ErrorMessage = string.Format(Texts.IniReaderErrorMissingEqualSign, rowNumber);
                     }
                     else if (sepIndex == 0)
                     {
                        result.ErrorMessage = string.Format(Texts.IniReaderErrorMissingEntryName, rowNumber);
                     }
                     else
                     {
                        //key, name is the substring before the '=' sign
                        string entryName = line.Substring(0, sepIndex).Trim();
                        //value is the substring after the '=' sign
                        string entrValue = line.Substring(sepIndex + 1, line.Length - sepIndex - 1).Trim();

                        if (entryName == string.Empty)
                        {
                           // Reached for lines such as " =5" whose name is only spaces.
                           result.ErrorMessage = string.Format(Texts.IniReaderErrorMissingEntryName, rowNumber);
                        }
                        else if (EntryExists(entryName))
                        {
                           // The first value is kept and a duplicate entry name is reported as an
                           // error, ignoring case.
                           result.ErrorMessage = string.Format(Texts.IniReaderErrorDuplicatedEntryName, rowNumber);
                        }
                        else
                        {
                           // The ¶ character stands for a line break, so a value can span lines in
                           // memory while staying on one line in the file.
                           sections[selectedSection].Add(entryName, entrValue.Replace("¶", "\r\n"));
                        }
                     }
                  }
                  break;
            }
         }

         return result;
      }

      /// <summary> This method creates a new entry in the selected section</summary>
      private ResultClass CreateEntry(string name)
      {
         ResultClass result = ValidateEntryName(name);

         if (result == true)
         {
            if (this.EntryExists(name) == false)
            {
               // Adds an empty value only when the entry is new, so an existing value is kept
               // until the caller overwrites it. The selected section is created again when it
               // was deleted or removed by a save.
               SelectSection(selectedSection);
               sections[selectedSection].Add(name, "");
            }
         }

         return result;
      }

      /// <summary> This method writes a string to the file</summary>
      public ResultClass WriteString(string name, string value)
      {
         ResultClass result = CreateEntry(name);

         if (result)
         {
            // Any value is accepted (null is kept as an empty value), but a line break written as ¶
            // or a value with leading or trailing spaces does not read back unchanged after saving
            // and loading.
            sections[selectedSection][name] = value ?? string.Empty;
            //new values must be written explicit
            this.isModified = true;
         }

         return result;
      }

      /// <summary> This method writes an enumeration value to the [*.ini] file</summary>
      public ResultClass WriteEnum<T>(string name, T value)
      {
         ResultClass result = CreateEntry(name);

         if (result)
         {
            // Enum names are written as ToString gives them, which ReadEnum can parse back in the
            // same case.
            sections[selectedSection][name] = value.ToString();
            isModified = true;
         }

         return result;
      }

      /// <summary> This method writes a [bool] value to the [*.ini] file</summary>
      public ResultClass WriteBoolean(string name, bool value)
      {
         return this.WriteString(name, value.Format());
      }

      /// <summary> This method writes a [byte] value to the [*.ini] file</summary>
      public ResultClass WriteByte(string name, byte value)
      {
         return this.WriteString(name, value.Format());
      }

      /// <summary> This method writes a [sbyte] value to the [*.ini] file</summary>
      public ResultClass WriteSByte(string name, sbyte value)
      {
         return this.WriteString(name, value.Format());
      }

      /// <summary> This method writes a [Int16] value to the [*.ini] file</summary>
      public ResultClass WriteInt16(string name, Int16 value)
      {
         return this.WriteString(name, value.Format());
      }

      /// <summary> This method writes a [UInt16] value to the [*.ini] file</summary>
      public ResultClass WriteUInt16(string name, UInt16 value)
      {
         return this.WriteString(name, value.Format());
      }

      /// <summary> This method writes an [int] value to the [*.ini] file</summary>
      public ResultClass WriteInt32(string name, int value)
      {
         return this.WriteString(name, value.Format());
      }

      /// <summary> This method writes a [UInt32] value to the [*.ini] file</summary>
      public ResultClass WriteUInt32(string name, UInt32 value)
      {
         return this.WriteString(name, value.Format());
      }

      /// <summary> This method writes a [Int64] value to the [*.ini] file</summary>
      public ResultClass WriteInt64(string name, Int64 value)
      {
         return this.WriteString(name, value.Format());
      }

      /// <summary> This method writes a [UInt64] value to the [*.ini] file</summary>
      public ResultClass WriteUInt64(string name, UInt64 value)
      {
         return this.WriteString(name, value.Format());
      }

      #region DateTime

      /// <summary> This method writes a [DateTime] value to the [*.ini] file</summary>
      public ResultClass WriteDateTime(string name, DateTime value)
      {
         return this.WriteString(name, value.Format(this.IsoFormat));
      }

      /// <summary> This method writes a [DateTime] value to the [*.ini] file</summary>
      public ResultClass WriteDateTime(string name, string format, DateTime value)
      {
         return this.WriteString(name, value.Format(format));
      }

      #endregion

      /// <summary> This method writes a [Single] value to the [*.ini] file</summary>
      public ResultClass WriteSingle(string name, Single value)
      {
         return this.WriteString(name, value.Format(IsoFormat));
      }

      /// <summary> This method writes a [Double] value to the [*.ini] file</summary>
      public ResultClass WriteDouble(string name, double value)
      {
         return this.WriteString(name, value.Format(IsoFormat));
      }

      /// <summary> This method writes a [Decimal] value to the [*.ini] file</summary>
      public ResultClass WriteDecimal(string name, decimal value)
      {
         return this.WriteString(name, value.Format(IsoFormat));
      }

      /// <summary> This method writes a memory stream value to the [*.ini] file</summary>
      public ResultClass WriteMemoryStream(string name, MemoryStream stream)
      {
         if (stream == null) throw new ArgumentNullException("stream");
         //convert memory stream to string
         byte[] textArray = stream.ToArray();
         // Written without line breaks so the whole block stays on one line of the file.
         string textString = Convert.ToBase64String(textArray, Base64FormattingOptions.None);

         return this.WriteString(name, textString);
      }

      /// <summary> This method saves the [*.ini] file to stream</summary>
      public void SaveToStream(Stream stream)
      {
         this.SaveToStream(stream, Encoding.UTF8);
      }

      /// <summary> This method saves the [*.ini] file to stream; empty sections are not written and will be deleted</summary>
      public void SaveToStream(Stream stream, Encoding encoding)
      {
         // The writer is flushed but not closed, so the caller's stream stays open.
         StreamWriter writer = new StreamWriter(stream, encoding);
         List<string> emptySections = new List<string>();

         foreach (string kvSection in sections.Keys)
         {
            if (sections[kvSection].Count == 0)
            {
               // Empty sections are collected first and removed after the loop, because removing
               // keys while looping over the dictionary would throw.
               emptySections.Add(kvSection);
            }
            else
            {
               //write section header
               writer.WriteLine(@"[" + kvSection + "]");

               Dictionary<string, string> entryList = (Dictionary<string, string>)sections[kvSection];

               //write entrys
               foreach (string kvEntry in entryList.Keys)
               {
                  string entryVal = (string)entryList[kvEntry];
                  // Line breaks are written as ¶, which LoadLineString turns back into line breaks
                  // on loading.
                  writer.WriteLine(kvEntry + @" = " + entryVal.Replace("\r\n", "¶"));
               }
            }
         }
         //write buffered values to stream
         writer.Flush();

         //remove empty sections
         foreach (string eSection in emptySections)
         {
            // After saving, empty sections are also gone from memory, so they can no longer be
            // selected as existing sections.
            sections.Remove(eSection);
         }
         //new values must be written explicit
         this.isModified = false;
      }

      #endregion


      #region Deleting Methods

      /// <summary> This method deletes a section</summary>
      public void DeleteSection(string name)
      {
         // Deleting the selected section leaves selectedSection pointing at a missing section;
         // EntryExists then returns false instead of throwing, and the next write creates it again.
         if (SectionExists(name))
         {
            sections.Remove(name);
            this.isModified = true;
         }
      }

      /// <summary> This method deletes an entry</summary>
      public void DeleteEntry(string name)
      {
         if (EntryExists(name))
         {
            sections[selectedSection].Remove(name);
            this.isModified = true;
         }
      }

      #endregion

      #region Searching Methods

      /// <summary> This method selects a section and creates it if it does not exist</summary>
      public ResultClass SelectSection(string name)
      {
         name = name.Trim();

         // Section names are checked with the same rules as entry names.
         ResultClass result = ValidateEntryName(name);

         if (result)
         {
            if (!SectionExists(name))
               sections.Add(name, new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase));
            // Selecting changes the target of all later reads, writes and DeleteEntry calls.
            selectedSection = name;
         }

         return result;
      }

      /// <summary> This method searches for a specific section</summary>
      public bool SectionExists(string name)
      {
         if (name == null)
            throw new ArgumentNullException("name");

         string n = name.Trim();

         if (n == string.Empty)
            throw new ArgumentException("The parameter name can't be empty!", "name");

         return sections.ContainsKey(n);
      }

      /// <summary> This method searches for a specific entry</summary>
      public bool EntryExists(string name)
      {
         if (selectedSection == string.Empty)
            throw new InvalidOperationException("Before calling, it must be selected an section!");

         if (name.Trim() == string.Empty)
            throw new ArgumentException("The parameter name can't be empty!", "name");

         try
         {
            // Returns false through the catch when the selected section was deleted or removed by
            // a save.
            return sections[selectedSection].ContainsKey(name.Trim());
         }
         catch
         {
            return false;
         }
      }
      #endregion

      #region New Methods

      /// <summary> This method deletes all sections</summary>
      public void DeleteAll()
      {
         // The selected section name is kept; the next write creates that section again.
         sections.Clear();
         this.isModified = true;
      }

      #region Internals

      /// <summary> This method checks an entry name for erros</summary>
      protected virtual ResultClass ValidateEntryName(string name)
      {
         //check entry name for valid syntax
         ResultClass result = Validator.ValidateName(name);

         return result;
      }
      #endregion

      #endregion
   }
}
