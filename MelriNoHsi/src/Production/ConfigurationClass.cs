/*
 * Exposes a device's section configuration to production callers as an IConfiguration. Group,
 * section, element and table names are resolved through the device's section manager, and an
 * unknown group, section or element name raises ArgumentException. Values are read or written in
 * local element data, loaded from XML or HTML files, or exchanged with the device through a job
 * object on which Execute is called. Any failed ResultClass becomes a UserException. Element
 * values are held as strings, so the typed setters format them and the getters parse them back,
 * and section data can be exported as raw bytes with an optional trailing CRC and imported again.
 */
using System;
using System.Collections.Generic;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Sections;
using MelriNo.Hsi.Jobs;
using MelriNo.Io;

namespace MelriNo.Hsi.Production
{
	internal class ConfigurationClass : IConfiguration
	{
		#region Members

		/// <summary>
		/// Device whose connection the job-based transfers use; the group-id, group and section
		/// transfers check that it has a connection before building a job.
		/// </summary>
		DeviceClass device;
		/// <summary>
		/// Section manager captured once from the device at construction; every name lookup and
		/// every XML or HTML load in this class goes through this instance.
		/// </summary>
		SectionManagerClass manager;

		#endregion
		#region Constructors

		internal ConfigurationClass(DeviceClass device)
		{
			this.device = device;
			this.manager = device.SectionManager;
		}

		#endregion
		#region IConfiguration implementation

		/// <summary>
		/// Asks the connected device for its config group ids through a job and, after a successful
		/// Execute, returns the ids that job collected.
		/// </summary>
		public IList<int> ReceiveConfigGroupIds()
		{
			if (device.Connection == null) throw new InvalidOperationException("Device has no connection");

			ReceiveTestBenchGroupIdsJobClass job = new ReceiveTestBenchGroupIdsJobClass(device);
			ResultClass result = job.Execute();
			// ResultClass is tested as a boolean; a failure is thrown as UserException instead of
			// being returned to the caller.
			if (!result) throw new UserException(result);

			return job.GetConfigGroupIds();
		}

		public void LoadXml(int configGroupId, string xmlDirectory)
		{
			ResultClass result = manager.ReadFromXmlFile(configGroupId, xmlDirectory);
			if (!result) throw new UserException(result);
		}

		public void LoadXml(IList<int> configGroupIds, string xmlDirectory)
		{
			ResultClass result = manager.ReadFromXmlFile(configGroupIds, xmlDirectory);
			if (!result) throw new UserException(result);
		}

		/// <summary>
		/// Turns the file name into a path, swaps its directory for xmlDirectory with
		/// ReplaceDirectory, and reads that single file into the section manager.
		/// </summary>
		public void LoadXml(string fileName, string xmlDirectory)
		{
			PathClass path = fileName;
			path = path.ReplaceDirectory(xmlDirectory);
			ResultClass result = manager.ReadFromXmlFile(path);
			if (!result) throw new UserException(result);
		}

		public string GetXmlFilePath(int configGroupId, string xmlDirectory)
		{
			return manager.GetXmlFilePath(configGroupId, xmlDirectory);
		}

		public string GetXmlFilePath(IList<int> configGroupIds, string xmlDirectory)
		{
			return manager.GetXmlFilePath(configGroupIds, xmlDirectory);
		}

		public int GetGroupId(string groupName)
		{
			return GetGroup(groupName).Id;
		}

		private GroupClass GetGroup(string groupName)
		{
			GroupClass group = manager.GetGroupByName(groupName);
			// The group name is passed as the exception's parameter name, not inserted into the
			// message text.
			if (group == null) throw new ArgumentException("Group not exists!", groupName);

			return group;
		}

		private SectionClass GetSection(string sectionName)
		{
			SectionClass section = manager.GetSectionByName(sectionName);
			if (section == null) throw new ArgumentException(String.Format("Section {0} not exists!", sectionName));

			return section;
		}

		/// <summary>
		/// The section is resolved first, so an unknown section fails with the section message
		/// before any element lookup happens.
		/// </summary>
		private ElementClass GetElement(string sectionName, string elementName)
		{
			SectionClass section = GetSection(sectionName);
			ElementClass element = section.GetElementByName(elementName);
			if (element == null) throw new ArgumentException(String.Format("Element {0} not in Section {1}!", elementName, sectionName));

			return element;
		}

		/// <summary>
		/// Writes the named group to an HTML file with the given title through HtmlWriter;
		/// LoadGroup reads such a file back into the same group and returns its title.
		/// </summary>
		public void SaveGroup(string groupName, string fileName, string title)
		{
			GroupClass group = GetGroup(groupName);
			ResultClass result = HtmlWriter.SaveToFile(fileName, manager, group, title);
			if (!result) throw new UserException(result);
		}

		public string LoadGroup(string groupName, string fileName)
		{
			string title;
			GroupClass group = GetGroup(groupName);
			ResultClass result = HtmlReader.LoadFromFile(fileName, manager, group, out title);
			if (!result) throw new UserException(result);

			return title;
		}

		public void ReceiveGroup(string groupName)
		{
			if (device.Connection == null) throw new InvalidOperationException("Device has no connection");

			GroupClass group = GetGroup(groupName);
			// The whole group is transferred in a single job that covers every section id of the
			// group.
			IList<int> sectionIds = group.GetSectionIds();
			ResultClass result = new ReceiveSectionDataJobClass(device, sectionIds).Execute();
			if (!result) throw new UserException(result);
		}

		public void TransmitGroup(string groupName)
		{
			if (device.Connection == null) throw new InvalidOperationException("Device has no connection");

			GroupClass group = GetGroup(groupName);
			IList<int> sectionIds = group.GetSectionIds();
			ResultClass result = new TransmitSectionDataJobClass(device, sectionIds).Execute();
			if (!result) throw new UserException(result);
		}

		public void ReceiveTable(string tableName, out double[][] data)
		{
			TableClass table = manager.GetTableByName(tableName);
			ReceiveConfigTableJobClass job = new ReceiveConfigTableJobClass(table, device);
			ResultClass result = job.Execute();
			if (!result) throw new UserException(result);
			data = job.GetData();
		}

		public void ReceiveTable(string tableName, out double[] data)
		{
			TableClass table = manager.GetTableByName(tableName);
			// This one-dimensional overload accepts only tables with at most one column and then
			// reads that column through GetOneColumnData.
			if (table.ColumnCount > 1) throw new UserException(Texts.WrongColumnCountError);

			ReceiveConfigTableJobClass job = new ReceiveConfigTableJobClass(table, device);
			ResultClass result = job.Execute();
			if (!result) throw new UserException(result);
			data = job.GetOneColumnData();
		}

		public void TransmitTable(string tableName, double[][] data)
		{
			TableClass table = manager.GetTableByName(tableName);
			TransmitConfigTableJobClass job = new TransmitConfigTableJobClass(table, data, device);
			ResultClass result = job.Execute();
			if (!result) throw new UserException(result);
		}

		public void TransmitTable(string tableName, double[] data)
		{
			TableClass table = manager.GetTableByName(tableName);
			// Same column rule as the one-column ReceiveTable; the flat array is passed straight
			// to the transmit job.
			if (table.ColumnCount > 1) throw new UserException(Texts.WrongColumnCountError);

			TransmitConfigTableJobClass job = new TransmitConfigTableJobClass(table, data, device);
			ResultClass result = job.Execute();
			if (!result) throw new UserException(result);
		}
		
		public void ReceiveSection(string sectionName)
		{
			if (device.Connection == null) throw new InvalidOperationException("Device has no connection");

			SectionClass section = GetSection(sectionName);
			ResultClass result = new ReceiveSectionDataJobClass(device, section.Id).Execute();
			if (!result) throw new UserException(result);
		}

		public void TransmitSection(string sectionName)
		{
			if (device.Connection == null) throw new InvalidOperationException("Device has no connection");

			SectionClass section = GetSection(sectionName);
			ResultClass result = new TransmitSectionDataJobClass(device, section.Id).Execute();
			if (!result) throw new UserException(result);
		}

		/// <summary>
		/// Each setter and getter first checks that the element is of the matching element class; a
		/// wrong type throws ArgumentException naming both element and section.
		/// </summary>
		public void SetString(string sectionName, string elementName, string text)
		{
			ElementClass element = GetElement(sectionName, elementName);
			if (!(element is StringElementClass))
				throw new ArgumentException(String.Format("Element {0} in Section {1} is no text element", elementName, sectionName));

			element.Data = text;
		}

		public void SetNumber(string sectionName, string elementName, double value)
		{
			ElementClass element = GetElement(sectionName, elementName);
			if (!(element is NumberElementClass))
				throw new ArgumentException(String.Format("Element {0} in Section {1} is no value element", elementName, sectionName));

			// Element data is stored as text, so the number is converted with the Format extension
			// and GetNumber parses it back.
			element.Data = value.Format();
		}

		public void SetDateTime(string sectionName, string elementName, DateTime value)
		{
			ElementClass element = GetElement(sectionName, elementName);
			if (!(element is DateTimeElementClass))
				throw new ArgumentException(String.Format("Element {0} in Section {1} is no DateTime element", elementName, sectionName));

			element.Data = value.Format();
		}

		public void SetBoolean(string sectionName, string elementName, bool value)
		{
			ElementClass element = GetElement(sectionName, elementName);
			if (!(element is CheckBoxElementClass))
				throw new ArgumentException(String.Format("Element {0} in Section {1} is no boolean element", elementName, sectionName));

			element.Data = value.Format();
		}

		/// <summary>
		/// List elements go through SetValue and GetValue instead of the raw Data string that the
		/// other typed accessors use.
		/// </summary>
		public void SetListEntry(string sectionName, string elementName, string entry)
		{
			ElementClass element = GetElement(sectionName, elementName);
			if (!(element is ListElementClass))
				throw new ArgumentException(String.Format("Element {0} in Section {1} is no list element", elementName, sectionName));

			(element as ListElementClass).SetValue(entry);
		}

		public string GetString(string sectionName, string elementName)
		{
			ElementClass element = GetElement(sectionName, elementName);
			if (!(element is StringElementClass))
				throw new ArgumentException(String.Format("Element {0} in Section {1} is no text element", elementName, sectionName));

			return element.Data;
		}

		public double GetNumber(string sectionName, string elementName)
		{
			ElementClass element = GetElement(sectionName, elementName);
			if (!(element is NumberElementClass))
				throw new ArgumentException(String.Format("Element {0} in Section {1} is no value element", elementName, sectionName));

			// Only Float32 and Float64 elements are parsed as double; any other number element is
			// parsed as Int64 and widened to double, so stored text 42 comes back as 42.0.
			if (element is Float32ElementClass || element is Float64ElementClass)
				return element.Data.ParseDouble();
			else
				return element.Data.ParseInt64();
		}

		public DateTime GetDateTime(string sectionName, string elementName)
		{
			ElementClass element = GetElement(sectionName, elementName);
			if (!(element is DateTimeElementClass))
				throw new ArgumentException(String.Format("Element {0} in Section {1} is no DateTime element", elementName, sectionName));

			return element.Data.ParseDateTime();
		}

		public bool GetBoolean(string sectionName, string elementName)
		{
			ElementClass element = GetElement(sectionName, elementName);
			if (!(element is CheckBoxElementClass))
				throw new ArgumentException(String.Format("Element {0} in Section {1} is no boolean element", elementName, sectionName));

			return element.Data.ParseBoolean();
		}

		public string GetListEntry(string sectionName, string elementName)
		{
			ElementClass element = GetElement(sectionName, elementName);
			if (!(element is ListElementClass))
				throw new ArgumentException(String.Format("Element {0} in Section {1} is no list element", elementName, sectionName));

			return (element as ListElementClass).GetValue();
		}

		/// <summary>
		/// Size of the section's raw data in bytes, without the CRC bytes that GetSectionData may
		/// append.
		/// </summary>
		public int GetSectionDataSize(string sectionName)
		{
			SectionClass section = GetSection(sectionName);
			return section.GetDataSize();
		}

		public byte[] GetSectionData(string sectionName, CrcTypeEnum crcType)
		{
			SectionClass section = GetSection(sectionName);
			// The array is sized for the data plus the CRC: a 10-byte section gives 12 bytes with
			// Crc16, 14 with Crc32, and just 10 for any other CRC type.
			int dataSize = section.GetDataSize();
			int length;
			switch (crcType)
			{
				case CrcTypeEnum.Crc16:
					length = dataSize + 2;
					break;
				case CrcTypeEnum.Crc32:
					length = dataSize + 4;
					break;
				default:
					length = dataSize;
					break;
			}
			byte[] data = new byte[length];
			BufferClass buffer = new BufferClass(data);
			// Section data fills the array from offset 0; the CRC covers only those dataSize bytes
			// and is appended by the same writer, so it lands directly after the data.
			section.WriteDataToBuffer(buffer.Writer);
			switch (crcType)
			{
				case CrcTypeEnum.Crc16:
					ushort crc16 = Crc16Class.CalculateData(data, 0, dataSize);
					buffer.Writer.WriteUInt16(crc16);
					break;
				case CrcTypeEnum.Crc32:
					uint crc32 = Crc32Class.CalculateData(data, 0, dataSize);
					buffer.Writer.WriteUInt32(crc32);
					break;
			}
			
			return data;
		}

		public void SetSectionData(string sectionName, byte[] value)
		{
			SectionClass section = GetSection(sectionName);
			int dataSize = section.GetDataSize();
			// The input must be exactly the section data size with no CRC, so an array from
			// GetSectionData with Crc16 or Crc32 is 2 or 4 bytes too long and is rejected.
			if (value.Length != dataSize) throw new ArgumentException(String.Format("length of value: {0}, expected length: {1}", value.Length, dataSize));
			BufferClass buffer = new BufferClass(value);
			section.ReadDataFromBuffer(buffer.Reader);
		}
		#endregion
	}
}
