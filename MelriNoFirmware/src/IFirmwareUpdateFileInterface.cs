/*
 * Describes a loaded firmware update file. It is loaded from a path or a stream, then gives device
 * and procedure identifiers, segment count, data by index, packet size and platform-id checks.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Firmware
{
    public interface IFirmwareUpdateFileInterface
    {
        String DeviceId { get; }
        UInt16 ProcedureId { get; }
        Int32 SegmentCount { get; }
        ResultClass LoadFromFile(PathClass filePath);
        ResultClass LoadFromFile(System.IO.Stream stream);
        BinaryDataClass GetData(Int32 index);
        Int32 PacketSize { get; }
        Boolean ValidatePlatformId(UInt16 platformId, Boolean isBootloader);
        UInt16 GetPlatformId(Boolean isBootloader);
    }
}
