/*
 * Holds the complete sensor setup: eight analog smart ports, each paired with one HSI sensor
 * readout, two digital ports, one CAN port with 28 raw CAN and 28 HCSI channel slots, and four
 * calculated channels that share one lexer, parser and interpreter. Each group is read from and
 * written to a sequential device buffer by its own Read/Write pair inside a named element, so both
 * sides must visit members in the same order. UpdateCurrentChannelList derives CurrentChannelList
 * from this setup. The lookup methods only search that derived list, so it must be rebuilt after
 * reads or changes. Every listed channel carries an encoded index of port offset times 32 plus
 * channel number.
 */
namespace MelriNo.Hmg4k.Device.Configurations
{
    using System;
    using System.Collections.Generic;

    using MelriNo.Hmg4k.Device.Configurations.VirtualChannel;
    using MelriNo.Io;
    using MelriNo.Recording.VirtualChannel;

    /// <summary>
    /// The sensor configuration of an HMG 4000.
    /// </summary>
    public class SensorConfigurationClass
    {
        /// <summary>
        /// The number of analog smart ports.
        /// </summary>
        public const int AnalogSmartPortCount = 8;

        /// <summary>
        /// The offset for the analog smart ports.
        /// </summary>
        private const int AnalogSmartPortOffset = 0;

        /// <summary>
        /// The offset for the digital ports.
        /// </summary>
        private const int DigitalPortOffset = 8;

        /// <summary>
        /// The offset of the CAN port.
        /// </summary>
        public const int CanPortOffset = 10;

        /// <summary>
        /// The Offset of the virtual port.
        /// </summary>
        public const int VirtualPortOffset = 11;

        /// <summary>
        /// The number of digital ports.
        /// </summary>
        public const int DigitalPortCount = 2;

        /// <summary>
        /// The number of CAN-BUS ports.
        /// </summary>
        public const int CanPortCount = 1;

        /// <summary>
        /// The number of CAN-BUS channels per port.
        /// </summary>
        public const int CanChannelsPerPort = 28;

        /// <summary>
        /// The number of virtual channels per port.
        /// </summary>
        public const int VirtualChannelsPerPort = 4;

        /// <summary>
        /// The maximum number of channels per port.
        /// </summary>
        public const int MaxChannelsPerPort = 32;

        /// <summary>
        /// The maximum number of smart channels per port.
        /// </summary>
        public const int MaxSmartChannelsPerPort = 32;

        /// <summary>
        /// The analog smart port configuration.
        /// </summary>
        public AnalogSmartPortConfigurationClass[] AnalogSmartPorts;

        /// <summary>
        /// The HSI sensor informations read from the sensors directly.
        /// </summary>
        public HsiSensorInformationClass[] HsiSensorInformations;

        /// <summary>
        /// The digital port configuration.
        /// </summary>
        public DigitalPortConfigurationClass[] DigitalPorts;

        /// <summary>
        /// The CAN-Bus channels.
        /// </summary>
        public CanChannelConfigurationClass[] CanChannels;

        /// <summary>
        /// The HCSI configuration of the CAN-Bus channels.
        /// </summary>
        public HcsiChannelConfigurationClass[] HcsiChannels;

        /// <summary>
        /// The virtual channels.
        /// </summary>
        public VirtualChannelConfigurationClass[] VirtualChannels;

        /// <summary>
        /// The active channels (before filter).
        /// </summary>
        public List<HmgChannelClass> CurrentChannelList = new List<HmgChannelClass>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorConfigurationClass"/> class.
        /// </summary>
        public SensorConfigurationClass()
        {
            // Create the analog smart ports and the HSI sensor informations
            this.HsiSensorInformations = new HsiSensorInformationClass[SensorConfigurationClass.AnalogSmartPortCount];
            // Each HSI readout is created before the ports because port i is handed readout i by
            // reference; reading new HSI data later changes what that port sees without
            // reassigning anything.
            for (var i = 0; i < SensorConfigurationClass.AnalogSmartPortCount; i++)
            {
                this.HsiSensorInformations[i] = new HsiSensorInformationClass();
            }

            this.AnalogSmartPorts = new AnalogSmartPortConfigurationClass[SensorConfigurationClass.AnalogSmartPortCount];
            for (var i = 0; i < SensorConfigurationClass.AnalogSmartPortCount; i++)
            {
                this.AnalogSmartPorts[i] = new AnalogSmartPortConfigurationClass(this.HsiSensorInformations[i]);
            }

            // Create the digital ports
            this.DigitalPorts = new DigitalPortConfigurationClass[SensorConfigurationClass.DigitalPortCount];
            for (var i = 0; i < SensorConfigurationClass.DigitalPortCount; i++)
            {
                this.DigitalPorts[i] = new DigitalPortConfigurationClass();
            }

            // Create the CANBus ports
            this.CanPort = new CanPortConfigurationClass();
            this.CanChannels = new CanChannelConfigurationClass[CanChannelsPerPort];
            for (var i = 0; i < CanChannelsPerPort; i++)
            {
                this.CanChannels[i] = new CanChannelConfigurationClass();
            }

            // HCSI slot i parallels CAN slot i; both end up at encoded index 320 + i, and the CAN
            // port mode decides which of the two sets appears in the channel list.
            this.HcsiChannels = new HcsiChannelConfigurationClass[CanChannelsPerPort];
            for (var i = 0; i < CanChannelsPerPort; i++)
            {
                this.HcsiChannels[i] = new HcsiChannelConfigurationClass();
            }

            // Create the virtual channel stuff
            this.Lexer = new LexerClass();
            // The lexer, parser and interpreter exist before the virtual channels are built, and
            // each virtual channel receives this instance, through whose public getters they are
            // reachable.
            this.Parser = new ParserClass();
            this.Interpreter = new InterpreterClass();

            // Create the virtual channels
            this.VirtualChannels = new VirtualChannelConfigurationClass[4];
            // Four slots, matching VirtualChannelsPerPort; the read, write and list loops use the
            // same literal 4.
            for (var i = 0; i < 4; i++)
            {
                this.VirtualChannels[i] = new VirtualChannelConfigurationClass(this);
            }

            // The unit and analog-signal lists are given this instance as a back reference.
            this.UnitList = new UnitListClass(this);
            this.AnalogSignalList = new AnalogSignalListClass(this);
            this.AutoUnits = new AutoUnitsConfigurationClass();
        }

        /// <summary>
        /// Reads the analog smart port information from buffer.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadAnalogSmartPortFromBuffer(BufferReaderClass reader)
        {
            // Reads exactly eight port records in array order inside the AnalogSmartPorts element,
            // the same layout WriteAnalogSmartPortsToBuffer produces.
            reader.ReadStartElement("AnalogSmartPorts");
            for (var i = 0; i < SensorConfigurationClass.AnalogSmartPortCount; i++)
            {
                this.AnalogSmartPorts[i].ReadFromBuffer(reader);
            }

            reader.ReadEndElement(true);
        }

        /// <summary>
        /// Writes the analog smart port informations into a buffer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteAnalogSmartPortsToBuffer(BufferWriterClass writer)
        {
            // Mirror of ReadAnalogSmartPortFromBuffer: same element name and the same port order,
            // so a written buffer reads back into the same slots.
            writer.WriteStartElement("AnalogSmartPorts");
            for (var i = 0; i < SensorConfigurationClass.AnalogSmartPortCount; i++)
            {
                this.AnalogSmartPorts[i].WriteToBuffer(writer);
            }

            writer.WriteEndElement(true);
        }

        /// <summary>
        /// Reads the digital ports from buffer.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadDigitalPortsFromBuffer(BufferReaderClass reader)
        {
            // Two digital port records in array order, matching WriteDigitalPortsToBuffer.
            reader.ReadStartElement("DigitalPorts");
            for (var i = 0; i < SensorConfigurationClass.DigitalPortCount; i++)
            {
                this.DigitalPorts[i].ReadFromBuffer(reader);
            }

            reader.ReadEndElement(true);
        }

        /// <summary>
        /// Writes the digital ports to buffer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteDigitalPortsToBuffer(BufferWriterClass writer)
        {
            writer.WriteStartElement("DigitalPorts");
            for (var i = 0; i < SensorConfigurationClass.DigitalPortCount; i++)
            {
                this.DigitalPorts[i].WriteToBuffer(writer);
            }

            writer.WriteEndElement(true);
        }

        /// <summary>
        /// Gets or sets the CAN port.
        /// </summary>
        public CanPortConfigurationClass CanPort { get; set; }

        /// <summary>
        /// Reads the can configuration from buffer.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadCanConfigurationFromBuffer(BufferReaderClass reader)
        {
            // Layout inside CanConfiguration is the port record, then all 28 CAN channel records,
            // then all 28 HCSI records; WriteCanConfigurationToBuffer emits the same sequence, and
            // reordering only one side would misalign every following field.
            reader.ReadStartElement("CanConfiguration");

            this.CanPort.ReadFromBuffer(reader);

            for (var i = 0; i < SensorConfigurationClass.CanChannelsPerPort; i++)
            {
                this.CanChannels[i].ReadFromBuffer(reader);
            }

            for (var i = 0; i < SensorConfigurationClass.CanChannelsPerPort; i++)
            {
                this.HcsiChannels[i].ReadFromBuffer(reader);
            }

            reader.ReadEndElement(true);
        }

        /// <summary>
        /// Writes the CAN configuration to buffer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteCanConfigurationToBuffer(BufferWriterClass writer)
        {
            writer.WriteStartElement("CanConfiguration");

            this.CanPort.WriteToBuffer(writer);

            for (var i = 0; i < SensorConfigurationClass.CanChannelsPerPort; i++)
            {
                this.CanChannels[i].WriteToBuffer(writer);
            }

            for (var i = 0; i < SensorConfigurationClass.CanChannelsPerPort; i++)
            {
                this.HcsiChannels[i].WriteToBuffer(writer);
            }

            writer.WriteEndElement(true);
        }

        /// <summary>
        /// Check whether the virtual channels are visible.
        /// </summary>
        /// <returns>True if at least one of the virtual channels are visible, false otherwise.</returns>
        public bool AreVirtualChannelsVisible()
        {
            // Looks only at the derived list, so it reflects the last UpdateCurrentChannelList
            // call; an active virtual channel with invalid settings was never listed and does not
            // count.
            foreach (HmgChannelClass channel in this.CurrentChannelList)
            {
                if (channel.IsVirtualChannel)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check whether the given encoded index become visible.
        /// </summary>
        /// <param name="encodedIndex">The encoded index.</param>
        /// <returns>True if the given index become visible, false otherwise.</returns>
        public bool IsChannelVisible(int encodedIndex)
        {
            // Linear search of the derived list; for example encoded index 324 (the fifth CAN
            // slot) is visible only if that CAN channel was listed in the last rebuild.
            foreach (HmgChannelClass channel in this.CurrentChannelList)
            {
                if (channel.EncodedIndex == encodedIndex)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check whether the given encoded channel index exists.
        /// </summary>
        /// <param name="encodedIndex">Index of the encoded.</param>
        /// <returns>True, if the channel exists, false otherwise.</returns>
        public bool ChannelExists(int encodedIndex)
        {
            var found = false;

            // Same search as IsChannelVisible, stopping at the first match; an empty list gives
            // false.
            foreach (HmgChannelClass channel in this.CurrentChannelList)
            {
                if (channel.EncodedIndex == encodedIndex)
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Reads the virtual channels from buffer.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadVirtualChannelsFromBuffer(BufferReaderClass reader)
        {
            reader.ReadStartElement("VirtualChannels");
            // Four virtual channel records in slot order, matching WriteVirtualChannelsToBuffer.
            for (var i = 0; i < 4; i++)
            {
                this.VirtualChannels[i].ReadFromBuffer(reader);
            }

            reader.ReadEndElement(true);
        }

        /// <summary>
        /// Writes the virtual channels to buffer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteVirtualChannelsToBuffer(BufferWriterClass writer)
        {
            writer.WriteStartElement("VirtualChannels");
            for (var i = 0; i < 4; i++)
            {
                this.VirtualChannels[i].WriteToBuffer(writer);
            }

            writer.WriteEndElement(true);
        }

        /// <summary>
        /// Check whether the given unit is used or not.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <returns>True if the unit is used, false otherwise.</returns>
        public bool IsUnitUsed(UnitClass unit)
        {
            var used = false;

            // Checks analog, digital, CAN and virtual channel settings in that order and stops at
            // the first match; each Unit is cast to UnitClass before the comparison, and neither
            // HCSI sensor ranges nor the derived channel list are consulted.
            for (var i = 0; i < this.AnalogSmartPorts.Length; i++)
            {
                if ((UnitClass)this.AnalogSmartPorts[i].MeasuringRange.Unit == unit)
                {
                    used = true;
                    break;
                }
            }

            if (!used)
            {
                for (var i = 0; i < this.DigitalPorts.Length; i++)
                {
                    if ((UnitClass)this.DigitalPorts[i].MeasuringRange.Unit == unit)
                    {
                        used = true;
                        break;
                    }
                }
            }

            if (!used)
            {
                for (var i = 0; i < this.CanChannels.Length; i++)
                {
                    if ((UnitClass)this.CanChannels[i].MeasuringRange.Unit == unit)
                    {
                        used = true;
                        break;
                    }
                }
            }

            if (!used)
            {
                for (var i = 0; i < this.VirtualChannels.Length; i++)
                {
                    if ((UnitClass)this.VirtualChannels[i].MeasuringRange.Unit == unit)
                    {
                        used = true;
                        break;
                    }
                }
            }

            return used;
        }

        /// <summary>
        /// Gets or sets the unit list.
        /// </summary>
        public UnitListClass UnitList { get; set; }

        /// <summary>
        /// Check whether the analog signal is used or not.
        /// </summary>
        /// <param name="analogSignal">The analog signal.</param>
        /// <returns>True if the analog signal is used, false otherwise.</returns>
        public bool IsAnalogSignalUsed(AnalogSignalClass analogSignal)
        {
            var found = false;

            // Only analog smart ports hold an analog signal, so this single loop covers every
            // place it can be used.
            for (var i = 0; i < this.AnalogSmartPorts.Length; i++)
            {
                if (this.AnalogSmartPorts[i].AnalogSignal == analogSignal)
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Gets or sets the analog signal list.
        /// </summary>
        public AnalogSignalListClass AnalogSignalList { get; set; }

        /// <summary>
        /// Reads the HSI sensor informations from buffer.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadHsiSensorInformations(BufferReaderClass reader)
        {
            reader.ReadStartElement("HsiSensorInformations");
            // No record count is stored: records go into consecutive slots from index 0 while more
            // than four bytes remain unread, so the buffer length alone decides how many slots are
            // refreshed, and slots not reached keep their earlier contents.
            var index = 0;
            while (reader.UnreadBytes > 4)
            {
                this.HsiSensorInformations[index].ReadFromBuffer(reader);
                index++;
            }

            reader.ReadEndElement(true);
        }

        /// <summary>
        /// Gets or sets the auto units to show settings.
        /// </summary>
        public AutoUnitsConfigurationClass AutoUnits { get; set; }

        /// <summary>
        /// Gets the Lexer class.
        /// </summary>
        public LexerClass Lexer { get; private set; }

        /// <summary>
        /// Gets the parser class.
        /// </summary>
        public ParserClass Parser { get; private set; }

        /// <summary>
        /// Gets the interpreter class.
        /// </summary>
        public InterpreterClass Interpreter { get; private set; }

        /// <summary>
        /// Reads the HCSI sensor informations from buffer
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadHcsiSensorInformationsFromBuffer(BufferReaderClass reader)
        {
            reader.ReadStartElement("HcsiSensorInformations");

            // Only the sensor-information part of each HCSI slot is refreshed here; the slot
            // settings themselves come from ReadCanConfigurationFromBuffer.
            for (var i = 0; i < SensorConfigurationClass.CanChannelsPerPort; i++)
            {
                this.HcsiChannels[i].HcsiSensorInformation.ReadFromBuffer(reader);
            }

            reader.ReadEndElement(true);
        }

        /// <summary>
        /// Returns the list of active channels.
        /// </summary>
        /// <returns>The list of active channels.</returns>
        public IList<HmgChannelClass> GetActiveChannelList()
        {
            // The wrapper blocks changes by callers but still shows later rebuilds, because
            // AsReadOnly wraps the same list instead of copying it.
            return this.CurrentChannelList.AsReadOnly();
        }

        /// <summary>
        /// Returns the index of the item with the given coded index.
        /// </summary>
        /// <param name="codedIndex">The coded index.</param>
        /// <returns>The index of the assigned list item. -1 if the coded index does not exists.</returns>
        public int GetIndex(int codedIndex)
        {
            var result = -1;

            // Returns the list position, not the encoded index; since the list is built in
            // ascending port order, with only ports A and C active, encoded index 64 (port C) is
            // at position 1.
            for (var i = 0; i < this.CurrentChannelList.Count; i++)
            {
                if (this.CurrentChannelList[i].EncodedIndex == codedIndex)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Get the channel at the given encoded index.
        /// </summary>
        /// <param name="encodedIndex">The encoded index.</param>
        /// <returns>The channel or null if the channel is not active.</returns>
        public HmgChannelClass GetChannel(int encodedIndex)
        {
            // Configured but unlisted channels give null, so callers must check the result.
            int index = this.GetIndex(encodedIndex);
            if (index == -1)
            {
                return null;
            }

            return this.CurrentChannelList[index];
        }

        /// <summary>
        /// Updates the current channel list.
        /// </summary>
        public void UpdateCurrentChannelList()
        {
            // Rebuilt from scratch so that channels deactivated or invalidated since the previous
            // call disappear.
            this.CurrentChannelList.Clear();

            // First the analog smart ports
            for (var i = 0; i < 8; i++)
            {
                var analogSmartPort = this.AnalogSmartPorts[i];
                if (!analogSmartPort.Active)
                {
                    continue;
                }

                // Port mode 0 (SC port) always uses the sensor's own range; other modes do so only
                // when the selected analog signal is of HSI type, otherwise the manually
                // configured measuring range is used.
                var useMeasuringRange = false;
                if (analogSmartPort.PortMode == 0)
                {
                    // SC-Port
                    useMeasuringRange = true;
                }
                else
                {
                    // 4-20 mA or 0-100%
                    if (analogSmartPort.AnalogSignal.SignalType == AnalogSignalClass.StHsi)
                    {
                        // HSI
                        useMeasuringRange = true;
                    }
                }

                // HSI or SC
                if (useMeasuringRange && analogSmartPort.HasValidSettings)
                {
                    // When the sensor path is chosen but PortState is neither 1 nor 2, the port
                    // adds nothing; it does not fall back to the manual range, because the else-if
                    // below runs only when the combined condition above is false.
                    if (analogSmartPort.HsiSensorInformation.PortState == 1)
                    {
                        // Single-channel sensor: range, decimals and unit come from readout
                        // channel 0 and the encoded index is i * 32; for port C (i = 2) the label
                        // starts with C and the index is 64.
                        var channel = new HmgChannelClass((char)('A' + i) + ": " + analogSmartPort.HsiSensorInformation.GetShortDeviceId(), analogSmartPort.HsiSensorInformation.GetRange(0), analogSmartPort.HsiSensorInformation.GetDecimals(0), analogSmartPort.HsiSensorInformation.GetUnit(0), i * 32, false);
                        this.CurrentChannelList.Add(channel);
                    }
                    else if (analogSmartPort.HsiSensorInformation.PortState == 2)
                    {
                        // Multi-channel sensor: one entry per readout channel j with encoded index
                        // i * 32 + j; for port B (i = 1) and its third channel (j = 2) the index
                        // is 34 and the label starts with B followed by the formatted number 3.
                        for (var j = 0; j < analogSmartPort.HsiSensorInformation.ChannelCount; j++)
                        {
                            var channel = new HmgChannelClass((char)('A' + i) + (j + 1).Format() + ": " + analogSmartPort.HsiSensorInformation.GetShortDeviceId() + " - " + analogSmartPort.HsiSensorInformation.GetChannelName(j), analogSmartPort.HsiSensorInformation.GetRange(j), analogSmartPort.HsiSensorInformation.GetDecimals(j), analogSmartPort.HsiSensorInformation.GetUnit(j), (i * 32) + j, false);
                            this.CurrentChannelList.Add(channel);
                        }
                    }
                }
                else if (analogSmartPort.HasValidSettings)
                {
                    // Manual-range path: the caption prefers the user-given name and falls back to
                    // the analog signal's text when the name is empty.
                    var caption = string.Empty;
                    if (analogSmartPort.Name != string.Empty)
                    {
                        caption = analogSmartPort.Name;
                    }
                    else
                    {
                        caption = analogSmartPort.AnalogSignal.ToString();
                    }

                    var channel = new HmgChannelClass((char)('A' + i) + ": " + caption, analogSmartPort.MeasuringRange.ToRange(), analogSmartPort.MeasuringRange.Decimals, analogSmartPort.MeasuringRange.Unit, i * 32, false);
                    this.CurrentChannelList.Add(channel);
                }
            }

            // Then the digital ports
            for (var i = 0; i < 2; i++)
            {
                var digitalPort = this.DigitalPorts[i];
                if (digitalPort.Active && digitalPort.HasValidSettings)
                {
                    var channel = new HmgChannelClass((char)(i + 'I') + ": " + digitalPort.Caption, digitalPort.MeasuringRange.ToRange(), digitalPort.MeasuringRange.Decimals, digitalPort.MeasuringRange.Unit, (i + 8) * 32, false);
                    this.CurrentChannelList.Add(channel);
                }
            }

            // Only if can bus is active
            if (this.CanPort.PortMode == 2)
            {
                // Now the can channels
                for (var i = 0; i < SensorConfigurationClass.CanChannelsPerPort; i++)
                {
                    // CAN-bus mode lists configured CAN channels with their manual range; encoded
                    // index 320 + i equals CanPortOffset * 32 + i, so the fifth channel (i = 4)
                    // gets 324 and a label of K plus the formatted 5.
                    var canChannelConfiguration = this.CanChannels[i];
                    if (!canChannelConfiguration.Active || !canChannelConfiguration.HasValidSettings)
                    {
                        continue;
                    }

                    var channel = new HmgChannelClass("K" + (i + 1).Format() + ": " + canChannelConfiguration.ToString(), canChannelConfiguration.MeasuringRange.ToRange(), canChannelConfiguration.MeasuringRange.Decimals, canChannelConfiguration.MeasuringRange.Unit, 320 + i, false);
                    this.CurrentChannelList.Add(channel);
                }
            }
            else if (this.CanPort.PortMode == 1)
            {
                // HCSI
                for (var i = 0; i < SensorConfigurationClass.CanChannelsPerPort; i++)
                {
                    // HCSI mode takes range, decimals and unit from the sensor information read by
                    // ReadHcsiSensorInformationsFromBuffer and lists a slot only if that
                    // information reports the sensor present; a CAN port mode other than 1 or 2
                    // adds no K channels at all.
                    var hcsiChannel = this.HcsiChannels[i];
                    if (!hcsiChannel.Active)
                    {
                        continue;
                    }

                    if (!hcsiChannel.HcsiSensorInformation.Exists)
                    {
                        continue;
                    }

                    var channel = new HmgChannelClass("K" + (i + 1).Format() + ": " + hcsiChannel.ToString(), hcsiChannel.HcsiSensorInformation.MeasuringRange.ToRange(), hcsiChannel.HcsiSensorInformation.MeasuringRange.Decimals, hcsiChannel.HcsiSensorInformation.MeasuringRange.Unit, 320 + i, false);
                    this.CurrentChannelList.Add(channel);
                }
            }

            // At the end the virtual channels
            for (var i = 0; i < 4; i++)
            {
                // Virtual channels come last at indices 352 + i (VirtualPortOffset * 32 + i) and
                // are the only entries built with the final argument true; their labels also start
                // with K, so only the encoded index separates them from CAN channels.
                if (!this.VirtualChannels[i].Active || !this.VirtualChannels[i].HasValidSettings)
                {
                    continue;
                }

                var virtualChannelConfiguration = this.VirtualChannels[i];
                var channel = new HmgChannelClass("K" + (i + 1).Format() + ": " + virtualChannelConfiguration.ToString(), virtualChannelConfiguration.MeasuringRange.ToRange(), virtualChannelConfiguration.MeasuringRange.Decimals, virtualChannelConfiguration.MeasuringRange.Unit, 352 + i, true);
                this.CurrentChannelList.Add(channel);
            }
        }

        /// <summary>
        /// Gets the active channels string for e.g. the title of a form.
        /// </summary>
        /// <returns>The channel list string.</returns>
        public string GetActiveChannelListString()
        {
            string result = null;

            // Picks one of three texts by count: none, exactly one, or a mask filled with the
            // count for two or more channels.
            if (this.CurrentChannelList.Count == 0)
            {
                result = Texts.ScNoActiveChannel;
            }
            else if (this.CurrentChannelList.Count == 1)
            {
                result = Texts.ScOneActiveChannel;
            }
            else
            {
                result = string.Format(Texts.ScActiveChannelsMask, this.CurrentChannelList.Count);
            }

            return result;
        }
    }
}
