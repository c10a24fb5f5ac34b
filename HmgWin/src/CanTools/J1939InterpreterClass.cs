namespace MelriNo.HmgWin.CanTools
{
    /// <summary>
    /// A class to decode J1939 ids (priority, parameter group number, source and destination
    /// address) into human understandable strings.
    /// </summary>
    public class J1939InterpreterClass : CanInterpreterClass
    {
        /// <summary>
        /// Indicate one decoded text line is required.
        /// </summary>
        /// <returns>Number of lines requested.</returns>
        protected override int GetDecodedLineCount()
        {
            return 1;
        }

        /// <summary>
        /// J1939 uses extended (29 bit) frames only.
        /// </summary>
        /// <param name="canId">The 29bit Id.</param>
        /// <returns>True, the message could be interpreted, False otherwise.</returns>
        protected override bool InterpretMessage(uint canId)
        {
            return !CanMessageClass.IsStatusCanMessage(canId) && (canId & CanMessageClass.ExtendedIdFlag) != 0;
        }

        /// <summary>
        /// id interpreter.
        /// </summary>
        /// <returns>Priority, PGN, source and (PDU1 format) destination address.</returns>
        protected override string InterpretId()
        {
            uint id = GetMessage().Id & 0x1fffffff;
            uint priority = (id >> 26) & 0x7;
            uint pduFormat = (id >> 16) & 0xff;
            uint pduSpecific = (id >> 8) & 0xff;
            uint pgn = (id >> 8) & 0x3ff00;
            string result;
            if (pduFormat < 240)
            {
                // PDU1: the specific byte is the destination address.
                result = string.Format("PGN {0} ({0:X5}), Prio {1}, SA {2}, DA {3}", pgn, priority, id & 0xff, pduSpecific);
            }
            else
            {
                pgn |= pduSpecific;
                result = string.Format("PGN {0} ({0:X5}), Prio {1}, SA {2}", pgn, priority, id & 0xff);
            }
            return result;
        }
    }
}
