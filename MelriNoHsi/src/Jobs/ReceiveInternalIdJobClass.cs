/*
 * Reads the device's internal identifier, parses it into an IdClass and stores it in
 * device.InternalId, with one method per connection type. The first path does not clear InternalId
 * before reading, so a failed transfer or parse there leaves the previous value in place. The
 * second path clears it first, so the same failure leaves it null.
 */
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Io;

namespace MelriNo.Hsi.Jobs
{
    public class ReceiveInternalIdJobClass : JobClass
    {
        public ReceiveInternalIdJobClass(DeviceClass device) : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.ReadingInternalId;

            connection.Prepare(device, MessageNumberEnum.DeviceId);
            // This extra request byte after the DeviceId message is the only difference from the
            // plain id request in ReceiveIdJobClass.
            connection.Writer.WriteByte(0x69);
            connection.Transfer(16); // id

            var id = new IdClass();
            var value = connection.Reader.ReadString(StringStreamingEnum.BasicLatin, 16);

            ResultClass result = id.Parse(value);
            if (!result)
            {
                throw new UserException(result);
            }

            progressValue = 1.0f;
            progressText = Texts.FinishedReadingInternalId;

            device.InternalId = id;
        }

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.ReadingId;
            device.InternalId = null;

            connection.Transfer(HcsiPTransferMessageEnum.DeviceId, 0);

            var id = new IdClass();
            var value = connection.Reader.ReadString(StringStreamingEnum.BigEndianTwosComplement, 17);


            ResultClass result = id.Parse(value);
            if (!result)
            {
                throw new UserException(result);
            }

            progressValue = 1.0f;
            progressText = Texts.FinishedReadingId;

            device.InternalId = id;
        }
    }
}
