/*
 * Writes one group of sections to an HTML file that both people and HtmlReader can read.
 * BuildAndSave creates two builders, fills data with hex lines (the group line, then one line per
 * section) and fills body with readable tables. AssembleFile then wraps them: the data and a CRC32
 * of the body sit inside an HTML comment in the head, and the tables go inside the body. The body
 * must be complete before AssembleFile, because the CRC is taken from it. The text is saved as one
 * byte per char.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  public class HtmlWriter
  {
    private SectionManagerClass manager;
    private IList<SectionClass> sections;
    private GroupClass group;
    private StringBuilder data;
    private StringBuilder body;
    private String title;
    private Dictionary<String, String> additionalInfos;


    private HtmlWriter(SectionManagerClass manager, GroupClass group, String title)
    {
      this.manager = manager;
      this.group = group;
      this.title = title;
      // Sections come from the manager by group id, and their order fixes the order of the data
      // lines.
      this.sections = manager.GetSectionsByGroupId(group.Id);
      this.additionalInfos = new Dictionary<string, string>();
    }


    /// <param name="manager">input value</param>
    /// <param name="group">input value</param>
    /// <param name="title">input value</param>
    /// <param name="additionalInfos">input value</param>
    public HtmlWriter(SectionManagerClass manager, GroupClass group, String title, Dictionary<String, String> additionalInfos) :
      this(manager, group, title)
    {
      // Replaces the empty dictionary set by the chained constructor.
      this.additionalInfos = additionalInfos;
    }


    private void WriteGroupData()
    {
      Int32 groupId = this.group.Id;
      // Group line "GGGG:LL:CC": the id as four hex digits, the section count as two, and a
      // checksum that is the low byte of the id's high byte + low byte + count. Example: id 0x0102
      // with 3 sections gives 1+2+3 = 6, so the line is 0102:03:06.
      Int32 sum = (groupId & 0xff) + ((groupId >> 8) & 0xff) + this.group.Length;

      this.data.Append(groupId.ToString("X4"));
      this.data.Append(':');
      this.data.Append(this.group.Length.ToString("X2"));
      this.data.Append(':');
      sum &= 0xff;
      this.data.Append(sum.ToString("X2"));
      this.data.AppendLine();
    }


    private void WriteSectionData(SectionClass section)
    {
      // The section writes itself into a buffer; its length becomes the size field, and the buffer
      // is rewound so the bytes can be copied out as hex.
      BufferClass buffer = new BufferClass();
      section.WriteDataToBuffer(buffer.Writer);
      Int32 length = buffer.Length;
      // The checksum is the low byte of id + length + every data byte. Example: id 5, length 1 and
      // byte FE give 5+1+254 = 260, written as 04, so the line is 05:01:FE:04.
      Int32 sum = section.Id + length;
      buffer.ResetPosition();

      this.data.Append(section.Id.ToString("X2"));
      this.data.Append(':');
      this.data.Append(length.ToString("X2"));
      this.data.Append(':');
      for (Int32 loop = 0; loop < length; loop++)
      {
        Byte value = buffer.Reader.ReadByte();
        this.data.Append(value.ToString("X2"));
        sum += value;
      }
      this.data.Append(':');
      sum &= 0xff;
      this.data.Append(sum.ToString("X2"));
      this.data.AppendLine();
    }


    private void BuildData()
    {
      this.WriteGroupData();
      foreach (SectionClass section in this.sections)
      {
        this.WriteSectionData(section);
      }
    }


    private void WriteGroupHtmlText()
    {
      this.body.Append("<h1>");
      this.body.Append(StringUtilities.EncodeHtml(Texts.HsiConfigurationFileHeader));
      this.body.AppendLine("</h1>");
      this.body.Append("<h2>");
      if (String.IsNullOrEmpty(this.title) == false)
      {
        this.body.Append(StringUtilities.EncodeHtml(this.title));
        this.body.Append(", ");
      }
      this.body.Append(StringUtilities.EncodeHtml(this.group.Text));
      this.body.Append("<br/>");
      // The save date is part of the body, so it also feeds the CRC.
      this.body.Append(StringUtilities.EncodeHtml(DateTime.Now.FormatDate()));
      this.body.AppendLine("</h2>");
    }


    /// <summary>
    /// Skips elements that are hidden or hidden in groups; links and list items always are. A label
    /// closes any open tbody and becomes a full-width header row: h3 when AdditionalInfo is 1, h4
    /// when it is 2, plain text otherwise. Other elements become caption/value rows grouped into a
    /// tbody that opens on demand. Example: label, a, b, label, c gives header, tbody(a, b),
    /// header, tbody(c).
    /// </summary>
    private void WriteSectionHtmlText(SectionClass section)
    {
      Boolean opened = false;
      for (Int32 sectionElementLoop = 0; sectionElementLoop < section.GetElementCount(); sectionElementLoop++)
      {
        ElementClass element = section.GetElement(sectionElementLoop);
        if (element.Hidden == false && element.HiddenInGroup == false)
        {
          if (element is LabelElementClass)
          {
            if (opened == true)
            {
              this.body.AppendLine("</tbody>");
              opened = false;
            }

            this.body.Append("<tr><td colspan=\"2\" class=\"header\">");
            if(element.AdditionalInfo == 1)
            {
              this.body.Append("<h3>");
              this.body.Append(StringUtilities.EncodeHtml(element.Caption));
              this.body.Append("</h3>");
            }
            else if (element.AdditionalInfo == 2)
            {
              this.body.Append("<h4>");
              this.body.Append(StringUtilities.EncodeHtml(element.Caption));
              this.body.Append("</h4>");
            }
            else
            {
              this.body.Append(StringUtilities.EncodeHtml(element.Caption));
            }
            
            this.body.AppendLine("</td></tr>");
          
          }
          else
          {
            if (opened == false)
            {
              this.body.AppendLine("<tbody>");
              opened = true;
            }

            this.body.Append("<tr><td>");
            this.body.Append(StringUtilities.EncodeHtml(element.Caption));
            this.body.Append("</td><td>");
            this.body.Append(StringUtilities.EncodeHtml(element.GetPrintData()));
            this.body.AppendLine("</td></tr>");
          }
        }
      }
      // Closes a tbody still open after the last element.
      if (opened == true)
      {
        this.body.AppendLine("</tbody>");
        opened = false;
      }
    }


    private void WriteComment()
    {
      // Written only for a non-empty comment. The marker comments are the ones
      // HtmlReader.ParseComment searches for.
      if (String.IsNullOrEmpty(this.group.Comment) == false)
      {
        this.body.Append("<h3>");
        this.body.Append(Texts.Comment);
        this.body.AppendLine("</h3>");
        this.body.AppendLine("<p><!-- Comment -->");
        // WebUtility.HtmlEncode here pairs with the reader's WebUtility.HtmlDecode.
        this.body.AppendLine(WebUtility.HtmlEncode(this.group.Comment));
        this.body.AppendLine("<!-- /Comment --></p>");
      }
    }


    private void BuildBody()
    {
      this.WriteGroupHtmlText();
      // The additional info table sits between the header and the section table.
      this.WriteAdditionalInformations();

      this.body.AppendLine("<table border=\"0\">");
      foreach (SectionClass section in this.sections)
      {
        this.WriteSectionHtmlText(section);
      }
      this.body.AppendLine("</table>");

      this.WriteComment();
    }

    private void WriteAdditionalInformations()
    {
      // Nothing is written for an empty dictionary.
      if (this.additionalInfos.Count > 0)
      {
        this.body.AppendLine("<table>");
        foreach (String key in this.additionalInfos.Keys)
        {
          this.body.AppendLine("<tr>");
          this.body.AppendLine("<td>");
          this.body.AppendLine(StringUtilities.EncodeHtml(key));
          this.body.AppendLine("</td>");
          this.body.AppendLine("<td>");
          string value = String.Empty;
          this.additionalInfos.TryGetValue(key, out value);
          this.body.AppendLine(StringUtilities.EncodeHtml(value));
          this.body.AppendLine("</td>");
          this.body.AppendLine("</tr>");
        }
        this.body.AppendLine("</table>");
      }     
    }

    /// <summary>
    /// Hashes each body char as one byte and skips CR and LF, the same rule as
    /// HtmlReader.ComputeCrc. The reader's range also covers the line break after &lt;body&gt;;
    /// that rule skips it, so both sides agree.
    /// </summary>
    private string GetBodyCrc()
    {
      Crc32Class crc = new Crc32Class();
      for (int loop = 0; loop < this.body.Length; loop++)
      {
        Byte value = (Byte)this.body[loop];
        if (value != 0x0d && value != 0x0a)
        {
          crc.UpdateByte(value);
        }
      }

      return crc.ToString();
    }


    /// <returns>return value</returns>
    private string AssembleFile()
    {
      // The extra capacity leaves room for the fixed markup around the two builders.
      StringBuilder result = new StringBuilder(this.data.Length + this.body.Length + 2000);


      result.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">");
      result.Append("\r\n");
      result.Append("<html>");
      result.Append("\r\n");
      result.Append("<head>");
      result.Append("\r\n");
      result.Append("<!--");
      result.Append("\r\n");
      result.Append("Achtung: Diese Datei wurde automatisch erzeugt. Änderungen nicht von Hand durchführen!");
      result.Append("\r\n");
      result.Append("Warning: This file has been generated automatically. Do not change it by hand!");
      result.Append("\r\n");
      result.Append("Attention: Ce fichier a été creé automatiquement. Ne le changez pas manuellement!");
      result.Append("\r\n");
      result.Append("-->");
      result.Append("\r\n");
      // The data block and the CRC sit inside an HTML comment, so browsers do not show them.
      result.Append("<!--");
      result.Append("\r\n");
      // Each marker is followed by CRLF, because HtmlReader searches for the keyword together with
      // CRLF.
      result.Append("<HeConfigData>");
      result.Append("\r\n");
      result.Append(this.data.ToString());
      result.Append("</HeConfigData>");
      result.Append("\r\n");
      result.Append("<crc32>");
      result.Append("\r\n");

      // Computed after BuildBody, so it covers the final body text.
      result.Append(this.GetBodyCrc());

      result.Append("\r\n");
      result.Append("</crc32>");
      result.Append("\r\n");

      result.Append("-->");
      result.Append("\r\n");
      result.Append("\r\n");
      result.Append("<title>");
      result.Append(StringUtilities.EncodeHtml(this.title));
      result.Append("</title>");
      result.Append("\r\n");
      // The declared charset fits the one-byte-per-char storage used in BuildAndSave.
      result.Append("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\">");
      result.Append("\r\n");
      result.Append("<style type=\"text/css\">\r\nbody {font-family: Arial, Helvetica, sans-serif; padding-left:20px;} \r\ntd {border-top: 1px solid #ddd; padding: 8px; line-height: 1.42857143; }\r\ntr:nth-child(even) {background: #FFF}\r\ntr:nth-child(odd) {background: #f9f9f9}\r\ntable { table-layout: fixed; white-space:nowrap ; border-spacing: 0; border-collapse: collapse; display:table;}\r\nh1,h2,h3 {margin-top: 20px; margin-bottom: 10px;}\r\nh4 {padding:0; margin:0;}\r\n.header{background: #FFF;}\r\n");
      result.Append("</style>");
      result.Append("\r\n");
      result.Append("");
      result.Append("\r\n");
      result.Append("</head>");
      result.Append("\r\n");
      // The reader's CRC range starts right after this tag and ends at </body>.
      result.Append("<body>");
      result.Append("\r\n");
      result.Append(this.body.ToString());
      result.Append("</body>");
      result.Append("\r\n");
      result.Append("</html>");
      result.Append("\r\n");


      return result.ToString();
    }


    private ResultClass BuildAndSave(PathClass filePath)
    {

      // Fresh builders on every build; BuildData and BuildBody append to them.
      this.data = new StringBuilder();
      this.body = new StringBuilder();

      this.BuildData();
      this.BuildBody();
      String content = this.AssembleFile();


      Int32 length = content.Length;
      Byte[] result = new Byte[length];
      // Each char becomes a single byte (its low 8 bits), the inverse of the reader's byte-to-char
      // mapping.
      for (Int32 loop = 0; loop < length; loop++)
      {
        result[loop] = (Byte)content[loop];
      }


      MemoryStream stream = new MemoryStream(result);


      ResultClass resultObj = FileUtilities.WriteMemoryStream(filePath, stream);


      return resultObj;

    }


    /// <param name="filePath">input value</param>
    /// <param name="manager">input value</param>
    /// <param name="group">input value</param>
    /// <param name="title">input value</param>
    /// <returns>return value</returns>
    public static ResultClass SaveToFile(PathClass filePath, SectionManagerClass manager, GroupClass group, String title)
    {
      // Uses the constructor that leaves the additional info dictionary empty.
      HtmlWriter instance = new HtmlWriter(manager, group, title);

      ResultClass result = instance.BuildAndSave(filePath);

      return result;
    }


    /// <param name="filePath">input value</param>
    /// <param name="manager">input value</param>
    /// <param name="group">input value</param>
    /// <param name="title">input value</param>
    /// <param name="additionalInfos">input value</param>
    /// <returns>return value</returns>
    public static ResultClass SaveToFile(PathClass filePath, SectionManagerClass manager, GroupClass group, String title, Dictionary<String, String> additionalInfos)
    {
      HtmlWriter instance = new HtmlWriter(manager, group, title, additionalInfos);

      ResultClass result = instance.BuildAndSave(filePath);

      return result;
    }

  }
}
