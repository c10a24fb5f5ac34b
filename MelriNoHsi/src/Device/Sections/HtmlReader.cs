/*
 * Loads a configuration file written by HtmlWriter back into the section manager's sections. The
 * whole file is read into a byte array and a string holding one char per byte, so string indices
 * are also byte offsets. HandleCrc first checks the CRC32 found between the crc32 tags against a
 * CRC computed over the body. Only if that check passes does Parse read the hex data block: one
 * group line, then one line per section in group order, each decoded into its section through
 * ReadDataFromBuffer, followed by the optional comment. Failures come back as a ResultClass rather
 * than as exceptions.
 */
using System;
using System.IO;
using System.Net;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  public class HtmlReader
  {    
    private SectionManagerClass manager;
    /// <summary>
    /// The expected group. When it is null, ParseGroupData looks the group up from the id in the
    /// file and stores it here for the rest of parsing.
    /// </summary>
    private GroupClass group;
    /// <summary>
    /// Text copy of byteContent, used for every keyword search.
    /// </summary>
    private string content = "";
    private byte[] byteContent;

    /// <summary>
    /// These private exception types let Parse map each kind of failure to its own error text.
    /// </summary>
    private class UnexpectedGroupException : Exception
    {
      public UnexpectedGroupException(string message)
        : base(message)
      {
      }
    }


    private class GroupNotSupportedException : Exception
    {
      public GroupNotSupportedException(string message)
        : base(message)
      {
      }
    }


    private class SectionsDoNotMatchException : Exception
    {
      public SectionsDoNotMatchException(string message)
        : base(message)
      {
      }
    }


    /// <summary>
    /// Checks the group line "GGGG:LL:CC": a hex group id, a hex section count, and a checksum. The
    /// checksum is the low byte of the id's high byte plus its low byte plus the count. Example: id
    /// 0x1234 with count 5 gives 0x12+0x34+5 = 0x4B, so the line reads 1234:05:4B.
    /// </summary>
    private void ParseGroupData(string value)
    {
      if (value == null) throw new FormatException("Group data missing");

      StringParserClass parser = new StringParserClass(value);
      Int32 actualGroupId = (Int32)parser.GetNextHexPart(4);
      if (parser.GetNextChar() != ':') throw new FormatException("Invalid group data format, missing first :" );
      Int32 length = (Int32)parser.GetNextHexPart(2);
      if (parser.GetNextChar() != ':') throw new FormatException("Invalid group data, missing second :");
      Int32 sum = (actualGroupId & 0xff) + ((actualGroupId >> 8) & 0xff) + length;
      if ((Int32)parser.GetNextHexPart(2) != (sum & 0xff)) throw new FormatException("Invalid group data checksum");

      // An expected group must match the file's id exactly. Otherwise the file decides the group,
      // and an id the manager does not know is rejected.
      if (this.group != null)
      {
        if (this.group.Id != actualGroupId)
        {
          throw new UnexpectedGroupException(String.Format("Group id not matches, expected {0}, found {1}", this.group.Id, actualGroupId));
        }
      }
      else
      {
        this.group = this.manager.GetGroupById(actualGroupId);
        if (this.group == null)
        {
          throw new GroupNotSupportedException(String.Format("Group id {0} not supported", actualGroupId));
        }
      }

      // The count must equal the number of section ids in the group, because ParseData reads
      // exactly that many section lines.
      if (this.group.Length != length)
      {
        throw new UnexpectedGroupException(String.Format("Group length not matches, expected {0}, found {1}", this.group.Length, length));
      }
    }


    /// <param name="value">input value</param>
    /// <param name="sectionId">input value</param>
    private void ParseSectionData(string value, Int32 sectionId)
    {
      // Decodes one section line "SS:LL:data:CC". The section id must equal the id the group lists
      // at this position, and the size must equal the section's GetDataSize; each data byte is two
      // hex digits. The checksum is the low byte of id + size + all data bytes, e.g. id 3, size 2
      // and bytes 10 FF give 3+2+16+255 = 276, low byte 0x14.
      if (value == null) throw new FormatException("Section data missing");

      StringParserClass parser = new StringParserClass(value);
      Int32 actualSectionId = (Int32)parser.GetNextHexPart(2);
      if (actualSectionId != sectionId) throw new SectionsDoNotMatchException(String.Format("Section id not matches, expected {0}, found {1}", sectionId, actualSectionId));
      
      if (parser.GetNextChar() != ':') throw new FormatException("Invalid section data, missing :");
      Int32 dataSize = (Int32)parser.GetNextHexPart(2);
      Int32 actualDataSize = this.manager.GetSectionById(actualSectionId).GetDataSize();
      if (dataSize != actualDataSize) throw new SectionsDoNotMatchException(String.Format("Section data size not matches, expected {0}, found {1}", actualDataSize, dataSize));
      if (parser.GetNextChar() != ':') throw new FormatException("Invalid section data, missing :");

      // Bytes are collected first and handed to the section only after the checksum passes, so a
      // bad line leaves the section's data untouched.
      BufferClass buffer = new BufferClass();
      Int32 sum = actualSectionId + dataSize;
      for (Int32 loop = 0; loop < dataSize; loop++)
      {
        Byte current = (Byte)parser.GetNextHexPart(2);
        buffer.Writer.WriteByte(current);
        sum += current;
      }

      if (parser.GetNextChar() != ':') throw new FormatException("Invalid section data, missing :");
      if ((Int32)parser.GetNextHexPart(2) != (sum & 0xff)) throw new FormatException("Invalid section checksum");

      // Rewinds the buffer so the section reads from the first byte written.
      buffer.ResetPosition();


      SectionClass section = this.manager.GetSectionById(actualSectionId);
      section.ReadDataFromBuffer(buffer.Reader);
    }


    private void ParseData()
    {
      // The keywords include CRLF, so each marker must end its line as AssembleFile writes it; the
      // search ignores case.
      String startKeyword = "<HeConfigData>\r\n";
      String endKeyword = "</HeConfigData>\r\n";


      Int32 startIndex = content.IndexOf(startKeyword, StringComparison.OrdinalIgnoreCase) + startKeyword.Length;
      Int32 endIndex = content.IndexOf(endKeyword, StringComparison.OrdinalIgnoreCase);
      if (startIndex < 0 || endIndex < startIndex) throw new FormatException("Data missing");
      String data = content.Substring(startIndex, endIndex - startIndex);
      StringParserClass parser = new StringParserClass(data);


      // The first line inside the block is the group line. ParseGroupData also sets this.group
      // when none was expected, and the loop below needs it.
      string line = parser.GetNextLineContent();
      this.ParseGroupData(line);


      // Section lines must appear in the same order as the group's section ids.
      for (int loop = 0; loop < this.group.Length; loop++)
      {
        line = parser.GetNextLineContent();
        this.ParseSectionData(line, this.group.GetSectionId(loop));
      }
    }


    private void ParseComment()
    {
      // The comment is optional; without both markers in order it becomes an empty string.
      String startKeyword = "<!-- Comment -->";
      String endKeyword = "<!-- /Comment -->";


      Int32 startIndex = content.IndexOf(startKeyword, StringComparison.OrdinalIgnoreCase) + startKeyword.Length;
      Int32 endIndex = content.IndexOf(endKeyword, StringComparison.OrdinalIgnoreCase);
      if (startIndex > 0 && endIndex > startIndex)
      {
        // HtmlDecode reverses the writer's WebUtility.HtmlEncode. The extracted text includes the
        // line breaks the writer places around the comment.
        this.group.Comment = WebUtility.HtmlDecode(content.Substring(startIndex, endIndex - startIndex));
      }
      else
      {
        this.group.Comment = "";
      }
    }


    /// <returns>return value</returns>
    private UInt32 ComputeCrc()
    {
       // Computes CRC32 over the raw bytes between <body> and </body>, skipping every CR (0x0D)
       // and LF (0x0A) byte. Because of that, changed line endings do not alter the value, and the
       // result matches HtmlWriter.GetBodyCrc, which hashes the body without the line break after
       // <body>.
       String startKeyword = "<body>";
      String endKeyword = "</body>";


      Int32 startIndex = content.IndexOf(startKeyword, StringComparison.OrdinalIgnoreCase) + startKeyword.Length;
      Int32 endIndex = content.IndexOf(endKeyword, StringComparison.OrdinalIgnoreCase);
      if (startIndex < 0 || endIndex < startIndex) throw new FormatException("No body for crc");

      
      Crc32Class crc = new Crc32Class();
      for (int loop = startIndex; loop < endIndex; loop++)
      {
        // Indexing byteContent with string positions works because content has exactly one char
        // per byte.
        Byte current = byteContent[loop];
        if (current != 0x0d && current != 0x0a)
        {
          crc.UpdateByte(current);
        }
      }

      UInt32 result = crc.Value;
      
      return result;
    }


    private enum CrcStateEnum
    {
      Missing = 0,
      Valid,
      Invalid
    }


    /// <summary>
    /// Raised when a required CRC is wrong but invalid CRCs are not treated as errors; loading then
    /// continues.
    /// </summary>
    private event EventHandler crcFailed;
    public event EventHandler CrcFailed
    {
      add { crcFailed += value; }
      remove { crcFailed -= value; }
    }


    protected virtual void OnCrcFailed()
    {
      if (crcFailed != null)
      {
        crcFailed(this, new EventArgs());
      }
    }

    /// <returns>return value</returns>
    private CrcStateEnum VerifyCrc()
    {
      // The state is Missing when no crc32 text is found and Valid when the text parses and equals
      // ComputeCrc. It is Invalid when the value differs or when parsing or ComputeCrc throws,
      // including when the body is missing.
      CrcStateEnum result;

      String crc = this.GetCrc();
      if (String.IsNullOrEmpty(crc))
      {
        result = CrcStateEnum.Missing;
      }
      else
      {
        try
        {
          UInt32 value = ParseExtensions.ParseUInt32(crc, true);          
          if (value == this.ComputeCrc())
          {
            result = CrcStateEnum.Valid;
          }
          else
          {
            result = CrcStateEnum.Invalid;
          }
        }
        catch
        {
          result = CrcStateEnum.Invalid;
        }
      }

      return result;
    }


    private ResultClass HandleCrc()
    {
      // When the manager does not require a CRC, the state is still computed but ignored, and the
      // result stays true.
      ResultClass result = true;

      CrcStateEnum crcState = this.VerifyCrc();

      if (this.manager.CrcInHtmlRequired)
      {
        if (crcState == CrcStateEnum.Missing && this.manager.CrcInHtmlRequired)
        {
          result.ErrorMessage = Texts.HtmlErrorMissingCrc;
        }
        else if (crcState == CrcStateEnum.Invalid)
        {
          if (this.manager.TreatInvalidCrcInHtmlAsError)
          {
            result.ErrorMessage = Texts.HtmlErrorInvalidCrc;
          }
          else
          {
            // Tolerated case: listeners are notified and the result stays true, so parsing goes
            // ahead.
            this.OnCrcFailed();
          }
        }
      }


      if (result == false)
      {
        result.AddStackTraceToDetails();
      }

      return result;
    }


    /// <returns>return value</returns>
    private ResultClass Parse()
    {
      // Maps the private exception types to specific error texts. Any other exception, such as a
      // format error in the hex data, maps to the internal read error. ParseComment runs only
      // after ParseData has set the group.
      ResultClass result = true;

      try
      {

        this.ParseData();
        this.ParseComment();

      }
      catch (UnexpectedGroupException e)
      {
        result.AssignException(Texts.HtmlErrorUnexpectedGroup, e);
      }
      catch (GroupNotSupportedException e)
      {
        result.AssignException(Texts.HtmlErrorUnsupportedGroup, e);
      }
      catch (SectionsDoNotMatchException e)
      {
        result.AssignException(Texts.HtmlErrorSectionMismatch, e);
      }
      catch (Exception e)
      {
        result.AssignException(Texts.HtmlErrorInternalRead, e);
      }

      return result;
    }


    /// <returns>return value</returns>
    private string GetCrc()
    {
      // Returns the trimmed text between the crc32 tags, so the line breaks the writer adds around
      // the value drop out. The result is empty when the tags are missing.
      String startKeyword = "<crc32>";
      String endKeyword = "</crc32>";


      Int32 startIndex = this.content.IndexOf(startKeyword, StringComparison.OrdinalIgnoreCase) + startKeyword.Length;
      Int32 endIndex = this.content.IndexOf(endKeyword, StringComparison.OrdinalIgnoreCase);
      String result = "";
      if (startIndex > 0 && endIndex > startIndex)
      {
        result = this.content.Substring(startIndex, endIndex - startIndex);
      }
      return result.Trim();
    }


    /// <summary>
    /// Only the static LoadFromFile methods create instances, and each instance handles one load.
    /// </summary>
    private HtmlReader(SectionManagerClass manager, GroupClass group)
    {
      this.manager = manager;
      this.group = group;
    }


    private ResultClass LoadAndParse(Stream stream)
    {
      // Reads the whole stream from the start. Read may return fewer bytes than asked, hence the
      // loop; an early end leaves the rest of the array zero.
      this.byteContent = new Byte[(Int32)stream.Length];
      stream.Position = 0;
      Int32 offset = 0;
      while (offset < this.byteContent.Length)
      {
        Int32 read = stream.Read(this.byteContent, offset, this.byteContent.Length - offset);
        if (read <= 0) break;
        offset += read;
      }


      Int32 count = this.byteContent.Length;
      Char[] data = new Char[count];
      // Maps each byte to the char with the same code, the inverse of the writer's char-to-byte
      // cast.
      for (Int32 loop = 0; loop < count; loop++)
      {
        data[loop] = (Char)this.byteContent[loop];
      }
      this.content = new String(data);


      // The CRC is checked before any section is touched, and a failing check skips parsing
      // entirely.
      ResultClass result = this.HandleCrc();
      if (result == true)
      {
        result = this.Parse();
      }

      return result;

    }


    private ResultClass LoadAndParse(PathClass filePath)
    {
      MemoryStream stream;

      // Same flow as the stream overload, with the file read through FileUtilities; a read failure
      // is returned unchanged.
      ResultClass result = FileUtilities.ReadMemoryStream(filePath, out stream);
      if (result == true)
      {
        this.byteContent = stream.ToArray();
        Int32 count = this.byteContent.Length;
        Char[] data = new Char[count];
        for (Int32 loop = 0; loop < count; loop++)
        {
          data[loop] = (Char)this.byteContent[loop];
        }
        this.content = new String(data);

        result = this.HandleCrc();
        if (result == true)
        {
          result = this.Parse();
        }
      }

      return result;
    }


    /// <param name="filePath">input value</param>
    /// <param name="manager">input value</param>
    /// <param name="group">input value, is null if no group expected</param>
    /// <returns>return value</returns>
    public static ResultClass LoadFromFile(PathClass filePath, SectionManagerClass manager, GroupClass group)
    {
      String crc = "";
      return LoadFromFile(filePath, manager, group, out crc);
    }


    /// <param name="filePath">input value</param>
    /// <param name="manager">input value</param>
    /// <param name="group">input value, is null if no group expected</param>
    /// <param name="crc">output value</param>
    /// <returns>return value</returns>
    public static ResultClass LoadFromFile(PathClass filePath, SectionManagerClass manager, GroupClass group, out string crc)
    {

      HtmlReader instance = new HtmlReader(manager, group);

      ResultClass result = instance.LoadAndParse(filePath);

      // The CRC text is returned even when loading failed, and it is empty when the file has none.
      crc = instance.GetCrc();

      return result;
    }


    /// <param name="stream">input value</param>
    /// <param name="manager">input value</param>
    /// <param name="group">input value, is null if no group expected</param>
    /// <returns>return value</returns>
    public static ResultClass LoadFromFile(Stream stream, SectionManagerClass manager, GroupClass group)
    {

      // This overload gives no access to the CRC text.
      HtmlReader instance = new HtmlReader(manager, group);

      ResultClass result = instance.LoadAndParse(stream);


      return result;
    }


    /// <param name="filePath">input value</param>
    /// <param name="manager">input value</param>
    /// <returns>return value</returns>
    public static ResultClass LoadFromFile(PathClass filePath, SectionManagerClass manager)
    {
      // A null group lets the group id in the file choose the group.
      return LoadFromFile(filePath, manager, null);
    }


    /// <param name="filePath">input value</param>
    /// <param name="manager">input value</param>
    /// <param name="crc">output value</param>
    /// <returns>return value</returns>
    public static ResultClass LoadFromFile(PathClass filePath, SectionManagerClass manager, out string crc)
    {
      return LoadFromFile(filePath, manager, null, out crc);
    }


  }
}
