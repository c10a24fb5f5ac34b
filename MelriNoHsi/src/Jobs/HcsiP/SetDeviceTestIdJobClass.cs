using System;
using System.Text;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using static MelriNo.Io.ApplicationSettings;


namespace MelriNo.Hsi.Jobs.HcsiP
{
    /// <summary>
    /// Implementation of an SDTI job.
    /// </summary>
    public class SetDeviceTestIdJobClass : JobClass
    {
		// PRIVATE STUFF ==========================================================================
		private byte instanceNumber;
		private UInt32 deviceTestId;

		// CONSTRUCTORS ===========================================================================
		/// <summary>
		/// Prepares the job to set the specified device test ID.
		/// </summary>
		/// <param name="device">Associated device.</param>
		/// <param name="deviceTestId">Device test ID to be set.</param>
		public SetDeviceTestIdJobClass(DeviceClass device, UInt32 deviceTestId) : this(device, deviceTestId, 0)
		{
			// Empty is allowed.
		}

		/// <summary>
		/// Prepares the job to set the specified device test ID.
		/// </summary>
		/// <param name="device">Associated device.</param>
		/// <param name="deviceTestId">Device test ID to be set.</param>
		/// <param name="instanceNumber">Instance number between 0 and 255.</param>
		public SetDeviceTestIdJobClass(DeviceClass device, UInt32 deviceTestId, byte instanceNumber) : base(device)
		{
			this.deviceTestId = deviceTestId;
			this.instanceNumber = instanceNumber;
		}

    // IMPLEMENTATIONS ===========================================================================
		/// <summary>
		/// Implements the SDTI job processing in the context of an HCSI-P job.
		/// </summary>
		/// <param name="connection">HcsiP connection object to be used for data transfer.</param>
		/// <exception cref="UserException">Throws a user exception on communication failure or device error.</exception>
		/// <remarks>The high-level API never calls this method.</remarks>
		public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
		{
			progressValue = 0.0f;
			progressText = Texts.SettingDeviceTestId;
			// The test ID is split into a 20-bit serial number (bits 0 to 19) and an 8-bit article
			// number (bits 20 to 27); bits 28 to 31 are not sent. Example: 0x0150000A gives serial
			// 0x0000A and article 0x15.
			uint SerialNumber = BitCoding.Get(deviceTestId, 0, 20);
			uint ArticleNumber = BitCoding.Get(deviceTestId, 20, 8);
			connection.Writer.WriteByte(instanceNumber);
			// Only the low three bytes of the serial and the low byte of the article are written,
			// matching their 20-bit and 8-bit widths.
			connection.Writer.WriteData(BitConverter.GetBytes(SerialNumber), 0, 3);
			connection.Writer.WriteData(BitConverter.GetBytes(ArticleNumber), 0, 1);
			connection.Writer.WriteInt16(0);  // fixed value at index 5 and 6
			// A broadcast may be answered by several components; each reply is read as a 4-byte
			// guid plus 7 data bytes.
			int responseCount = connection.BulkBroadcast(HcsiPBulkMessageEnum.SetDeviceTestId);
			// Failures of all components are collected first, so one exception lists every failing
			// guid instead of stopping at the first.
			StringBuilder EventList = new StringBuilder();
			while (responseCount > 0)
			{
				UInt32 guid = connection.Reader.ReadUInt32();
				byte[] data = connection.Reader.ReadData(7);  // 7 bytes always, even if the are special bytes at index 6
				responseCount--;
				switch (data[0])
				{
					case (int)SetDeviceTestIdResultEnum.Ok:
						break;
					case (int)SetDeviceTestIdResultEnum.NotSaved:
						EventList.AppendFormat("0x{0:X8}: ", guid);
						EventList.AppendLine(Texts.DeviceTestIdError1);
						break;
					case (int)SetDeviceTestIdResultEnum.NotWriteable:
						EventList.AppendFormat("0x{0:X8}: ", guid);
						EventList.AppendLine(Texts.DeviceTestIdError2);
						break;
					default:
						EventList.AppendFormat("0x{0:X8}: ", guid);
						EventList.AppendLine(Texts.DeviceTestIdError);
						break;
				}
			}
			if (EventList.Length > 0)
			{
				throw new UserException(Texts.SetDeviceTestIdError, EventList.ToString());
			}
			progressValue = 1.0f;
		}
	}
}
