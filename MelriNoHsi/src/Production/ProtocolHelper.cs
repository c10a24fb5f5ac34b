/*
 * Converts between ProtocolEnum, a zero-based position and the display name list, and groups the
 * three CAN protocols. GetIndex, GetProtocolByIndex and GetProtocolDisplayNames share one order,
 * so a list index in a UI maps to a protocol and back; changing one of the three needs the same
 * change in the other two.
 */
using System.Collections.Generic;

namespace MelriNo.Hsi.Production
{
    public static class ProtocolHelper
    {
        public static bool IsCanProtocol(this ProtocolEnum protocol)
        {
            return (protocol == ProtocolEnum.CanOpen || protocol == ProtocolEnum.J1939 || protocol == ProtocolEnum.Hcsi);
        }

        public static int GetIndex(this ProtocolEnum protocolEnum)
        {
            // A protocol not listed below keeps -1.
            var index = -1;
            switch (protocolEnum)
            {
                case ProtocolEnum.Hsi:
                    index = 0;
                    break;
                case ProtocolEnum.Hart:
                    index = 1;
                    break;
                case ProtocolEnum.IoLink:
                    index = 2;
                    break;
                case ProtocolEnum.CanOpen:
                    index = 3;
                    break;
                case ProtocolEnum.J1939:
                    index = 4;
                    break;
                case ProtocolEnum.Hcsi:
                    index = 5;
                    break;
            }
            return index;
        }

        /// <summary>
        /// Returns the ProtocolEnum for the given index in the ProtocolDisplayNames List
        /// </summary>
        /// <param name="index">The index of the Protocol (starting with 0)</param>
        public static ProtocolEnum GetProtocolByIndex(int index)
        {
            // An index outside 0 to 5 falls back to Hsi, so GetIndex returning -1 maps back to Hsi
            // rather than to the original protocol.
            var protocol = ProtocolEnum.Hsi;
            switch (index)
            {
                case 0:
                    protocol = ProtocolEnum.Hsi;
                    break;
                case 1:
                    protocol = ProtocolEnum.Hart;
                    break;
                case 2:
                    protocol = ProtocolEnum.IoLink;
                    break;
                case 3:
                    protocol = ProtocolEnum.CanOpen;
                    break;
                case 4:
                    protocol = ProtocolEnum.J1939;
                    break;
                case 5:
                    protocol = ProtocolEnum.Hcsi;
                    break;
            }
            return protocol;
        }

        public static List<string> GetProtocolDisplayNames()
        {
            // A new list is built on each call, so callers may change it without affecting others.
            return new List<string>()
            {
                "HSI",
                "HART",
                "IO-Link",
                "CAN-Open",
                "J1939",
                "HCSI"
            };
        }

        public static string GetDisplayName(this ProtocolEnum protocol)
        {
            var protocolDisplayNames = GetProtocolDisplayNames();
            // Example: J1939 gives index 4 and "J1939"; a protocol with index -1 makes the list
            // indexer throw ArgumentOutOfRangeException.
            return protocolDisplayNames[GetIndex(protocol)];
        }
    }
}
