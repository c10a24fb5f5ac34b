/*
 * Holds a device's sections, groups and tables, and loads them from configuration XML in either
 * the older HsiConfigStructureFile layout or the version 3 HsiConfigStructure layout; the root tag
 * picks the layout. A file load first resolves a path from group ids, either by building a
 * ConfigGroup-…xml name or by searching a directory for a name containing the id. It then parses
 * the file through ReadFromXml and checks the ids in the file name against the groups and tables
 * that were read. Sections and groups are kept by Id and tables by Number, and adding one with an
 * existing key replaces the earlier entry. After the lists are filled, NotifyText turns text ids
 * into captions, and GetTextIds reports the ids used by groups and section elements.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MelriNo.Io;
using System.IO;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// Each lookup by id, name or number walks its list from the start and returns the first match,
    /// or null when nothing matches.
    /// </summary>
    public class SectionManagerClass : ITextSupport
    {
        #region private
        /// <summary>
        /// Builds a file name like ConfigGroup-1-5.xml from the ids in the order given.
        /// </summary>
        private static PathClass GetDefaultXmlFilePath(IList<int> ids)
        {
            // The name is built under DirectoryConstants.XmlPath; GetXmlFilePath can later swap
            // that directory for another one with ReplaceDirectory.
            string fileName = DirectoryConstants.XmlPath + "ConfigGroup";
            for (int i = 0; i < ids.Count; i++)
            {
                // Ids are appended in the caller's order, so {5, 1} and {1, 5} give different
                // names; an empty list gives plain ConfigGroup.xml.
                fileName += string.Format("-{0}", ids[i]);
            }
            fileName += ".xml";
            return new PathClass(fileName);
        }
        /// <summary>
        /// Matches "-id." or "-id-" so that id 1 does not match -12-. Returns searchPath itself
        /// when nothing matches or listing fails.
        /// </summary>
        private static PathClass FindXmlFile(PathClass searchPath, int id)
        {
            PathClass[] fileList;
            // For id 3, this tag matches ConfigGroup-7-3.xml, where 3 is the last id before the
            // extension.
            string idTag = string.Format("-{0}.", id);
            // For id 3, this tag matches ConfigGroup-3-7.xml, where 3 is followed by another id.
            string idTag2 = string.Format("-{0}-", id);
            // fileList is only read when the listing succeeds.
            ResultClass result = DirectoryUtilities.GetFiles(searchPath, out fileList);
            // Returning the search path itself is the no-match value that the GetXmlFilePath and
            // ReadFromXmlFile overloads below test for.
            PathClass filePath = searchPath;
            if (result)
            {
                for (int i = 0; i < fileList.Length; i++)
                {
                    // The first file in listing order that carries the id wins, even if it also
                    // carries other group ids.
                    if (fileList[i].FileName.Contains(idTag) || fileList[i].FileName.Contains(idTag2))
                    {
                        filePath = fileList[i];
                        break;
                    }
                }
            }
            return filePath;
        }
        #endregion

        /// <summary>
        /// Filled by AddSection during loading; order is load order, except that a replaced section
        /// moves to the end.
        /// </summary>
        protected List<SectionClass> sectionList = new List<SectionClass>();
        /// <summary>
        /// Keyed by group Id through AddGroup; the V03 reader only accepts groups whose section ids
        /// are already in sectionList.
        /// </summary>
        protected List<GroupClass> groupList = new List<GroupClass>();
        /// <summary>
        /// Keyed by table Number through AddTable; only the V03 reader fills it.
        /// </summary>
        protected List<TableClass> tableList = new List<TableClass>();

        public SectionManagerClass(DeviceClass device)
        {
            // The device supplies the TextManager that the readers use to set up and resolve
            // texts.
            Device = device;
        }

        public DeviceClass Device { get; private set; }

        public int TableCount
        {
            get { return this.tableList.Count; }
        }

        public bool CrcInHtmlRequired { get; set; }

        public bool TreatInvalidCrcInHtmlAsError { get; set; }

        public SectionClass GetSectionById(int sectionId)
        {
            SectionClass result = null;
            foreach (SectionClass element in this.sectionList)
            {
                if (element.Id == sectionId)
                {
                    result = element;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// The index is a list position, not a table Number. After a V03 load the two agree,
        /// because numbers must run 0, 1, 2 in file order and so no table is ever replaced.
        /// </summary>
        public TableClass GetTableByIndex(int index)
        {
            TableClass result = null;
            // A negative index is not caught here and throws from the list indexer.
            if (index < this.TableCount)
            {
                result = this.tableList[index];
            }
            return result;
        }

        public TableClass GetTableByNumber(int number)
        {
            TableClass result = null;
            foreach (TableClass element in this.tableList)
            {
                if (element.Number == number)
                {
                    result = element;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns a new list of section ids in list order, so the caller may change it without
        /// touching the manager.
        /// </summary>
        public List<int> GetAllSections()
        {
            List<int> result = new List<int>();
            foreach(SectionClass sectionClass in this.sectionList)
            {
                result.Add(sectionClass.Id);
            }
            return result;
        }

        public SectionClass GetSectionByName(string name)
        {
            SectionClass result = null;
            foreach (SectionClass element in this.sectionList)
            {
                if (element.Name == name)
                {
                    result = element;
                    break;
                }
            }
            return result;
        }

        public TableClass GetTableByName(string name)
        {
            TableClass result = null;
            foreach (TableClass element in this.tableList)
            {
                if (element.Name == name)
                {
                    result = element;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns sections in the order of the group's section ids, and the returned list is
        /// read-only.
        /// </summary>
        public IList<SectionClass> GetSectionsByGroupId(int groupId)
        {
            List<SectionClass> result = new List<SectionClass>();
            GroupClass group;
            // The id of the all-sections group is computed and never looked up in groupList.
            if (groupId == GroupClass.GetAllSectionsGroupId(groupList))
            {
                group = GroupClass.GetAllSectionsGroup(this);
            }
            else
            {
                group = this.GetGroupById(groupId);
            }
            if (group != null)
            {
                // group.Length and GetSectionId(i) give the group's section ids by position.
                for (int i = 0; i < group.Length; i++)
                {
                    // An id with no matching section adds a null entry.
                    result.Add(this.GetSectionById(group.GetSectionId(i)));
                }
            }
            return result.AsReadOnly();
        }

        public GroupClass GetGroupById(int groupId)
        {
            GroupClass result = null;
            foreach (GroupClass element in this.groupList)
            {
                if (element.Id == groupId)
                {
                    result = element;
                    break;
                }
            }
            return result;
        }

        public GroupClass GetGroupByName(string name)
        {
            GroupClass result = null;
            foreach (GroupClass element in this.groupList)
            {
                if (element.Name == name)
                {
                    result = element;
                    break;
                }
            }
            return result;
        }

        public int GetGroupCount()
        {
            return this.groupList.Count;
        }

        public IList<GroupClass> GetGroups()
        {
            // AsReadOnly wraps the live list, so later AddGroup or ClearGroups calls show through
            // the returned view.
            return this.groupList.AsReadOnly();
        }

        public int GetSectionCount()
        {
            return this.sectionList.Count;
        }

        public IList<SectionClass> GetSections()
        {
            // Like GetGroups, this is a live read-only view of sectionList, not a copy.
            return this.sectionList.AsReadOnly();
        }

        public bool HasCommaInGroupList()
        {
            // True as soon as any group reports IsCommaInGroupList; false for an empty group list.
            foreach (GroupClass group in this.groupList)
            {
                if (group.IsCommaInGroupList)
                {
                    return true;
                }
            }
            return false;
        }

        public void ReadFromXml(CommonXmlReaderClass reader)
        {
            // check version
            string tag = reader.ReadElement();
            // The V03 path reads the Version attribute of this root element itself.
            if (tag == "HsiConfigStructure")
            {
                this.ReadFromXmlV03(reader);
            }
            else if (tag == "HsiConfigStructureFile")
            {
                // Texts are read first, before sections and groups.
                reader.ReadStartElement("TextSection");
                Device.TextManager.ReadFromXml(reader);
                reader.ReadStartElement("ConfigSectionList");
                // Both lists are cleared; tables are never added in this layout, so they stay
                // empty after the load.
                this.ClearSections();
                this.ClearTables();
                while (true)
                {
                    tag = reader.ReadElement();
                    if (tag == "\\ConfigSectionList")
                    {
                        break;
                    }
                    else if (tag == "ConfigSection")
                    {
                        // Sections go through AddSection, so a repeated Id silently replaces the
                        // earlier section here, unlike the V03 reader, which rejects it.
                        SectionClass section = SectionClass.CreateFromXml(reader);
                        this.AddSection(section);
                    }
                }
                reader.ReadStartElement("GroupList");
                // Groups are cleared only now, after the section list has been read.
                this.ClearGroups();
                while (true)
                {
                    tag = reader.ReadElement();
                    if (tag == "\\GroupList")
                    {
                        break;
                    }
                    else if (tag == "Group")
                    {
                        // A repeated group Id replaces the earlier group through AddGroup; no
                        // name, caption or section reference checks run in this layout.
                        GroupClass group = GroupClass.CreateFromXml(reader);
                        this.AddGroup(group);
                    }
                }
                // Captions are applied only after groups and sections are loaded, because
                // NotifyText walks both lists.
                this.NotifyText(Device.TextManager.CurrentTexts);
            }
            else
            {
                // The exception leaves whatever was loaded before the root tag untouched, because
                // no list has been cleared yet.
                throw new FormatException("Unknown file type " + tag);
            }
        }

        public void ReadFromXmlV03(CommonXmlReaderClass reader)
        {
            // A missing Version attribute defaults to 0 and so fails the check below.
            int version = reader.ReadIntAttribute("Version", 0);

            if (version != 3)
            {
                throw new FormatException("Root tag and version mismatch");
            }

            // Sets up the generated texts first, because sections, groups and tables resolve their
            // text ids while they are read.
            this.Device.TextManager.CreateForAutogeneration();

            TextsClass texts = this.Device.TextManager.CurrentTexts;
            // The fixed text ids 2 to 9 receive message texts on top of the generated text set,
            // and sections, groups and tables use these texts while they are read.
            texts.SetText(2, Texts.InvalidSection);
            texts.SetText(3, Texts.InvalidSectionSize);
            texts.SetText(4, Texts.InvalidSectionDataIgnored);
            texts.SetText(5, Texts.CouldNotSaveSection);
            texts.SetText(6, Texts.InvalidSectionDataRestoreFailed);
            texts.SetText(7, Texts.TeststateNotSet);
            texts.SetText(8, "Error message 1");
            texts.SetText(9, "Error message 2");

            // Sections are cleared before parsing, so if an exception is thrown partway through,
            // the manager keeps only the sections read so far.
            this.ClearSections();

            reader.ReadStartElement("Sections");

            List<string> sectionNames = new List<string>();
            List<int> sectionIds = new List<int>();

            while (true)
            {
                string tag = reader.ReadElement();
                if (tag == "\\Sections")
                {
                    break;
                }
                else if (tag == "Section")
                {
                    // Each section enforces its own name, id, element and size rules inside
                    // CreateFromXmlV03.
                    SectionClass section = SectionClass.CreateFromXmlV03(reader, this.Device.TextManager.CurrentTexts);
                    // Names and ids are checked before AddSection, because AddSection would
                    // otherwise silently replace a section with the same Id.
                    if (sectionNames.Contains(section.Name))
                    {
                        throw new FormatException(string.Format("Double SectionName: {0}", section.Name));
                    }
                    if (sectionIds.Contains(section.Id))
                    {
                        throw new FormatException(string.Format("Double SectionId: {0}", section.Id));
                    }
                    sectionNames.Add(section.Name);
                    sectionIds.Add(section.Id);
                    this.AddSection(section);
                    // Checked after the add, so the 60th section throws; at most 59 are allowed.
                    if (!(this.sectionList.Count < 60))
                    {
                        throw new FormatException("To many Sections");
                    }
                }
                else
                {
                    throw new FormatException("Unexpected Tag in Sections:" + tag);
                }
            }

            reader.ReadStartElement("Groups");
            // Groups are cleared after all sections are read, so the section-reference check below
            // sees the complete new section list.
            this.ClearGroups();
            List<String> groupNames = new List<String>();
            List<String> groupCaptions = new List<String>();
            List<int> groupIds = new List<int>();
            while (true)
            {
                string tag = reader.ReadElement();
                if (tag == "\\Groups")
                {
                    break;
                }
                else if (tag == "Group")
                {
                    // The group reads its captions through the current texts, which now include
                    // the fixed ids set above.
                    GroupClass group = GroupClass.CreateFromXmlV03(reader, this.Device.TextManager.CurrentTexts);
                    // Captions are compared as resolved text, so two different text ids with the
                    // same wording still count as duplicates.
                    string caption = this.Device.TextManager.CurrentTexts.GetText(group.TextId);
                    // Duplicate checks run before the section-reference check, so a duplicate
                    // caption is reported even if the group also refers to an unknown section.
                    if (groupCaptions.Contains(caption))
                    {
                        throw new FormatException("Double GroupCaption");
                    }
                    if (groupNames.Contains(group.Name))
                    {
                        throw new FormatException("Double GroupName");
                    }
                    if (groupIds.Contains(group.Id))
                    {
                        throw new FormatException("Double GroupId");
                    }
                    // A group may only refer to sections that were read earlier in this file.
                    foreach (int sectionId in group.GetSectionIds())
                    {
                        // Each section id of the group is looked up in the full section list; a
                        // group with no section ids passes this check.
                        bool found = false;
                        foreach (SectionClass section in sectionList)
                        {
                            if (section.Id == sectionId)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            throw new FormatException("Invalid Id used in Group");
                        }
                    }
                    groupCaptions.Add(caption);
                    groupNames.Add(group.Name);
                    groupIds.Add(group.Id);
                    // The name, caption and id lists are updated only after every check has
                    // passed.
                    this.AddGroup(group);
                }
                else
                {
                    throw new FormatException("unexpected tag in groups:" + tag);
                }
            }

            // The Tables block is optional; any other tag here is consumed and ignored. The tables
            // are cleared either way.
            string tag2 = reader.ReadElement();
            // Clearing here, before the tag test, means a file without a Tables block ends with no
            // tables, even if tables were loaded earlier.
            this.ClearTables();
            if (tag2 == "Tables")
            {
                List<string> tableNames = new List<string>();
                List<string> tableCaptions = new List<string>();
                // tableNumber is the next number expected; the first table must be 0.
                int tableNumber = 0;
                while (true)
                {
                    string tag3 = reader.ReadElement();
                    if (tag3 == "\\Tables")
                    {
                        break;
                    }
                    else if (tag3 == "Table")
                    {
                        TableClass table = TableClass.CreateFromXmlV03(reader, this.Device.TextManager.CurrentTexts);
                        if (tableCaptions.Contains(table.Caption))
                        {
                            // Table captions here come from table.Caption directly, while group
                            // captions above are resolved through the text manager.
                            throw new FormatException("Double TableCaption: " + table.Caption);
                        }
                        if (tableNames.Contains(table.Name))
                        {
                            throw new FormatException("Double TableName: " + table.Name);
                        }
                        // Tables must be numbered 0, 1, 2 and so on in file order.
                        if (table.Number != tableNumber)
                        {
                            throw new FormatException("Wrong TableNumber: " + table.Number);
                        }
                        tableNumber++;
                        tableCaptions.Add(table.Caption);
                        tableNames.Add(table.Name);

                        AddTable(table);
                    }
                    else
                    {
                        throw new FormatException("unexpected tag in Tables:" + tag3);
                    }
                }
            }

            // All three lists are complete here, so every group and section element gets its
            // caption from the current texts.
            this.NotifyText(this.Device.TextManager.CurrentTexts);
        }

        public ResultClass ReadFromXmlFile(PathClass filePath)
        {
            // A ResultClass built from true is used here as success; each check below can replace
            // it with an error result carrying a message.
            ResultClass result = true;
            if (FileUtilities.Exists(filePath))
            {
                CommonXmlReaderClass reader = new CommonXmlReaderClass();
                // The file is decoded with Encoding.Default, and ReadFromXml is called back with
                // the reader positioned at the file.
                result = reader.LoadFromFile(filePath, this.ReadFromXml, Encoding.Default);
                if (result)
                {
                    // The group ids in the file name must match the groups and tables inside. An
                    // unlisted group overwrites the result, and leftover file name ids override
                    // that result.
                    List<int> groupIds = this.GetGroupIdsFromFileName(filePath);
                    for (int i = 0; i < this.groupList.Count; i++)
                    {
                        // Example: in ConfigGroup-1-5.xml the name holds [1, 5]. Groups 1 and 2
                        // remove 1 and report 2 as not in the name, and a table with TableId 5
                        // then removes 5.
                        int groupId = this.groupList[i].Id;
                        if (groupIds.Contains(groupId))
                        {
                            groupIds.Remove(groupId);
                        }
                        else
                        {
                            result = new ResultClass(string.Format(Texts.InvalidGroupnumberInFile, groupId));
                        }
                    }
                    foreach (TableClass table in this.tableList)
                    {
                        // Tables are matched by TableId, not by Number, and a table missing from
                        // the file name is not reported.
                        if (groupIds.Contains(table.TableId))
                        {
                            groupIds.Remove(table.TableId);
                        }
                    }
                    // Example: ConfigGroup-1-5-8.xml holding only group 1 and no tables leaves [5,
                    // 8], so the plural message "5, 8" replaces any earlier group error.
                    if (groupIds.Count > 1)
                    {
                        StringBuilder strInvalidGroupNumbers = new StringBuilder();
                        for (int i = 0; i < groupIds.Count; i++)
                        {
                            strInvalidGroupNumbers.Append(groupIds[i]);
                            if (i < groupIds.Count - 1)
                            {
                                strInvalidGroupNumbers.Append(", ");
                            }
                        }
                        result = new ResultClass(string.Format(Texts.InvalidGroupnumbersInFilename, strInvalidGroupNumbers.ToString()));
                    }
                    else if (groupIds.Count > 0)
                    {
                        // A single leftover id uses the singular message.
                        result = new ResultClass(string.Format(Texts.InvalidGroupnumberInFilename, groupIds[0]));
                    }
                }
            }
            else
            {
                // A missing file keeps a true result and only sets ErrorMessage.
                result.ErrorMessage = string.Format(Texts.ConfigXmlFileNotFound, filePath);
            }
            return result;
        }

        public ResultClass ReadFromStream(Stream stream)
        {
            CommonXmlReaderClass reader = new CommonXmlReaderClass();
            // No file name check runs for a stream, because there is no name to take group ids
            // from.
            return reader.LoadFromStream(stream, this.ReadFromXml);
        }

        public ResultClass ReadFromXmlFile(IList<int> groupIds, PathClass directory)
        {
            // The directory given here replaces the default XmlPath directory in the built name.
            PathClass filePath = GetXmlFilePath(groupIds, directory);
            return this.ReadFromXmlFile(filePath);
        }

        public PathClass GetXmlFilePath(IList<int> groupIds, PathClass directory)
        {
            PathClass filePath = SectionManagerClass.GetDefaultXmlFilePath(groupIds);
            filePath = filePath.ReplaceDirectory(directory);
            return filePath;
        }

        public PathClass GetXmlFilePath(int groupId, PathClass directory)
        {
            PathClass filePath = SectionManagerClass.FindXmlFile(directory, groupId);
            // FindXmlFile signals no match by returning the directory; that case is mapped to an
            // empty path.
            if (String.Equals(filePath, directory))
            {
                filePath = new PathClass("");
            }
            return filePath;
        }

        public ResultClass ReadFromXmlFile(IList<int> groupIds)
        {
            PathClass filePath = SectionManagerClass.GetDefaultXmlFilePath(groupIds);
            return this.ReadFromXmlFile(filePath);
        }

        public ResultClass ReadFromXmlFile(int groupId, PathClass directory)
        {
            // FindXmlFile's no-match value, the directory itself, is passed on unchanged to the
            // path overload.
            PathClass filePath = SectionManagerClass.FindXmlFile(directory, groupId);
            return this.ReadFromXmlFile(filePath);
        }

        public ResultClass ReadFromXmlFile(int groupId)
        {
            PathClass filePath = SectionManagerClass.FindXmlFile(DirectoryConstants.XmlPath, groupId);
            // An empty FileName leads to a not-found result that names the group id, instead of a
            // load attempt.
            if (filePath.FileName != "")
            {
                return ReadFromXmlFile(filePath);
            }
            else
            {
                return new ResultClass(string.Format(Texts.ConfigXmlFileNotFound2, groupId));
            }
        }

        /// <summary>
        /// Replaces any section with the same Id, and the replacement moves to the end of the list.
        /// </summary>
        public void AddSection(SectionClass section)
        {
            // A linear search by Id finds at most one earlier section, because every add removes
            // any match first.
            SectionClass sectionExist = null;
            foreach (SectionClass element in this.sectionList)
            {
                if (element.Id == section.Id)
                {
                    sectionExist = element;
                    break;
                }
            }
            if (sectionExist != null)
            {
                this.sectionList.Remove(sectionExist);
            }
            // The new section is appended, so after a replacement it sits at the end of the list
            // and not at the old position.
            this.sectionList.Add(section);
        }

        public void AddGroup(GroupClass group)
        {
            // Same replace-by-Id rule as AddSection, and the new group moves to the end of the
            // list.
            GroupClass groupExist = null;
            foreach (GroupClass element in this.groupList)
            {
                if (element.Id == group.Id)
                {
                    groupExist = element;
                    break;
                }
            }
            if (groupExist != null)
            {
                this.groupList.Remove(groupExist);
            }
            this.groupList.Add(group);
        }

        public void AddTable(TableClass table)
        {
            // Tables are keyed by Number, not by TableId or Name.
            TableClass tableExist = null;
            foreach (TableClass element in this.tableList)
            {
                if (element.Number == table.Number)
                {
                    tableExist = element;
                    break;
                }
            }
            if (tableExist != null)
            {
                this.tableList.Remove(tableExist);
            }
            this.tableList.Add(table);
        }

        #region ITextSupport Members

        public IList<ushort> GetTextIds()
        {
            // Presizes the list for one text id per group plus one per element.
            int count = this.groupList.Count;
            foreach (SectionClass section in this.sectionList)
            {
                count += section.GetElementCount();
            }
            List<ushort> result = new List<ushort>(count);
            // Order is every group's text id in group order, then each section's element text ids
            // in section and element order.
            foreach (GroupClass group in this.groupList)
            {
                result.Add(group.TextId);
            }
            foreach (SectionClass section in this.sectionList)
            {
                result.AddRange(section.GetTextIds());
            }
            return result.AsReadOnly();
        }

        public void NotifyText(TextsClass texts)
        {
            // Group captions are set directly; each section passes the texts on to its elements.
            foreach (GroupClass group in this.groupList)
            {
                group.Text = texts.GetText(group.TextId);
            }
            foreach (SectionClass section in this.sectionList)
            {
                section.NotifyText(texts);
            }
        }

        #endregion

        public void ClearGroups()
        {
            // The three Clear methods are independent; the readers call them at different points
            // so that checks can still see lists that were already read.
            this.groupList.Clear();
        }

        public void ClearTables()
        {
            this.tableList.Clear();
        }

        public void ClearSections()
        {
            this.sectionList.Clear();
        }
        #region private
        /// <summary>
        /// Expects a name like ".../ConfigGroup-3-7.xml", with the match ignoring case. The last 4
        /// characters are removed as ".xml", and the "-"-separated parts that remain are parsed as
        /// ints.
        /// </summary>
        private List<int> GetGroupIdsFromFileName(string fileName)
        {
            List<int> result = new List<int>();
            // Lowercasing makes the prefix match ignore case, and the ids are plain digits, so
            // lowercasing does not change them.
            fileName = fileName.ToLower();
            string baseName = "configgroup-";
            int pos = fileName.IndexOf(baseName);
            // Without the prefix the list is empty, so ReadFromXmlFile then reports every loaded
            // group as not in the file name.
            if (pos < 0)
            {
                return result;
            }
            // Example: ".../ConfigGroup-3-7.xml" becomes ".../configgroup-3-7" here, and then
            // "3-7" after the prefix and everything before it are removed.
            fileName = fileName.Remove(fileName.Length - 4, 4);
            fileName = fileName.Remove(0, pos + baseName.Length);
            // RemoveEmptyEntries drops empty parts, so "3--7" also gives [3, 7].
            string[] ids = fileName.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string strId in ids)
            {
                result.Add(ParseExtensions.ParseInt32(strId));
            }
            return result;
        }
        #endregion
    }
}
