namespace MelriNo.HmgWin.CanTools
{
    #region 'using'

    using System;
    using System.Collections.Generic;
    using System.Text;

    using MelriNo.Io;

    #endregion 'using'

    /// <summary>
    /// Representation of a CAN-Open-ID-List-Entry.
    /// </summary>
    public class CanIdListClass : CanMessageClass
    {
        /// <summary>
        /// Gets the length of the id list.
        /// </summary>
        public int IdListLength { get; private set; }

        /// <summary>
        /// Creates the can id list from XML.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        /// <returns>A new instance of a id-list, read from the xml reader.</returns>
        public static CanIdListClass CreateCanIdListFromXml(XmlReaderClass reader)
        {
            // Instances come only from XML; the parameterless constructor is used internally.
            CanIdListClass result = new CanIdListClass();
            result.ReadFromXml(reader);
            return result;
        }

        /// <summary>
        /// Gets the id list.
        /// </summary>
        public IList<IdListEntryClass> IdList
        {
            get
            {
                // A read-only view: callers cannot add or remove entries.
                return idList.AsReadOnly();
            }
        }

        private List<IdListEntryClass> idList = new List<IdListEntryClass>();

        /// <summary>
        /// Reads the id list from XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        private void ReadFromXml(XmlReaderClass reader)
        {
            reader.ReadStartElement("IdList");
            // The count attribute controls how many entries are read, so a count above the real
            // number of entries makes the reader fail.
            IdListLength = reader.ReadInt32Attribute("IdListLength");
            // Cleared before reading so a second read does not add to old entries.
            idList.Clear();
            for (int i = 0; i < IdListLength; i++)
            {
                reader.ReadStartElement("Entry");
                idList.Add(IdListEntryClass.CreateIdListEntryFromXml(reader));
                reader.ReadEndElement();
            }
            reader.ReadEndElement();
        }
    }

    /// <summary>
    /// A class to decode CAN ids and to format them into human understandable strings.
    /// </summary>
    public class CanInterpreterClass
    {
        #region delegate InterpretFunctionTypes

        /// <summary>
        /// Interpret function for data.
        /// </summary>
        /// <param name="data">Pointer to data to interpret</param>
        /// <param name="dlc">Length of data to interpret</param>
        /// <returns>Decoded Data from Can-Message</returns>
        public delegate string InterpretFunctionType(byte[] data, int dlc);

        #endregion delegate InterpretFunctionTypes

        /// <summary>The structure of the CAN message to interpret. It is set during calls of Begin.</summary>
        private CanMessageClass canMessage;

        /// <summary>
        /// To be applied by ('InterpretID' and 'InterpretData').
        /// Get information on the message that has to be interpreted next.
        /// </summary>
        /// <returns>The structure of the message. Its members should not be altered.</returns>
        protected CanMessageClass GetMessage()
        {
            // Null when Begin has not been called or End has run.
            return canMessage;
        }

        #region To be overwritten

        /// <summary>
        /// To be overwritten by a derived class.
        /// </summary>
        /// <remarks>Query whether the information contained in the given message could be interpreted.</remarks>
        /// <param name="canId">The 29bit Id.</param>
        /// <returns>True, the message could be interpreted, False otherwise.</returns>
        protected virtual bool InterpretMessage(uint canId)
        {
            // The base class recognises no message, so Begin returns false and only the encoded
            // text is shown.
            return false;
        }

        /// <summary>
        /// To be overwritten by a derived class.
        /// </summary>
        /// <remarks>Produces a more detailed id string.</remarks>
        /// <returns>The string containing additional information of the CAN identifier.</returns>
        protected virtual string InterpretId()
        {
            return "";
        }

        /// <summary>
        /// To be overwritten by a derived class.
        /// </summary>
        /// <remarks>Produces a more detailed message string.</remarks>
        /// <returns>The string containing additional information on data payload.</returns>
        protected virtual string InterpretData()
        {
            return "";
        }

        #endregion To be overwritten

        /// <summary>
        /// Gets the number of lines to display that has to be displayed.
        /// </summary>
        public int TotalLineCount { get { return DecodedLineCount + EncodedLineCount; } }

        /// <summary>
        /// Gets the number of lines used for the encoded data.
        /// </summary>
        public int EncodedLineCount { get { return 1; } }

        /// <summary>
        /// Gets the number of lines used for decoded data.
        /// </summary>
        public int DecodedLineCount { get { return GetDecodedLineCount(); } }

        /// <summary>
        /// To be overwritten by a derived class.
        /// </summary>
        /// <returns></returns>
        protected virtual int GetDecodedLineCount()
        {
            // Zero lines means no decoder; HasDecoder relies on that.
            return 0;
        }

        /// <summary>
        /// Indicates if there is an decoder available
        /// </summary>
        public bool HasDecoder { get { return GetDecodedLineCount() > 0; } }

        /// <summary>Gets the flag indicating whether the message structure is valid.</summary>
        public bool IsInterpretable { get; private set; }

        /// <summary>
        /// Begins interpret Cancmessages.
        /// </summary>
        /// <remarks>Call this function before the request the detailed information on a Can-message for interpretation.</remarks>
        /// <param name="canMessage">The Canmessage is handed over to the decoder.</param>
        /// <returns>The function returns a Boolean variable telling whether the Can-message was successfully transferred into the interpreter.
        /// The Boolean variable is "true" if it is possible to interpret the message otherwise it is "false".</returns>
        public bool Begin(CanMessageClass canMessage)
        {
            // Resets the old state first, so a failed interpretation never leaves IsInterpretable
            // from the last message.
            End();
            this.canMessage = canMessage;
            // Derived classes may store their lookup result here; InterpretId and InterpretData
            // use it later.
            IsInterpretable = InterpretMessage(canMessage.Id);
            return IsInterpretable;
        }

        /// <summary>
        /// The function finishes the decoding of CAN-OPEN protocol.
        /// </summary>
        public void End()
        {
            canMessage = null;
            IsInterpretable = false;
        }

        /// <summary>
        /// The function outputs the CAN-id in human-readable form.
        /// </summary>
        /// <returns>The function returns a string variable that contains the decoded and general information of an arbitrary 29bit CAN-ID in human-readable form.</returns>
        public string GetId()
        {
            StringBuilder result = new StringBuilder(32);
            result.Append(GetEncodedId());
            // The decoded line is only added for interpretable messages, matching one encoded plus
            // DecodedLineCount lines.
            if (IsInterpretable)
            {
                result.AppendLine();
                result.Append(GetDecodedId());
            }
            return result.ToString();
        }

        /// <summary>
        /// The function returns the CAN-id in standard format, mainly used for debugging.
        /// </summary>
        /// <returns>The string of the encoded id..</returns>
        public string GetEncodedId()
        {
            // Needs a message from Begin; after End canMessage is null.
            if (CanMessageClass.IsStatusCanMessage(canMessage.Id))
            {
                // Status messages carry the bus state in the low bits of the id; unknown values
                // give an empty string.
                switch (canMessage.Id)
                {
                    case 0x40000000:
                        return "ACTIVE";
                    case 0x40000001:
                        return "WARNING";
                    case 0x40000002:
                        return "PASSIVE";
                    case 0x40000003:
                        return "BUS OFF";
                    default:
                        return "";
                }
            }
            else
            {
                // Bit 29 flags an extended id and is masked off with the bits above it; the lower
                // 29 bits are the id.
                uint xId = canMessage.Id & 0x1fffffff;
                if ((canMessage.Id & 0x20000000) != 0)
                {
                    // Extended ids print as 8 digits, standard ids as 3, e.g. 0x181 gives "181".
                    return FormatExtensions.Format(xId, 8, true);
                }
                else
                {
                    return FormatExtensions.Format(xId, 3, true);
                }
            }
        }

        /// <summary>
        /// The function outputs the CAN-id in human-readable form.
        /// </summary>
        /// <returns>The function returns a string variable that contains the decoded and general information of an arbitrary 29bit CAN-ID in human-readable form.</returns>
        public string GetDecodedId()
        {
            if (IsInterpretable)
            {
                return InterpretId();
            }
            return "";
        }

        /// <summary>
        /// The function returns the CAN-data in formatted and human-readable form.
        /// </summary>
        /// <returns>The function returns a string variable that contains the decoded and general information of an arbitrary Can Message (11bit or 29bit ID). The data are shown in formatted and human-readable form.</returns>
        public string GetData()
        {
            StringBuilder result = new StringBuilder(32);
            result.Append(GetEncodedData());
            if (IsInterpretable)
            {
                result.AppendLine();
                result.Append(GetDecodedData());
            }
            return result.ToString();
        }

        /// <summary>
        /// The function returns the CAN-data in standard format, mainly used for debugging.
        /// </summary>
        /// <returns>The string of the encoded can message.</returns>
        public string GetEncodedData()
        {
            ushort tec;
            ushort rec;
            if (CanMessageClass.IsStatusCanMessage(canMessage.Id))
            {
                // For status messages the low 16 bits of Data hold the transmit error counter and
                // the next 16 bits the receive error counter.
                tec = (ushort)canMessage.Data;
                rec = (ushort)(canMessage.Data >> 16);
                return string.Format("TEC={0}, REC={1}", tec, rec);
            }
            else
            {
                // Bytes come in the machine's byte order from the 64-bit Data value; on
                // little-endian Windows data[0] is the lowest byte.
                byte[] data = BitConverter.GetBytes(canMessage.Data);
                StringBuilder result = new StringBuilder(25);
                // Length must not exceed 8, the size of the byte array from an ulong.
                for (int i = 0; i < canMessage.Length; i++)
                {
                    if (i > 0)
                    {
                        result.Append(" ");
                    }
                    result.Append(FormatExtensions.Format(data[i], 2, true));
                }
                return result.ToString();
            }
        }

        /// <summary>
        /// The function outputs the interpreted result which is handed over stored in a structure of the type CAN message.
        /// The function interprets the CAN-OPEN data payload.
        /// </summary>
        /// <returns>The function returns a variable of the data type: string that contains the decoded information of an arbitrary CAN message with respect to the CAN-OPEN protocol.</returns>
        public string GetDecodedData()
        {
            if (IsInterpretable)
            {
                return InterpretData();
            }
            return "";
        }
    }
}
