using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelriNo.Forms;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Sections;
using MelriNo.Hsi.Device.Sections.Forms;
using MelriNo.Hsi.Jobs;
using MelriNo.Io;
using Xunit;

namespace MelriNo.Tests.Hsi
{
    /// <summary>
    /// MelriNoHsiForms's parameter and measured value paths over a scripted byte peer (tests/Hsi DevicePortClass):
    /// one section (id 1: Int16 with one decimal, Bool) in group 7, one Int16 channel with minimum and maximum.
    /// </summary>
    public class HsiFormsTests
    {
        private byte[] section1 = { 10, 0, 0 };
        private readonly List<byte[]> measuredRequests = new List<byte[]>();

        private byte[] Answer(char address, byte number, byte[] data)
        {
            switch ((MessageNumberEnum)number)
            {
                case MessageNumberEnum.GroupLists: return data.Length == 0 ? new byte[] { 1 } : new byte[] { 7, 0, 0, 0, 1 };
                case MessageNumberEnum.SectionElements: return new byte[] { 0, 0, 6, 1, 0, 0, 13, 0 };
                case MessageNumberEnum.SectionOptions: return new byte[] { 0, 0 };
                case MessageNumberEnum.SectionDataToMaster: return section1;
                case MessageNumberEnum.SectionDataToSlave: section1 = data.Skip(1).ToArray(); return new byte[] { 0, 0 };
                case MessageNumberEnum.MeasuredValues:
                    measuredRequests.Add(data);
                    short value = (short)(100 + measuredRequests.Count);
                    short minimum = data.Length > 0 ? value : (short)-5;
                    return BitConverter.GetBytes(value).Concat(BitConverter.GetBytes(minimum)).Concat(BitConverter.GetBytes((short)456)).ToArray();
                case MessageNumberEnum.DeviceInfos:
                    ushort block = BitConverter.ToUInt16(data, 0);
                    if (block == 0) return new byte[] { 2, 0, 0, 0 }.Concat(new byte[12]).ToArray();
                    if (block == 16) return new byte[] { 0, 0x10, 1, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0 };
                    byte[] channel = BitConverter.GetBytes(-1000).Concat(BitConverter.GetBytes(1000)).Concat(new byte[4])
                        .Concat(new byte[18]).Concat(new byte[] { 1, 2 }).ToArray();
                    return channel.Skip(block - 32).Take(16).ToArray();
                default: return new byte[] { 0 };
            }
        }

        [Fact]
        public void SectionIsReadIntoThePageAndTheEditedValueWrittenBack()
        {
            DeviceClass device = new DevicePortClass { Answer = Answer }.Connect();
            Assert.True(new ReceiveSectionJobClass(device, 1).Execute());
            SectionClass section = device.SectionManager.GetSectionById(1);
            var page = new PageClass("Section", "", 2);
            var adapter = new AdapterClass(section, page);
            adapter.InsertControlsIntoDialog(null);
            adapter.WriteDataToDialog();
            ElementClass number = section.GetElement(0);
            Assert.Equal("1", page.GetText(number.Id));

            page.SetText(number.Id, "2.5");
            page.SetChecked(section.GetElement(1).Id, true);
            adapter.ReadDataFromDialog();
            ResultClass result = new TransmitSectionDataJobClass(device, new List<int> { 1 }).Execute();

            Assert.True(result, result.ErrorMessage);
            Assert.Equal(new byte[] { 25, 0, 1 }, section1);
        }

        [Fact]
        public void UnterminatedStringIsReadOverItsWholeLength()
        {
            DeviceClass device = new DevicePortClass
            {
                Answer = (address, number, data) =>
                    (MessageNumberEnum)number == MessageNumberEnum.SectionElements ? new byte[] { 0, 0, 22, 6 }
                    : (MessageNumberEnum)number == MessageNumberEnum.SectionDataToMaster ? System.Text.Encoding.ASCII.GetBytes("HSI-12")
                    : Answer(address, number, data)
            }.Connect();

            ResultClass result = new ReceiveSectionJobClass(device, 1).Execute();

            Assert.True(result, result.ErrorMessage);
            Assert.Equal("HSI-12", device.SectionManager.GetSectionById(1).GetElement(0).Data);
        }

        [Fact]
        public void GroupSavedToAFileIsLoadedBackAndTransmitted()
        {
            DeviceClass device = new DevicePortClass { Answer = Answer }.Connect();
            Assert.True(new ReceiveGroupsJobClass(device).Execute());
            GroupClass group = device.SectionManager.GetGroupById(7);
            Assert.True(new ReceiveSectionJobClass(device, group.GetSectionIds()).Execute());
            PathClass file = (PathClass)Path.Combine(Path.GetTempPath(), "hsi-group-" + Guid.NewGuid().ToString("N") + ".html");
            try
            {
                Assert.True(HtmlWriter.SaveToFile(file, device.SectionManager, group, "test"));
                section1 = new byte[] { 99, 0, 1 };
                Assert.True(new ReceiveSectionDataJobClass(device, group.GetSectionIds()).Execute());

                ResultClass result = HtmlReader.LoadFromFile(file, device.SectionManager, group);
                Assert.True(result, result.ErrorMessage);
                Assert.True(new TransmitSectionDataJobClass(device, group.GetSectionIds()).Execute());
                Assert.Equal(new byte[] { 10, 0, 0 }, section1);
            }
            finally
            {
                File.Delete((string)file);
            }
        }

        [Fact]
        public void MinMaxResetIsRequestedOnceWithTheNextMeasurement()
        {
            DeviceClass device = new DevicePortClass { Answer = Answer }.Connect();
            Assert.True(new ReceiveInformationJobClass(device).Execute());
            Assert.True(new ExtentedMeasuringJobClass(device).Execute());
            Assert.Equal(-0.5, device.MeasuredValues.GetMinimum(0), 6);

            device.MeasuredValues.ResetMinMaxRequest = true; // as the "Reset min and max" link of MeasuredValuesPageClass
            Assert.True(new ExtentedMeasuringJobClass(device).Execute());
            Assert.Equal(10.2, device.MeasuredValues.GetMinimum(0), 6);
            Assert.True(new ExtentedMeasuringJobClass(device).Execute());

            Assert.Equal(new[] { 0, 1, 0 }, measuredRequests.Select(r => r.Length).ToArray());
            Assert.Equal(1, measuredRequests[1][0]);
        }
    }
}
