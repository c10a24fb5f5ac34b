using System;
using System.Text;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Connection;

namespace MelriNo.Hsi.Jobs.HcsiP
{
	/// <summary>
	/// Implementation of a indentify update job.
	/// </summary>
	public class IdentifyUpdateJobClass : JobClass
	{
		/// <summary>
		/// Performance optimized encodes and and decodes inside the device selects.
		/// </summary>
		public UInt16 ProcedureId { get; private set; }

		public UInt16 PlatformId { get; private set; }

		public IdentifyUpdateJobClass(DeviceClass device) : base(device)
		{
		}

		/// <summary>
		/// Implements the RSI job processing in the context of an HCSI-P job.
		/// </summary>
		/// <param name="connection">HcsiP connection object to be used for data transfer.</param>
		/// <exception cref="UserException">Throws a user exception on communication failure or device error.</exception>
		/// <remarks>The high-level API never calls this method.</remarks>
		public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
		{
			progressValue = 0;
			progressText = Texts.IdentifyingUpdate;
			// Both IDs are cleared before the exchange so a throw during transfer leaves them at
			// 0.
			ProcedureId = 0;
            PlatformId = 0;
			UInt32 responseTimeout;

			UInt64 parameterData = 0;			
			// Sends 7 zero bytes; GetBytes yields 8, and only the first 7 are written.
			connection.Writer.WriteData(BitConverter.GetBytes(parameterData), 0, 7);
			connection.BulkUnicast(HcsiPBulkMessageEnum.IdentifyUpdate);
			responseTimeout = connection.Reader.ReadUInt32();
			byte[] data = connection.Reader.ReadData(7);
            // Bytes 0 and 1 give ProcedureId and bytes 2 and 3 give PlatformId, in the byte order
            // of BitConverter; the rest of the reply is not read.
            ProcedureId = BitConverter.ToUInt16(data, 0);  // performance optimized encodes and decodes inside the device selects
            PlatformId = BitConverter.ToUInt16(data, 2);  // performance optimized encodes and decodes inside the device selects

			progressValue = 1;
		}
	}
}
