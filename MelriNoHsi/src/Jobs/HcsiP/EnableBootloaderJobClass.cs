using System;
using System.Linq;
using System.Text;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Connection;

namespace MelriNo.Hsi.Jobs.HcsiP
{
	/// <summary>
	/// Implementation of a switch to bootloader job.
	/// </summary>
	public class EnableBootloaderJobClass : JobClass
	{
		/// <summary>
		/// Performance optimized encodes and and decodes inside the device selects.
		/// </summary>
		public UInt16 PlatformId { get; private set; }

		/// <summary>
		/// Maximum expected time for a switch from firmware to bootloader (ms).
		/// </summary>
		public UInt16 BootloaderReadyTime { get; private set; }

		public EnableBootloaderJobClass(DeviceClass device, UInt16 platformId) : base(device)
		{
			this.PlatformId = platformId;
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
			progressText = Texts.EnableBootloaderStartProgress;
			// Reset first so a failed call never leaves the ready time of an earlier run behind.
			BootloaderReadyTime = 0;
			UInt32 responseTimeout;

			// Request layout: the ASCII bytes "UDS", a zero byte, PlatformId as two bytes, then a
			// zero byte, giving 7 bytes in all.
			byte[] lockingByte = System.Text.Encoding.ASCII.GetBytes("UDS");
			connection.Writer.WriteData(lockingByte, 0, lockingByte.Length);
			connection.Writer.WriteByte(0);
			connection.Writer.WriteUInt16(PlatformId);
			connection.Writer.WriteByte(0);
			connection.BulkUnicast(HcsiPBulkMessageEnum.EnableBootloader);
			responseTimeout = connection.Reader.ReadUInt32();
			// The 7-byte reply holds the result code at byte 0 and, on Ok, the ready time in bytes
			// 1 and 2.
			byte[] data = connection.Reader.ReadData(7);
			// The result starts as success and only a nonzero-path case sets an error message; the
			// cast back to bool decides whether to throw.
			ResultClass result = (ResultClass)true;
			switch (data[0])
			{
				case (byte)EnableBootloaderResultEnum.Ok:
					BootloaderReadyTime = BitConverter.ToUInt16(data, 1);
					break;
				case (byte)EnableBootloaderResultEnum.NotImplemented:
					result.ErrorMessage = Texts.EnableBootloaderError1;
					break;
				case (byte)EnableBootloaderResultEnum.NotPossible:
					result.ErrorMessage = Texts.EnableBootloaderError2;
					break;
				default:
					result.ErrorMessage = Texts.EnableBootloaderError;
					break;
			}
			if (!(bool)result)
			{
				throw new UserException(result);
			}
			progressValue = 1;
			progressText = Texts.EnableBootloaderFinishProgress;
		}
	}
}
