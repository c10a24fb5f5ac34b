using System.Collections.Generic;

using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Io;

namespace MelriNo.Hmg4k.Jobs
{
    /// <summary>
    /// Reads the measurement channels: element "MeasurementChannelInformations" with an Int32
    /// count, then per channel id (7), name (31) as fixed strings, lower and upper range as
    /// Double, Int32 decimals and unit (13) as fixed string.
    /// </summary>
    public class ReceiveMeasurementChannelInformationJobClass : JobClass
    {
        public const int IdLength = 7;
        public const int NameLength = 31;
        public const int UnitLength = 13;

        public ReceiveMeasurementChannelInformationJobClass(Hmg4kDeviceClass device)
            : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0;
            progressText = Texts.ReceivingMeasurementChannelInformation;

            connection.Prepare(new ContentTypeClass(ContentTypeEnum.MeasurementChannelInformationsToMaster));
            connection.Transfer(12);

            connection.Reader.ReadStartElement("MeasurementChannelInformations");
            int count = connection.Reader.ReadInt32();
            if (count < 0 || count > MelriNo.Hmg4k.Device.Configurations.RecordingDefinitions.MaxChannelCount)
            {
                throw new UserException(Texts.MeasurementCountError);
            }

            var channels = new List<ChannelMetaDataClass>(count);
            for (int i = 0; i < count; i++)
            {
                var channel = new ChannelMetaDataClass();
                channel.Id = connection.Reader.ReadString(StringStreamingEnum.L1SizeTrimNul, IdLength);
                channel.Name = connection.Reader.ReadString(StringStreamingEnum.L1SizeTrimNul, NameLength);
                double lower = connection.Reader.ReadDouble();
                double upper = connection.Reader.ReadDouble();
                channel.Range = new RangeStruct(lower, upper);
                channel.Decimals = connection.Reader.ReadInt32();
                channel.Unit = connection.Reader.ReadString(StringStreamingEnum.L1SizeTrimNul, UnitLength);
                channels.Add(channel);
            }

            connection.Reader.ReadEndElement(true);
            device.SetMeasurementChannelInformations(channels);

            progressValue = 1;
            progressText = Texts.ReceivedMeasurementChannelInformation;
        }
    }
}
