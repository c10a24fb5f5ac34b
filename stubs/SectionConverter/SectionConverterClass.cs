/*
 * A plain stand-in for a maker's section converter plugin (a separately shipped, device-generation
 * specific DLL), for the stand-in sensor of stubs/HsiSensor - not a real converter. MelriNoHsiForms's
 * ConverterDialog finds it through PluginManagerClass as an ISectionConvert in the program's
 * directory. It converts the groups of the sensor's old configuration (stubs/HsiSensor/Xml/
 * ConfigGroup-1-2.xml) into those of its next generation (ConfigGroup-11-12.xml): each element of
 * the destination group takes the value of the source group's element with the same name when it
 * accepts it (ValidateData); list elements take the item of the same name. Others keep their values.
 */
using System.Collections.Generic;

using MelriNo.Hsi.Device.Sections;
using MelriNo.Hsi.Device.Sections.Forms;
using MelriNo.Plugin;

namespace Stubs.SectionConverter
{
    /// <summary>
    /// Converts the groups of the stand-in sensor's old configuration into its new one.
    /// </summary>
    [Plugin(typeof(ISectionConvert), "Stand-in", "1.0")]
    public class SectionConverterClass : ISectionConvert
    {
        /// <summary>
        /// Old group id to new group id: measurement settings 1 to 11, display settings 2 to 12.
        /// </summary>
        private static readonly GroupConvertionStruct[] convertions =
        {
            new GroupConvertionStruct { From = 1, To = 11 },
            new GroupConvertionStruct { From = 2, To = 12 },
        };

        public string Description
        {
            get { return "Converts the stand-in HSI sensor's groups 1 and 2 into groups 11 and 12"; }
        }

        public string DisplayName
        {
            get { return "Stand-in sensor converter"; }
        }

        public IList<GroupConvertionStruct> GetAvailableConvertions()
        {
            return new List<GroupConvertionStruct>(convertions);
        }

        public void Convert(SectionManagerClass source, SectionManagerClass destination, GroupConvertionStruct convertion)
        {
            IList<SectionClass> sourceSections = source.GetSectionsByGroupId(convertion.From);
            foreach (SectionClass section in destination.GetSectionsByGroupId(convertion.To))
            {
                for (int index = 0; index < section.GetElementCount(); index++)
                {
                    ElementClass element = section.GetElement(index);
                    ElementClass from = element.GetDataSize() > 0 ? Find(sourceSections, element.Name) : null;
                    if (from == null)
                    {
                        continue;
                    }
                    ListElementClass list = element as ListElementClass;
                    if (list != null && from is ListElementClass)
                    {
                        string item = ((ListElementClass)from).GetValue();
                        foreach (ListItemElementClass visible in list.VisibleItems)
                        {
                            if (visible.Name == item)
                            {
                                list.SetValue(item);
                            }
                        }
                    }
                    else if (list == null && element.ValidateData(from.Data))
                    {
                        element.Data = from.Data;
                    }
                }
            }
        }

        /// <summary>
        /// The element with data of the given name in the sections, or null.
        /// </summary>
        private static ElementClass Find(IList<SectionClass> sections, string name)
        {
            foreach (SectionClass section in sections)
            {
                ElementClass element = section.GetElementByName(name);
                if (element != null && element.GetDataSize() > 0)
                {
                    return element;
                }
            }
            return null;
        }
    }
}
