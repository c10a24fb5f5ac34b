namespace MelriNo.Hsi.Connection
{
    /// <summary>
    /// Message number of a BP frame (byte 3); the reply carries the same number. The numbers were
    /// chosen for this library: the HSI messages lie in 0-99 and the device family specific ones
    /// (HMG 3000, HPG) in 200-255, the two ranges the frame trace decodes by name.
    /// </summary>
    public enum MessageNumberEnum : byte
    {
        DeviceId = 1,
        DeviceInfos = 2,
        DeviceState = 3,
        Text = 4,
        MeasuredValues = 5,
        ExtendedFeatures = 6,
        GroupLists = 7,
        SectionOptions = 8,
        SectionElements = 9,
        SectionDataToMaster = 10,
        SectionDataToSlave = 11,
        Command = 12,
        Reset = 13,
        Busaddress = 14,
        TestState = 15,
        InternalValues = 16,
        InternalTableToMaster = 17,
        InternalTableToSlave = 18,
        PassThrough = 19,
        DirectoryEntry = 20,
        RequestFile = 21,
        FileToMaster = 22,
        DeleteFile = 23,
        CreateDirectory = 24,
        DateTime = 26,
        I2cTunnel = 27,
        TableList = 28,
        SelectTable = 29,

        FwuIdentify = 30,
        FwuEnable = 31,
        FwuSelect = 32,
        FwuDataToSlave = 33,
        FwuDataToMaster = 34,
        FwuActivate = 35,
        FwuBootloaderInfo = 36,

        IoGroupIds = 40,
        IoOptions = 41,
        IoInput = 42,
        IoOutput = 43,
        IoInputPanel = 44,
        IoOutputPanel = 45,
        TestFunction = 46,

        QsMeasuredValues = 51,
        QsRestoreDeliveryStatus = 52,

        Hmg3kRequestRecording = 200,
        Hmg3kReceiveRecording = 201,
        Hmg3kRecordingSetupToSlave = 202,
        Hmg3kTriggerSetupToSlave = 203,
        Hmg3RemoteLoadSetup = 204,
        Hmg3RemoteSaveSetup = 205,

        HpgSectionIds = 220,
        HpgSegmentText = 221,
        HpgMeasurementRanges = 222,
        HpgMeasurementValues = 223,
        HpgMenu = 224,
        HpgMenuItem = 225,
        HpgChangeValue = 226,
    }

    /// <summary>
    /// Command specifier of an HcsiP transfer (byte 0 of every CAN frame). Transfers use
    /// 0x01-0x7F (an abort clears bit 7), bulk messages 0x80 and above (HcsiPBulkMessageEnum).
    /// </summary>
    public enum HcsiPTransferMessageEnum : byte
    {
        DeviceId = 0x01,
        DeviceState = 0x02,
        GroupIds = 0x03,
        SectionDataToMaster = 0x04,
        SectionDataToSlave = 0x05,
        IoToMaster = 0x06,
        IoToSlave = 0x07,
        IoFunction = 0x08,
    }

    /// <summary>
    /// Error code sent in an HcsiP abort frame.
    /// </summary>
    public enum HcsiPTransferErrorEnum : ushort
    {
        None = 0,
        TimeoutDeviceSyncError = 1,
        TimeoutDeviceStartError = 2,
        FlowControlError = 3,
        UnexpectedCommandError = 4,
        InvalidDataSize = 5,
    }
}
