/*
 * Reads the device's identification string over either of two connection types, parses it into an
 * IdClass and stores it on the device, reporting progress from 0 to 1. Both paths clear device.Id
 * first, so a failed transfer or parse leaves it null rather than holding the previous id.
 */
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Io;

namespace MelriNo.Hsi.Jobs
{
    public class ReceiveIdJobClass : JobClass
    {
        public ReceiveIdJobClass(DeviceClass device) : base(device)
        {
        }

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.ReadingId;
            device.Id = null;

            connection.Prepare(device, MessageNumberEnum.DeviceId);
            // Asks for 16 reply bytes, which the read below takes as a 16-character BasicLatin
            // string.
            connection.Transfer(16); // id

            var id = new IdClass();
            var value = connection.Reader.ReadString(StringStreamingEnum.BasicLatin, 16);

            ResultClass result = id.Parse(value);
            if (!result)
            {
                // A failed parse is raised as a user error, so the assignment at the end is
                // reached only with a successfully parsed id.
                throw new UserException(result);
            }

            progressValue = 1.0f;
            progressText = Texts.FinishedReadingId;

            device.Id = id;
        }

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.ReadingId;
            device.Id = null;

            connection.Transfer(HcsiPTransferMessageEnum.DeviceId, 0);

            var id = new IdClass();
            // This path reads 17 characters where the other path reads 16.
            var value = connection. Reader.ReadString(StringStreamingEnum.BasicLatin, 17);


            ResultClass result = id.Parse(value);
            if (!result)
            {
                throw new UserException(result);
            }

            progressValue = 1.0f;
            progressText = Texts.FinishedReadingId;

            device.Id = id;
        }
    }
}
