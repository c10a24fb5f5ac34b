using System;

namespace MelriNo.Connection.Forms
{
    /// <summary>
    /// What the connection settings dialog offers: the connection kinds to choose from and the
    /// settings shown for them.
    /// </summary>
    [Flags]
    public enum SettingsOptionsEnum
    {
        Serial = 0x0001,
        Hart = 0x0002,
        Pcan = 0x0004,
        ZbeP1 = 0x0008,
        SerialCan = 0x0010,
        ComPort = 0x0020,
        ComBaudRate = 0x0040,
        ComOptions = 0x0080,
        HartPort = 0x0100,
        HartOptions = 0x0200,
        PcanDevice = 0x0400,
        PcanBaudRate = 0x0800,

        // Combinations under the names the applications use: a kind with all of its settings.
        Com = Serial | ComPort | ComBaudRate | ComOptions,
        Can = SerialCan,
        PeakCan = Pcan | PcanDevice | PcanBaudRate
    }
}
