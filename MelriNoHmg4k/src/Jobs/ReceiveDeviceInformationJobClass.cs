using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Io;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads the device information: element "DeviceInformation" with UInt32 material number,
    /// UInt32 serial number, serial addition (5) and firmware version (15) as fixed strings.
    /// </summary>
    public class ReceiveDeviceInformationJobClass : JobClass
    {
        public const int SerialAdditionLength = 5;
        public const int FirmwareVersionLength = 15;

        public ReceiveDeviceInformationJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingDeviceInformation;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.DeviceInformationsToMaster));
            connection.Transfer(16);

            connection.Reader.ReadStartElement("DeviceInformation");
            device.MaterialNumber = connection.Reader.ReadUInt32();
            device.SerialNumber = connection.Reader.ReadUInt32();
            device.SerialAddition = connection.Reader.ReadString(StringStreamingEnum.L1SizeTrimNul, SerialAdditionLength);
            device.FirmwareVersion = connection.Reader.ReadString(StringStreamingEnum.L1SizeTrimNul, FirmwareVersionLength);
            connection.Reader.ReadEndElement(true);

            progressValue = 1;
            progressText = Texts.ReceivedDeviceInformation;
        }
    }
}
