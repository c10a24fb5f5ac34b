/*
 * Loads a test-bench I/O configuration from XML, keeps its elements in one list per kind, and
 * moves their values to and from device data buffers; it also feeds a running channel statistic
 * and a tab-separated text log. A load clears every list, hands ReadFromXml to a
 * CommonXmlReaderClass as a callback, and lets the root tag choose the old sectioned parser or the
 * version-2 parser, whose section readers fill the lists and collect duplicate-name warnings in
 * readResult. The buffer methods then walk those same lists in a fixed order, so list order is
 * also wire order. The id field, readResult, the log and the statistic object are shared across
 * loads and are not reset by Clear. Lookups and buffer exchange only see data after a load,
 * UpdateStatistic needs CreatInputStatisticDataIfNotExist first, and the log needs StartLog before
 * rows have a header.
 */
namespace MelriNo.Hsi.Device.TestBench
{
    using System;
    using System.IO;
    using System.Text;
    using System.Collections.Generic;
    using MelriNo.Io;
    using MelriNo.Globalization;

    /// <summary>
    /// All twelve lists are created once in the constructor and afterwards only cleared and
    /// refilled, never replaced, so the read-only views returned by the Get...s methods stay bound
    /// to the live data across reloads.
    /// </summary>
    public class TestBenchManagerClass
    {
        /// <summary>
        /// The file name is built from the id, for example IoGroup-5.xml in the XML directory,
        /// assuming Format gives plain digits.
        /// </summary>
        private static PathClass GetDefaultXmlFilePath(int id)
        {
            // The directory constant and the file name are joined by plain string concatenation,
            // so the result only lands inside the XML directory when DirectoryConstants.XmlPath
            // already ends with a separator.
            return new PathClass(DirectoryConstants.XmlPath + "IoGroup-" + id.Format() + ".xml");
        }

        /// <summary>
        /// -1 means no id has been fixed yet.
        /// </summary>
        private int id = -1;

        /// <summary>
        /// Construction reads no file. Until one of the load methods runs, every lookup returns
        /// null or throws, every data size is 0 and every Has...Data check is false.
        /// </summary>
        public TestBenchManagerClass(DeviceClass device)
        {
            // The private setter fixes the device for the lifetime of this manager. Nothing in the
            // loading or buffer code reads it.
            Device = device;

            // Input channels and input port bytes together form the input data buffer: channels
            // first, then one byte per port byte.
            inputChannelList = new List<InputValueClass>();
            inputPortByteList = new List<BinaryInputByteClass>();

            // Output channels and output port bytes form the output data buffer, in that order.
            outputChannelList = new List<OutputValueClass>();
            outputPortByteList = new List<BinaryOutputByteClass>();

            // Keys and button bytes form the input-panel buffer. Keys add their DataSize and
            // buttons add one byte each.
            keyList = new List<InputValueClass>();
            buttonByteList = new List<BinaryInputByteClass>();

            // Displays and LED bytes form the output-panel buffer, written in that order.
            displayList = new List<DisplayClass>();
            ledByteList = new List<BinaryOutputByteClass>();

            // Selections, flag bytes and parameters form the options buffer, written in this order
            // by WriteOptionsDataToBuffer.
            selectionList = new List<SelectionClass>();
            flagByteList = new List<BinaryOutputByteClass>();
            parameterList = new List<OutputValueClass>();

            // Functions are only looked up by name, index or number. None of the buffer methods
            // read or write them.
            functionList = new List<FunctionClass>();
        }

        public DeviceClass Device { get; private set; }

        /// <summary>
        /// Stays null until CreatInputStatisticDataIfNotExist runs. UpdateStatistic uses it
        /// directly, so that call has to come first. Clear leaves it in place, so after a reload it
        /// still has the size it was given when it was created.
        /// </summary>
        private ChannelStatisticDataClass ChannelStatistic;

        #region input channel

        /// <summary>
        /// Filled in file order by the section readers. The same order is used for the input
        /// buffer, the statistic loop and the log columns, so changing the order here changes all
        /// three.
        /// </summary>
        private List<InputValueClass> inputChannelList;

        /// <summary>
        /// The returned wrapper cannot be used to add or remove entries, but the channel objects
        /// inside are the live ones.
        /// </summary>
        public IList<InputValueClass> GetInputChannels()
        {
            // The caller gets a read-only view. It still reflects reloads because it wraps the
            // live list.
            return inputChannelList.AsReadOnly();
        }

        /// <summary>
        /// Exact, case-sensitive name match. Returns null when there is no match. The value getters
        /// below throw instead.
        /// </summary>
        public InputValueClass GetInputChannel(string name)
        {
            InputValueClass inputValue = null;
            foreach (InputValueClass item in inputChannelList)
            {
                // The readers refuse to store a second entry with an existing name, so the first
                // match here is also the only one.
                if (item.Name == name)
                {
                    inputValue = item;
                    break;
                }
            }

            return inputValue;
        }

        public double GetInputChannelValue(string name)
        {
            // Reuses the null-returning lookup and turns a miss into an ArgumentException, so use
            // GetInputChannel when a missing name is an expected case.
            InputValueClass inputValue = GetInputChannel(name);
            if (inputValue == null)
            {
                throw new ArgumentException("The inputchannel " + name + " doesn't exists!", "name");
            }

            return inputValue.GetValue();
        }

        #endregion

        #region output channel

        /// <summary>
        /// The first part of what WriteOutputDataToBuffer sends. Its order is the order of the
        /// channels in the file.
        /// </summary>
        private List<OutputValueClass> outputChannelList;

        /// <summary>
        /// This is a wrapper over the live list, so a later reload shows through it without a new
        /// call.
        /// </summary>
        public IList<OutputValueClass> GetOutputChannels()
        {
            return outputChannelList.AsReadOnly();
        }

        /// <summary>
        /// Exact, case-sensitive name match. It returns null when nothing matches, and
        /// GetOutputChannelValue builds on it.
        /// </summary>
        public OutputValueClass GetOutputChannel(string name)
        {
            OutputValueClass outputValue = null;
            foreach (OutputValueClass item in outputChannelList)
            {
                if (item.Name == name)
                {
                    outputValue = item;
                    break;
                }
            }

            return outputValue;
        }

        public double GetOutputChannelValue(string name)
        {
            // A missing name becomes an ArgumentException. A found channel reports whatever
            // GetValue gives for it.
            OutputValueClass outputValue = GetOutputChannel(name);
            if (outputValue == null)
            {
                throw new ArgumentException("The outputchannel " + name + " doesn't exists!", "name");
            }

            return outputValue.GetValue();
        }

        #endregion

        #region input port byte

        /// <summary>
        /// Each entry takes exactly one byte in the input buffer, after all input channels.
        /// GetInputDataSize counts it the same way.
        /// </summary>
        private List<BinaryInputByteClass> inputPortByteList;

        public IList<BinaryInputByteClass> GetInputPortBytes()
        {
            return inputPortByteList.AsReadOnly();
        }

        /// <summary>
        /// Linear, case-sensitive search that returns null on a miss. GetInputBit and
        /// GetInputPortByteValue both depend on it.
        /// </summary>
        public BinaryInputByteClass GetInputPortByte(string name)
        {
            BinaryInputByteClass inputPortByte = null;
            foreach (BinaryInputByteClass item in inputPortByteList)
            {
                if (item.Name == name)
                {
                    inputPortByte = item;
                    break;
                }
            }

            return inputPortByte;
        }

        /// <summary>
        /// The byte name must exist. The last bit with a matching name wins, and null is returned
        /// if none matches.
        /// </summary>
        public BinaryInputBitClass GetInputBit(string byteName, string bitName)
        {
            BinaryInputBitClass inputBit = null;
            // An unknown byte name makes GetInputPortByte return null, so the GetBitList call on
            // it throws a NullReferenceException instead of the ArgumentException used by the
            // value getters.
            IList<BinaryInputBitClass> bitList = GetInputPortByte(byteName).GetBitList();
            foreach (BinaryInputBitClass item in bitList)
            {
                if (bitName == item.Name)
                {
                    inputBit = item;
                }
            }

            return inputBit;
        }

        /// <summary>
        /// Requires both the byte and the bit to exist.
        /// </summary>
        public bool GetInputBitValue(string byteName, string bitName)
        {
            // When the bit name is not found, GetInputBit returns null and the GetValue call on it
            // throws.
            return GetInputBit(byteName, bitName).GetValue();
        }

        public byte GetInputPortByteValue(string name)
        {
            // The byte value is read as a whole. Single bits are reached through GetInputBit.
            BinaryInputByteClass inputPortByte = GetInputPortByte(name);
            if (inputPortByte == null)
            {
                throw new ArgumentException("The inputPortByte " + name + " doesn't exists!", "name");
            }

            return inputPortByte.GetValue();
        }

        #endregion

        #region output port byte

        /// <summary>
        /// Written after all output channels, with one WriteDataToBuffer call per byte.
        /// </summary>
        private List<BinaryOutputByteClass> outputPortByteList;

        public IList<BinaryOutputByteClass> GetOutputPortBytes()
        {
            return outputPortByteList.AsReadOnly();
        }

        /// <summary>
        /// The same case-sensitive linear search as the other lookups. It returns null when nothing
        /// matches.
        /// </summary>
        public BinaryOutputByteClass GetOutputPortByte(string name)
        {
            BinaryOutputByteClass outputPortByte = null;
            foreach (BinaryOutputByteClass item in outputPortByteList)
            {
                if (item.Name == name)
                {
                    outputPortByte = item;
                    break;
                }
            }

            return outputPortByte;
        }

        public byte GetOutputPortByteValue(string name)
        {
            // An unknown name throws here, unlike GetOutputPortByte, which returns null.
            BinaryOutputByteClass outputPortByte = GetOutputPortByte(name);
            if (outputPortByte == null)
            {
                throw new ArgumentException("The outputPortByte " + name + " doesn't exists!", "name");
            }

            return outputPortByte.GetValue();
        }

        /// <summary>
        /// The byte name must exist. The last matching bit is returned, or null if none matches.
        /// </summary>
        public BinaryOutputBitClass GetOutputBit(string byteName, string bitName)
        {
            BinaryOutputBitClass outputBit = null;
            // For an unknown byte name the lookup returns null, and the GetBitList call on that
            // null throws.
            IList<BinaryOutputBitClass> bitList = GetOutputPortByte(byteName).GetBitList();
            foreach (BinaryOutputBitClass item in bitList)
            {
                if (bitName == item.Name)
                {
                    outputBit = item;
                }
            }

            return outputBit;
        }

        /// <summary>
        /// Requires both the byte and the bit to exist.
        /// </summary>
        public bool GetOutputBitValue(string byteName, string bitName)
        {
            // Both names must resolve. A missing bit gives null from GetOutputBit, and the
            // GetValue call here then throws.
            return GetOutputBit(byteName, bitName).GetValue();
        }

        #endregion

        #region key and button

        /// <summary>
        /// Keys share InputValueClass with input channels, so each one adds its DataSize to the
        /// input-panel buffer.
        /// </summary>
        private List<InputValueClass> keyList;

        /// <summary>
        /// Button bytes follow the keys in the input-panel buffer, one byte each.
        /// </summary>
        private List<BinaryInputByteClass> buttonByteList;

        public IList<InputValueClass> GetKeys()
        {
            return keyList.AsReadOnly();
        }

        /// <summary>
        /// Returns null when no key has the given name, and GetKeyValue builds on it.
        /// </summary>
        public InputValueClass GetKey(string name)
        {
            InputValueClass key = null;
            foreach (InputValueClass item in keyList)
            {
                if (item.Name == name)
                {
                    key = item;
                    break;
                }
            }

            return key;
        }

        public double GetKeyValue(string name)
        {
            // A missing key name throws an ArgumentException that names the parameter.
            InputValueClass key = GetKey(name);
            if (key == null)
            {
                throw new ArgumentException("The key " + name + " doesn't exists!", "name");
            }

            return key.GetValue();
        }

        public IList<BinaryInputByteClass> GetButtons()
        {
            return buttonByteList.AsReadOnly();
        }

        /// <summary>
        /// Searches only the button bytes, so a key with the same name is not found here.
        /// </summary>
        public BinaryInputByteClass GetButton(string name)
        {
            BinaryInputByteClass button = null;
            foreach (BinaryInputByteClass item in buttonByteList)
            {
                if (item.Name == name)
                {
                    button = item;
                    break;
                }
            }

            return button;
        }

        public byte GetButtonValue(string name)
        {
            // Button values are whole bytes, and GetValue on the found byte supplies them.
            BinaryInputByteClass button = GetButton(name);
            if (button == null)
            {
                throw new ArgumentException("The key " + name + " doesn't exists!", "name");
            }

            return button.GetValue();
        }

        #endregion

        #region display and led

        /// <summary>
        /// Displays are written before LED bytes in the output-panel buffer. Their value is text,
        /// not a number.
        /// </summary>
        private List<DisplayClass> displayList;

        private List<BinaryOutputByteClass> ledByteList;

        public IList<DisplayClass> GetDisplays()
        {
            return displayList.AsReadOnly();
        }

        public DisplayClass GetDisplay(string name)
        {
            DisplayClass display = null;
            foreach (DisplayClass item in displayList)
            {
                if (item.Name == name)
                {
                    display = item;
                    break;
                }
            }

            return display;
        }

        /// <summary>
        /// Returns the display's current text through GetValue. An unknown name throws an
        /// ArgumentException.
        /// </summary>
        public string GetDisplayValue(string name)
        {
            DisplayClass display = GetDisplay(name);
            if (display == null)
            {
                throw new ArgumentException("The key " + name + " doesn't exists!", "name");
            }

            return display.GetValue();
        }

        public IList<BinaryOutputByteClass> GetLedBytes()
        {
            return ledByteList.AsReadOnly();
        }

        /// <summary>
        /// Searches only the LED bytes, so names may repeat across different kinds of element
        /// without clashing.
        /// </summary>
        public BinaryOutputByteClass GetLedByte(string name)
        {
            BinaryOutputByteClass led = null;
            foreach (BinaryOutputByteClass item in ledByteList)
            {
                if (item.Name == name)
                {
                    led = item;
                    break;
                }
            }

            return led;
        }

        public byte GetLedByteValue(string name)
        {
            // An unknown LED name throws here instead of returning null.
            BinaryOutputByteClass led = GetLedByte(name);
            if (led == null)
            {
                throw new ArgumentException("The key " + name + " doesn't exists!", "name");
            }

            return led.GetValue();
        }

        #endregion

        #region function

        /// <summary>
        /// Filled by both formats. Only the version-2 reader checks function numbers for
        /// uniqueness.
        /// </summary>
        private List<FunctionClass> functionList;

        public IList<FunctionClass> GetFunctions()
        {
            return functionList.AsReadOnly();
        }

        /// <summary>
        /// Exact name match with the first hit returned. Duplicate names are kept out at load time.
        /// </summary>
        public FunctionClass GetFunction(string name)
        {
            FunctionClass function = null;
            foreach (FunctionClass item in functionList)
            {
                if (item.Name == name)
                {
                    function = item;
                    break;
                }
            }

            return function;
        }

        /// <summary>
        /// Returns null for an index past the end. The index must not be negative.
        /// </summary>
        public FunctionClass GetFunction(int index)
        {
            FunctionClass function = null;
            // Only the upper bound is tested. For example, with three functions, index 2 gives the
            // last one, index 3 gives null, and -1 makes the list indexer throw.
            if (index < functionList.Count)
            {
                function = functionList[index];
            }

            return function;
        }

        /// <summary>
        /// Looks up by the device function number instead of the name. The first match is returned.
        /// </summary>
        public FunctionClass GetFunctionByNumber(int number)
        {
            // Old-format files are loaded without a number check, so with such a file an earlier
            // function hides a later one that has the same number.
            FunctionClass function = null;
            foreach (FunctionClass item in functionList)
            {
                if (item.Number == number)
                {
                    function = item;
                    break;
                }
            }

            return function;
        }

        public byte GetFunctionValue(string name)
        {
            // Function values are bytes, unlike the double values of channels and parameters.
            FunctionClass function = GetFunction(name);
            if (function == null)
            {
                throw new ArgumentException("The key " + name + " doesn't exists!", "name");
            }

            return function.GetValue();
        }

        #endregion

        #region selection, flag and parameter

        /// <summary>
        /// Selections come first in the options buffer. Their value is an int.
        /// </summary>
        private List<SelectionClass> selectionList;

        /// <summary>
        /// Flag bytes follow the selections in the options buffer. GetFlagBit reaches their single
        /// bits.
        /// </summary>
        private List<BinaryOutputByteClass> flagByteList;

        /// <summary>
        /// Parameters use OutputValueClass, the same type as output channels, but they are written
        /// last in the options buffer, not in the output buffer.
        /// </summary>
        private List<OutputValueClass> parameterList;

        public IList<SelectionClass> GetSelections()
        {
            return selectionList.AsReadOnly();
        }

        /// <summary>
        /// Returns null for an unknown name, and GetSelectionValue builds on it.
        /// </summary>
        public SelectionClass GetSelection(string name)
        {
            SelectionClass selection = null;
            foreach (SelectionClass item in selectionList)
            {
                if (item.Name == name)
                {
                    selection = item;
                    break;
                }
            }

            return selection;
        }

        public int GetSelectionValue(string name)
        {
            // A missing selection throws an ArgumentException. A found one returns its integer
            // value.
            SelectionClass selection = GetSelection(name);
            if (selection == null)
            {
                throw new ArgumentException("The key " + name + " doesn't exists!", "name");
            }

            return selection.GetValue();
        }

        public IList<BinaryOutputByteClass> GetFlagBytes()
        {
            return flagByteList.AsReadOnly();
        }

        /// <summary>
        /// Searches only flag bytes, even though they share a type with output port bytes and LED
        /// bytes.
        /// </summary>
        public BinaryOutputByteClass GetFlagByte(string name)
        {
            BinaryOutputByteClass flag = null;
            foreach (BinaryOutputByteClass item in flagByteList)
            {
                if (item.Name == name)
                {
                    flag = item;
                    break;
                }
            }

            return flag;
        }

        public byte GetFlagByteValue(string name)
        {
            // An unknown flag byte name throws an ArgumentException.
            BinaryOutputByteClass flag = GetFlagByte(name);
            if (flag == null)
            {
                throw new ArgumentException("The key " + name + " doesn't exists!", "name");
            }

            return flag.GetValue();
        }

        /// <summary>
        /// The flag byte must exist. The last matching bit is returned, or null if none matches.
        /// </summary>
        public BinaryOutputBitClass GetFlagBit(string byteName, string bitName)
        {
            BinaryOutputBitClass flagBit = null;
            // When GetFlagByte finds nothing it returns null, and GetBitList on it throws. The
            // loop keeps the last bit whose name matches.
            IList<BinaryOutputBitClass> bitList = GetFlagByte(byteName).GetBitList();
            foreach (BinaryOutputBitClass item in bitList)
            {
                if (bitName == item.Name)
                {
                    flagBit = item;
                }
            }

            return flagBit;
        }

        public IList<OutputValueClass> GetParameters()
        {
            return parameterList.AsReadOnly();
        }

        /// <summary>
        /// Case-sensitive linear search over parameters only. It returns null on a miss.
        /// </summary>
        public OutputValueClass GetParameter(string name)
        {
            OutputValueClass par = null;
            foreach (OutputValueClass item in parameterList)
            {
                if (item.Name == name)
                {
                    par = item;
                    break;
                }
            }

            return par;
        }

        public double GetParameterValue(string name)
        {
            // A missing parameter name throws an ArgumentException. A found one returns its double
            // value.
            OutputValueClass par = GetParameter(name);
            if (par == null)
            {
                throw new ArgumentException("The key " + name + " doesn't exists!", "name");
            }

            return par.GetValue();
        }
        #endregion

        #region read xml data

        /// <summary>
        /// Reset to true by LoadFromXmlFile, ReadFromXml and ReadFromXmlV2. The section readers
        /// then put duplicate-name messages in ErrorMessage and append to Details.
        /// </summary>
        private ResultClass readResult;

        /// <summary>
        /// The section readers write duplicate-name warnings to this object. LoadFromXmlFile
        /// returns what the XML reader reports, so callers check this property for those warnings.
        /// </summary>
        public ResultClass ReadFromXmlResult
        {
            get { return readResult; }
        }

        /// <summary>
        /// This overload uses the path as given and leaves id alone. A version-2 file read through
        /// it either sets id from its Id attribute while id is still -1, or must match the id set
        /// earlier.
        /// </summary>
        public ResultClass LoadFromXmlFile(PathClass filePath)
        {
            // Without the file the result only gets an error message. Whether that alone marks it
            // as failed depends on ResultClass.
            ResultClass res = true;
            // Reset together with the lists, so a missing file leaves no warnings from an earlier
            // load in ReadFromXmlResult.
            readResult = true;
            // Everything is cleared before the file is checked, so a missing file leaves the
            // manager empty, not holding the previous configuration.
            Clear();

            // The existence check decides between parsing and the not-found message. Any parse
            // exception thrown while reading is not caught here.
            if (FileUtilities.Exists(filePath))
            {
                // A new reader is made for each load. ReadFromXml is passed as the callback that
                // walks the document.
                CommonXmlReaderClass reader = new CommonXmlReaderClass();
                // The old files are read with the system default code page, not UTF-8. Stream
                // loading leaves the encoding to the reader.
                res = reader.LoadFromFile(filePath, new CommonXmlReadDelegate(ReadFromXml), Encoding.Default);
            }
            else
            {
                res.ErrorMessage = string.Format(Texts.IoXmlFileNotFound, filePath);
            }

            return res;
        }

        /// <summary>
        /// Empties each list in place instead of creating a new one, so read-only views handed out
        /// earlier show the empty state. id, readResult, the log and ChannelStatistic are not
        /// touched.
        /// </summary>
        private void Clear()
        {
            // Resets the element numbering so that a reload numbers elements from the start again.
            ElementClass.ResetElementCounter();
            // Input channels and input port bytes are cleared together with all other kinds, so a
            // load never mixes elements from two files.
            inputChannelList.Clear();
            inputPortByteList.Clear();

            outputChannelList.Clear();
            outputPortByteList.Clear();

            keyList.Clear();
            buttonByteList.Clear();

            displayList.Clear();
            ledByteList.Clear();

            functionList.Clear();

            selectionList.Clear();
            flagByteList.Clear();
            parameterList.Clear();
        }

        /// <summary>
        /// Stores the id before loading, so a version-2 file must carry the same Id attribute or
        /// ReadFromXmlV2 throws.
        /// </summary>
        public ResultClass LoadFromXmlFile(int id)
        {
            // Replaces any id taken from an earlier file, which makes this id the one later loads
            // are checked against.
            this.id = id;
            PathClass filePath = GetDefaultXmlFilePath(id);
            return LoadFromXmlFile(filePath);
        }

        /// <summary>
        /// Same as the id-only overload, but the default file name is placed in the given
        /// directory.
        /// </summary>
        public ResultClass LoadFromXmlFile(int id, PathClass directory)
        {
            this.id = id;
            PathClass filePath = GetXmlFilePath(id, directory);
            return LoadFromXmlFile(filePath);
        }

        /// <summary>
        /// Keeps the default file name but places it in the given directory.
        /// </summary>
        public PathClass GetXmlFilePath(int id, PathClass directory)
        {
            // Builds the default path first, so only its directory changes. For example, id 5
            // keeps the name IoGroup-5.xml.
            PathClass filePath = GetDefaultXmlFilePath(id);
            filePath = filePath.ReplaceDirectory(directory);
            return filePath;
        }

        /// <summary>
        /// Unlike the file loaders, this neither clears the lists nor resets the element counter.
        /// Entries therefore add to whatever is already loaded, and duplicate names are reported.
        /// </summary>
        public ResultClass ReadFromStream(Stream stream)
        {
            // ReadFromXml still resets readResult, so after a stream read that property holds only
            // the warnings from this stream.
            CommonXmlReaderClass reader = new CommonXmlReaderClass();
            return reader.LoadFromStream(stream, new CommonXmlReadDelegate(ReadFromXml));
        }

        /// <summary>
        /// The root tag decides the format. HsiIoConfigurationStructure is the old, sectioned
        /// format, and HsiIoStructure is version 2. Any other root throws.
        /// </summary>
        public void ReadFromXml(CommonXmlReaderClass reader)
        {
            // Reset for each document read, so warnings from an earlier call do not carry over.
            // The section readers then add to it.
            readResult = true;
            StringBuilder text = new StringBuilder();
            // The first element read is taken as the root, and its name alone picks the parser.
            string elementHeader = reader.ReadElement();
            if (elementHeader == "HsiIoConfigurationStructure")
            {
                // The loop has no other exit than the closing tag. Unknown section names are read
                // and ignored, so the old format tolerates extra sections.
                while (true)
                {
                    elementHeader = reader.ReadElement();
                    // End tags come back from the reader with a leading backslash. That is how
                    // each loop recognises the end of its section.
                    if (elementHeader == "\\HsiIoConfigurationStructure")
                    {
                        break;
                    }

                    // Each old-format section reader keeps reading until it consumes its own
                    // closing tag, so this loop lines up on the next section header.
                    if (elementHeader == "InputSection")
                    {
                        ReadInputFromXml(reader);
                    }
                    else if (elementHeader == "OutputSection")
                    {
                        ReadOuputFromXml(reader);
                    }
                    else if (elementHeader == "InputPanelSection")
                    {
                        ReadInputPanelFromXml(reader);
                    }
                    else if (elementHeader == "OutputPanelSection")
                    {
                        ReadOutputPanelFromXml(reader);
                    }
                    else if (elementHeader == "OptionSection")
                    {
                        ReadOptionsFromXml(reader);
                    }
                    else if (elementHeader == "MiscellaneousSection")
                    {
                        ReadMiscellaneousFromXml(reader);
                    }
                }
            }
            else if (elementHeader == "HsiIoStructure")
            {
                // ReadFromXmlV2 reads the Id and Version attributes straight away, which is why it
                // is called right after the root tag with nothing read in between.
                ReadFromXmlV2(reader);
            }
            else
            {
                // Thrown before any element is added, so the lists stay as Clear left them, or as
                // they were before a stream read.
                throw new FormatException("The starttag was nighter \"HsiIoConfigurationStructure\" nor \"HsiIoStructure\"");
            }
        }

        /// <summary>
        /// Parses the version-2 layout: first the root attributes, then a flat run of named
        /// sections until the closing HsiIoStructure tag. An exception from any check leaves the
        /// sections already read in the lists.
        /// </summary>
        public void ReadFromXmlV2(CommonXmlReaderClass reader)
        {
            readResult = true;
            StringBuilder text = new StringBuilder();

            // With no id set yet (-1), the id is taken from the file. That value then sticks for
            // later loads on this instance, because Clear does not reset it.
            if (id < 0)
            {
                // A missing Id attribute reads as -1, so id stays unset and the next version-2
                // load reads it from its file again.
                id = reader.ReadIntAttribute("Id", -1);
            }
            else
            {
                // An id given through LoadFromXmlFile(int) must match the Id attribute in the
                // file. A file without an Id attribute reads as -1 and is rejected whenever the
                // caller supplied an id of 0 or more.
                if(id != reader.ReadIntAttribute("Id", -1))
                {
                    // The message shows the expected id. For example, id 5 against a file with Id
                    // 7 gives "Id missmatch. 5".
                    throw new FormatException(string.Format("Id missmatch. {0}", id));
                }
            }

            // Only Version 2 is accepted under the HsiIoStructure tag. A missing attribute counts
            // as 1 and is rejected.
            if (reader.ReadIntAttribute("Version", 1) != 2)
            {
                // The attribute is read a second time only for the message. For example, Version 3
                // gives "Wrong Version. 3".
                throw new FormatException(string.Format("Wrong Version. {0}", reader.ReadIntAttribute("Version", 1)));
            }

            // Sections may appear in any order and more than once. A repeated section adds to the
            // same list, and names seen before are reported rather than thrown.
            while (true)
            {
                string elementHeader = reader.ReadElement();

                if (elementHeader == "\\HsiIoStructure")
                {
                    break;
                }
                if (elementHeader == "InputChannels")
                {
                    // The version-2 section readers rely on the element that ends their loop being
                    // the section's closing tag, so the next ReadElement here sees the following
                    // section name.
                    ReadInputChannelsFromXmlV2(reader);
                }
                else if(elementHeader == "InputPorts")
                {
                    ReadInputPortsFromXmlV2(reader);
                }
                else if (elementHeader == "OutputChannels")
                {
                    ReadOutputChannelsFromXmlV2(reader);
                }
                else if (elementHeader == "OutputPorts")
                {
                    ReadOutputPortsFromXmlV2(reader);
                }
                else if (elementHeader == "Buttons")
                {
                    ReadButtonsFromXmlV2(reader);
                }
                else if (elementHeader == "DisplayLines")
                {
                    ReadDisplayFromXmlV2(reader);
                }
                else if (elementHeader == "Leds")
                {
                    ReadLedFromXmlV2(reader);
                }
                else if (elementHeader == "OptionLists")
                {
                    ReadSelectionsFromXmlV2(reader);
                }
                else if (elementHeader == "OptionFlags")
                {
                    ReadFlagPartsFromXmlV2(reader);
                }
                else if (elementHeader == "OptionNumbers")
                {
                    ReadParameterPartsFromXmlV2(reader);
                }
                else if (elementHeader == "Functions")
                {
                    ReadFunctionsFromXmlV2(reader);
                }
                else
                {
                    // Unlike the old format, an unknown section name here aborts the whole load
                    // instead of being skipped.
                    throw new FormatException(string.Format("Section {0} unknown", elementHeader));
                }
            }
        }

        /// <summary>
        /// Reads the old input section, a mix of InputChannelPart and InputPortPart blocks, until
        /// the closing InputSection tag. Other element names, including the parts' own closing
        /// tags, are read and passed over.
        /// </summary>
        private void ReadInputFromXml(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();
            while (true)
            {
                string elementHeader = reader.ReadElement();
                if (elementHeader == "\\InputSection")
                {
                    break;
                }

                if (elementHeader == "InputChannelPart")
                {
                    // A missing ItemCount reads as 0, and then no channel of that part is read.
                    int itemCount = reader.ReadIntAttribute("ItemCount", 0);
                    InputValueClass input = null;
                    // ItemCount is an upper bound only. Reading stops early at the first element
                    // that is not an InputChannel, and that element has then already been
                    // consumed.
                    for (int i = 0; i < itemCount; i++)
                    {
                        if (reader.ReadElement() != "InputChannel")
                        {
                            break;
                        }

                        // Element creation is left to InputValueClass. Only the name is checked
                        // here.
                        input = InputValueClass.CreateFromXml(reader);
                        if (!InputValueNameExists(input.Name, inputChannelList))
                        {
                            // Stored in file order, and that order later sets the position in the
                            // input buffer.
                            inputChannelList.Add(input);
                        }
                        else
                        {
                            // A duplicate name is not fatal in the old format. The first entry is
                            // kept, the load continues, and the name is collected into the details
                            // text.
                            readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                            text.AppendLine(Texts.TheName + " \"" + input.Name + "\" " + Texts.DoubleNameErrorDetailsInputChannels);
                        }
                    }
                }
                else if (elementHeader == "InputPortPart")
                {
                    // As with channels, the count bounds the loop. Here each iteration needs an
                    // InputPortByte start element.
                    int itemCount = reader.ReadIntAttribute("ItemCount", 0);
                    BinaryInputByteClass inputPortByte = null;
                    for (int i = 0; i < itemCount; i++)
                    {
                        // Port bytes use an explicit start and end element. A missing
                        // InputPortByte element is left to ReadStartElement to report.
                        reader.ReadStartElement("InputPortByte");

                        // Each port byte is built from the current element. Its name decides
                        // whether it is stored or reported.
                        inputPortByte = BinaryInputByteClass.CreateFromXml(reader);
                        if (!BinaryInputByteNameExists(inputPortByte.Name, inputPortByteList))
                        {
                            inputPortByteList.Add(inputPortByte);
                        }
                        else
                        {
                            readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                            text.AppendLine(Texts.TheName + " \"" + inputPortByte.Name + "\" " + Texts.DoubleNameErrorDetailsInputBytes);
                        }

                        // Consumes the InputPortByte end tag, so the next iteration starts at the
                        // next byte.
                        reader.ReadEndElement();
                    }
                }
            }
            // Details are appended rather than replaced, so messages from several sections of one
            // load accumulate.
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Version 2 has no item count. The loop runs until a non-Channel element appears, and the
        /// names and captions lists are local, so uniqueness is enforced within one section only.
        /// </summary>
        private void ReadInputChannelsFromXmlV2(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();

            InputValueClass input = null;
            List<string> names = new List<string>();
            List<string> captions = new List<string>();

            while (true)
            {
                string elementHeader = reader.ReadElement();
                // The first element that is not a Channel ends the list. This is normally the
                // section's closing tag, which is consumed here.
                if(elementHeader != "Channel")
                {
                    break;
                }

                // Each Channel is built by the version-2 factory, which may read different
                // attributes from the old-format one.
                input = InputValueClass.CreateFromXmlV2(reader);

                // In the new format a repeated name or caption within one section is fatal. The
                // later check against the stored list only reports names left over from another
                // section of the same kind.
                if (names.Contains(input.Name))
                {
                    throw new FormatException(string.Format("Double Input-Channel-Name: {0}", input.Name));
                }
                if (captions.Contains(input.Caption))
                {
                    throw new FormatException(string.Format("Double Input-Channel-Caption: {0}", input.Caption));
                }
                // Recorded before the stored-list check, so even an entry that is not stored
                // blocks a later duplicate in this section.
                names.Add(input.Name);
                captions.Add(input.Caption);

                // Only a name stored earlier, from another section or an earlier stream read,
                // reaches the else branch. It is kept out and reported, not thrown.
                if (!InputValueNameExists(input.Name, inputChannelList))
                {
                    inputChannelList.Add(input);
                }
                else
                {
                    readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                    text.AppendLine(Texts.TheName + " \"" + input.Name + "\" " + Texts.DoubleNameErrorDetailsInputChannels);
                }
            }
            // Appends this section's duplicate report to whatever earlier sections left in
            // Details.
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Reads Byte elements until something else appears. Names and captions must be unique
        /// within the section, and names already stored are reported.
        /// </summary>
        private void ReadInputPortsFromXmlV2(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();
            BinaryInputByteClass input = null;
            List<string> names = new List<string>();
            List<string> captions = new List<string>();

            while (true)
            {
                string elementHeader = reader.ReadElement();
                // Bytes come one after another. The closing tag of the previous Byte is consumed
                // here, so the next element decides whether another Byte follows. Any other
                // element, including the section's closing tag, ends the loop.
                if (elementHeader == "\\Byte")
                {
                    // Traced: for two Byte elements followed by the closing InputPorts tag, the
                    // reads go Byte, then \Byte and Byte again, then \Byte and the closing tag,
                    // which ends the loop.
                    elementHeader = reader.ReadElement();
                }

                if (elementHeader != "Byte")
                {
                    break;
                }
                // Built by the version-2 factory. Its Name and Caption feed the two uniqueness
                // checks that follow.
                input = BinaryInputByteClass.CreateFromXmlV2(reader);

                if (names.Contains(input.Name))
                {
                    throw new FormatException(string.Format("Double Byte-Name: {0}.", input.Name));
                }
                if (captions.Contains(input.Caption))
                {
                    throw new FormatException(string.Format("Double Byte-Caption: {0}.", input.Caption));
                }
                names.Add(input.Name);
                captions.Add(input.Caption);

                if (!BinaryInputByteNameExists(input.Name, inputPortByteList))
                {
                    inputPortByteList.Add(input);
                }
                else
                {
                    readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                    text.AppendLine(Texts.TheName + " \"" + input.Name + "\" " + Texts.DoubleNameErrorDetailsInputBytes);
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Old-format output section with OutputChannelPart and OutputPortPart blocks. It follows
        /// the same pattern as the input section reader and ends on the closing OutputSection tag.
        /// </summary>
        private void ReadOuputFromXml(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();
            while (true)
            {
                string elementHeader = reader.ReadElement();
                if (elementHeader == "\\OutputSection")
                {
                    break;
                }

                if (elementHeader == "OutputChannelPart")
                {
                    // A missing ItemCount reads as 0 and no channel of that part is read.
                    int itemCount = reader.ReadIntAttribute("ItemCount", 0);
                    OutputValueClass output = null;
                    for (int i = 0; i < itemCount; i++)
                    {
                        // Stops at the first element that is not an OutputChannel. That element is
                        // consumed by then, and the outer loop reads on after it.
                        if (reader.ReadElement() != "OutputChannel")
                        {
                            break;
                        }

                        output = OutputValueClass.CreateFromXml(reader);
                        if (!OutputValueNameExists(output.Name, outputChannelList))
                        {
                            outputChannelList.Add(output);
                        }
                        else
                        {
                            readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                            text.AppendLine(Texts.TheName + " \"" + output.Name + "\" " + Texts.DoubleNameErrorDetailsOutputChannels);
                        }
                    }
                }
                else if (elementHeader == "OutputPortPart")
                {
                    int itemCount = reader.ReadIntAttribute("ItemCount", 0);
                    BinaryOutputByteClass outputPort = null;
                    for (int i = 0; i < itemCount; i++)
                    {
                        // Unlike flag bytes and parameters, each output port byte is expected to
                        // have a matching end element, read after the name check.
                        reader.ReadStartElement("OutputPortByte");

                        outputPort = BinaryOutputByteClass.CreateFromXml(reader);
                        if (!BinaryOutputByteNameExists(outputPort.Name, outputPortByteList))
                        {
                            outputPortByteList.Add(outputPort);
                        }
                        else
                        {
                            readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                            text.AppendLine(Texts.TheName + " \"" + outputPort.Name + "\" " + Texts.DoubleNameErrorDetailsOutputPorts);
                        }

                        reader.ReadEndElement();
                    }
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Version-2 output channels: Channel elements until another element appears, with
        /// per-section name and caption checks and reporting of names already stored.
        /// </summary>
        private void ReadOutputChannelsFromXmlV2(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();

            OutputValueClass input = null;
            List<string> names = new List<string>();
            List<string> captions = new List<string>();

            while (true)
            {
                string elementHeader = reader.ReadElement();
                if(elementHeader != "Channel")
                {
                    break;
                }

                // Output channels come from the version-2 factory of OutputValueClass, the same
                // one used for parameters.
                input = OutputValueClass.CreateFromXmlV2(reader);

                if (names.Contains(input.Name))
                {
                    throw new FormatException(string.Format("Double Output-Channel-Name: {0}.", input.Name));
                }
                if (captions.Contains(input.Caption))
                {
                    throw new FormatException(string.Format("Double Output-Channel-Caption: {0}.", input.Caption));
                }
                names.Add(input.Name);
                captions.Add(input.Caption);

                if (!OutputValueNameExists(input.Name, outputChannelList))
                {
                    outputChannelList.Add(input);
                }
                else
                {
                    readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                    text.AppendLine(Texts.TheName + " \"" + input.Name + "\" " + Texts.DoubleNameErrorDetailsOutputChannels);
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Reads Byte elements into the output port byte list, with the same closing-tag handling
        /// as the input ports.
        /// </summary>
        private void ReadOutputPortsFromXmlV2(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();
            BinaryOutputByteClass input = null;
            List<string> names = new List<string>();
            List<string> captions = new List<string>();

            while (true)
            {
                string elementHeader = reader.ReadElement();

                // Skips the previous Byte's closing tag; see the same pattern for input ports.
                if (elementHeader == "\\Byte")
                {
                    elementHeader = reader.ReadElement();
                }
                if (elementHeader != "Byte")
                {
                    break;
                }

                // Each output port byte is created from the current Byte element before its names
                // are checked.
                input = BinaryOutputByteClass.CreateFromXmlV2(reader);

                if (names.Contains(input.Name))
                {
                    throw new FormatException(string.Format("Double OutputPort-Name: {0}.", input.Name));
                }
                if (captions.Contains(input.Caption))
                {
                    throw new FormatException(string.Format("Double OutputPort-Caption: {0}.", input.Caption));
                }
                names.Add(input.Name);
                captions.Add(input.Caption);

                if (!BinaryOutputByteNameExists(input.Name, outputPortByteList))
                {
                    outputPortByteList.Add(input);
                }
                else
                {
                    readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                    text.AppendLine(Texts.TheName + " \"" + input.Name + "\" " + Texts.DoubleNameErrorDetailsOutputPorts);
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Old-format input panel: KeyPart blocks fill keyList and ButtonPart blocks fill
        /// buttonByteList, until the closing InputPanelSection tag.
        /// </summary>
        private void ReadInputPanelFromXml(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();
            while (true)
            {
                string elementHeader = reader.ReadElement();
                if ( elementHeader == "\\InputPanelSection")
                {
                    break;
                }

                if (elementHeader == "KeyPart")
                {
                    // A missing ItemCount reads as 0, and then no key of that part is read.
                    int itemCount = reader.ReadIntAttribute("ItemCount", 0);
                    InputValueClass key = null;
                    for (int i = 0; i < itemCount; i++)
                    {
                        // The first non-Key element ends this part early and is already consumed
                        // at that point.
                        if (reader.ReadElement() != "Key")
                        {
                            break;
                        }

                        key = InputValueClass.CreateFromXml(reader);
                        if (!InputValueNameExists(key.Name, keyList))
                        {
                            keyList.Add(key);
                        }
                        else
                        {
                            readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                            text.AppendLine(Texts.TheName + " \"" + key.Name + "\" " + Texts.DoubleNameErrorDetailsKeyCodes);
                        }
                    }
                }
                else if (elementHeader == "ButtonPart")
                {
                    int itemCount = reader.ReadIntAttribute("ItemCount", 0);
                    BinaryInputByteClass button = null;
                    for (int i = 0; i < itemCount; i++)
                    {
                        // Each button needs a ButtonByte start element and, after the name check,
                        // an end element.
                        reader.ReadStartElement("ButtonByte");

                        button = BinaryInputByteClass.CreateFromXml(reader);
                        if (!BinaryInputByteNameExists(button.Name, buttonByteList))
                        {
                            buttonByteList.Add(button);
                        }
                        else
                        {
                            readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                            text.AppendLine(Texts.TheName + " \"" + button.Name + "\" " + Texts.DoubleNameErrorDetailsEnterKey);
                        }

                        reader.ReadEndElement();
                    }
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Version-2 buttons are Byte elements in the Buttons section, read with the same
        /// closing-tag handling as the port bytes.
        /// </summary>
        private void ReadButtonsFromXmlV2(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();

            BinaryInputByteClass input = null;
            List<string> names = new List<string>();
            List<string> captions = new List<string>();

            while (true)
            {
                string elementHeader = reader.ReadElement();
                // Skips the previous Byte's closing tag so that consecutive buttons are read in
                // one loop.
                if (elementHeader == "\\Byte")
                {
                    elementHeader = reader.ReadElement();
                }
                if (elementHeader != "Byte")
                {
                    break;
                }

                // Buttons share BinaryInputByteClass with input port bytes but go into their own
                // list, so a name may appear in both.
                input = BinaryInputByteClass.CreateFromXmlV2(reader);

                if (names.Contains(input.Name))
                {
                    throw new FormatException(string.Format("Double Button-Name: {0}.", input.Name));
                }
                if (captions.Contains(input.Caption))
                {
                    throw new FormatException(string.Format("Double Button-Caption: {0}.", input.Caption));
                }
                names.Add(input.Name);
                captions.Add(input.Caption);

                if (!BinaryInputByteNameExists(input.Name, buttonByteList))
                {
                    buttonByteList.Add(input);
                }
                else
                {
                    readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                    text.AppendLine(Texts.TheName + " \"" + input.Name + "\" " + Texts.DoubleNameErrorDetailsEnterKey);
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Old-format output panel: DisplayPart blocks fill displayList and LedPart blocks fill
        /// ledByteList, until the closing OutputPanelSection tag.
        /// </summary>
        private void ReadOutputPanelFromXml(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();
            while (true)
            {
                string elementHeader = reader.ReadElement();
                if (elementHeader == "\\OutputPanelSection")
                {
                    break;
                }

                if (elementHeader == "DisplayPart")
                {
                    int itemCount = reader.ReadIntAttribute("ItemCount", 0);
                    DisplayClass display = null;
                    for (int i = 0; i < itemCount; i++)
                    {
                        // The first non-Display element ends this part early.
                        if (reader.ReadElement() != "Display")
                        {
                            break;
                        }

                        display = DisplayClass.CreateFromXml(reader);
                        if (!DisplayNameExists(display.Name, displayList))
                        {
                            displayList.Add(display);
                        }
                        else
                        {
                            readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                            text.AppendLine(Texts.TheName + " \"" + display.Name + "\" " + Texts.DoubleNameErrorDetailsDisplay);
                        }
                    }
                }
                else if (elementHeader == "LedPart")
                {
                    int itemCount = reader.ReadIntAttribute("ItemCount", 0);
                    BinaryOutputByteClass led = null;
                    for (int i = 0; i < itemCount; i++)
                    {
                        // Each LED byte needs a LedByte start element and, after the name check,
                        // an end element.
                        reader.ReadStartElement("LedByte");

                        led = BinaryOutputByteClass.CreateFromXml(reader);
                        if (!BinaryOutputByteNameExists(led.Name, ledByteList))
                        {
                            ledByteList.Add(led);
                        }
                        else
                        {
                            readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                            text.AppendLine(Texts.TheName + " \"" + led.Name + "\" " + Texts.DoubleNameErrorDetailsLed);
                        }

                        reader.ReadEndElement();
                    }
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// In version 2 each display is a Line element in the DisplayLines section. Reading stops
        /// at the first other element.
        /// </summary>
        private void ReadDisplayFromXmlV2(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();
            DisplayClass input = null;
            List<string> names = new List<string>();
            List<string> captions = new List<string>();

            while (true)
            {
                string elementHeader = reader.ReadElement();
                if (elementHeader != "Line")
                {
                    break;
                }

                // Built by the version-2 factory of DisplayClass. Its Name and Caption are then
                // checked within this section.
                input = DisplayClass.CreateFromXmlV2(reader);

                if (names.Contains(input.Name))
                {
                    throw new FormatException(string.Format("Double Display-Name: {0}.", input.Name));
                }
                if (captions.Contains(input.Caption))
                {
                    throw new FormatException(string.Format("Double Display-Caption: {0}.", input.Caption));
                }
                names.Add(input.Name);
                captions.Add(input.Caption);

                if (!DisplayNameExists(input.Name, displayList))
                {
                    displayList.Add(input);
                }
                else
                {
                    readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                    text.AppendLine(Texts.TheName + " \"" + input.Name + "\" " + Texts.DoubleNameErrorDetailsDisplay);
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Version-2 LED bytes are Byte elements in the Leds section. Names and captions must be
        /// unique within the section.
        /// </summary>
        private void ReadLedFromXmlV2(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();

            BinaryOutputByteClass input = null;
            List<string> names = new List<string>();
            List<string> captions = new List<string>();

            while (true)
            {
                string elementHeader = reader.ReadElement();

                // Skips the previous Byte's closing tag so that consecutive LED bytes are read in
                // one loop.
                if (elementHeader == "\\Byte")
                {
                    elementHeader = reader.ReadElement();
                }

                if (elementHeader != "Byte")
                {
                    break;
                }

                // LED bytes share BinaryOutputByteClass with output port bytes and flag bytes but
                // are stored only in ledByteList.
                input = BinaryOutputByteClass.CreateFromXmlV2(reader);

                if (names.Contains(input.Name))
                {
                    throw new FormatException(string.Format("Double Led-Name: {0}.", input.Name));
                }
                if (captions.Contains(input.Caption))
                {
                    throw new FormatException(string.Format("Double Led-Caption: {0}.", input.Caption));
                }
                names.Add(input.Name);
                captions.Add(input.Caption);

                if (!BinaryOutputByteNameExists(input.Name, ledByteList))
                {
                    ledByteList.Add(input);
                }
                else
                {
                    readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                    text.AppendLine(Texts.TheName + " \"" + input.Name + "\" " + Texts.DoubleNameErrorDetailsLed);
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Old-format options: SelectionPart, FlagPart and ParameterPart blocks until the closing
        /// OptionSection tag.
        /// </summary>
        private void ReadOptionsFromXml(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();
            while (true)
            {
                string elementHeader = reader.ReadElement();
                if (elementHeader == "\\OptionSection")
                {
                    break;
                }

                if (elementHeader == "SelectionPart")
                {
                    // A missing ItemCount reads as 0, and then no selection of that part is read.
                    int itemCount = reader.ReadIntAttribute("ItemCount", 0);
                    SelectionClass selection = null;
                    for (int i = 0; i < itemCount; i++)
                    {
                        if (reader.ReadElement() != "Selection")
                        {
                            break;
                        }

                        selection = SelectionClass.CreateFromXml(reader);
                        // SelectionNameExists always searches the selectionList field, while the
                        // other helpers take the list as an argument.
                        if (!SelectionNameExists(selection.Name))
                        {
                            selectionList.Add(selection);
                        }
                        else
                        {
                            readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                            text.AppendLine(Texts.TheName + " \"" + selection.Name + "\" " + Texts.DoubleNameErrorDetailsSelections);
                        }
                    }
                }
                else if (elementHeader == "FlagPart")
                {
                    int itemCount = reader.ReadIntAttribute("ItemCount", 0);
                    BinaryOutputByteClass flag = null;
                    for (int i = 0; i < itemCount; i++)
                    {
                        // A short (self-closing) FlagByte has no end tag, so ReadEndElement is
                        // called only for the long form.
                        bool isShort = reader.ReadStartElement("FlagByte");

                        flag = BinaryOutputByteClass.CreateFromXml(reader);
                        if (!BinaryOutputByteNameExists(flag.Name, flagByteList))
                        {
                            flagByteList.Add(flag);
                        }
                        else
                        {
                            readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                            text.AppendLine(Texts.TheName + " \"" + flag.Name + "\" " + Texts.DoubleNameErrorDetailsFlagBytes);
                        }

                        if (!isShort)
                        {
                            reader.ReadEndElement();
                        }
                    }
                }
                else if (elementHeader == "ParameterPart")
                {
                    // A missing ItemCount reads as 0 here too.
                    int itemCount = reader.ReadIntAttribute("ItemCount", 0);
                    OutputValueClass parameter = null;
                    for (int i = 0; i < itemCount; i++)
                    {
                        // Parameters have the same short and long forms as flag bytes.
                        bool isShort = reader.ReadStartElement("Parameter");

                        parameter = OutputValueClass.CreateFromXml(reader);
                        if (!OutputValueNameExists(parameter.Name, parameterList))
                        {
                            parameterList.Add(parameter);
                        }
                        else
                        {
                            readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                            text.AppendLine(Texts.TheName + " \"" + parameter.Name + "\" " + Texts.DoubleNameErrorDetailsParameters);
                        }

                        if (!isShort)
                        {
                            reader.ReadEndElement();
                        }
                    }
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// In version 2 each selection is a List element in the OptionLists section.
        /// </summary>
        private void ReadSelectionsFromXmlV2(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();

            SelectionClass input = null;
            List<string> names = new List<string>();
            List<string> captions = new List<string>();

            while (true)
            {
                string elementHeader = reader.ReadElement();
                if (elementHeader != "List")
                {
                    break;
                }

                // Built by the version-2 factory of SelectionClass before the name and caption
                // checks.
                input = SelectionClass.CreateFromXmlV2(reader);

                if (names.Contains(input.Name))
                {
                    throw new FormatException(string.Format("Double Selection-Name: {0}.", input.Name));
                }
                if (captions.Contains(input.Caption))
                {
                    throw new FormatException(string.Format("Double Selection-Caption: {0}.", input.Caption));
                }
                names.Add(input.Name);
                captions.Add(input.Caption);

                if (!SelectionNameExists(input.Name))
                {
                    selectionList.Add(input);
                }
                else
                {
                    readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                    text.AppendLine(Texts.TheName + " \"" + input.Name + "\" " + Texts.DoubleNameErrorDetailsSelections);
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Version-2 flag bytes are Byte elements in the OptionFlags section, with the closing-tag
        /// skip used by the other byte sections.
        /// </summary>
        private void ReadFlagPartsFromXmlV2(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();

            BinaryOutputByteClass input = null;
            List<string> names = new List<string>();
            List<string> captions = new List<string>();

            while (true)
            {
                string elementHeader = reader.ReadElement();
                // Skips the previous Byte's closing tag so that consecutive flag bytes are read in
                // one loop.
                if (elementHeader == "\\Byte")
                {
                    elementHeader = reader.ReadElement();
                }
                if (elementHeader != "Byte")
                {
                    break;
                }

                // Flag bytes come from the version-2 factory of BinaryOutputByteClass and are
                // stored only in flagByteList.
                input = BinaryOutputByteClass.CreateFromXmlV2(reader);

                if (names.Contains(input.Name))
                {
                    throw new FormatException(string.Format("Double Flag-Name: {0}.", input.Name));
                }
                if (captions.Contains(input.Caption))
                {
                    throw new FormatException(string.Format("Double Flag-Caption: {0}.", input.Caption));
                }
                names.Add(input.Name);
                captions.Add(input.Caption);

                if (!BinaryOutputByteNameExists(input.Name, flagByteList))
                {
                    flagByteList.Add(input);
                }
                else
                {
                    readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                    text.AppendLine(Texts.TheName + " \"" + input.Name + "\" " + Texts.DoubleNameErrorDetailsFlagBytes);
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// In version 2 each parameter is a Number element in the OptionNumbers section, built as
        /// an OutputValueClass and stored in parameterList.
        /// </summary>
        private void ReadParameterPartsFromXmlV2(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();

            OutputValueClass input = null;
            List<string> names = new List<string>();
            List<string> captions = new List<string>();

            while (true)
            {
                string elementHeader = reader.ReadElement();
                if (elementHeader != "Number")
                {
                    break;
                }

                // The same factory as version-2 output channels, but the result goes into
                // parameterList.
                input = OutputValueClass.CreateFromXmlV2(reader);

                if (names.Contains(input.Name))
                {
                    throw new FormatException(string.Format("Double Output-Channel-Name: {0}.", input.Name));
                }
                if (captions.Contains(input.Caption))
                {
                    throw new FormatException(string.Format("Double Output-Channel-Caption: {0}.", input.Caption));
                }
                names.Add(input.Name);
                captions.Add(input.Caption);

                if (!OutputValueNameExists(input.Name, parameterList))
                {
                    parameterList.Add(input);
                }
                else
                {
                    readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                    text.AppendLine(Texts.TheName + " \"" + input.Name + "\" " + Texts.DoubleNameErrorDetailsParameters);
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Public, unlike the other old-format section readers. Only FunctionPart blocks are
        /// understood, and function numbers are not checked for duplicates here.
        /// </summary>
        public void ReadMiscellaneousFromXml(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();
            while (true)
            {
                string elementHeader = reader.ReadElement();
                if (elementHeader == "\\MiscellaneousSection")
                {
                    break;
                }

                if (elementHeader == "FunctionPart")
                {
                    // A missing ItemCount reads as 0, and then no function of that part is read.
                    int itemCount = reader.ReadIntAttribute("ItemCount", 0);
                    FunctionClass function = null;
                    for (int i = 0; i < itemCount; i++)
                    {
                        if (reader.ReadElement() != "Function")
                        {
                            break;
                        }

                        // Built by the old-format factory. Only the name is checked before
                        // storing.
                        function = FunctionClass.CreateFromXml(reader);
                        if (!FunctionNameExists(function.Name, functionList))
                        {
                            functionList.Add(function);
                        }
                        else
                        {
                            readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                            text.AppendLine(Texts.TheName + " \"" + function.Name + "\" " + Texts.DoubleNameErrorDetailsFunctions);
                        }
                    }
                }
            }
            readResult.Details += text.ToString();
        }

        /// <summary>
        /// Version-2 functions: Function elements until another element appears. Name, caption and
        /// number must each be unique within the section.
        /// </summary>
        private void ReadFunctionsFromXmlV2(CommonXmlReaderClass reader)
        {
            StringBuilder text = new StringBuilder();

            FunctionClass input = null;
            List<string> names = new List<string>();
            // Holds function numbers. Like names and captions it is local, so a second Functions
            // section could repeat a number without an exception.
            List<Int32> levels = new List<Int32>();
            List<string> captions = new List<string>();

            while (true)
            {
                string elementHeader = reader.ReadElement();
                if (elementHeader != "Function")
                {
                    break;
                }

                input = FunctionClass.CreateFromXmlV2(reader);

                if (names.Contains(input.Name))
                {
                    throw new FormatException(string.Format("Double Function-Name: {0}.", input.Name));
                }
                if (captions.Contains(input.Caption))
                {
                    throw new FormatException(string.Format("Double Function-Caption: {0}.", input.Caption));
                }
                // Function numbers must be unique as well, because GetFunctionByNumber returns the
                // first match.
                if (levels.Contains(input.Number))
                {
                    throw new FormatException(string.Format("Double Function-Number: {0}.", input.Number));
                }
                names.Add(input.Name);
                captions.Add(input.Caption);
                // Recorded only after all three checks pass, so a throw leaves these lists and
                // functionList without the offending entry.
                levels.Add(input.Number);

                if (!FunctionNameExists(input.Name, functionList))
                {
                    functionList.Add(input);
                }
                else
                {
                    readResult.ErrorMessage = Texts.DoubleNameErrorMessage;
                    text.AppendLine(Texts.TheName + " \"" + input.Name + "\" " + Texts.DoubleNameErrorDetailsFunctions);
                }
            }
            readResult.Details += text.ToString();
        }

        #endregion

        #region methods

        /// <summary>
        /// Linear scan with exact name comparison, used to keep names unique within one list.
        /// </summary>
        private bool InputValueNameExists(string name, List<InputValueClass> list)
        {
            bool res = false;
            foreach (InputValueClass item in list)
            {
                if (item.Name == name)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Exact-name check over the given list. The readers use it for input port bytes and button
        /// bytes.
        /// </summary>
        private bool BinaryInputByteNameExists(string name, List<BinaryInputByteClass> list)
        {
            bool res = false;
            foreach (BinaryInputByteClass item in list)
            {
                if (item.Name == name)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Channels contribute their DataSize and each port byte one byte. For example, two 4-byte
        /// channels and three port bytes give 11.
        /// </summary>
        public int GetInputDataSize()
        {
            // An empty configuration gives 0.
            int size = 0;

            foreach (InputValueClass item in inputChannelList)
            {
                size += item.DataSize;
            }
            foreach (BinaryInputByteClass item in inputPortByteList)
            {
                size += 1;
            }

            return size;
        }

        /// <summary>
        /// The buffer order is fixed: all input channels in list order, then all port bytes. This
        /// must match GetInputDataSize and the device layout.
        /// </summary>
        public void ReadInputDataFromBuffer(BufferReaderClass reader)
        {
            // Channels are taken first, in list order, each reading its own DataSize bytes from
            // the reader.
            foreach (InputValueClass item in inputChannelList)
            {
                // Every input channel must find its full DataSize left in the buffer, or the read
                // fails before any partial value is taken.
                if (reader.UnreadBytes < item.DataSize)
                {
                    throw new FormatException("Not enough data bytes for Inputclass.");
                }
                item.ReadDataFromBuffer(reader);
            }

            // Port bytes are checked one at a time. For example, with 2 bytes left and 3 port
            // bytes, the third check throws after two bytes have been read.
            foreach (BinaryInputByteClass item in inputPortByteList)
            {
                if (reader.UnreadBytes < 1)
                {
                    throw new FormatException("Not enough data bytes for InputPort.");
                }
                item.ReadDataFromBuffer(reader);
            }

            // The buffer must be consumed exactly. Leftover bytes mean the device and this
            // configuration disagree on the layout.
            if (reader.UnreadBytes > 0)
            {
                // A buffer of exactly GetInputDataSize bytes passes every check. Any surplus
                // throws after all values have been read.
                throw new FormatException("Too many data bytes for section.");
            }
        }

        /// <summary>
        /// Exact-name check used for output channels and parameters.
        /// </summary>
        private bool OutputValueNameExists(string name, List<OutputValueClass> list)
        {
            bool res = false;
            foreach (OutputValueClass item in list)
            {
                if (item.Name == name)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Exact-name check shared by output port bytes, LED bytes and flag bytes, each against its
        /// own list.
        /// </summary>
        private bool BinaryOutputByteNameExists(string name, List<BinaryOutputByteClass> list)
        {
            bool res = false;
            foreach (BinaryOutputByteClass item in list)
            {
                if (item.Name == name)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Output order is channels in list order, then port bytes. The receiver depends on this
        /// order.
        /// </summary>
        public void WriteOutputDataToBuffer(BufferWriterClass writer)
        {
            // No size check is made. Each item writes whatever its WriteDataToBuffer produces.
            foreach (OutputValueClass item in outputChannelList)
            {
                item.WriteDataToBuffer(writer);
            }

            foreach (BinaryOutputByteClass item in outputPortByteList)
            {
                item.WriteDataToBuffer(writer);
            }
        }

        /// <summary>
        /// True if there is at least one output channel or port byte to send.
        /// </summary>
        public bool HasOutputData()
        {
            // False after Clear or when the file defines neither output channels nor output port
            // bytes.
            bool res = (outputChannelList.Count > 0) || (outputPortByteList.Count > 0) ;
            return res;
        }

        /// <summary>
        /// Mirrors GetInputDataSize for the panel. For example, one 2-byte key and two button bytes
        /// give 4.
        /// </summary>
        public int GetInputPanelDataSize()
        {
            int size = 0;

            foreach (InputValueClass item in keyList)
            {
                size += item.DataSize;
            }
            foreach (BinaryInputByteClass item in buttonByteList)
            {
                size += 1;
            }

            return size;
        }

        /// <summary>
        /// Same order as GetInputPanelDataSize: keys, then button bytes. No length checks are made
        /// here.
        /// </summary>
        public void ReadInputPanelDataFromBuffer(BufferReaderClass reader)
        {
            // Keys come first, in list order, matching the size count.
            foreach (InputValueClass item in keyList)
            {
                item.ReadDataFromBuffer(reader);
            }

            foreach (BinaryInputByteClass item in buttonByteList)
            {
                item.ReadDataFromBuffer(reader);
            }
        }

        /// <summary>
        /// Exact-name check for displays, used by both formats.
        /// </summary>
        private bool DisplayNameExists(string name, List<DisplayClass> list)
        {
            bool res = false;
            foreach (DisplayClass item in list)
            {
                if (item.Name == name)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Displays are written first, then LED bytes, in list order.
        /// </summary>
        public void WriteOutputPanelDataToBuffer(BufferWriterClass writer)
        {
            // Displays first, then LED bytes. There is no size calculation to match, so the order
            // here alone sets the layout.
            foreach (DisplayClass item in displayList)
            {
                item.WriteDataToBuffer(writer);
            }

            foreach (BinaryOutputByteClass item in ledByteList)
            {
                item.WriteDataToBuffer(writer);
            }
        }

        public bool HasOutputPanelData()
        {
            // False when neither displays nor LED bytes are configured.
            bool res = (displayList.Count > 0) || (ledByteList.Count > 0);
            return res;
        }

        /// <summary>
        /// Searches the selectionList field directly, so it cannot be pointed at another list.
        /// </summary>
        private bool SelectionNameExists(string name)
        {
            bool res = false;
            foreach (SelectionClass item in selectionList)
            {
                if (item.Name == name)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Options are written as selections, then flag bytes, then parameters. This is a different
        /// order from the section order in the file.
        /// </summary>
        public void WriteOptionsDataToBuffer(BufferWriterClass writer)
        {
            // Selections first, then flag bytes, then parameters. Each item writes its own data.
            foreach (SelectionClass item in selectionList)
            {
                item.WriteDataToBuffer(writer);
            }

            foreach (BinaryOutputByteClass item in flagByteList)
            {
                item.WriteDataToBuffer(writer);
            }

            foreach (OutputValueClass item in parameterList)
            {
                item.WriteDataToBuffer(writer);
            }
        }

        /// <summary>
        /// True if any selection, flag byte or parameter is configured.
        /// </summary>
        public bool HasOptionsData()
        {
            // Any one of the three lists being non-empty is enough.
            bool res = ((flagByteList.Count > 0) || (selectionList.Count > 0)) || (parameterList.Count > 0);
            return res;
        }

        /// <summary>
        /// Exact-name check for functions. Function numbers are checked separately, and only in the
        /// version-2 reader.
        /// </summary>
        private bool FunctionNameExists(string name, List<FunctionClass> list)
        {
            bool res = false;
            foreach (FunctionClass item in list)
            {
                if (item.Name == name)
                {
                    res = true;
                    break;
                }
            }

            return res;
        }

        //for statistic

        //This method creates an ChannelStatistic Object if not exist yet. It returns either the object which already exist or the created one automatically.
        public ChannelStatisticDataClass CreatInputStatisticDataIfNotExist()
        {
            // Created only once. Later calls return the same object even after a reload.
            if (ChannelStatistic == null)
            {
                // Built with the input channel count current at the first call. A later reload
                // with a different count does not rebuild it.
                ChannelStatistic = new ChannelStatisticDataClass(inputChannelList.Count);
            }
            // The same instance is returned on every call, so callers share one statistic.
            return ChannelStatistic;
        }



        /// <summary>
        /// This Method will invoke the NextElement Method for the running statistic for all Channel Values of the IOGroup
        /// </summary>
        public void UpdateStatistic()
        {
            // Statistics should be updated for every input channel value. It also should save which channel was updated.
            foreach (InputValueClass item in inputChannelList)
            {
                // Take the id as number of each channel to save in array of ChannelStatisticDataClass
                // Also read value of an input channel and convert it to an integer using its decimals.
                int number = item.id.ParseInt32();

                // The value is turned into an integer using the channel's own decimals, so the
                // statistic holds fixed-point numbers rather than doubles. For example, 12.34 with
                // two decimals is expected to become 1234.
                int value = item.GetValue().ToInt32(item.Decimals, true);

                // now that we have its ID as number we can update its statistic in ChannelStatisticDataClass

                ChannelStatistic.NextElement(number, value);

            }

        }

        /// <summary>
        /// Only StartLog and StopLog change this flag. UpdateLog does not read it.
        /// </summary>
        public bool LogActive
        {
            get;
            private set;
        }

        /// <summary>
        /// Clears earlier lines and writes the caption header first, so each log holds one header
        /// row.
        /// </summary>
        public void StartLog()
        {
            // log is initialised where it is declared, so StartLog works even before any load.
            log.Clear();
            // The header is built from the channel list as it is now. A reload after this point
            // can leave rows that no longer match it.
            PrepareLog();
            LogActive = true;
        }

        public void StopLog()
        {
            // Stopping keeps the lines collected so far. They can still be saved, and the next
            // StartLog discards them.
            LogActive = false;
        }

        /// <summary>
        /// The header row is Time followed by the channel captions, separated by tabs. There is no
        /// trailing tab.
        /// </summary>
        private void PrepareLog()
        {
            // The header starts with the Time text and a tab, then one caption per input channel.
            string logLine = Texts.Time + "\t";

            for (int i = 0; i < inputChannelList.Count; i++)
            {
                logLine += inputChannelList[i].Caption;
                // The separator goes only between captions. With no channels the header is just
                // the Time text and one tab.
                if (i < inputChannelList.Count - 1)
                {
                    logLine += "\t";
                }
            }

            // Becomes the first line, because StartLog cleared the log just before.
            log.Add(logLine);
        }

        /// <summary>
        /// Adds one row with the current time and each channel's Data, in the same column order as
        /// the header. It does not check LogActive itself.
        /// </summary>
        public void UpdateLog()
        {
            // Each row starts with the current time, formatted by FormatTime, and a tab.
            string logLine = DateTime.Now.FormatTime() + "\t";

            for (int i = 0; i < inputChannelList.Count; i++)
            {
                // Uses each channel's Data member. A reload after StartLog can change the number
                // or order of columns compared with the header.
                logLine += inputChannelList[i].Data;
                if (i < inputChannelList.Count - 1)
                {
                    logLine += "\t";
                }
            }

            // Rows are only appended. Nothing limits the length of the log, and only StartLog
            // empties it.
            log.Add(logLine);
        }

        /// <summary>
        /// Never replaced, and Clear does not touch it, so log lines outlive a reload.
        /// </summary>
        private List<string> log = new List<string>();

        /// <summary>
        /// Writes a copy of the lines, so logging can continue while the file is saved.
        /// </summary>
        public ResultClass SaveLog(PathClass filePath)
        {
            // The array is sized to log.Count, which is exactly what CopyTo needs.
            string[] strings = new string[log.Count];
            log.CopyTo(strings);
            // The write result goes back to the caller unchanged.
            return FileUtilities.WriteAllLines(filePath, strings);
        }

        #endregion
    }
}
