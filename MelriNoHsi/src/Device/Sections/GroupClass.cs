using System;
using System.Collections.Generic;

using System.Xml;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  /// <summary>
  /// Describes a group
  /// A group contains one or more id's of sections
  /// </summary>
  public sealed class GroupClass
  {
    /// <summary>
    /// Section ids are kept in insertion order; the HTML data block writes and reads sections in
    /// this order.
    /// </summary>
    private List<Int32> sectionIdList = new List<Int32>();


    public Int32 Length
    {
      get { return sectionIdList.Count; }
    }


    /// <summary>
    /// Returns the section id with the given index
    /// </summary>
    /// <param name="index">input value</param>
    /// <returns>return value</returns>
    public Int32 GetSectionId(Int32 index)
    {
      return sectionIdList[index];
    }


    /// <summary>
    /// Returns a list of all section id's in this group
    /// </summary>
    /// <returns>return value</returns>
    public IList<Int32> GetSectionIds()
    {
      return sectionIdList.AsReadOnly();
    }


    /// <summary>
    /// Determines the index of a specified section id in the group
    /// </summary>
    /// <param name="sectionId">input value</param>
    /// <returns>return value</returns>
    public Int32 IndexOfSectionId(Int32 sectionId)
    {
      return sectionIdList.IndexOf(sectionId);
    }

    public UInt16 TextId { get; set; }


    public String Text { get; set; }


    public String Name { get; set; }


    public Int32 Id { get; set; }


    public String Comment { get; set; }

    public Boolean IsCommaInGroupList { get; private set; }

    /// <param name="reader">input value</param>
    /// <returns>return value</returns>
    public static GroupClass CreateFromBuffer(BufferReaderClass reader)
    {
      // Needs at least the two 16-bit ids plus one section byte; a buffer with only the ids is
      // rejected.
      if (reader.UnreadBytes < 5)
      {
        throw new FormatException("Invalid group buffer length");
      }


      GroupClass instance = new GroupClass();
      instance.Id = reader.ReadUInt16();
      instance.TextId = reader.ReadUInt16();


      // Every byte left after the two ids is taken as one section id, so ids here are limited to
      // 0..255.
      Int32 count = reader.UnreadBytes;
      for (Int32 loop = 0; loop < count; loop++)
      {
        Int32 value = reader.ReadByte();
        instance.sectionIdList.Add(value);
      }


      return instance;
    }


    /// <param name="sectionManager">input value</param>
    /// <returns>return value</returns>
    public static GroupClass GetAllSectionsGroup(SectionManagerClass sectionManager)
    {
      GroupClass instance = new GroupClass();
      instance.sectionIdList = sectionManager.GetAllSections();
      instance.Id = GetAllSectionsGroupId(sectionManager.GetGroups());
      instance.Text = Texts.AllSections;
      return instance;
    }


    /// <param name="groups">input value</param>
    /// <returns>return value</returns>
    public static Int32 GetAllSectionsGroupId(IList<GroupClass> groups)
    {
      // The id is a CRC16 over all group ids in list order, so reordering or adding groups changes
      // it.
      Crc16Class crc = new Crc16Class();
      crc.Reset();
      foreach (GroupClass group in groups)
      {
        // The cast keeps only the low 16 bits of each id.
        crc.UpdateInt16((Int16)(group.Id));
      }
      return crc.Value;
    }


    /// <param name="reader">input value</param>
    /// <returns>return value</returns>
    /// <exception cref="FormatException">TextId is missing or negative</exception>
    /// <exception cref="FormatException">Group Id is missing or negative</exception>
    /// <exception cref="FormatException">Section count is missing or negative</exception>
    /// <exception cref="FormatException">Section id not unique in Group</exception>
    public static GroupClass CreateFromXml(CommonXmlReaderClass reader)
    {       
      char[] delimiters = new char[]{',', ';'};
      GroupClass instance = new GroupClass();


      // A default of -1 marks a missing attribute; any negative value is rejected alike.
      Int32 id = reader.ReadIntAttribute("TextId", -1);
      if (id < 0)
      {
        throw new FormatException("Invalid or missing text id for group");
      }
      instance.TextId = (UInt16)id;


      instance.Id = reader.ReadIntAttribute("Id", -1);
      if (instance.Id < 0)
      {
        throw new FormatException("Invalid or missing group id");
      }


      instance.Name = reader.ReadStringAttribute("Name", "missing name");


      Int32 sectionCount = reader.ReadIntAttribute("SectionCount", -1);
      if (sectionCount < 0)
      {
        throw new FormatException("Invalid or missing group id");
      }


      String value = reader.ReadStringContent();
      StringParserClass parser = new StringParserClass(value);


      // Exactly SectionCount ids are read from the content, split at commas or semicolons; ids
      // beyond that count are ignored.
      for (Int32 loop = 0; loop < sectionCount; loop++)
      {
        Int32 id2 = XmlConvert.ToInt32(parser.GetNextSubstring(delimiters));
        // Duplicate section ids are rejected so IndexOfSectionId finds one position per id.
        if (instance.sectionIdList.Contains(id2) == true)
        {
          throw new FormatException(String.Format("Section-Id \"{0}\" not unique in Group \"{1}\" ", id2, instance.Id));
        }


        instance.sectionIdList.Add(id2);
      }


      return instance;
    }

    /// <param name="reader">input value</param>
    /// <param name="text">input value</param>
    /// <returns>return value</returns>
    /// <exception cref="FormatException">Invalid id for group</exception>
    /// <exception cref="FormatException">Missing caption in group</exception>
    /// <exception cref="FormatException">Missing name in group</exception>
    /// <exception cref="FormatException">Section id not unique in Group</exception>
    /// <exception cref="FormatException">Invalid name in group</exception>
    public static GroupClass CreateFromXmlV03(CommonXmlReaderClass reader, TextsClass text)
    {
      char[] delimiters = new char[] { ',', ';' };
      GroupClass instance = new GroupClass();

  
        instance.Id = reader.ReadIntAttribute("Id", -1);
        // The id must fit in 16 bits because the HTML data line writes it as four hex digits.
        if (instance.Id < 0 || instance.Id > 65535) 
        {
          throw new FormatException("Invalid or missing Group-Id");
        }

        instance.Name = reader.ReadStringAttribute("Name", "");         
        String caption = reader.ReadStringAttribute("Caption", "");

        if (caption == "")
        {
          throw new FormatException("Missing Caption in Group: " + instance.Id);
        }
        if (instance.Name == "")
        {
          throw new FormatException("Missing Name in Group: " + instance.Id);
        }
        // The name is checked only after it is known to be non-empty.
        ResultClass result = Validator.ValidateStrictName(instance.Name);

        if (!result)
        {
          throw new FormatException("Invalid Name in Group: " + instance.Id);
        }

        string y3SectionsList = reader.ReadStringContent();
        // Records whether the list used commas, as opposed to only semicolons, as separators.
        instance.IsCommaInGroupList = y3SectionsList.Contains(",");

      
        StringParserClass parser = new StringParserClass(y3SectionsList);


      
        // Reads ids until the parser returns an empty substring.
        while (true)
        {
          string current = parser.GetNextSubstring(delimiters);
          if (current == String.Empty)
                //all sections in group
              break;

          Int32 id2 = XmlConvert.ToInt32(current);      

          if (instance.sectionIdList.Contains(id2) == true)
          {
            throw new FormatException(String.Format("Section-Id \"{0}\" not unique in Group \"{1}\" ", id2, instance.Id));
          }

          instance.sectionIdList.Add(id2);
        }
     
      // A group must hold 1 to 245 sections.
      if (instance.sectionIdList.Count < 1 || instance.sectionIdList.Count > 245)
      {
        throw new FormatException("To much or less Sections in Group");        
      }

      // The caption is registered as a text only after all checks pass, so a rejected group adds
      // no text.
      instance.TextId = (UInt16)text.AddText(caption);

      return instance;
     
    }
  }
}
