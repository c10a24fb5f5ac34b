/*
 * Declares six numeric channel value types and the byte codes used as bulk message identifiers.
 */
using System;

namespace MelriNo
{
    public enum ChannelDataTypeEnum
    {
        SByte,
        Int16,
        Int32,
        Int64,
        Single,
        Double
    }
}

namespace MelriNo.Hsi.Connection
{
    //------------------------------------------------------------------------------------------------------------
    //  Messages
    //------------------------------------------------------------------------------------------------------------
    public enum HcsiPBulkMessageEnum : byte
    {
        /// <summary>
        /// Every code here is 0x80 or higher, and the values between the listed codes are
        /// unassigned.
        /// </summary>
        RequestHardwareReset = 0x81,
        RequestSoftwareReset = 0x82,
        IdentifyUpdate = 0x85,
        EnableBootloader = 0x86,
        IdentifyDeviceTestId = 0x8a,
        SetDeviceTestId = 0x8b,
        ResetDeviceTestId = 0x8c,
        IdentifyDeviceInstance = 0x8d,
        /// <summary>
        /// DeviceSpecific sits apart from the other codes at 0xc8.
        /// </summary>
        DeviceSpecific = 0xc8
    }

}
