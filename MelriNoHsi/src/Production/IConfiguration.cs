using System;
using System.Collections.Generic;

namespace MelriNo.Hsi.Production
{
    /// <summary>
    /// Parameter groups, sections, elements and tables of a device under test (see
    /// ConfigurationClass).
    /// </summary>
    public interface IConfiguration
    {
        IList<int> ReceiveConfigGroupIds();
        void LoadXml(int configGroupId, string xmlDirectory);
        void LoadXml(IList<int> configGroupIds, string xmlDirectory);
        void LoadXml(string fileName, string xmlDirectory);
        string GetXmlFilePath(int configGroupId, string xmlDirectory);
        string GetXmlFilePath(IList<int> configGroupIds, string xmlDirectory);
        int GetGroupId(string groupName);
        void SaveGroup(string groupName, string fileName, string title);
        string LoadGroup(string groupName, string fileName);
        void ReceiveGroup(string groupName);
        void TransmitGroup(string groupName);
        void ReceiveTable(string tableName, out double[][] data);
        void ReceiveTable(string tableName, out double[] data);
        void TransmitTable(string tableName, double[][] data);
        void TransmitTable(string tableName, double[] data);
        void ReceiveSection(string sectionName);
        void TransmitSection(string sectionName);
        void SetString(string sectionName, string elementName, string text);
        void SetNumber(string sectionName, string elementName, double value);
        void SetDateTime(string sectionName, string elementName, DateTime value);
        void SetBoolean(string sectionName, string elementName, bool value);
        void SetListEntry(string sectionName, string elementName, string entry);
        string GetString(string sectionName, string elementName);
        double GetNumber(string sectionName, string elementName);
        DateTime GetDateTime(string sectionName, string elementName);
        bool GetBoolean(string sectionName, string elementName);
        string GetListEntry(string sectionName, string elementName);
        int GetSectionDataSize(string sectionName);
        byte[] GetSectionData(string sectionName, CrcTypeEnum crcType);
        void SetSectionData(string sectionName, byte[] value);
    }
}
