/*
 * Job that reads the device signature and, for devices of class number 2, an extended device
 * description over a Bp connection. The signature is read by an embedded ReceiveSignatureJobClass,
 * after which the device's SensorInfo and Features are reset. For class 2, a first 16-byte block
 * gives the packet size, feature bits, channel count and three channel bit masks. Further blocks
 * from address 32 are gathered into one buffer and parsed into channel descriptions. Optional
 * extended-feature strings then add feature flags, and long channel names may be fetched as texts.
 * Other class numbers get only the signature.
 */
using System;
using System.Collections.Generic;

using MelriNo;
using MelriNo.Jobs;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Io;

namespace MelriNo.Hsi.Jobs
    {
    public class ReceiveInformationJobClass : MultiJobClass
        {
        #region ReceiveInformationJobClass(DeviceClass device)

        public ReceiveInformationJobClass(DeviceClass device) : base(device)
            {
            }

        #endregion
        #region void ExecuteEmbeddedBp(BpConnectionClass connection)

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
            {
            // The embedded job is held in embeddedJob only while it runs and is cleared right
            // after. It uses the same connection, so the signature exchange is finished before the
            // device info requests start.
            this.embeddedJob = new ReceiveSignatureJobClass(device);
            embeddedJob.ExecuteEmbeddedBp(connection);
            this.embeddedJob = null;
            // Reset after the signature so that a device of another class is left with no sensor
            // info and no features. For class 2, ReadCommonSmartPart overwrites Features with the
            // device's bits.
            device.SensorInfo = null;
            device.Features = FeaturesEnum.None;

            switch (device.ClassNumber)
                {
                case 2:
                    #region Blaster (BUS)

                    //
                    // a) Get Device
                    //    MessageNumber, Block
                    //    Baudrate,PacketSize,ChannelMatrix,ExtFeatures,Reserved
                    //    Channel Info
                    //
                    progressValue = 0.2f;
                    progressText = HsiLibrary.Texts.ReadingAdditionalDeviceInfos;
                    connection.Prepare(device, MessageNumberEnum.DeviceInfos);
                    // The value written is 16, the same as the block length expected back. The
                    // channel blocks that follow start at address 32.
                    connection.Writer.WriteUInt16((ushort)BlockSize);
                    connection.Transfer(BlockSize);

                    ChannelMasksClass channelMasks = new ChannelMasksClass();
                    // Fills channelMasks and the device from the first block; the layout is
                    // described at ReadCommonSmartPart.
                    ReadCommonSmartPart(connection.Reader, channelMasks);

                    device.SensorInfo = new MelriNo.Hsi.Device.SensorInfoClass();

                    BufferClass buffer = new BufferClass();

                    // Each channel record is 32 bytes, two blocks, so 2 * Count requests are sent.
                    // With 3 channels, six blocks are read from addresses 32, 48, 64, 80, 96 and
                    // 112.
                    ushort address = 32;
                    for (int i = 0; i < 2 * channelMasks.Count; i++)
                        {
                        progressValue = 0.2f + (0.35f * i / (float)((ulong)channelMasks.Count));

                        connection.Prepare(device, MessageNumberEnum.DeviceInfos);
                        connection.Writer.WriteUInt16(address);
                        connection.Transfer(BlockSize);
                        // Copying every reply into one buffer lets a channel record that spans two
                        // replies be parsed as one continuous stream.
                        connection.Reader.CopyTo(buffer.Writer, BlockSize);

                        address += BlockSize;
                        }

                    // Rewinds the gathered buffer so parsing starts at the first channel record.
                    buffer.ResetPosition();
                    for (int i = 0; i < channelMasks.Count; i++)
                        {
                        ReadSmartChannel(i, buffer.Reader, channelMasks);
                        }

                    // Runs only when the first block set the ExtendedFeatures bit. Feature strings
                    // are requested by an index starting at 0. An empty reply ends the loop, a
                    // string ending in a backslash asks for the next index, and any other string
                    // is the last one.
                    if (device.HasFeatures(FeaturesEnum.ExtendedFeatures))
                        {
                        byte count = 0;
                        bool end = false;

                        do
                            {
                            this.progressValue = 0.9f;
                            connection.Prepare(device, MessageNumberEnum.ExtendedFeatures);
                            connection.Writer.WriteByte(count);
                            connection.Transfer(0);

                            int size = connection.Reader.UnreadBytes;
                            if (size == 0)
                                {
                                break;
                                }

                            string res = connection.Reader.ReadString(StringStreamingEnum.AnyCharacter);
                            ParseExtendedFeatures(res);

                            if (res.EndsWith(@"\"))
                                {
                                count++;
                                continue;
                                }

                            end = true;
                            }
                        while (!end);
                        }

                    // LongChannelNames is set only by a ctb= entry in ParseExtendedFeatures, which
                    // also stores the first text id. Channel i is named from id channelTextId + i,
                    // so with ctb=500 and 3 channels, ids 500, 501 and 502 are used.
                    if (device.HasFeatures(FeaturesEnum.LongChannelNames))
                        {
                        // Read channel names  and fill in 

                        // 1) get TextIds
                        // 2) read TextIds and insert names
                        TextHelperClass channelNames = new TextHelperClass();

                        for (int i = 0; i < device.SensorInfo.ChannelCount; i++)
                            {
                            channelNames.Add((ushort)(this.channelTextId + i));
                            }

                        // Fetches any of these ids not yet known in the current texts, then calls
                        // NotifyText on channelNames, after which Get(i) is read for each channel.
                        ProvideText(connection, channelNames);

                        for (int i = 0; i < device.SensorInfo.ChannelCount; i++)
                            {
                            device.SensorInfo.Channels[i].Name = channelNames.Get(i);
                            }
                        }

                    break;
                    #endregion
                }
            
            this.progressValue = 1.0f;
            this.progressText = HsiLibrary.Texts.FinishedReadingAdditionalDeviceInfos;
            }

        #endregion

        #region void ParseExtendedFeatures(string ef)

        /// <summary>
        /// Lowercases the string, then handles an optional prefix before the first colon: a prefix
        /// of he is removed, and any other prefix makes the whole string ignored. The rest is split
        /// on commas and semicolons, and each trimmed token matching a known keyword ORs its flag
        /// into device.Features; unknown tokens are skipped. For example, he: fwu, time; ctb=12
        /// adds FirmwareUpdate, Time and LongChannelNames and sets channelTextId to 12.
        /// </summary>
        private void ParseExtendedFeatures(string ef)
            {
            ef = ef.ToLower();

            int index = ef.IndexOf(':');
            // A colon at position 0 does not count as a prefix, and the string is then parsed as
            // it is.
            if (index > 0)
                {
                // with version no.
                string version = ef.Substring(0, index).Trim();
                if (version == "he")
                    {
                    ef = ef.Remove(0, index + 1);
                    }
                else
                    {
                    return;
                    }
                }

            char[] sep = { ',', ';' };
            string[] feats = ef.Split(sep);

            foreach (string s in feats)
                {
                if (s.Trim() == "fwu")
                    {
                    // FirmwareUpdate
                    device.Features = device.Features | FeaturesEnum.FirmwareUpdate;
                    }
                else if (s.Trim() == "cmp")
                    {
                    // CmProgram
                    device.Features = device.Features | FeaturesEnum.CmProgram;
                    }
                else if (s.Trim() == "time")
                    {
                    device.Features = device.Features | FeaturesEnum.Time;
                    }
                else if (s.Trim() == "delall")
                    {
                    device.Features = device.Features | FeaturesEnum.DeleteAllFiles;
                    }
                else if (s.Trim() == "progress")
                    {
                    device.Features = device.Features | FeaturesEnum.Progress;
                    }
                else if (s.Trim().StartsWith("ctb="))
                    {
                    string textId = s.Trim().Substring(4);
                    ushort id;
                    // A ctb value that does not parse as a 16-bit number leaves both the flag and
                    // channelTextId unchanged.
                    if (textId.TryParseUInt16(out id))
                        {
                        device.Features = device.Features | FeaturesEnum.LongChannelNames;
                        channelTextId = id;
                        }
                    }
                }
            }

        #endregion

        #region void ReadCommonSmartPart(BufferReaderClass reader)

        /// <summary>
        /// The first block is read in this order: packet size byte, low feature byte, channel count
        /// byte, high feature byte, then the activity, minimum and maximum masks as 32-bit values.
        /// Features is replaced here, and ParseExtendedFeatures later ORs further flags onto this
        /// value.
        /// </summary>
        private void ReadCommonSmartPart(BufferReaderClass reader, ChannelMasksClass channelMasks)
            {
            device.SupportedPacketSize = reader.ReadByte();

            byte b1 = reader.ReadByte();
            channelMasks.Count = reader.ReadByte();
            byte b2 = reader.ReadByte();

            // The two feature bytes are not adjacent in the block. With b1 = 0x05 and b2 = 0x01,
            // the combined value is 0x0105.
            device.Features = (FeaturesEnum)((b2 << 8) | b1);

            channelMasks.ActivityMask = reader.ReadUInt32();
            channelMasks.MinimumMask = reader.ReadUInt32();
            channelMasks.MaximumMask = reader.ReadUInt32();
            }

        #endregion
        #region void ReadSmartChannel(int index, BufferReaderClass reader)

        /// <summary>
        /// Reads one 32-byte channel record: minimum and maximum as 32-bit integers, two skipped
        /// 16-bit fields, a 10-byte name, an 8-byte unit, the decimal count and a data size byte.
        /// It sets the channel's flags from bit index of the three masks and numbers channels from
        /// 1.
        /// </summary>
        private void ReadSmartChannel(int index, BufferReaderClass reader, ChannelMasksClass channelMasks)
            {
            ChannelMetaDataClass metaData = new ChannelMetaDataClass();

            int imin = reader.ReadInt32();
            int imax = reader.ReadInt32();
            reader.ReadInt16(); //settings
            reader.ReadInt16(); //reserved

            metaData.Name = reader.ReadString(StringStreamingEnum.Ascii, 10);
            metaData.Unit = reader.ReadString(StringStreamingEnum.Ascii, 8);
            metaData.Decimals = reader.ReadByte();

            if (imin <= imax)
                {
                metaData.Range = new RangeStruct(imin.ToDouble(metaData.Decimals), imax.ToDouble(metaData.Decimals));
                }
            else
                {
                metaData.Comment = HsiLibrary.Texts.LowerRangeBiggerThanUpperRangeError + metaData.Comment;
                }

            // data type: Just one byte per channel showing the length in bytes
            byte dataTypeCode = reader.ReadByte();
            // The size byte must be 1, 2 or 4. Any other value throws FormatException, which ends
            // the whole job.
            if (dataTypeCode == 1)
                {
                metaData.DataType = ChannelDataTypeEnum.SByte;
                }
            else if(dataTypeCode == 2)
                {
                metaData.DataType = ChannelDataTypeEnum.Int16;
                }
            else if(dataTypeCode == 4)
                {
                metaData.DataType = ChannelDataTypeEnum.Int32;
                }
            else
                {
                throw new FormatException("Invalid Datasize");
                }

            // Channel index 0 uses the lowest mask bit. With ActivityMask 0x5, channels 0 and 2
            // are active.
            metaData.Active = (channelMasks.ActivityMask & (1 << index)) != 0;
            metaData.HasMinimum = (channelMasks.MinimumMask & (1 << index)) != 0;
            metaData.HasMaximum = (channelMasks.MaximumMask & (1 << index)) != 0;
            metaData.Number = index + 1;

            device.SensorInfo.AddChannel(metaData);
            }

        #endregion

        /// <summary>
        /// Length in bytes of each device-info reply, and the step between block addresses.
        /// </summary>
        private const ushort BlockSize = 16;

        /// <summary>
        /// First text id for long channel names, set from a ctb= entry.
        /// </summary>
        int channelTextId;

        /// <summary>
        /// Values from the first block that ReadSmartChannel needs for each channel.
        /// </summary>
        private class ChannelMasksClass
            {
            public uint Count;
            public uint ActivityMask;
            public uint MaximumMask;
            public uint MinimumMask;
            }
        }
    }
