using System;
using System.IO;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Sections;
using MelriNo.Hsi.Device.Sections.Forms;
using MelriNo.Io;
using MelriNo.Plugin;
using Xunit;

namespace MelriNo.Tests.Hsi
{
    public class ConverterJobTests
    {
        private static SectionManagerClass Structure(string name)
        {
            SectionManagerClass manager = new DeviceClass().SectionManager;
            ResultClass result = new CommonXmlReaderClass().LoadFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Xml", name), manager.ReadFromXml);
            Assert.True(result, result.ErrorMessage + " " + result.Details);
            return manager;
        }

        [Fact]
        public void SavedOldGroupIsConvertedByThePluginFoundInTheDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "hsi-converter-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SectionConverter.dll"), Path.Combine(dir, "SectionConverter.dll"));
            var plugins = new PluginManagerClass { IsAutoSetupEnabled = true };
            plugins.PluginSearchPaths.Add(dir);
            plugins.SupportedPluginTypes.Add(typeof(ISectionConvert));
            plugins.Refresh();
            ISectionConvert converter = Assert.IsAssignableFrom<ISectionConvert>(Assert.Single(plugins.InstalledPlugins).Instance);
            var convertion = new GroupConvertionStruct { From = 1, To = 11 };
            Assert.Contains(convertion, converter.GetAvailableConvertions());

            SectionManagerClass old = Structure("ConfigGroup-1-2.xml");
            old.GetSectionById(1).GetElementByName("FilterTime").Data = "2.5";
            string saved = Path.Combine(dir, "demo-1.html");
            Assert.True(HtmlWriter.SaveToFile(saved, old, old.GetGroupById(1), "HSIDEMO"));
            SectionManagerClass source = Structure("ConfigGroup-1-2.xml");
            Assert.True(HtmlReader.LoadFromFile(saved, source, source.GetGroupById(1)));

            SectionManagerClass converted = Structure("ConfigGroup-11-12.xml");
            converter.Convert(source, converted, convertion);
            string written = Path.Combine(dir, "demo-11.html");
            Assert.True(HtmlWriter.SaveToFile(written, converted, converted.GetGroupById(11), "HSIDEMO"));
            SectionManagerClass result = Structure("ConfigGroup-11-12.xml");
            result.CrcInHtmlRequired = result.TreatInvalidCrcInHtmlAsError = true;
            Assert.True(HtmlReader.LoadFromFile(written, result, result.GetGroupById(11)));
            Assert.Equal(2.5, double.Parse(result.GetSectionById(11).GetElementByName("FilterTime").Data));   // the old group's value, written to the new group
        }
    }
}
