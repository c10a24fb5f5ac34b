/*
 * Decodes standard CAN ids as CANopen communication objects and turns their payloads into short
 * text, building on the base interpreter. When the base Begin calls InterpretMessage, the id is
 * matched against the Cobs table and the matching index is kept in cobIndex. InterpretId then
 * reads that entry's name, and InterpretData hands the payload bytes and length to the entry's
 * static decoder. cobIndex is the only state these calls share, so Begin must run before the id or
 * data text is requested; the base class returns empty text while the message is not
 * interpretable. Each decoder checks the length it expects and returns an empty string otherwise.
 */
namespace MelriNo.HmgWin.CanTools
{
    #region 'using'

    using System;
    using System.Text;


    #endregion 'using'

    /// <summary>
    /// A class to decode CAN-OPEN ids and to format them into human understandable strings.
    /// </summary>
    public class CanOpenInterpreterClass : CanInterpreterClass
    {
        /// <summary>Defines the number of broadcast messages in the DSP301-V4.0 specification.</summary>
        private const int BroadcastCobCount = 5;

        /// <summary>Defines the number of peer-to-peer communication objects in the DSP301-V4.0 specification.</summary>
        private const int Peer2PeerCobCount = 6;

        /// <summary>Defines the number of communication objects in the DSP301-V4.0 specification.</summary>
        private const int CobCount = BroadcastCobCount + Peer2PeerCobCount;

        /// <summary>
        /// Defines a communication object by name (NMT, LSS, EMCY...) and
        /// by the interpreter function to decode data for this object.
        /// </summary>
        private struct CobStruct
        {
            /// <summary>
            /// Inclusive bounds of the id range: InterpretMessage tests LowerId &lt;= id &lt;=
            /// UpperId, so the broadcast entries use equal bounds to match a single id.
            /// </summary>
            public uint LowerId;
            public uint UpperId;
            public string Name;
            /// <summary>
            /// Decoder that InterpretData calls with the payload bytes and the message length; the
            /// table entries pass static methods of this class.
            /// </summary>
            public InterpretFunctionType Interpret;
            public CobStruct(uint lowerId, uint upperId, string name, InterpretFunctionType interpret)
            {
                this.LowerId = lowerId;
                this.UpperId = upperId;
                this.Name = name;
                this.Interpret = interpret;
            }
        }

        /// <summary>The look-up table of CAN-OPEN objects.</summary>
        private readonly CobStruct[] Cobs = 
        {
            new CobStruct(0x000, 0x000, "NMT Master",       InterpretNmtMaster),
            new CobStruct(0x080, 0x080, "SYNC",             InterpretSync),
            new CobStruct(0x100, 0x100, "TIME",             InterpretTime),
            new CobStruct(0x7e4, 0x7e4, "LSS Slave",        InterpretLssSlave),
            new CobStruct(0x7e5, 0x7e5, "LSS Master",       InterpretLssMaster),
            new CobStruct(0x080, 0x100, "EMCY",             InterpretEmcy),
            new CobStruct(0x100, 0x180, "SRDO",             InterpretPlainData),
            new CobStruct(0x180, 0x580, "PDO",              InterpretPlainData),
            new CobStruct(0x580, 0x600, "SDO Server",       InterpretSdoServer),
            new CobStruct(0x600, 0x680, "SDO Client",       InterpretSdoClient),
            new CobStruct(0x700, 0x780, "NMT",              InterpretNmt)
        };

        /// <summary>Index of the CAN-OPEN object in Cobs table.</summary>
        private int cobIndex;

        /// <summary>
        /// Indicate one decoded text line is required.
        /// </summary>
        /// <returns>Number of lines requested.</returns>
        protected override int GetDecodedLineCount()
        {
            // A nonzero count makes the base HasDecoder true and adds one decoded line to
            // TotalLineCount.
            return 1;
        }

        /// <summary>
        /// Identify and decode CAN-OPEN object.
        /// </summary>
        /// <param name="id">The 29bit Id.</param>
        /// <returns>True, the message could be interpreted, False otherwise.</returns>
        protected override bool InterpretMessage(uint id)
        {
            // Reset first, so that a message matching no entry leaves -1, which InterpretId and
            // InterpretData treat as nothing to decode; otherwise the index from a previous Begin
            // would survive.
            cobIndex = -1;
            if (CanMessageClass.IsStandardCanId(id))
            {
                // Scans in table order and stops at the first accepted entry, so the order decides
                // overlapping ranges. The loop bound is CobCount, which must match the table
                // length, and the first BroadcastCobCount entries must be the broadcasts. Example:
                // 0x100 matches TIME at index 2 before it reaches the SRDO range, while 0x101
                // skips TIME and is taken as SRDO for node 1.
                for (int i = 0; i < CobCount; i++)
                {
                    // A range hit alone is not enough: a peer-to-peer entry is accepted only with
                    // a node id of 1 to 127. For example, 0x180 lies in both the SRDO and PDO
                    // ranges but has node 0 and is rejected by both, while 0x181 becomes PDO for
                    // node 1.
                    if (id >= Cobs[i].LowerId && id <= Cobs[i].UpperId)
                    {
                        // The uint overload of GetNodeId keeps the low seven bits, e.g. 0x605
                        // gives node 5.
                        byte nodeId = CanOpenInterpreterClass.GetNodeId(id);
                        bool isBroadcast = CanOpenInterpreterClass.IsBroadcast(i);
                        bool isPeer2Peer = CanOpenInterpreterClass.IsPeer2Peer(i, nodeId);
                        if (isBroadcast || isPeer2Peer)
                        {
                            cobIndex = i;
                            break;
                        }
                    }
                }
            }
            // This becomes the base class's IsInterpretable, which gates the later InterpretId and
            // InterpretData calls.
            return cobIndex >= 0;
        }

        /// <summary>
        /// id interpreter.
        /// </summary>
        /// <returns>Description of the CAN Object.</returns>
        protected override string InterpretId()
        {
            if (cobIndex >= 0)
            {
                // Returns only the table name, such as "SDO Client"; the node id is not part of
                // the text.
                return this.Cobs[cobIndex].Name;
            }
            return "";
        }

        /// <summary>
        /// Message data interpreter
        /// This function is not required for all CAN-Open objects.
        /// </summary>
        /// <returns>Description of the message.</returns>
        protected override string InterpretData()
        {
            if (cobIndex >= 0)
            {
                CanMessageClass message = GetMessage();
                // The decoders index byte positions of this array, with byte 0 as the lowest-order
                // byte of Data on a little-endian host; the message length, not the array size,
                // tells them how many bytes are valid.
                return this.Cobs[cobIndex].Interpret((BitConverter.GetBytes(message.Data)) , message.Length);
            }
            return "";
        }

        #region interpreter functions

        #region broadcasts

        private static string InterpretNmtMaster(byte[] data, int dlc)
        {
            // Needs exactly two bytes: byte 0 selects the command text, with unknown values giving
            // "reserved", and byte 1 is the target node; any other length yields an empty string.
            if (dlc == 2)
            {
                StringBuilder result = new StringBuilder(60);
                switch (data[0])
                {
                    case 1: result.Append("Start remote node"); break;
                    case 2: result.Append("Stop remote node"); break;
                    case 128: result.Append("Enter pre-operational"); break;
                    case 129: result.Append("Reset node"); break;
                    case 130: result.Append("Reset communication"); break;
                    default: result.Append("reserved"); break;
                }
                result.Append(", node ");
                // Node 0 addresses all nodes and is shown as a range; e.g. bytes 01 00 give "Start
                // remote node, node 1 .. 127".
                if (data[1] == 0)
                {
                    result.Append("1 .. 127");
                }
                else
                {
                    // data[1] is a byte, so the string overload is chosen, which also turns 0xff
                    // into "Non-configured".
                    result.Append(GetNodeId(data[1]));
                }
                return result.ToString();
            }
            return "";
        }

        private static string InterpretSync(byte[] data, int dlc)
        {
            // Only a one-byte message carries a counter, e.g. byte 7 gives "Counter 7"; an empty
            // SYNC and any other length give no text.
            switch (dlc)
            {
                case 0: return "";
                case 1: return string.Format("Counter {0}", data[0]);
                default: return "";
            }
        }

        private static string InterpretTime(byte[] data, int dlc)
        {
            if (dlc == 6)
            {
                // The first four bytes hold milliseconds with the top four bits masked off, and
                // bytes 4 and 5 hold the day count. Both go to CanTraceUtilities.DecodeDateTime,
                // which adds them to the base date set here after subtracting its day offset.
                uint millis = BitConverter.ToUInt32(data, 0) & 0x0fffffff;
                ushort days = BitConverter.ToUInt16(data, 4);
                DateTime result = new DateTime(2000, 1, 1);
                // DecodeDateTime returns false when it had to clamp the milliseconds or the days,
                // and then no text is shown, so an out-of-range TIME message is not displayed with
                // a clamped value.
                if (CanTraceUtilities.DecodeDateTime(millis, days, ref result))
                {
                    return FormatExtensions.Format(result);
                }
                return "";
            }
            return "";
        }

        #endregion broadcasts

        #region peer 2 peer

        private static string InterpretEmcy(byte[] data, int dlc)
        {
            // Only eight-byte messages are decoded: bytes 0-1 as a four-digit hex word, byte 2 as
            // two hex digits, then bytes 3 to 7 each in hex; e.g. bytes 30 81 11 and five zeros
            // give "[8130, 11] Manufacturer spec. 00 00 00 00 00" on a little-endian host.
            if (dlc == 8)
            {
                StringBuilder result = new StringBuilder(40);
                result.Append(string.Format("[{0:X4}, {1:X2}] Manufacturer spec.", BitConverter.ToUInt16(data, 0), data[2]));
                for (int i = 3; i < 8; i++)
                {
                    result.Append(string.Format(" {0:X2}", data[i]));
                }
                return result.ToString();
            }
            return "";
        }

        private static string InterpretSdoClient(byte[] data, int dlc)
        {
            if (dlc == 8)
            {
                // The field read from byte 0 selects the text on this client-to-server channel.
                // Value 0 gives a download segment with data, 1 an init download with size and
                // data, 2 "[index, sub] Init Upload", 3 an upload segment toggle and 4 an abort;
                // any other value gives nothing.
                switch (BitCoding.Get(data[0], 5, 3))
                {
                    case 0: return GetSdoSegmentRequest(true, data);
                    case 1: return GetSdoInitRequest(true, data);
                    case 2: return GetSdoInitResponse(false, data);
                    case 3: return GetSdoSegmentResponse(false, data);
                    case 4: return GetSdoAbort(data);
                    default: return "";
                }
            }
            return "";
        }

        private static string InterpretSdoServer(byte[] data, int dlc)
        {
            if (dlc == 8)
            {
                // The server channel maps the same values to the opposite direction. Value 0 is an
                // upload segment with data, 1 a download segment toggle, 2 an init upload with
                // size, 3 "[index, sub] Init Download" and 4 an abort.
                switch (BitCoding.Get(data[0], 5, 3))
                {
                    case 0: return GetSdoSegmentRequest(false, data);
                    case 1: return GetSdoSegmentResponse(true, data);
                    case 2: return GetSdoInitRequest(false, data);
                    case 3: return GetSdoInitResponse(true, data);
                    case 4: return GetSdoAbort(data);
                    default: return "";
                }
            }
            return "";
        }

        private static string InterpretNmt(byte[] data, int dlc)
        {
            // A one-byte message carries the node state; unlisted values give "reserved" and other
            // lengths give nothing.
            if (dlc == 1)
            {
                switch (data[0])
                {
                    case 00: return "Boot-up";
                    case 04: return "Stopped";
                    case 05: return "Operational";
                    case 127: return "Pre-operational";
                    default: return "reserved";
                }
            }
            return "";
        }

        private static string InterpretLssMaster(byte[] data, int dlc)
        {
            if (dlc == 8)
            {
                // Byte 0 is the command specifier; multi-byte values start at byte 1 and are read
                // with BitConverter in the host's byte order.
                byte cs = data[0];
                StringBuilder result = new StringBuilder(128);
                switch (cs)
                {
                    case 0x04:
                        result.Append("Switch state global, ");
                        if (data[1] == 0) { result.Append("waiting"); }
                        else if (data[1] == 1) { result.Append("configuration"); }
                        else { result.Append("reserved"); }
                        return result.ToString();
                    case 0x11:
                        return string.Format("Configure node ID, {0}", GetNodeId(data[1]));
                    case 0x13:
                        return string.Format("Configure bit timing (table, index) {0} {1}", data[1], data[2]);
                    case 0x15:
                        return string.Format("Activate bit timing, {0} ms", BitConverter.ToUInt16(data, 1));
                    case 0x17:
                        return "Store configuration";
                    case 0x40:
                        return string.Format("Switch state selective vendor ID, {0}", BitConverter.ToUInt32(data, 1));
                    case 0x41:
                        return string.Format("Switch state selective product code, {0}", BitConverter.ToUInt32(data, 1));
                    case 0x42:
                        // Prints the word at bytes 3-4 before the word at bytes 1-2; e.g. bytes
                        // 1-4 of 02 00 01 00 give "1.2" on a little-endian host. The cases for
                        // 0x48, 0x49 and the slave's 0x5c use the same layout.
                        return string.Format("Switch state selective revision number, {0}.{1}", BitConverter.ToUInt16(data, 3), BitConverter.ToUInt16(data, 1));
                    case 0x43:
                        return string.Format("Switch state selective serial number, {0}", BitConverter.ToUInt32(data, 1));
                    case 0x46:
                        return string.Format("Identify slave vendor ID, {0}", BitConverter.ToUInt32(data, 1));
                    case 0x47:
                        return string.Format("Identify slave product code, {0}", BitConverter.ToUInt32(data, 1));
                    case 0x48:
                        return string.Format("Identify slave revision number low, {0}.{1}", BitConverter.ToUInt16(data, 3), BitConverter.ToUInt16(data, 1));
                    case 0x49:
                        return string.Format("Identify slave revision number high, {0}.{1}", BitConverter.ToUInt16(data, 3), BitConverter.ToUInt16(data, 1));
                    case 0x4A:
                        return string.Format("Identify slave serial number low, {0}", BitConverter.ToUInt32(data, 1));
                    case 0x4B:
                        return string.Format("Identify slave serial number high, {0}", BitConverter.ToUInt32(data, 1));
                    case 0x4C:
                        return "Identify non-configured slave";
                    case 0x51:
                        // Bytes 1-4 are shown as eight hex digits, byte 6 after S and byte 7 after
                        // N. Byte 5 below 32 is shown as "Bit n:0", 0x80 as "reset" and anything
                        // else as "reserved".
                        result.Append(string.Format("Fastscan S{0} N{1}, {2:X8} ", data[6], data[7], BitConverter.ToUInt32(data, 1)));
                        if (data[5] < 32) { result.Append(string.Format("Bit {0}:0", data[5])); }
                        else if (data[5] == 0x80) { result.Append("reset"); }
                        else { result.Append("reserved"); }
                        return result.ToString();
                        case 0x5a:
                        return "Inquire identity vendor ID";
                    case 0x5b:
                        return "Inquire identity product code";
                    case 0x5c:
                        return "Inquire identity revision number";
                    case 0x5d:
                        return "Inquire identity serial number";
                    case 0x5e:
                        return "Inquire node ID";
                    default: return "";
                }
            }
            return "";
        }

        private static string InterpretLssSlave(byte[] data, int dlc)
        {
            if (dlc == 8)
            {
                byte cs = data[0];
                switch (cs)
                {
                    case 0x11:
                        {
                            string start = "Configure node ID";
                            // A nonzero byte 1 appends bytes 1 and 3 as two hex digits each, e.g.
                            // 01 and 00 give "Configure node ID, error 0100"; the 0x13 and 0x17
                            // cases follow the same pattern.
                            if (data[1] != 0) { return string.Format("{0}, error {1:X2}{2:X2}", start, data[1], data[3]); }
                            else { return start; }
                        }

                    case 0x13:
                        {
                            string start = "Configure bit timing";
                            if (data[1] != 0) { return string.Format("{0}, error {1:X2}{2:X2}", start, data[1], data[3]); }
                            else { return start; }
                        }

                    case 0x17:
                        {
                            string start = "Store configuration";
                            if (data[1] != 0) { return string.Format("{0}, error {1:X2}{2:X2}", start, data[1], data[3]); }
                            else { return start; }
                        }

                    case 0x44: return "Switch state selective";
                    case 0x4f: return "Identify slave";
                    case 0x50: return "Identify non-configured slave";
                    case 0x5a: return string.Format("Inquire identity vendor ID, {0}", BitConverter.ToUInt32(data, 1));
                    case 0x5b: return string.Format("Inquire identity product code, {0}", BitConverter.ToUInt32(data, 1));
                    case 0x5c: return string.Format("Inquire identity revision number, {0}.{1}", BitConverter.ToUInt16(data, 3), BitConverter.ToUInt16(data, 1));
                    case 0x5d: return string.Format("Inquire identity serial number, {0}", BitConverter.ToUInt32(data, 1));
                    // data[1] is a byte, so the string overload of GetNodeId formats it and turns
                    // 0xff into "Non-configured".
                    case 0x5e: return "Inquire node ID, " + GetNodeId(data[1]);
                    default: return "";
                }
            }
            return "";
        }

        private static string InterpretPlainData(byte[] data, int dlc)
        {
            // Accepts any length up to 8 and lists that many bytes, e.g. length 2 with bytes 12 34
            // gives "Data, 2 Byte 12 34"; a longer length gives nothing.
            if (dlc <= 8)
            {
                StringBuilder result = new StringBuilder(32);
                result.Append(string.Format("Data, {0} Byte", dlc));
                for (int i = 0; i < dlc; i++)
                {
                    result.Append(string.Format(" {0:X2}", data[i]));
                }
                return result.ToString();
            }
            return "";
        }

        private static string GetSdoInitRequest(bool download, byte[] sdo)
        {
            // cn counts the unused bytes at the end of an expedited payload, e marks an expedited
            // transfer and s marks that a size is given.
            byte cn = BitCoding.Get(sdo[0], 2, 2);
            bool e = BitCoding.Get(sdo[0], 1);
            bool s = BitCoding.Get(sdo[0], 0);
            StringBuilder result = new StringBuilder(32);
            result.Append(string.Format("[{0:X4}, {1:X2}] Init ", BitConverter.ToUInt16(sdo, 1), sdo[3]));
            if (download) { result.Append("Download "); }
            else { result.Append("Upload "); }
            // Expedited data occupy bytes 4 up to 7 minus cn; e.g. cn = 2 with e and s set shows
            // "2 Byte" followed by bytes 4 and 5.
            int n = 4 - cn;
            // Size is 4 bytes if not expedited
            if (e == false) { n = 4; }
            // Size only known if size indicated
            if (s) { result.Append(FormatExtensions.Format(n)); }
            else { result.Append("?"); }
            result.Append(" Byte");
            // Append data if expedited and size indicated
            if (e && s)
            {
                for (byte i = 4; i < 8 - cn; i++)
                {
                    result.Append(string.Format(" {0:X2}", sdo[i]));
                }
            }
            return result.ToString();
        }

        private static string GetSdoInitResponse(bool download, byte[] sdo)
        {
            // Shows only index, subindex and direction; this format uses lowercase hex digits,
            // unlike the other SDO texts.
            return string.Format("[{0:x4}, {1:x2}] Init {2}", BitConverter.ToUInt16(sdo, 1), sdo[3],
                download ? "Download" : "Upload");
        }

        private static string GetSdoSegmentRequest(bool download, byte[] sdo)
        {
            bool t = BitCoding.Get(sdo[0], 4);
            // n counts the unused segment bytes, so 7 - n bytes starting at byte 1 are listed;
            // e.g. n = 5 lists bytes 1 and 2.
            byte n = BitCoding.Get(sdo[0], 1, 3);
            bool c = BitCoding.Get(sdo[0], 0);
            StringBuilder result = new StringBuilder(32);
            if (download) { result.Append("Download"); }
            else { result.Append("Upload"); }
            result.Append(" Seg. T");
            if (t) { result.Append("1"); }
            else { result.Append("0"); }
            result.Append(" C");
            if (c) { result.Append("1"); }
            else { result.Append("0"); }
            byte count = (byte)(7 - n);
            result.Append(string.Format(", {0} Byte", count));
            for (byte i = 1; i <= count; i++)
            {
                result.Append(string.Format(" {0:X2}", sdo[i]));
            }
            return result.ToString();
        }

        private static string GetSdoSegmentResponse(bool download, byte[] sdo)
        {
            // Segment responses carry no data here, so only the direction and the toggle bit are
            // shown.
            bool t = BitCoding.Get(sdo[0], 4);
            StringBuilder result = new StringBuilder(32);
            if (download) { result.Append("Download"); }
            else { result.Append("Upload"); }
            result.Append(" Seg. T");
            if (t) { result.Append("1"); }
            else { result.Append("0"); }
            return result.ToString();
        }

        private static string GetSdoAbort(byte[] sdo)
        {
            // Bytes 1-2 are the index, byte 3 the subindex, and bytes 4-7 the abort code shown as
            // eight hex digits.
            return string.Format("[{0:X4}, {1:X2}] Abort Transfer {2:X8}", BitConverter.ToUInt16(sdo, 1), sdo[3], BitConverter.ToUInt32(sdo, 4));
        }

        #endregion peer 2 peer

        #region decode functions

        /// <summary>
        /// Formats a node id as text.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <returns>The node id as text, "Non-configured" for 0xff.</returns>
        private static string GetNodeId(byte nodeId)
        {
            // 0xff is reported as a non-configured node; every other value is formatted as a
            // number.
            if (nodeId == 0xff)
            {
                return "Non-configured";
            }
            else
            {
                return FormatExtensions.Format(nodeId);
            }
        }

        /// <summary>
        /// Gets the node id from a can-Id.
        /// </summary>
        /// <param name="canId">The Can-Id to decode.</param>
        /// <returns></returns>
        private static byte GetNodeId(uint canId)
        {
            // The cast to byte keeps the low eight bits and the mask keeps the low seven, so the
            // result lies between 0 and 127.
            return (byte)((byte)canId & 0x7f);
        }

        /// <summary>
        /// Simple condition to test if the queried index is for a broadcast.
        /// </summary>
        /// <param name="index">The communication object index.</param>
        /// <returns>True, the index is a broadcast.</returns>
        private static bool IsBroadcast(int index)
        {
            // True only for the first five table entries, which are matched on the id alone,
            // without a node check.
            return (index >= 0) && (index < BroadcastCobCount);
        }

        /// <summary>
        /// Simple condition to test if the queried object index is peer-to-peer index
        /// and the node address is OK.
        /// </summary>
        /// <param name="index">The communication object index.</param>
        /// <param name="nodeId">The node identifier.</param>
        /// <returns></returns>
        private static bool IsPeer2Peer(int index, byte nodeId)
        {
            bool isP2P = (index >= BroadcastCobCount) && (index < CobCount);
            // Because GetNodeId already masks to seven bits, this check in practice rejects only
            // node 0.
            bool isNode = (0x01 <= nodeId) && (nodeId <= 0x7f);
            return isP2P && isNode;
        }
        #endregion decode functions
        #endregion interpreter functions
    }
}
