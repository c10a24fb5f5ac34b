using System.ComponentModel;

namespace MelriNo.Hsi.Device.ZbeP1 {
    // IO-Link event qualifier fields (EventDataClass) and the COM mode of the connection state
    // (ConnectionStateClass). The numbers are the bit values the classes decode; each Description
    // names the text in MelriNo.Hsi.Device.ZbeP1.Texts.

    public enum InstanceEnum {
        [Description ("InstanceReserved")]
        Reserverd = 0,
        [Description ("InstanceApplication")]
        Application = 4,
    }

    public enum SourceEnum {
        [Description ("SourceDeviceApplication")]
        DeviceApplication = 0,
        [Description ("SourceMasterApplication")]
        MasterApplication = 1,
    }

    public enum TypeEnum {
        [Description ("TypeReserved")]
        Reserved = 0,
        [Description ("TypeNotification")]
        Notification = 1,
        [Description ("TypeWarning")]
        Warning = 2,
        [Description ("TypeError")]
        Error = 3,
    }

    public enum ModeEnum {
        [Description ("ModeReserved")]
        Reserved = 0,
        [Description ("ModeEventSingleShot")]
        EventSingleShot = 1,
        [Description ("ModeEventDisappears")]
        EventDisappears = 2,
        [Description ("ModeEventAppears")]
        EventAppears = 3,
    }

    public enum ComModeEnum {
        [Description ("ComModeInactive")]
        Inactive = 0,
        [Description ("ComModeCom1")]
        Com1 = 1,
        [Description ("ComModeCom2")]
        Com2 = 2,
        [Description ("ComModeCom3")]
        Com3 = 3,
    }
}
