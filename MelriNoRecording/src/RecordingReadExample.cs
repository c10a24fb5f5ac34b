/*
 * Parses a tagged binary recording stream, read through BufferReaderClass, into metadata objects
 * and sample arrays. ReadRecording is the entry point: it checks three header words, then reads
 * the metadata, views, favorites, remarks and data sections in that fixed order, stopping at the
 * first section whose start tag does not match. Each section opens with a magic 32-bit tag that is
 * checked and closes with a 32-bit end word that is read but not checked. Views, favorites and
 * remarks are consumed and discarded. ReadData depends on the metaData field filled by
 * ReadMetaData, and the results are left in the public metaData and data fields.
 */
using System;
using System.IO.Ports;
using System.Text;
using MelriNo.Io;

namespace MelriNo.Recording
{
    /// <summary>
    /// Reading a Recording.big or .hrf file to an internal structure.
    /// </summary>
    public class RecordingReadExample
    {
        /// <summary>
        /// Header values from the common block; ChannelCount and RecordCount size every array in
        /// Data.
        /// </summary>
        public class CommonMetaData {
            public Int32 ChannelCount;
            public Int32 RecordCount;
            public Boolean MinMaxValues;
            public UInt32 StartTime;
            public String Info;
            public String Comment;
        }
        /// <summary>
        /// Timestamp description; ReadData reads a timestamp block only when Notation is 2, and
        /// DataType chooses between 32-bit and 64-bit stamps.
        /// </summary>
        public class TimeMetaData {
            public Int32 Notation;
            public Int32 TicksPerSample;
            public Int32 RecordNumberAtZero;
            public UInt32 DateTimeAtZero;
            public Int32 DataType;
        }
        /// <summary>
        /// When Exists is true, ReadData expects one UInt32 state per record.
        /// </summary>
        public class StateMetaData {
            public Boolean Exists;
            public UInt32 Key;
        }
        /// <summary>
        /// Per-channel description; DataType and Decimals decide how ReadValue decodes every sample
        /// of the channel.
        /// </summary>
        public class ChannelMetaData {
            public String ChannelId;
            public String Caption;
            public Double LowerMeasuringRange;
            public Double UpperMeasuringRange;
            public Int32 Decimals;
            public String Unit;
            public Int32 DataType;
        }
        public class MetaData {
            public CommonMetaData Common;
            public TimeMetaData Time;
            public StateMetaData State;
            public ChannelMetaData[] Channels;
        }
        /// <summary>
        /// Arrays stay null when their section is absent; the 2D arrays are indexed [channel,
        /// record].
        /// </summary>
        public class Data {
            public Double[] TimeStamps = null;
            public UInt32[] States = null;
            public Double[,] Values = null;
            public Double[,] MinValues = null;
            public Double[,] MaxValues = null;
        }
        
        /// <summary>
        /// DateTime ticks are 100 ns units, so one second is 10,000,000 ticks.
        /// </summary>
        public const Int64 TicksPerSecond = 10000000;
        public static readonly Int64 TicksUntil2000 = new DateTime (2000, 1, 1).Ticks;
        /// <summary>
        /// Indexed by ChannelMetaData.Decimals to scale integer samples, so Decimals must be 0 to
        /// 6.
        /// </summary>
        private static readonly Double[] DecimalFactorTable = new Double[] { 1.0, 10.0, 100.0, 1000.0, 10000.0, 100000.0, 1000000.0 };

        /// <summary>
        /// Filled by ReadMetaData and left partly filled if a later tag check fails.
        /// </summary>
        public MetaData metaData = null;
        /// <summary>
        /// Filled by ReadData, which also needs metaData to be set first.
        /// </summary>
        public RecordingReadExample.Data data = null;

        /// <summary>
        /// Treats value as whole seconds added to the ValueUtilities.TicksUntil2000 base; the
        /// UInt32 is widened to Int64 before the multiply, so the product cannot overflow.
        /// </summary>
        public DateTime ToDateTime(UInt32 value) {
            return new DateTime (ValueUtilities.TicksUntil2000 + value * RecordingReadExample.TicksPerSecond);
        }

        /// <summary>
        /// Strings are UTF-16 code units. A length of 0 means an Int32 length prefix precedes the
        /// text.
        /// </summary>
        private String ReadString(BufferReaderClass reader, Int32 length) {
            if (length == 0) {
                length = reader.ReadInt32 ();
            }
            // Odd lengths gain one unit, so fixed fields of 7, 31 and 13 consume 8, 32 and 14
            // units (16, 64 and 28 bytes).
            length = length + (length % 2); // align to even length
            StringBuilder sb = new StringBuilder(length);
            Boolean ende = false;
            // Every unit is consumed even after the first zero, so the reader always advances by
            // the full field width; text after the terminator is dropped.
            for (Int32 i = 0; i < length; i++) {
                Char c = (Char)reader.ReadUInt16();
                if (c == 0) ende = true;
                if (!ende) {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Booleans are stored as a full 32-bit word, and any nonzero value means true.
        /// </summary>
        private Boolean ReadBool(BufferReaderClass reader) {
            return reader.ReadInt32() != 0;
        }

        /// <summary>
        /// Floating types are returned as stored. Integer types are divided by 10^Decimals, e.g. an
        /// Int32 of 1234 with Decimals 2 yields 12.34.
        /// </summary>
        private Double ReadValue(BufferReaderClass reader, RecordingReadExample.ChannelMetaData channelMetaData) {
            Double result;
            if (channelMetaData.DataType == 3) {
                result = reader.ReadDouble();
            } else if (channelMetaData.DataType == 2) {
                result = reader.ReadSingle();
            } else {
                if (channelMetaData.DataType == 1) {
                    result = reader.ReadInt64(); 
                } else {
                    result = reader.ReadInt32();
                }
                result = result / RecordingReadExample.DecimalFactorTable[channelMetaData.Decimals];
            }
            return result;
        }

        /// <summary>
        /// Returns false at the first mismatched tag, leaving metaData partly built; the caller
        /// then reads no further sections.
        /// </summary>
        private Boolean ReadMetaData(BufferReaderClass reader) {
            if (reader.ReadUInt32() != 0x2C5CB6B2) { // SetupTag
                return false;
            }
            metaData = new MetaData();

            // Common
            metaData.Common = new CommonMetaData();
            if (reader.ReadUInt32() != 0x7B7BF400) { // CommonMetaData
                return false;
            }
            metaData.Common.ChannelCount = reader.ReadInt32 ();
            metaData.Common.RecordCount = reader.ReadInt32();
            metaData.Common.MinMaxValues = ReadBool(reader);
            // Raw seconds value; ToDateTime can convert it.
            metaData.Common.StartTime = reader.ReadUInt32(); // (PC DateTime)        
            reader.ReadUInt32(); // CommonMetaData end

            // Time
            metaData.Time = new TimeMetaData();
            if (reader.ReadUInt32() != 0x4A73CCFB) { // TimeMetaData
                return false;
            }
            metaData.Time.Notation = reader.ReadInt32(); // 0 = NotUsed, 1 = TickDistancOnly, 2 = WithTimeStamps
            metaData.Time.TicksPerSample = reader.ReadInt32(); // (Ticks*10.000 = 1 Millisec) <-- Precision for Notation=2 (WithTimeStamps) is always Milliseconds!(TicksPerSample)
            metaData.Time.RecordNumberAtZero = reader.ReadInt32(); // Just in Case of History Files for TimeToIndex!(RecordNoAtZero)
            metaData.Time.DateTimeAtZero = reader.ReadUInt32(); // Just in Case of History Files for TimeToIndex !(DateTime at RecordNoAtZero)
            metaData.Time.DataType = reader.ReadInt32(); // Timestamp DataType 0: Int32, 1: Int64
            reader.ReadUInt32(); // TimeMetaData end

            // State
            metaData.State = new StateMetaData();
            if (reader.ReadUInt32() != 0xA6CCBE81) { // StateMetaData
                return false;
            }
            metaData.State.Exists = ReadBool(reader); // Available?
            metaData.State.Key = reader.ReadUInt32();
            reader.ReadUInt32(); // StateMetaData end

            // Checked only after the common, time and state blocks are consumed, and before either
            // count is used to allocate arrays.
            if (metaData.Common.ChannelCount < 0 || metaData.Common.RecordCount < 0) {
                return false;
            }

            // Channels
            metaData.Channels = new ChannelMetaData[metaData.Common.ChannelCount];

            // Each channel record has a fixed layout: tag, id, caption, two range doubles,
            // decimals, unit, data type, one skipped word, and an end word.
            for (int i = 0; i < metaData.Common.ChannelCount; i++) {
                ChannelMetaData channelMetaData = new ChannelMetaData();
                metaData.Channels[i] = channelMetaData;
                if (reader.ReadUInt32() != 0xCE37216C) { // ChannelMetaData
                    return false;
                }
                channelMetaData.ChannelId = ReadString(reader, 7);
                channelMetaData.Caption = ReadString(reader, 31);
                channelMetaData.LowerMeasuringRange = reader.ReadDouble();
                channelMetaData.UpperMeasuringRange = reader.ReadDouble();
                channelMetaData.Decimals = reader.ReadInt32(); // 0 = Not used, (Values/10 = 1 Decimals; Values/1000= 3 Decimals)
                channelMetaData.Unit = ReadString(reader, 13);
                channelMetaData.DataType = reader.ReadInt32(); // DataType  0 = Int32/WORD32   1 = Int64/UINT64  2 = Single/REAL32   3 = Double/REAL64

                // An extra 32-bit field that is skipped.
                reader.ReadInt32();
                reader.ReadUInt32(); // ChannelMetaData end
            }

            reader.ReadUInt32(); // SetupTag end

            return true;
        }

        /// <summary>
        /// Skips viewCount blocks of viewSizeIn32BitWords words each; the channel count stored in
        /// the section is read only to advance past it.
        /// </summary>
        private Boolean ReadViews(BufferReaderClass reader, Int32 viewSizeIn32BitWords) {
            if (reader.ReadUInt32() != 0x32E70910) { // ViewsTag
                return false;
            }
            Int32 viewCount = reader.ReadInt32(); // ViewsCount
            Int32 nchannels = reader.ReadInt32(); // not used

            for (int i = 0; i < viewCount; i++) {
                for (int j = 0; j < viewSizeIn32BitWords; j++) {
                    reader.ReadInt32();
                }
            }
            
            reader.ReadUInt32(); // ViewsTag end
            return true;
        }

        /// <summary>
        /// Each favorite is tagged and holds a length-prefixed name followed by one view-sized
        /// block; the name is read only to move past it.
        /// </summary>
        private Boolean ReadFavorites(BufferReaderClass reader, Int32 viewSizeIn32BitWords) {
            if (reader.ReadUInt32() != 0xA9E998D2) { // FavoritesTag
                return false;
            }
            Int32 favoritesCount = reader.ReadInt32();
            for (int i = 0; i < favoritesCount; i++) {
                if (reader.ReadUInt32() != 0x5644A1AB) { // FavoriteTag
                    return false;
                }
                String name1 = ReadString(reader, 0); // Length is included in the data!

                for (int j = 0; j < viewSizeIn32BitWords; j++) {
                        reader.ReadInt32();
                }

                reader.ReadUInt32(); // FavoriteTag end
            }

            reader.ReadUInt32(); // FavoritesTag end
            return true;
        }

        /// <summary>
        /// Each remark holds four skipped words and a length-prefixed text, both read only to
        /// advance the stream.
        /// </summary>
        private Boolean ReadRemarks(BufferReaderClass reader) {

            if (reader.ReadUInt32() != 0x31A8B4F7) { // RemarksTag
                return false;
            }
            Int32 remarksCount = reader.ReadInt32();
            for (int i = 0; i < remarksCount; i++) {
                if (reader.ReadUInt32() != 0x53227E26) { // RemarkTag
                    return false;
                }
                for (int j = 0; j < 4; j++) {
                    reader.ReadInt32(); // Not used
                }
                String name1 = ReadString(reader, 0); // Length is included in the data!
                reader.ReadUInt32(); // RemarkTag end
            }

            reader.ReadUInt32(); // RemarksTag end
            return true;
        }

        /// <summary>
        /// Section layout is optional timestamps, optional states, then one tagged block per
        /// channel; presence is decided by metaData, not by the stream itself.
        /// </summary>
        private Boolean ReadData(BufferReaderClass reader) {

            data = new Data();
            
            if (reader.ReadUInt32() != 0x93E6A2AC) { // DataTag
                return false;
            }
            
            // Timestamps available?
            if (metaData.Time.Notation == 2) {
                // The timestamp block reuses the TimeMetaData tag value as its start marker.
                if (reader.ReadUInt32() != 0x4A73CCFB) { // TimeMetaData
                    return false;
                }
                data.TimeStamps = new Double[metaData.Common.RecordCount];
                // Converts each raw stamp to milliseconds, given that 10,000 ticks make one
                // millisecond. For example, TicksPerSample of 10000 gives a factor of 1.0, so a
                // stamp of 5 becomes 5.0.
                Double factor = metaData.Time.TicksPerSample * 0.0001;
                for (int i = 0; i < metaData.Common.RecordCount; i++) {
                    Int64 timeStamp;
                    if (metaData.Time.DataType == 0) {
                        timeStamp = reader.ReadInt32();
                    } else {
                        timeStamp = reader.ReadInt64();
                    }
                    data.TimeStamps[i] = timeStamp * factor;
                }

                reader.ReadUInt32(); // TimeMetaData end
            }

            // State available?
            if (metaData.State.Exists) {
                // The state block reuses the StateMetaData tag value as its start marker.
                if (reader.ReadUInt32() != 0xA6CCBE81) { // StateMetaData
                    return false;
                }
                data.States = new UInt32[metaData.Common.RecordCount];
                for (int j = 0; j < metaData.Common.RecordCount; j++) {
                    data.States[j] = reader.ReadUInt32();
                }

                reader.ReadUInt32(); // StateMetaData end
            }

            // Values
            data.Values = new Double[metaData.Common.ChannelCount, metaData.Common.RecordCount];
            if (metaData.Common.MinMaxValues) {
                data.MinValues = new Double[metaData.Common.ChannelCount, metaData.Common.RecordCount];
                data.MaxValues = new Double[metaData.Common.ChannelCount, metaData.Common.RecordCount];
            }

            // Samples are stored channel by channel: all RecordCount values, then, if enabled, all
            // minima and then all maxima, each decoded with the channel's own DataType.
            for (int channelIndex = 0; channelIndex < metaData.Common.ChannelCount; channelIndex++) {
                if (reader.ReadUInt32() != 0xCE37216C) { // ChannelMetaData
                    return false;
                }
                for (int j = 0; j < metaData.Common.RecordCount; j++) {
                    data.Values[channelIndex, j] = ReadValue(reader, metaData.Channels[channelIndex]);
                }

                // MinMax available?
                if (metaData.Common.MinMaxValues) {
                    for (int j = 0; j < metaData.Common.RecordCount; j++) {
                        data.MinValues[channelIndex, j] = ReadValue(reader, metaData.Channels[channelIndex]);
                    }

                    for (int j = 0; j < metaData.Common.RecordCount; j++) {
                        data.MaxValues[channelIndex, j] = ReadValue(reader, metaData.Channels[channelIndex]);
                    }
                }

                reader.ReadUInt32(); // ChannelMetaData end
            }

            return true;
        }

        /// <summary>
        /// Attachment length is in bytes and is skipped in 4-byte words, so a length of 6 consumes
        /// two words, and zero or negative lengths consume none.
        /// </summary>
        private Boolean ReadAttachments(BufferReaderClass reader) {
            if (reader.ReadUInt32() != 0x11C8FB11) { // AttachmentsTag
                return false;
            }
            Int32 attachmentCount = reader.ReadInt32();
            for (int i = 0; i < attachmentCount; i++) {
                if (reader.ReadUInt32() != 0x998E3F6F) { // AttachmentTag 
                    return false;
                }
                String name1 = ReadString(reader, 0); // Length is included in the data!
                Int32 attachmentLength = reader.ReadInt32(); // just in case of internal attachments
                while (attachmentLength > 0) {
                    reader.ReadInt32(); // attachment content singulare 32-Bit words..
                    attachmentLength -= 4;
                }

                reader.ReadUInt32(); // AttachmentTag end
            }

            reader.ReadUInt32(); // AttachmentsTag end
            return true;
        }

        /// <summary>
        /// The three header words are the recording tag, a second fixed tag and format version 600;
        /// any mismatch returns false before anything else is read.
        /// </summary>
        public Boolean ReadRecording(BufferReaderClass reader) {
            
            if (reader.ReadUInt32() != 0xBAFCCBBB) { // RecordingTag
                return false;
            }

            if (reader.ReadUInt32() != 0xF9EE434A) { // RecordingPetankeTag
                return false;
            }

            if (reader.ReadInt32() != 600) { // RecordingVersion
                return false;
            }

            Boolean tagExists = ReadMetaData(reader);

            // Each view occupies 24 words plus 12 per channel, e.g. 4 channels gives 72 words. The
            // value is 0 when metadata failed, but no later section is read in that case.
            Int32 viewSizeIn32BitWords = tagExists ? 24 + metaData.Common.ChannelCount * 12 : 0;

            // Each section is attempted only if every earlier one succeeded, because a failed tag
            // leaves the stream at an unknown position.
            if (tagExists) {
                tagExists = ReadViews(reader, viewSizeIn32BitWords);
            }

            if (tagExists) {
                tagExists = ReadFavorites(reader, viewSizeIn32BitWords);
            }

            if (tagExists) {
                tagExists = ReadRemarks(reader);
            }

            if (tagExists) { // Mandatory!
                tagExists = ReadData(reader);
            }

            // Read even after a failure, so the return value, not the reader position, tells
            // whether data is complete.
            reader.ReadUInt32(); // RecordingTag end
            return tagExists;
        }
    }
}
