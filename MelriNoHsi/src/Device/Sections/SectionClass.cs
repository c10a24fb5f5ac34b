/*
 * Holds the ordered elements of one configuration section and moves them between three forms: a
 * packed binary element list with option list, XML, and a data buffer made of each element's data
 * in list order. Each CreateFrom method fills the element list and then calls BuildLists, and the
 * binary and V03 paths also call BuildCheckLists, to attach the items that follow each list or
 * checklist element. ReadDataFromBuffer and WriteDataToBuffer exchange values in the same order
 * and with the same per-element sizes that GetDataSize adds up. The option list writer packs
 * Hidden flags and then ReadOnly flags in the bit layout that CreateFromBuffer reads back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    public sealed class SectionClass : ITextSupport
    {
        /// <summary>
        /// Order matters here: it is the order of the data buffer, the order of bits in the option
        /// list, and list items must directly follow their list element.
        /// </summary>
        private List<ElementClass> elementList = new List<ElementClass>();

        public int GetElementCount()
        {
            return this.elementList.Count;
        }

        /// <summary>
        /// The index follows list order; an index outside 0 to count minus 1 throws
        /// ArgumentOutOfRangeException from the List indexer.
        /// </summary>
        public ElementClass GetElement(int index)
        {
            return this.elementList[index];
        }

        /// <summary>
        /// Linear search that returns the first element whose Name matches exactly, or null if none
        /// does; later elements with the same name are never reached.
        /// </summary>
        public ElementClass GetElementByName(string name)
        {
            ElementClass result = null;
            foreach (ElementClass element in elementList)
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
        /// Same first-match linear search as GetElementByName, but comparing Id; returns null when
        /// nothing matches.
        /// </summary>
        public ElementClass GetElementById(string id)
        {
            ElementClass result = null;
            foreach (ElementClass element in elementList)
            {
                if (element.Id == id)
                {
                    result = element;
                    break;
                }
            }
            return result;
        }

        #region ITextSupport Members

        public string Text
        {
            get
            {
                // The section text is the Caption of the first element only when that element is a
                // label; an empty section, or one that starts with any other kind, yields
                // "missing".
                string result = "missing";
                if (this.elementList.Count > 0)
                {
                    LabelElementClass label = this.elementList[0] as LabelElementClass;
                    if (label != null)
                    {
                        result = label.Caption;
                    }
                }
                return result;
            }
        }

        #endregion

        public string Name { get; set; }
        public int Id { get; set; }
        public string Hint { get; set; }

        #region get data from section or fill data into a section (SendConfigSection... or SetConfigSection...)
        /// <summary>
        /// Sum of every element's data size, which is the exact byte count this section's data
        /// buffer must have for ReadDataFromBuffer to succeed.
        /// </summary>
        public int GetDataSize()
        {
            int size = 0;
            foreach (ElementClass element in elementList)
            {
                size += element.GetDataSize();
            }
            return size;
        }

        public void ReadDataFromBuffer(BufferReaderClass reader)
        {
            // The minimum is checked up front so no element starts reading a short buffer; surplus
            // bytes can only be detected after every element has read its share.
            if (reader.UnreadBytes < this.GetDataSize())
            {
                throw new FormatException("Not enough data bytes for section.");
            }
            StringBuilder errorText = new StringBuilder();
            foreach (ElementClass element in elementList)
            {
                // An element that throws IndexOutOfRangeException is recorded by name and the loop
                // moves on, so the remaining elements still load; any other exception type
                // propagates at once.
                try
                {
                    element.ReadDataFromBuffer(reader);
                }
                catch (IndexOutOfRangeException)
                {
                    if (errorText.Length > 0)
                    {
                        // AppendLine(",") puts a comma and a line break between names, so two
                        // failing elements A and B produce "A," followed by "B" on the next line.
                        errorText.AppendLine(",");
                    }
                    errorText.Append(element.Name);
                }
            }
            // The surplus-bytes check runs before the collected element errors are reported, so it
            // is the exception thrown when both apply.
            if (reader.UnreadBytes > 0)
            {
                throw new FormatException("Too many data bytes for section.");
            }
            if (errorText.Length > 0)
            {
                throw new IndexOutOfRangeException(errorText.ToString());
            }
        }

        /// <summary>
        /// Writes each element's data in the same order ReadDataFromBuffer reads it, so the two
        /// methods round-trip a section.
        /// </summary>
        public void WriteDataToBuffer(BufferWriterClass writer)
        {
            foreach (ElementClass element in elementList)
            {
                element.WriteDataToBuffer(writer);
            }
        }
        #endregion

        #region send ConfigSectionElements and ConfigSectionOptions to InitTerminal
        /// <summary>
        /// Each element writes its own descriptor entry; CreateFromBuffer expects the total to be a
        /// multiple of 4 bytes, one entry per element.
        /// </summary>
        public void WriteElementListToBuffer(BufferWriterClass writer)
        {
            foreach (ElementClass element in elementList)
            {
                element.WriteToElementList(writer);
            }
        }

        /// <summary>
        /// Writes two bit-packed blocks, Hidden flags first and then ReadOnly flags, each starting
        /// at bit position 0 for the first element, with eight elements per byte. With 10 elements
        /// each block takes 2 bytes (8 bits plus 2), so 4 bytes in all; with 8 elements each block
        /// is exactly 1 byte.
        /// </summary>
        public void WriteOptionListToBuffer(BufferWriterClass writer)
        {
            byte value = 0;
            byte bitPos = 0;
            bool bdone = false;
            foreach (ElementClass element in elementList)
            {
                // bdone records whether the last element just closed a byte. A partly filled byte
                // is then flushed after the loop, while a full byte is not written twice.
                bdone = false;
                value = BitCoding.Set(value, bitPos, element.Hidden);
                bitPos++;
                if (bitPos > 7)
                {
                    writer.WriteByte(value);
                    bitPos = 0;
                    value = 0;
                    bdone = true;
                }
            }
            // With an empty element list bdone stays false, so each block still writes one zero
            // byte; this matches the one option byte per block that CreateFromBuffer requires for
            // zero elements.
            if (!bdone)   // not all bits from value used
            {
                writer.WriteByte(value);
                // The reset makes the ReadOnly block start at bit 0 of a fresh byte instead of
                // continuing the last Hidden byte.
                bitPos = 0;
                value = 0;
            }
            foreach (ElementClass element in elementList)
            {
                bdone = false;
                value = BitCoding.Set(value, bitPos, element.ReadOnly);
                bitPos++;
                if (bitPos > 7)
                {
                    writer.WriteByte(value);
                    bitPos = 0;
                    value = 0;
                    bdone = true;
                }
            }
            if (!bdone)   // not all bits used
            {
                writer.WriteByte(value);
            }
        }
        #endregion

        #region create from file/xml
        /// <summary>
        /// Rebuilds a section from its binary element list and option list, setting only the Id;
        /// Name and Hint stay unset.
        /// </summary>
        public static SectionClass CreateFromBuffer(int id, BufferReaderClass elementReader, BufferReaderClass optionReader)
        {
            SectionClass result = new SectionClass();
            result.Id = id;
            // Each element entry is 4 bytes, so a 40-byte element list gives 10 elements.
            int countElements = elementReader.UnreadBytes / 4;
            // Option bytes per flag block, rounded up. Ten elements give 9 / 8 + 1 = 2, eight give
            // 1, and zero give 1 because -1 / 8 truncates to 0.
            int countOptions = (countElements - 1) / 8 + 1;
            if (elementReader.UnreadBytes % 4 != 0)
            {
                throw new FormatException("Length of element list must be multiple of 4");
            }
            // The option list must hold the Hidden block followed by the ReadOnly block, each
            // countOptions bytes long; extra trailing bytes are not rejected.
            if (optionReader.UnreadBytes < 2 * countOptions)
            {
                throw new FormatException("not enough entries in option list");
            }
            for (int i = 0; i < countElements; i++)
            {
                ElementClass element = ElementClass.CreateFromBuffer(elementReader);
                result.elementList.Add(element);
            }
            int j = 0;
            for (int k = 0; k < countOptions; k++)
            {
                int bitValue = 1;
                int option = optionReader.ReadByte();
                // Bit 0 of each option byte belongs to the next element in order, and unused high
                // bits in the last byte are ignored.
                for (int l = 0; l < 8 && j < countElements; l++)
                {
                    result.elementList[j].Hidden = (option & bitValue) != 0;
                    j++;
                    bitValue = bitValue << 1;
                    if (j >= countElements)
                    {
                        break;
                    }
                }
            }
            // Starts again at the first element for the ReadOnly block, which directly follows the
            // Hidden block in optionReader.
            j = 0;
            for (int k = 0; k < countOptions; k++)
            {
                int bitValue = 1;
                int option = optionReader.ReadByte();
                for (int l = 0; l < 8 && j < countElements; l++)
                {
                    result.elementList[j].ReadOnly = (option & bitValue) != 0;
                    j++;
                    bitValue = bitValue << 1;
                    if (j >= countElements)
                    {
                        break;
                    }
                }
            }
            // The flags must already be set at this point, because BuildLists and BuildCheckLists
            // add each item to its list together with its Hidden flag.
            result.BuildLists();
            result.BuildCheckLists();

            return result;
        }

        /// <summary>
        /// Reads the attributes and then consumes tags until the closing ConfigSection tag,
        /// skipping any tag other than Element. A missing Id defaults to -1, and a missing Name or
        /// Hint defaults to empty.
        /// </summary>
        public static SectionClass CreateFromXml(CommonXmlReaderClass reader)
        {
            SectionClass result = new SectionClass();
            result.Id = reader.ReadIntAttribute("Id", -1);
            result.Name = reader.ReadStringAttribute("Name", "");
            result.Hint = reader.ReadStringAttribute("Hint", "");
            while (true)
            {
                string tag = reader.ReadElement();
                if (tag == "\\ConfigSection")
                {
                    break;
                }
                else if (tag == "Element")
                {
                    ElementClass element = ElementClass.CreateFromXml(reader);
                    result.elementList.Add(element);
                }
            }
            result.BuildLists();
            return result;
        }

        /// <summary>
        /// Stricter XML form. It requires a non-empty name that passes ValidateStrictName and an Id
        /// from 0 to 255, ends at the closing Section tag and throws on any other tag.
        /// </summary>
        public static SectionClass CreateFromXmlV03(CommonXmlReaderClass reader, TextsClass text)
        {
            SectionClass result = new SectionClass();
            result.Id = reader.ReadIntAttribute("Id", -1);
            result.Name = reader.ReadStringAttribute("Name", "");
            result.Hint = "";
            if (result.Name == "")
            {
                throw new FormatException("Missing Name in Section");
            }
            var resultName = Validator.ValidateStrictName(result.Name);
            if (!resultName)
            {
                throw new FormatException("Invalid Name in Section");
            }
            if (result.Id < 0 || result.Id > 255)
            {
                throw new FormatException("Invalid Id in Section");
            }
            // elementNames must be unique across the whole section, while listItemNames and
            // listItemCaptions only need to be unique within the current list, since both are
            // cleared whenever a ListElementClass arrives.
            List<string> elementNames = new List<string>();
            List<string> listItemCaptions = new List<string>();
            List<string> listItemNames = new List<string>();

            while (true)
            {
                string tag = reader.ReadElement();
                if (tag == "\\Section")
                {
                    break;
                }
                else if (tag == "Element")
                {
                    ElementClass element = ElementClass.CreateFromXmlV03(reader, text);
                    // List items are checked only against the current list's items, labels and
                    // dividers are not checked, and every other element needs a name that is
                    // unique in the section.
                    if (element is ListItemElementClass)
                    {
                        if (listItemNames.Contains(element.Name))
                        {
                            throw new FormatException(string.Format("Double ListItemName ({0}) in Section ({1})", element.Name, result.Name));
                        }
                        if (listItemCaptions.Contains(element.Caption))
                        {
                            throw new FormatException(string.Format("Double ListItemCaption ({0}) in Section ({1})", element.Caption, result.Name));
                        }
                        listItemNames.Add(element.Name);
                        listItemCaptions.Add(element.Caption);
                    }
                    else if (element is LabelElementClass || element is DividerElementClass)
                    {
                        // no check need
                    }
                    else
                    {
                        if (element is ListElementClass)
                        {
                            listItemCaptions.Clear();
                            listItemNames.Clear();
                        }
                        if (elementNames.Contains(element.Name))
                        {
                            throw new FormatException(string.Format("Double ElementName ({0}) in Section ({1})", element.Name, result.Name));
                        }
                        elementNames.Add(element.Name);
                    }
                    // The count is checked before adding, so a section holds at most 60 elements
                    // and the 61st throws.
                    if (!(result.elementList.Count < 60))
                    {
                        throw new FormatException("To much Elements in Section");
                    }
                    result.elementList.Add(element);
                }
                else
                {
                    throw new FormatException("Unexpected Tag in Section:" + tag);
                }
            }
            if (!(result.elementList.Count > 0))
            {
                throw new FormatException("Empty Section");
            }
            // The summed data size must be from 1 to 249 bytes, so a section whose elements
            // contribute no data bytes is rejected here as well.
            int size = result.GetDataSize();
            if (!(size > 0 && size <= 249))
            {
                throw new FormatException("Invalid SectionSize");
            }

            result.BuildLists();
            result.BuildCheckLists();

            return result;
        }

        #endregion

        /// <summary>
        /// Returns one TextId per element in list order, duplicates included, as a read-only view.
        /// </summary>
        public IList<ushort> GetTextIds()
        {
            List<ushort> result = new List<ushort>();
            foreach (ElementClass element in elementList)
            {
                result.Add(element.TextId);
            }
            return result.AsReadOnly();
        }

        /// <summary>
        /// Overwrites every element's Caption with the text found for its TextId, labels and list
        /// items included.
        /// </summary>
        public void NotifyText(TextsClass texts)
        {
            foreach (ElementClass element in this.elementList)
            {
                string newText = texts.GetText(element.TextId);
                element.Caption = newText;
            }
        }

        /// <summary>
        /// Checks and builds list groups: a ListElementClass with Count n must be followed directly
        /// by n ListItemElementClass entries, each added with its Hidden flag. For example, a list
        /// at index 2 with Count 3 takes the items at 3, 4 and 5; BuildVisibleItems then runs and
        /// scanning resumes normally at 6.
        /// </summary>
        private void BuildLists()
        {
            ListElementClass listContainer = null;
            int listIndex = 0;
            foreach (ElementClass element in elementList)
            {
                if (listContainer != null)
                {
                    ListItemElementClass listItem = element as ListItemElementClass;
                    if (listItem == null)
                    {
                        throw new FormatException("List Item Element expected.");
                    }
                    listContainer.AddItem(listItem, listItem.Hidden);
                    listIndex++;
                    if (listIndex == listContainer.Count)
                    {
                        listContainer.BuildVisibleItems();
                        listContainer = null;
                    }
                }
                else
                {
                    // A list item met outside a list group is an error.
                    ListItemElementClass listItem = element as ListItemElementClass;
                    if (listItem != null)
                    {
                        throw new FormatException(string.Format("ListItemElement does not  belong to ListElement ({0})", element.Name));
                    }
                    listContainer = element as ListElementClass;
                    if (listContainer != null)
                    {
                        // The items are cleared before regrouping, but Count is checked
                        // afterwards, so the list's Count must be from 1 to 63.
                        listContainer.Clear();
                        listIndex = 0;
                        if (!(listContainer.Count > 0 && listContainer.Count < 64))
                        {
                            throw new FormatException("ListItemCount smaller 1 or greater 64");
                        }
                    }
                }
            }
            // The element list ended before the open list received Count items.
            if (listContainer != null)
            {
                throw new FormatException("Not enough entries for list element.");
            }
        }


        /// <summary>
        /// Applies the same grouping rules as BuildLists to CheckListElementClass and the
        /// CheckListItemElementClass entries that follow it.
        /// </summary>
        private void BuildCheckLists()
        {
            CheckListElementClass listContainer = null;
            int listIndex = 0;
            foreach (ElementClass element in elementList)
            {
                if (listContainer != null)
                {
                    CheckListItemElementClass listItem = element as CheckListItemElementClass;
                    if (listItem == null)
                    {
                        throw new FormatException("Checklist Item Element expected.");
                    }
                    listContainer.AddItem(listItem, listItem.Hidden);
                    listIndex++;
                    if (listIndex == listContainer.Count)
                    {
                        listContainer.BuildVisibleItems();
                        listContainer = null;
                    }
                }
                else
                {
                    CheckListItemElementClass listItem = element as CheckListItemElementClass;
                    if (listItem != null)
                    {
                        throw new FormatException(string.Format("ListItemElement does not  belong to ListElement ({0})", element.Name));
                    }
                    listContainer = element as CheckListElementClass;
                    if (listContainer != null)
                    {
                        listContainer.Clear();
                        listIndex = 0;
                        if (!(listContainer.Count > 0 && listContainer.Count < 64))
                        {
                            throw new FormatException("ListItemCount smaller 1 or greater 64");
                        }
                    }
                }
            }
            if (listContainer != null)
            {
                throw new FormatException("Not enough entries for list element.");
            }
        }
    }
}
