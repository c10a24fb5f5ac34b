using System.Text;

using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Io;

namespace MelriNo.Hsi.Jobs
{
	/// <summary>
	/// This class executes the jobs of the interface "Firmware-Update".
	/// </summary>
	public class ReceiveBootloaderInformationJobClass : JobClass
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="device">Device on which this job is to be executed.</param>
		public ReceiveBootloaderInformationJobClass(DeviceClass device) : base(device)
		{
		}



		/// <summary>
		/// Overridden. Executes this job.
		/// </summary>
		/// <param name="connection">Device communication</param>
		public override void ExecuteEmbeddedBp(BpConnectionClass connection)
		{
			progressValue = 0.0f;
			progressText = Texts.ReadingBootloaderInformation;



            device.BootloaderId = new IdClass();
			
			connection.Prepare(device, MessageNumberEnum.FwuBootloaderInfo);
			connection.Writer.WriteUInt16(0);  // ID
			connection.Transfer(16);

            string text = connection.Reader.ReadString(StringStreamingEnum.Ascii, 16);
            device.BootloaderId.Parse(text);
			
			progressValue = 0.1f;
			


			connection.Prepare(device, MessageNumberEnum.FwuBootloaderInfo);
			connection.Writer.WriteUInt16(1);  // Informationen
			connection.Transfer();
            if (connection.Reader.UnreadBytes > 0)
            {
                device.FirmwareUpdateManager.ReadBootloaderInformationsFromBuffer(connection.Reader);
            }
						
			progressValue = 1.0f;
			progressText = Texts.BootloaderInformationRead;
		}
	}
}
