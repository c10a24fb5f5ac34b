/*
 * Loads a recording stored as a fixed text header, an XML settings block and a binary data block
 * laid out column by column, can repair damaged time stamps, and writes the recording out again as
 * XML through XmlWriterClass. LoadFromFile splits the file bytes, checks the header, passes
 * ReadXmlSettings to the XML reader as a callback and then fills the per-record arrays with
 * ReadDataFromBuffer. The parsed settings are kept in private struct fields that every later step
 * reads. RecordsAreDamaged and then RepairDamagedRecording are meant to run after loading and
 * before saving. SaveToBinaryStream drives WriteComplete, which writes the metadata before the
 * view, so the time fields set in WriteTimeMetaData are ready when WriteTimeViewDataToXml reads
 * them.
 */
using System;
using System.IO;
using System.Text;
using MelriNo.Io;
using MelriNo.Wiki;
using System.Xml;
using System.Collections.Generic;
using MelriNo.Recording.View;
using MelriNo.Recording.Data;

namespace MelriNo.Recording
{
    /// <summary>
    /// This class represents Recordings that were saved as binary file.
    /// </summary>
    internal class V3RecordingClass
    {
        /// <summary>
        /// Result of the last RecordsAreDamaged scan; RepairDamagedRecording chooses its repair
        /// from this value.
        /// </summary>
        public enum LoadRecordingStateEnum
        {
            /// <summary> No problem found</summary>
            Ok,
            /// <summary> record count defined in header is higher than in real </summary>
            CorruptedRecords,
            /// <summary>During recording the device date time has been set</summary>
            IllegalTimeStamps
        }
        /// <summary>
        /// Starts as Ok, the enum's zero value, and is reset to Ok at the start of every
        /// RecordsAreDamaged call.
        /// </summary>
        public LoadRecordingStateEnum LoadRecordingState { get; private set; }

        /// <summary>
        /// Compared with the start of the header's first line for exactly its own length, so the
        /// trailing spaces are part of the match.
        /// </summary>
        private const string BinaryFileHead =
            "MelriNo binary recording file                                        ";

        /// <summary>
        /// Indexed directly by SampleRate for simple and triggered recordings in WriteTimeMetaData;
        /// it has 28 entries, so SampleRate must be 0 to 27 there. The chosen entry becomes
        /// ticksPerSample, which the code divides by 10 for milliseconds and by 10000 for the
        /// view's time range.
        /// </summary>
        private static int[] TickTable = new int[] 
        {
            1, 2, 5, 10, 20, 50, 100, 200, 500, 
            1000, 2000, 5000, 10000, 20000, 60000, 
            120000, 300000, 600000, 1200000, 3600000, 
            7200000, 18000000, 36000000, 72000000, 216000000, 432000000, 864000000, 
            30000
        };

        /// <summary>
        /// Read from the root element; ReadXmlSettings throws unless CheckRecordingVersion accepts
        /// it.
        /// </summary>
        private string recordingVersion;

        /// <summary>
        /// Filled from the GeneralParameters element. When HasSubTimes is set, ChannelCount is
        /// reduced by one after reading, so it then counts only the data channels.
        /// </summary>
        private struct GeneralParametersStruct
        {
            public int ChannelCount;
            public bool HasMinMaxValues;
            public bool HasStates;
            public bool HasTimeStamps;
            public bool HasSubTimes;
            public int RecordingSource;
            public int PreTriggerCount;
            public int RecordCount;
            public int SampleRate;
            public string SensorId;
        }
        GeneralParametersStruct generalParameters;

        private struct DescriptionsStruct
        {
            public string Comment;
            public string Description;
            public string DeviceRecordingName;
            public int DeviceRecordingNumber;
            public int RecordingType;
            public int SimpleCurvMode;
            public DateTime StartTime;
            public DateTime StopTime;
        }
        DescriptionsStruct descriptions;

        private struct OutputParametersStruct
        {
            public int LeftYAxis;
            public int RightYAxis;
            public int ShowTableMinMax;
            public int XAxisIndex;
        }
        OutputParametersStruct outputParameters;

        private struct TriggerDataStruct
        {
            public int TriggerState;
            public DateTime TriggerTime;
        }
        TriggerDataStruct triggerData;

        /// <summary>
        /// When HasSubTimes is set, SubTimes holds the XML settings of sensor 0, the channel that
        /// carries the sub-times rather than measured values.
        /// </summary>
        private struct TimeStruct
        {
            public int LoRange;
            public int HiRange;
            public bool TimeStampHasDate;
            public SensorStruct SubTimes;
        }
        TimeStruct time;

        private struct StateStruct
        {
            public int StateCodeId;
        }
        StateStruct state;

        private struct SensorStruct
        {
            public int SensorNumber;
            public bool Has32BitSize;
            public int ColorIndex;
            public string Comment;
            public int Decimals;
            public int DeviceLoRange;
            public int DeviceHiRange;
            public int CurrentLoRange;
            public int CurrentHiRange;
            public int FullLoRange;
            public int FullHiRange;
            public bool ShowMinMax;
            public string CustomName;
            public string DeviceName;
            public string Unit;
            public int Style;
            public bool Visible;
            public int TimeShift;
            public bool NoOriginalSensor;
        }
        /// <summary>
        /// One entry per data channel, sized by the adjusted ChannelCount; an entry whose Sensor
        /// element is absent keeps its default field values.
        /// </summary>
        SensorStruct[] sensors;

        private int infoStringCount;
        /// <summary>
        /// Starts as an empty array in ReadXmlSettings, so WriteCommonMetaData can loop over it
        /// even when the file has no InfoString element.
        /// </summary>
        private string[] infoStrings;

        /// <summary>
        /// ticksPerSample, recordNumberAtZero and dateTimeAtZero are computed in WriteTimeMetaData
        /// and read afterwards by WriteTimeViewDataToXml, so the metadata must be written before
        /// the view.
        /// </summary>
        int ticksPerSample;
        int recordNumberAtZero;
        DateTime dateTimeAtZero;
        /// <summary>
        /// Index of the first record that RecordsAreDamaged flagged; always at least 1, since the
        /// scan compares each record with its predecessor.
        /// </summary>
        int firstDamagedRecordIndex;
        /// <summary>
        /// Number of bytes after the byte 26 that ends the XML block. LoadFromFile sets it before
        /// parsing the XML because ReadXmlSettings checks the channel count and the total record
        /// size against it.
        /// </summary>
        long binaryDataLength;

        /// <summary>
        /// Set when any stored value equals one of the null markers; WriteCommonMetaData then adds
        /// a note about replaced values.
        /// </summary>
        bool hasNullValues;

        protected short GetChannelCount()
        {
            // Narrows the parsed channel count to short for the protected ChannelCount property
            // used by the write loops.
            return (short)generalParameters.ChannelCount;
        }

        protected short ChannelCount { get { return GetChannelCount(); } }

        /// <summary>
        /// Raw time stamps, one per record; ConvertTimeStamps rewrites uint.MaxValue entries to 0
        /// in place.
        /// </summary>
        uint[] timeStamps;
        short[] subTimes;
        /// <summary>
        /// ts32 holds each time stamp relative to the first, and ts64 adds the sub-times on a scale
        /// 1000 times finer; both are rebuilt by ConvertTimeStamps.
        /// </summary>
        Int32[] ts32;
        Int64[] ts64;
        int[] states;
        /// <summary>
        /// Indexed as [channel][record], matching the order in which channels follow each other in
        /// the binary block; minValues and maxValues are allocated only when HasMinMaxValues is
        /// set.
        /// </summary>
        int[][] values;
        int[][] minValues;
        int[][] maxValues;

        public ResultClass LoadFromFile(PathClass filePath)
        {
            // Cleared here because ReadSensorValueFromBuffer only ever sets it, and the flag must
            // describe this file alone.
            hasNullValues = false;

            StringBuilder headerStrBuilder = new StringBuilder();

            MemoryStream memoryStream;
            // On failure the read result is returned unchanged and no field is touched.
            ResultClass result = FileUtilities.ReadMemoryStream(filePath, out memoryStream);

            if (!result)
                return result;

            Byte[] data = memoryStream.ToArray();
            // The first 80 bytes form the text header; only its first line is checked, by
            // FileHeaderIsValid.
            const int headerLength = 80;

            MemoryStream headerMemoryStream = new MemoryStream(data, 0, headerLength);
            StreamReader headerStreamReader = new StreamReader(headerMemoryStream, Encoding.Default);
            headerStrBuilder.Append(headerStreamReader.ReadToEnd());

            // The XML block starts at the first '<' byte anywhere in the file; with none, the
            // format is reported as unknown.
            int tagBegin = Array.IndexOf(data, (byte)'<');
            if (tagBegin < 0)
            {
                result.ErrorMessage = Texts.UnknownDataformat;
                return result;
            }
            // The XML block ends at the first byte 26 after tagBegin, and the byte just before
            // that marker is left out of the XML. For example, with '<' at 80 and byte 26 at 500,
            // the XML covers bytes 80 to 498, so tagLength is 419.
            int tagLength = (Array.IndexOf(data, (byte)26, tagBegin) - 1) - tagBegin;
            MemoryStream xmlStream = new MemoryStream(data, tagBegin, tagLength);
            // Works out to data.Length minus (index of byte 26 plus 1): the count of bytes after
            // the marker, the same span later given to dataStream.
            binaryDataLength = data.Length - (tagBegin + tagLength + 2);

            // The header is checked only after the XML bounds are found, so an input with no '<'
            // is rejected before the header is looked at.
            result = FileHeaderIsValid(headerStrBuilder.ToString());

            if (result)
            {
                CommonXmlReaderClass xmlMemoryReader = new CommonXmlReaderClass();
                // ReadXmlSettings runs as a callback inside the reader and signals invalid
                // settings by throwing UserException.
                result = xmlMemoryReader.LoadFromStream(xmlStream, ReadXmlSettings, Encoding.Default);

                if (result)
                {
                    // Binary data begins right after the byte 26 marker, the same offset used to
                    // compute binaryDataLength.
                    int index = Array.IndexOf(data, (byte)26, tagBegin) + 1;

                    int dataStreamLength = data.Length - index;
                    MemoryStream dataStream = new MemoryStream(data, index, dataStreamLength);
                    BufferReaderClass dataBufferReader = new BufferReaderClass(dataStream);
                    // Runs only after the settings are parsed, because the flags, RecordCount and
                    // per-sensor sizes decide how many bytes are read and in what order.
                    ReadDataFromBuffer(dataBufferReader);
                }
            }
            return result;
        }

        private ResultClass CheckRecordingVersion(string version)
        {
            // ResultClass is built from true and becomes a failure by getting an error message;
            // the three listed strings are the only versions accepted.
            ResultClass result = true;

            if (version != "HMGWIN_V02_E01" && version != "HMGWIN_V02_E02" && version != "CMWIN_V03_E01")
            {
                result.ErrorMessage = string.Format(Texts.UnknownRecordingVersion, version);
            }

            return result;
        }

        /// <summary>
        /// Copies one Sensor element's attributes into the struct passed by reference, so the array
        /// element or time.SubTimes is filled in place. The current and full ranges default to the
        /// device range read just before them, so the order of these reads matters.
        /// </summary>
        private void ReadSensorDataFromXml(ref SensorStruct sensor, int sensorNumber, CommonXmlReaderClass reader)
        {
            sensor.SensorNumber = sensorNumber;
            sensor.Has32BitSize = reader.ReadBooleanAttribute("Has32BitSize", false);
            sensor.ColorIndex = reader.ReadIntAttribute("ColorIndex", 0);
            sensor.Comment = reader.ReadStringAttribute("Comment", "");
            sensor.Decimals = reader.ReadIntAttribute("Decimals", 0);
            sensor.DeviceLoRange = reader.ReadIntAttribute("DeviceLoRange", 0);
            // Without the attribute the device range is 0 to 100, and the null-value replacement
            // in ReadSensorValueFromBuffer is computed from this range.
            sensor.DeviceHiRange = reader.ReadIntAttribute("DeviceHiRange", 100);
            sensor.CurrentLoRange = reader.ReadIntAttribute("CurrentLoRange", sensor.DeviceLoRange);
            sensor.CurrentHiRange = reader.ReadIntAttribute("CurrentHiRange", sensor.DeviceHiRange);
            sensor.FullLoRange = reader.ReadIntAttribute("FullLoRange", sensor.DeviceLoRange);
            sensor.FullHiRange = reader.ReadIntAttribute("FullHiRange", sensor.DeviceHiRange);
            sensor.ShowMinMax = reader.ReadBooleanAttribute("ShowMinMax", false);
            sensor.CustomName = reader.ReadStringAttribute("CustomName", "");
            sensor.DeviceName = reader.ReadStringAttribute("DeviceName", "Unknown");
            sensor.Unit = reader.ReadStringAttribute("MeasureUnit", "");
            sensor.Style = reader.ReadIntAttribute("Style", 0);
            sensor.Visible = reader.ReadBooleanAttribute("Visible", true);
            sensor.TimeShift = reader.ReadIntAttribute("TimeShift", 0);
            sensor.NoOriginalSensor = reader.ReadBooleanAttribute("NoOriginalSensor", false);
        }

        /// <summary>
        /// Parses the settings XML into the struct fields and validates it against
        /// binaryDataLength, throwing UserException for any invalid count or combination.
        /// </summary>
        private void ReadXmlSettings(CommonXmlReaderClass reader)
        {
            ResultClass result = true;

            reader.ReadStartElement("MelriNoRecording");

            recordingVersion = reader.ReadStringAttribute("RecordingVersion", "");

            result = CheckRecordingVersion(recordingVersion);
            if (!result)
                throw new UserException(result.ErrorMessage);

            reader.ReadStartElement("RecordingParameters");

            reader.ReadStartElement("GeneralParameters");
            generalParameters = new GeneralParametersStruct();
            generalParameters.ChannelCount = reader.ReadIntAttribute("ChannelCount", 0);
            generalParameters.HasMinMaxValues = reader.ReadBooleanAttribute("HasMinMaxValues", false);
            generalParameters.HasStates = reader.ReadBooleanAttribute("HasStates", false);
            generalParameters.HasTimeStamps = reader.ReadBooleanAttribute("HasTimeStamps", false);
            generalParameters.HasSubTimes = reader.ReadBooleanAttribute("HasSubTimes", false);
            // Sub-times refine time stamps, so a file that has sub-times but no time stamps cannot
            // be converted by ConvertTimeStamps.
            if (generalParameters.HasSubTimes && !generalParameters.HasTimeStamps)
            {
                throw new UserException(Texts.RecordingWithSubtimesButWithoutTimestamp);
            }
            generalParameters.RecordingSource = reader.ReadIntAttribute("RecordingSource", 0);
            generalParameters.PreTriggerCount = reader.ReadIntAttribute("PreTriggerCount", 0);
            generalParameters.RecordCount = reader.ReadIntAttribute("RecordCount", 0);
            // A record count of zero or less is rejected; later code reads element 0 and element
            // RecordCount - 1 of the time arrays.
            if (generalParameters.RecordCount <= 0)
            {
                throw new UserException(string.Format(Texts.InvalidDataCount, generalParameters.RecordCount));
            }

            generalParameters.SampleRate = reader.ReadIntAttribute("SampleRate", 0);
            generalParameters.SensorId = reader.ReadStringAttribute("SensorId", "");
            // With sub-times, the first stored channel is the sub-time channel, so the count of
            // data channels is one less than stated.
            if (generalParameters.HasSubTimes)
                generalParameters.ChannelCount--;
            // Each channel takes at least 2 bytes per record, so more channels than
            // binaryDataLength / 2 cannot fit even one record.
            if (generalParameters.ChannelCount < 0 || generalParameters.ChannelCount > binaryDataLength / 2)
            {
                throw new UserException(string.Format(Texts.InvalidDataCount, generalParameters.ChannelCount));
            }

            sensors = new SensorStruct[generalParameters.ChannelCount];
            
            state = new StateStruct();
            infoStrings = new string[] { };

            string elementName;
            bool done = false;
            // Reads elements in any order until the end of RecordParameters; elements with other
            // names are skipped.
            do
            {
                elementName = reader.ReadElement();
                switch (elementName)
                {
                    case "Descriptions":
                        descriptions = new DescriptionsStruct();
                        descriptions.Comment = reader.ReadStringAttribute("Comment", "");
                        descriptions.Description = reader.ReadStringAttribute("Description", "");
                        descriptions.DeviceRecordingName = reader.ReadStringAttribute("DeviceRecordingName", "");
                        descriptions.DeviceRecordingNumber = reader.ReadIntAttribute("DeviceRecordingNumber", 0);
                        descriptions.RecordingType = reader.ReadIntAttribute("RecordingType", 0);
                        descriptions.SimpleCurvMode = reader.ReadIntAttribute("SimpleCurvMode", 0);
                        descriptions.StartTime = reader.ReadDateTimeAttribute("StartTime", new DateTime(0));
                        // A date earlier than MinDateTime, including the default of tick 0, is
                        // stored as DateTime.MinValue.
                        if (descriptions.StartTime < MinDateTime)
                            descriptions.StartTime = DateTime.MinValue;
                        descriptions.StopTime = reader.ReadDateTimeAttribute("StopTime", new DateTime(0));
                        if (descriptions.StopTime < MinDateTime)
                            descriptions.StopTime = DateTime.MinValue;

                        break;
                    case "OutputParameters":
                        outputParameters = new OutputParametersStruct();
                        outputParameters.LeftYAxis = reader.ReadIntAttribute("LeftYAxis", 0);
                        outputParameters.RightYAxis = reader.ReadIntAttribute("RightYAxis", 0);
                        outputParameters.ShowTableMinMax = reader.ReadIntAttribute("ShowTableMinMax", 0);
                        // -1 means time is the x axis; the value is range-checked after the loop.
                        outputParameters.XAxisIndex = reader.ReadIntAttribute("XAxisIndex", -1);
                        break;
                    case "TriggerData":
                        triggerData = new TriggerDataStruct();
                        triggerData.TriggerState = reader.ReadIntAttribute("TriggerState", 0);
                        triggerData.TriggerTime = reader.ReadDateTimeAttribute("TriggerTime", new DateTime(0));
                        if (triggerData.TriggerTime < MinDateTime)
                            triggerData.TriggerTime = DateTime.MinValue;
                        break;
                    case "Time":
                        time = new TimeStruct();
                        time.LoRange = reader.ReadIntAttribute("LoRange", 0);
                        time.HiRange = reader.ReadIntAttribute("HiRange", 100);
                        time.TimeStampHasDate = reader.ReadBooleanAttribute("TimeStampHasDate", false);
                        break;
                    case "Sensor":
                        
                        // A Sensor element without SensorNumber reads as -1 and is ignored.
                        int sensorNumber = reader.ReadIntAttribute("SensorNumber", -1);
                        if (sensorNumber >= 0)
                        {
                            if (generalParameters.HasSubTimes && sensorNumber == 0)
                            {
                                time.SubTimes = new SensorStruct();
                                ReadSensorDataFromXml(ref time.SubTimes, sensorNumber, reader);
                            }
                            else
                            {
                                // Shifts stored sensor numbers down by one to skip the sub-time
                                // channel; for example, stored sensor 3 fills sensors[2]. Numbers
                                // at or beyond the array length are dropped.
                                if (generalParameters.HasSubTimes)
                                    sensorNumber--;
                                if (sensorNumber < sensors.Length)
                                    ReadSensorDataFromXml(ref sensors[sensorNumber], sensorNumber, reader);
                            }
                        }
                        break;
                    case "State":
                        state.StateCodeId = reader.ReadIntAttribute("StateCodeId", 0);
                        break;
                    case "InfoString":
                        infoStringCount = reader.ReadIntAttribute("InfoStringCount", 0);
                        // The count is taken from the file; each string is read from an attribute
                        // named InfoString0, InfoString1 and so on, empty if missing.
                        infoStrings = new string[infoStringCount];
                        for (int index = 0; index < infoStringCount; index++)
                            infoStrings[index] = reader.ReadStringAttribute("InfoString" + Convert.ToString(index), "");
                        break;
                }
                // The reader reports end elements with a leading backslash in the name; the loop
                // stops only on the end element of RecordParameters.
                done = elementName == @"\RecordingParameters" && reader.CurrentNodeType == XmlNodeType.EndElement;
            } while (!done);

            // Checks that the declared records fit the binary block. For example, with time
            // stamps, states, min/max and two 16-bit sensors, a record is 4 + 2 + 2·2·3 = 18
            // bytes, so 1000 records need 18000 bytes.
            if (GetRecordSize() * generalParameters.RecordCount > binaryDataLength)
            {
                throw new UserException(string.Format(Texts.InvalidDataCount, generalParameters.RecordCount));
            }

           
            // Channel names embedded in the description comment replace the device names only when
            // their count equals the channel count; empty names keep the device name, and the
            // names are then removed from the comment.
            IList<string> channelNames = ImportedRecordingUtilities.GetExtChannelNames(descriptions.Comment);
            if (channelNames.Count == (int)ChannelCount && channelNames.Count > 0)
            {
                for (int i = 0; i < (int)ChannelCount; i++)
                {
                    if (channelNames[i] != "")
                        sensors[i].DeviceName = channelNames[i];
                }
                ImportedRecordingUtilities.DeleteExtChannelNames(ref descriptions.Comment);
            }

            // Any x-axis index outside -1 to ChannelCount - 1 falls back to -1, the time axis.
            if (outputParameters.XAxisIndex >= generalParameters.ChannelCount || outputParameters.XAxisIndex < -1)
                outputParameters.XAxisIndex = -1;

            // A hidden channel cannot act as the x axis.
            if (outputParameters.XAxisIndex >= 0 && !sensors[outputParameters.XAxisIndex].Visible)
                outputParameters.XAxisIndex = -1;

            
            // Makes sure at least one visible channel other than the x-axis channel is left to
            // plot. If none is, an XY graph is turned back into a time graph; otherwise the first
            // sensor is made visible.
            bool someoneVisible = false;
            for (int i = 0; i < generalParameters.ChannelCount; i++)
            {
                if (sensors[i].Visible && i != outputParameters.XAxisIndex)
                {
                    someoneVisible = true;
                    break;
                }
            }
            if (!someoneVisible)
            {
                if (outputParameters.XAxisIndex >= 0)
                    outputParameters.XAxisIndex = -1;
                else
                    sensors[0].Visible = true;
            }
        }

        /// <summary>
        /// Bytes per record implied by the settings: 4 for a time stamp, 2 for a state, 2 for a
        /// sub-time, and per sensor 2 or 4 bytes, times 3 when min and max values follow the
        /// values.
        /// </summary>
        private long GetRecordSize()
        {
            long size = 0;
            if (generalParameters.HasTimeStamps) size += 4;
            if (generalParameters.HasStates) size += 2;
            if (generalParameters.HasSubTimes) size += 2;
            int valuesPerRecord = generalParameters.HasMinMaxValues ? 3 : 1;
            for (int i = 0; i < sensors.Length; i++)
                size += (sensors[i].Has32BitSize ? 4 : 2) * valuesPerRecord;
            return size;
        }

        /// <summary>
        /// Compares the first line of the decoded header, cut to the length of BinaryFileHead, with
        /// that constant; any mismatch sets the unknown-format message.
        /// </summary>
        private static ResultClass FileHeaderIsValid(string header)
        {
            ResultClass result = true;

            StringReader headerReader = new StringReader(header);
            string firstLine = headerReader.ReadLine().Substring(0, BinaryFileHead.Length);
            if (firstLine != BinaryFileHead)
            {
                result.ErrorMessage = Texts.UnknownDataformat;
            }
            return result;
        }

        /// <summary>
        /// Reads one value of the given channel at the reader's current position, 32 or 16 bits
        /// wide depending on the sensor.
        /// </summary>
        private int ReadSensorValueFromBuffer(BufferReaderClass reader, int index)
        {
            int dataInt;
            if (sensors[index].Has32BitSize)
                dataInt = reader.ReadInt32();
            else
                dataInt = reader.ReadInt16();
            // Either null marker is replaced with the device low range minus one hundredth of the
            // device span; for example, a range of 0 to 1000 gives -10, just below any valid
            // value.
            if (dataInt == ImportedRecordingUtilities.NullValue ||
                dataInt == ImportedRecordingUtilities.SmallNullValue)
            {
                // channel was broke
                dataInt = (sensors[index].DeviceLoRange - (sensors[index].DeviceHiRange - sensors[index].DeviceLoRange) / 100);
                hasNullValues = true;
            }
            return dataInt;
        }

        /// <summary>
        /// Reads the binary block in the order of its layout: all time stamps, then all states,
        /// then all sub-times, then for each channel all values, then all minimums, then all
        /// maximums. The read order must match this layout, or every later value is shifted.
        /// </summary>
        private void ReadDataFromBuffer(BufferReaderClass reader)
        {
            ResultClass result = true;

            if (generalParameters.HasTimeStamps)
            {
                timeStamps = new uint[generalParameters.RecordCount];
                for (int i = 0; i < timeStamps.Length; ++i)
                {
                    timeStamps[i] = reader.ReadUInt32();
                }
            }

            if (generalParameters.HasStates)
            {
                states = new int[generalParameters.RecordCount];
                for (int i = 0; i < states.Length; ++i)
                {
                    // States are stored as 16-bit unsigned values and widened to int so they can
                    // be written as an Int32 array.
                    states[i] = reader.ReadUInt16();
                }
            }

            if (generalParameters.HasSubTimes)
            {
                subTimes = new short[generalParameters.RecordCount];
                for (int i = 0; i < subTimes.Length; ++i)
                {
                    subTimes[i] = reader.ReadInt16();
                }
            }

            // Runs before the channel data is read, since it needs only the time stamps and
            // sub-times read above.
            ConvertTimeStamps();

            values = new int[generalParameters.ChannelCount][];
            if (generalParameters.HasMinMaxValues)
            {
                minValues = new int[generalParameters.ChannelCount][];
                maxValues = new int[generalParameters.ChannelCount][];
            }
            for (int i = 0; i < sensors.Length; ++i)
            {
                values[i] = new int[generalParameters.RecordCount];
                for (int recordIndex = 0; recordIndex < generalParameters.RecordCount; ++recordIndex)
                {
                    values[i][recordIndex] = ReadSensorValueFromBuffer(reader, i);
                }

                if (generalParameters.HasMinMaxValues)
                {
                    minValues[i] = new int[generalParameters.RecordCount];
                    maxValues[i] = new int[generalParameters.RecordCount];
                    for (int recordIndex = 0; recordIndex < generalParameters.RecordCount; ++recordIndex)
                    {
                        minValues[i][recordIndex] = ReadSensorValueFromBuffer(reader, i);
                    }
                    for (int recordIndex = 0; recordIndex < generalParameters.RecordCount; ++recordIndex)
                    {
                        maxValues[i][recordIndex] = ReadSensorValueFromBuffer(reader, i);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the raw time stamps into offsets from the first one. Entries equal to
        /// uint.MaxValue become 0 first, and any zero entry stays 0 rather than becoming an offset.
        /// With sub-times, ts64 = ts32 · 1000 + subTime / 10; for example, ts32 = 5 with a sub-time
        /// of 2500 gives 5250.
        /// </summary>
        void ConvertTimeStamps()
        {
            if (generalParameters.HasTimeStamps)
            {
                ts32 = new Int32[timeStamps.Length];
                for (int i = 0; i < timeStamps.Length; i++)
                {
                    if (timeStamps[i] == uint.MaxValue)
                    {
                        timeStamps[i] = 0;
                    }
                    if (timeStamps[i] == 0)
                        ts32[i] = 0;
                    else
                        ts32[i] = (Int32)(timeStamps[i] - (Int32)timeStamps[0]);
                }
                if (generalParameters.HasSubTimes)
                {
                    ts64 = new Int64[timeStamps.Length];
                    for (int i = 0; i < timeStamps.Length; i++)
                        ts64[i] = (Int64)ts32[i] * 1000 + subTimes[i] / 10;
                }
            }
        }

        /// <summary>
        /// Writes the Common metadata section. Info is a wiki-formatted summary of source, device,
        /// recording type, info strings and the missing-value note; Comment joins the label, the
        /// recording comment and each sensor's comment under its displayed name.
        /// </summary>
        protected void WriteCommonMetaData(XmlWriterClass writer)
        {
            writer.WriteStartElement("Common");

            writer.WriteInt32Element("ChannelCount", generalParameters.ChannelCount);
            writer.WriteInt32Element("RecordCount", generalParameters.RecordCount);
            writer.WriteBoolean32Element("MinMaxValues", generalParameters.HasMinMaxValues);
            writer.WriteDateTimeElement("StartTime", descriptions.StartTime);
            StringBuilder info = new StringBuilder();

            info.Append(WikiUtilities.ConvertToH1(Texts.OldFormatCaption));

            string source = "";
            // Source codes 1 to 5 map to fixed texts; any other code adds no source line.
            switch (generalParameters.RecordingSource)
            {
                case 1: source = Texts.HMG3000; break;
                case 2: source = Texts.HMG2020; break;
                case 3: source = Texts.HMGWin; break;
                case 4: source = Texts.HsiDevice; break;
                case 5: source = Texts.TextFile; break;
                default: source = ""; break;
            }
            if (source != "")
                info.Append(WikiUtilities.GetBulletListItem(string.Format(Texts.Source, source)));

            if (generalParameters.SensorId != "")
                info.Append(WikiUtilities.GetBulletListItem(string.Format(Texts.RecordingDevice,
                    generalParameters.SensorId)));

            if (descriptions.DeviceRecordingName != "")
                info.Append(WikiUtilities.GetBulletListItem(string.Format(Texts.NameInDevice,
                   descriptions.DeviceRecordingName, descriptions.DeviceRecordingNumber)));

            // Recording types 0 to 3 name their kind, and every other value is reported as a text
            // file import. Only type 0 adds a second line about how the recording ends, chosen by
            // SimpleCurvMode.
            string temp = string.Format("{0}:", Texts.Recordingtype);
            if (descriptions.RecordingType == 0)
            {
                info.Append(WikiUtilities.GetBulletListItem(string.Format("{0} {1}",
                    temp, Texts.SimpleRecordingGraph)));

                temp = string.Format("{0}: ", Texts.RecordingProcess);
                if (descriptions.SimpleCurvMode == 0)
                {
                    info.Append(WikiUtilities.GetBulletListItem(temp + Texts.CompleteCancleAfterTimeExpired));
                }
                else
                {
                    info.Append(WikiUtilities.GetBulletListItem(temp + Texts.RecordingTillCanle));
                }
            }
            else if (descriptions.RecordingType == 1)
            {
                info.Append(WikiUtilities.GetBulletListItem(string.Format("{0} {1}",
                                temp, Texts.RecordinggraphWithTrigger)));
            }
            else if (descriptions.RecordingType == 2)
            {
                info.Append(WikiUtilities.GetBulletListItem(string.Format("{0} {1}",
                                temp, Texts.Eventlog)));
            }
            else if (descriptions.RecordingType == 3)
            {
                info.Append(WikiUtilities.GetBulletListItem(string.Format("{0} {1}",
                    temp, Texts.HsiLog)));
            }
            else
            {
                info.Append(WikiUtilities.GetBulletListItem(string.Format("{0} {1}",
                    temp, Texts.TextFile)));
            }

            for (int index = 0; index < infoStrings.Length; index++)
            {
                if (infoStrings[index].Trim() != "")
                    info.Append(WikiUtilities.GetBulletListItem(infoStrings[index]));
            }

            // The note is plain text after the bullet list, separated by blank lines.
            if (hasNullValues)
            {
                info.AppendLine("");
                info.AppendLine(Texts.RecordingWithMissingValues);
                info.AppendLine(Texts.ValueReplacedByLowestPossibleValue);
                info.AppendLine("");
                info.AppendLine(Texts.MissingValuesCausedByCableBreak);
            }

            writer.WriteStringElement("Info", info.ToString());

            info = new StringBuilder();
            if (descriptions.Description.Trim() != "")
                info.AppendLine(string.Format("{0}: {1}", Texts.Lable, descriptions.Description));
            if (descriptions.Comment.Trim() != "")
                info.AppendLine(descriptions.Comment);

            // Only sensors with a non-blank comment appear, each under its custom name or, if that
            // is empty, its device name.
            for (int i = 0; i < (int)ChannelCount; i++)
            {
                SensorStruct sensor = sensors[i];
                if (sensor.Comment.Trim() != "")
                {
                    if (sensor.CustomName == "")
                        info.Append(sensor.DeviceName);
                    else
                        info.Append(sensor.CustomName);
                    info.AppendLine(":");
                    info.AppendLine(sensor.Comment);
                    info.AppendLine();
                }
            }

            writer.WriteStringElement("Comment", info.ToString());

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the Time metadata and, as a side effect, sets ticksPerSample, recordNumberAtZero
        /// and dateTimeAtZero, and for a trace log without a sample rate sets SampleRate to -1.
        /// WriteTimeViewDataToXml depends on all of these.
        /// </summary>
        protected void WriteTimeMetaData(XmlWriterClass writer)
        {
            writer.WriteStartElement("Time");

            TimeNotationEnum timeNotation = TimeNotationEnum.None;
            ticksPerSample = 0;
            recordNumberAtZero = 0;
            dateTimeAtZero = new DateTime(0);
            RecordingDataTypeEnum dataType = RecordingDataTypeEnum.Int32;

            if (descriptions.RecordingType == 0)
            {
                // simple recording
                timeNotation = TimeNotationEnum.Isochronous;
                // Throws if SampleRate is outside TickTable's 0 to 27 index range.
                ticksPerSample = TickTable[generalParameters.SampleRate];
                // Mode 0 counts from the start time; any other mode counts back from the stop time
                // over the whole recording. For example, 600 records at 1000 ticks each put zero
                // 60000 ms before StopTime.
                if (descriptions.SimpleCurvMode == 0)
                    dateTimeAtZero = descriptions.StartTime;
                else
                    dateTimeAtZero = descriptions.StopTime.AddMilliseconds(-(long)generalParameters.RecordCount * ticksPerSample / 10);
                recordNumberAtZero = 0;
            }
            else if (descriptions.RecordingType == 1)
            {
                // triggered recording
                timeNotation = TimeNotationEnum.Isochronous;
                ticksPerSample = TickTable[generalParameters.SampleRate];
                dateTimeAtZero = triggerData.TriggerTime;
                // Record PreTriggerCount sits at the trigger time, so the records before it get
                // negative times in the view.
                recordNumberAtZero = generalParameters.PreTriggerCount;
            }
            else if (descriptions.RecordingType == 2)
            {
                // eventlog
                timeNotation = TimeNotationEnum.TimeStamps;
                ticksPerSample = 10000;
                // Event logs take their reference time from the first raw time stamp.
                dateTimeAtZero = timeStamps[0].ToDateTime();
                recordNumberAtZero = 0;
            }
            else if (descriptions.RecordingType == 3)
            {
                if (generalParameters.HasTimeStamps) // HsiLog eventlog
                {
                    timeNotation = TimeNotationEnum.TimeStamps;
                    dateTimeAtZero = timeStamps[0].ToDateTime();
                    // Time stamps with sub-times use 10 ticks per unit and the Int64 data type,
                    // matching the finer ts64 values that WriteTimeDataToXml writes in that case.
                    if (generalParameters.HasSubTimes)
                        ticksPerSample = 10;
                    else
                        ticksPerSample = 10000;

                    if (generalParameters.HasSubTimes)
                        dataType = RecordingDataTypeEnum.Int64;

                    recordNumberAtZero = 0;
                }
                else                                                                                      // HsiLog tracelog
                {
                    if (generalParameters.SampleRate > 0)
                    {
                        timeNotation = TimeNotationEnum.Isochronous;
                        ticksPerSample = generalParameters.SampleRate;
                        dateTimeAtZero = descriptions.StartTime;
                        // A start time of tick 0 is left as is; otherwise the zero point moves
                        // past the pretrigger records. For example, 50 records at 100 ticks add
                        // 500 ms.
                        if (dateTimeAtZero.Ticks != 0)
                            dateTimeAtZero = dateTimeAtZero.AddMilliseconds(generalParameters.PreTriggerCount * ticksPerSample / 10.0);
                        recordNumberAtZero = generalParameters.PreTriggerCount;
                    }
                    else
                    {
                        // -1 marks a trace log without a sample rate, so WriteTimeViewDataToXml
                        // shows record indices instead of times.
                        generalParameters.SampleRate = -1;
                    }
                }
            }
            else if (descriptions.RecordingType == 4)
            {
                if (generalParameters.HasTimeStamps) // Textimport eventlog
                {
                    timeNotation = TimeNotationEnum.TimeStamps;
                    dateTimeAtZero = timeStamps[0].ToDateTime();
                    if (generalParameters.HasSubTimes)
                        ticksPerSample = 10;
                    else
                        ticksPerSample = 10000;
                    if (generalParameters.HasSubTimes)
                        dataType = RecordingDataTypeEnum.Int64;
                    recordNumberAtZero = 0;
                }
                else
                {
                    // Textimport tracelog
                    timeNotation = TimeNotationEnum.Isochronous;
                    // The sample rate is used directly as ticks per sample here, not as a
                    // TickTable index, and dateTimeAtZero keeps tick 0.
                    ticksPerSample = generalParameters.SampleRate;
                    recordNumberAtZero = 0;
                }
            }
            else
            {
                // Recording types above 4 or below 0 stop the whole write with UserException.
                throw new UserException(string.Format(Texts.RecordingWithUnknownRecordingType, 
                    descriptions.RecordingType));
            }

            writer.WriteEnum32Element<TimeNotationEnum>("Notation", timeNotation);
            writer.WriteInt32Element("TicksPerSample", ticksPerSample);
            writer.WriteInt32Element("RecordNumberAtZero", recordNumberAtZero);
            writer.WriteDateTimeElement("DateTimeAtZero", dateTimeAtZero);
            writer.WriteEnum32Element<RecordingDataTypeEnum>("DataType", dataType);

            writer.WriteEndElement();
        }

        protected void WriteStateMetaData(XmlWriterClass writer)
        {
            writer.WriteStartElement("State");
            writer.WriteBoolean32Element("Exists", generalParameters.HasStates);
            writer.WriteInt32Element("Key", state.StateCodeId);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one channel's metadata. The ChannelId is 1-based, and the caption is the custom
        /// name, or the device name if that is empty.
        /// </summary>
        protected void WriteChannelMetaData(int channelNumber, XmlWriterClass writer)
        {
            SensorStruct sensor = sensors[channelNumber];

            writer.WriteStartElement("Channel");

            writer.WriteStringElement("ChannelId", (channelNumber + 1).Format(), 7);
            if (sensor.CustomName == "")
                writer.WriteStringElement("Caption", sensor.DeviceName, 31);
            else
                writer.WriteStringElement("Caption", sensor.CustomName, 31);

            // The integer device range is converted to doubles using the sensor's decimals.
            RangeStruct measuringRange = new RangeStruct(ConvertExtensions.ToDouble(sensor.DeviceLoRange, sensor.Decimals),
                            ConvertExtensions.ToDouble(sensor.DeviceHiRange, sensor.Decimals));
            writer.WriteRangeElement("MeasuringRange", measuringRange);
            writer.WriteInt32Element("Decimals", sensor.Decimals);
            writer.WriteStringElement("Unit", sensor.Unit, 13);

            // Always Int32, because every channel value is held as int whether it was stored as 16
            // or 32 bits.
            RecordingDataTypeEnum dataType = RecordingDataTypeEnum.Int32;
            writer.WriteEnum32Element<RecordingDataTypeEnum>("DataType", dataType);
            writer.WriteInt32Element("Gap", 0);
            
            writer.WriteEndElement();
        }

        protected void WriteTimeDataToXml(XmlWriterClass writer)
        {
            // Without time stamps no time data is written; the time axis then comes from the
            // metadata alone.
            if (generalParameters.HasTimeStamps)
            {
                writer.WriteStartElement("Time");
                if (generalParameters.HasSubTimes)
                {
                    writer.WriteInt64ArrayElement("TimeStamps", ts64);
                }
                else
                {
                    writer.WriteInt32ArrayElement("TimeStamps", ts32);
                }
                writer.WriteEndElement();
            }
        }

        protected void WriteStateDataToXml(XmlWriterClass writer)
        {
            if (generalParameters.HasStates)
            {
                writer.WriteStartElement("State");
                writer.WriteInt32ArrayElement("States", states);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Min and max arrays follow the values only when HasMinMaxValues is set; otherwise they
        /// were never allocated.
        /// </summary>
        protected void WriteChannelDataToXml(int channelNumber, XmlWriterClass writer)
        {
            writer.WriteStartElement("Channel");
            writer.WriteInt32ArrayElement("Values", values[channelNumber]);
            if (generalParameters.HasMinMaxValues)
            {
                writer.WriteInt32ArrayElement("MinValues", minValues[channelNumber]);
                writer.WriteInt32ArrayElement("MaxValues", maxValues[channelNumber]);
            }
            writer.WriteEndElement();
        }

        protected void WriteCommonViewDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Common");
            // A non-negative index turns on the XY graph with that channel as x; otherwise
            // XChannel is written as 0 with XyGraphic off.
            if (outputParameters.XAxisIndex >= 0)
            {
                writer.WriteBoolean32Element("XyGraphic", true);
                writer.WriteInt32Element("XChannel", (short)outputParameters.XAxisIndex); // -1: time, 0: first sensor, ...
            }
            else
            {
                writer.WriteBoolean32Element("XyGraphic", false);
                writer.WriteInt32Element("XChannel", 0);
            }
            writer.WriteEnum32Element<MinMaxVisibleEnum>("MinMaxValues", MinMaxVisibleEnum.Current);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the time view. The visible range runs from the first to the last record: from
        /// ts64 divided by 1000 or ts32 directly when there are time stamps, from record indices
        /// when SampleRate is -1, or else from sample times shifted by recordNumberAtZero.
        /// </summary>
        protected void WriteTimeViewDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Time");
            RangeStruct range;
            if (generalParameters.HasTimeStamps)
            {
                if (generalParameters.HasSubTimes)
                    range = new RangeStruct(ts64[0] / 1000.0, ts64[generalParameters.RecordCount - 1] / 1000.0);
                else
                    range = new RangeStruct(ts32[0], ts32[generalParameters.RecordCount - 1]);
            }
            else
            {
                if (generalParameters.SampleRate == -1)
                {
                    range = new RangeStruct(0, generalParameters.RecordCount - 1);
                }
                else
                {
                    // For example, 10000 ticks per sample, 1000 records and 100 pretrigger records
                    // give a range of -100 to 899.
                    double ticks = ticksPerSample / 10000.0;
                    range = new RangeStruct(
                                -recordNumberAtZero * ticks,
                                (generalParameters.RecordCount - 1 - recordNumberAtZero) * ticks);
                }
            }
            writer.WriteRangeElement("CurrentRange", range);
            // Absolute time is shown only for time-stamped data whose reference date was set by
            // WriteTimeMetaData.
            writer.WriteBoolean32Element("Absolute", generalParameters.HasTimeStamps && dateTimeAtZero.Ticks != 0);
            writer.WriteBoolean32Element("Automatic", true);
            writer.WriteEnum32Element<TimeSpanFormatEnum>("TimeFormat", TimeSpanFormatEnum.DdHhMmSs);
            writer.WriteInt32Element("Decimals", 0);
            writer.WriteEndElement();
        }

        protected void WriteStateViewDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("State");
            writer.WriteBoolean32Element("Visible", false);
            writer.WriteEndElement();
        }

        protected void WriteRemarksViewDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Remarks");
            writer.WriteUInt32Element("Display", 0);
            writer.WriteEndElement();
        }

        protected void WriteChannelViewDataToXml(int channelNumber, XmlWriterClass writer)
        {
            SensorStruct sensor = sensors[channelNumber];

            writer.WriteStartElement("Channel");

            // The view range uses the current range, not the device range, converted with the
            // sensor's decimals.
            RangeStruct range = ImportedRecordingUtilities
                .ConvertRange(sensor.CurrentLoRange, sensor.CurrentHiRange, sensor.Decimals);
            writer.WriteRangeElement("CurrentRange", range);
            writer.WriteBoolean32Element("Visible", sensor.Visible);
            // ColorIndex is wrapped with a modulo, so any non-negative index picks a color from
            // the table.
            writer.WriteColorElement("Color", ImportedRecordingUtilities.ColorTable[sensor.ColorIndex % ImportedRecordingUtilities.ColorTable.Length]);
            writer.WriteEnum32Element<MinMaxVisibleEnum>("MinMaxValues", MinMaxVisibleEnum.Current);
            // LeftYAxis and RightYAxis are bit masks with bit n for channel n; for example,
            // LeftYAxis 5 (binary 101) puts channels 0 and 2 on the left scale.
            bool showOnLeftScale = ((outputParameters.LeftYAxis >> channelNumber) & 1) == 1;
            bool showOnRightScale = ((outputParameters.RightYAxis >> channelNumber) & 1) == 1;
            writer.WriteBoolean32Element("LeftScale", showOnLeftScale);
            writer.WriteBoolean32Element("RightScale", showOnRightScale);
            writer.WriteInt32Element("Gap", 0);

            writer.WriteEndElement();
        }

        /// <summary> 
        /// Checks the records for damage.
        /// Fcorrupt records are defect by SD-Card.
        /// Use RepairDamagedRecording() so save the usable content</summary>
        public bool RecordsAreDamaged()
        {
            // Compares each time stamp with the next and stops at the first drop, setting
            // firstDamagedRecordIndex and LoadRecordingState. Without time stamps it always
            // returns false.
            bool result = false;
            LoadRecordingState = LoadRecordingStateEnum.Ok;

            if (generalParameters.HasTimeStamps)
            {
                for (int i = 0; i < timeStamps.Length - 1; i++)
                {
                    
                    // A drop of more than 345600, which the existing comment equates to four days,
                    // is taken as corrupted data from there on.
                    if (timeStamps[i] > timeStamps[i + 1] + 4 * 24 * 3600) // 4x24 hours
                    {
                        result = true;
                        firstDamagedRecordIndex = i + 1;
                        LoadRecordingState = LoadRecordingStateEnum.CorruptedRecords;
                        break;
                    }
                    else if (timeStamps[i] > timeStamps[i + 1])
                    {
                        // A smaller drop, for example 1000, 2000, 1500, is taken as a clock change
                        // during recording, with the damaged index at 2.
                        if (timeStamps[i + 1] + 4 * 24 * 3600 > timeStamps[i])
                        {
                            result = true;
                            firstDamagedRecordIndex = i + 1;
                            LoadRecordingState = LoadRecordingStateEnum.IllegalTimeStamps;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary> Repairs the damaged recording by setting the count to the last 
        /// save good record. Funktion <b>RecordsAreDamaged()</b> should be used before this</summary>
        public void RepairDamagedRecording()
        {
            // Does nothing unless the recording has time stamps, the only case in which
            // RecordsAreDamaged sets a non-Ok state.
            if (generalParameters.HasTimeStamps) // same for other array data
            {
                if (LoadRecordingState == LoadRecordingStateEnum.CorruptedRecords)
                {
                    // Keeps only the records before the first corrupted one, then shortens every
                    // array to match.
                    generalParameters.RecordCount = firstDamagedRecordIndex;
                    ReorganizeArrays();
                }
                else if (LoadRecordingState == LoadRecordingStateEnum.IllegalTimeStamps)
                {
                    // Each later time stamp becomes its predecessor plus one; for example, 1000,
                    // 2000, 1500, 1600 becomes 1000, 2000, 2001, 2002. ConvertTimeStamps then
                    // rebuilds ts32 and ts64 from the new values.
                    for (int i = firstDamagedRecordIndex; i < timeStamps.Length; i++)
                    {
                        timeStamps[i] = timeStamps[i - 1] + 1;
                    }
                    ConvertTimeStamps();
                }

            }
        }

        /// <summary>
        /// Replaces every per-record array with a copy of its first RecordCount entries;
        /// RecordCount must already hold the new, smaller count.
        /// </summary>
        void ReorganizeArrays()
        {

            if (generalParameters.HasTimeStamps)
            {
                uint[] newUInt32Array = new uint[generalParameters.RecordCount];
                for (int i = 0; i < generalParameters.RecordCount; i++)
                {
                    newUInt32Array[i] = timeStamps[i];
                }
                timeStamps = newUInt32Array;
            }

            if (generalParameters.HasStates)
            {
                int[] newUInt32Array = new int[generalParameters.RecordCount];
                for (int i = 0; i < generalParameters.RecordCount; i++)
                {
                    newUInt32Array[i] = states[i];
                }
                states = newUInt32Array;
            }

            if (generalParameters.HasSubTimes)
            {
                short[] newArray = new short[generalParameters.RecordCount];
                for (int i = 0; i < generalParameters.RecordCount; i++)
                {
                    newArray[i] = subTimes[i];
                }
                subTimes = newArray;
            }

            // Rebuilds ts32 and ts64 only after timeStamps and subTimes are shortened, since it
            // sizes them from timeStamps and reads subTimes at the same indexes.
            ConvertTimeStamps();


            for (int i = 0; i < sensors.Length; ++i)
            {
                int[] newUInt16Array = new int[generalParameters.RecordCount];
                for (int recordIndex = 0; recordIndex < generalParameters.RecordCount; ++recordIndex)
                {
                    newUInt16Array[recordIndex] = values[i][recordIndex];
                }
                values[i] = newUInt16Array;

                if (generalParameters.HasMinMaxValues)
                {
                    newUInt16Array = new int[generalParameters.RecordCount];
                    for (int recordIndex = 0; recordIndex < generalParameters.RecordCount; ++recordIndex)
                    {
                        newUInt16Array[recordIndex] = minValues[i][recordIndex];
                    }
                    minValues[i] = newUInt16Array;

                    newUInt16Array = new int[generalParameters.RecordCount];
                    for (int recordIndex = 0; recordIndex < generalParameters.RecordCount; ++recordIndex)
                    {
                        newUInt16Array[recordIndex] = maxValues[i][recordIndex];
                    }
                    maxValues[i] = newUInt16Array;
                }
            }
        }

        /// <summary>
        /// Writes the root element and its sections in a fixed order; metadata must come before the
        /// view because WriteTimeMetaData sets fields that WriteTimeViewDataToXml reads.
        /// </summary>
        private void WriteComplete(XmlWriterClass writer)
        {
            writer.WriteStartElement("MelriNo-Recording");

            writer.WriteInt32Attribute("Version", 600);
            
            WriteMetaDataToXml(writer);

            WriteViewToXml(writer);
            
            WriteFavoritesToXml(writer);

            WriteRemarksToXml(writer);

            WriteDataToXml(writer);

            WriteAttachmentsToXml(writer);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes an empty Remarks section with a count of 0.
        /// </summary>
        private void WriteRemarksToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Remarks", true);
            writer.WriteInt32Element("Count", 0);
            writer.WriteEndElement(true);
        }

        /// <summary>
        /// Writes an empty Attachments section with a count of 0.
        /// </summary>
        public void WriteAttachmentsToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Attachments");
            writer.WriteInt32Element("Count", 0);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes common, time and state metadata, then one Channel element per data channel, in
        /// that order.
        /// </summary>
        private void WriteMetaDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("MetaData", true);

            WriteCommonMetaData(writer);
            WriteTimeMetaData(writer);
            WriteStateMetaData(writer);
            for (int i = 0; i < ChannelCount; i++)
            {
                WriteChannelMetaData(i, writer);
            }

            writer.WriteEndElement(true);
        }

        /// <summary>
        /// Data sections follow the same order as the metadata: time, state, then each channel by
        /// index.
        /// </summary>
        private void WriteDataToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Data");

            WriteTimeDataToXml(writer);
            WriteStateDataToXml(writer);
            for (int i = 0; i < ChannelCount; i++)
            {
                WriteChannelDataToXml(i, writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes a single view with a one-sheet layout; its Channel elements are in the same order
        /// as those in the metadata.
        /// </summary>
        private void WriteViewToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Views", true);

            writer.WriteInt32Attribute("Count", 1);

            writer.WriteEnum32Element<SheetLayoutEnum>("Layout", SheetLayoutEnum.One);
            writer.WriteStartElement("View", false);
            WriteCommonViewDataToXml(writer);
            WriteTimeViewDataToXml(writer);
            WriteStateViewDataToXml(writer);
            for (int i = 0; i < ChannelCount; i++)
            {
                WriteChannelViewDataToXml(i, writer);
            }
            WriteRemarksViewDataToXml(writer);
            writer.WriteEndElement(false);
            writer.WriteEndElement(true);
        }

        /// <summary>
        /// Writes an empty Favorites section with a count of 0.
        /// </summary>
        private void WriteFavoritesToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Favorites", true);
            writer.WriteInt32Attribute("Count", 0);
            writer.WriteEndElement(true);
        }

        /// <summary>
        /// Any exception raised while writing, including UserException for an unknown recording
        /// type, becomes a false result instead of propagating.
        /// </summary>
        public ResultClass SaveToBinaryStream(Stream stream)
        {
            ResultClass result = true;
            try
            {
                result = XmlWriterClass.SaveToBinaryStream(stream, WriteComplete);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Dates read from the XML that fall before this value are treated as unset and stored as
        /// DateTime.MinValue.
        /// </summary>
        static DateTime MinDateTime = new DateTime(ValueUtilities.TicksUntil2000);
    }
}
