/*
 * Runs a fixed chain of embedded jobs against one device over either a BP or an HcsiP connection,
 * and each job writes its results into the shared device object. The order is identity, optional
 * internal id, information, texts (BP only, when supported), then state. Each step replaces the
 * embeddedJob field, so it only ever holds the job currently running. A failed information read is
 * swallowed and the device's fields are reset, so the later steps still run.
 */
using System;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Io;
using MelriNo.Ports;

namespace MelriNo.Hsi.Jobs
{
	public class InitializeJobClass : MultiJobClass
	{
		/// <summary>
		/// Flag which indicates if the internal device id should be received as well.
		/// </summary>
		private bool receiveInternalDeviceId;

		/// <summary>
		/// Passes false, so callers using this constructor skip the internal id read.
		/// </summary>
		public InitializeJobClass(DeviceClass device)
			: this(device, false)
		{
		}

		public InitializeJobClass(DeviceClass device, bool receiveInternalDeviceId)
			: base(device)
		{
			this.receiveInternalDeviceId = receiveInternalDeviceId;
		}

		/// <summary>
		/// Initialize the text manager.
		/// </summary>
		/// <param name="connection">connection instance to the hsi</param>
		private void InitializeText(BpConnectionClass connection)
		{
			// prepare progress
			progressValue   = 0.0F;
			progressText    = Texts.IjReadingTextSupport;
			// prepare telegram
			connection.Prepare(device, MessageNumberEnum.Text);
			// get value
			connection.Writer.WriteUInt16((ushort) 1); // first value
			connection.Writer.WriteByte((byte) 0);     // Parameters
			connection.Transfer(1);
			// Any failure while reading or parsing the reply is rethrown as a UserException with
			// the original exception kept as its inner one.
			try
			{
				string text = connection.Reader.ReadString(StringStreamingEnum.ModBusHsiBp);
				device.TextManager.ParseLanguageString(text);
			}
			catch (Exception ex)
			{
				throw new UserException(Texts.IjUnexpectedDataError, ex);
			}
			// finished
			progressValue = 1.0F;
			progressText  = Texts.IjFinished;
		}


		public override void ExecuteEmbeddedBp(BpConnectionClass connection)
		{
			// One try by default; on a SerialCanPortClass port up to 10. Success sets the counter
			// to 0 to leave the loop, and the 10th failure rethrows the last exception.
			int  numOfRetries = 1;
			if (connection.Port is SerialCanPortClass)
			{
				numOfRetries = 10;
			}
			embeddedJob = new ReceiveIdJobClass(device);
			while(numOfRetries>0)
			{
				try
				{
					embeddedJob.ExecuteEmbeddedBp(connection);
					numOfRetries = 0;
				}
				catch (Exception e)
				{
					numOfRetries--;
					if (numOfRetries == 0)
					{
						throw e;
					}
				}
			}
			if (receiveInternalDeviceId)
			{
				embeddedJob = new ReceiveInternalIdJobClass(device);
				embeddedJob.ExecuteEmbeddedBp(connection);
			}
			embeddedJob = new ReceiveInformationJobClass(device);
			try
			{
				embeddedJob.ExecuteEmbeddedBp(connection);
			}
			catch (Exception)
			{
				// Features becomes None here, which makes the Texts check below false and skips
				// InitializeText.
				device.SensorInfo       = null;
				device.ClassNumber      = 0;
				device.SensorType       = 0;
				device.MaterialNumber   = 0;
				device.SerialNumber     = 0;
				device.SerialAddition   = "";
				device.Features         = FeaturesEnum.None;
			}
			if (device.HasFeatures(FeaturesEnum.Texts))
			{
				InitializeText(connection);
			}
			embeddedJob = new ReceiveStateJobClass(device);
			embeddedJob.ExecuteEmbeddedBp(connection);
		}


		public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
		{
			embeddedJob = new ReceiveIdJobClass(device);
			embeddedJob.ExecuteEmbeddedHcsiP(connection);
			if (receiveInternalDeviceId)
			{
				embeddedJob = new ReceiveInternalIdJobClass(device);
				embeddedJob.ExecuteEmbeddedHcsiP(connection);
			}
			embeddedJob = new ReceiveInformationJobClass(device);
			try
			{
				embeddedJob.ExecuteEmbeddedHcsiP(connection);
			}
			catch (Exception)
			{
				// Only SensorInfo is cleared on this path, and no text step follows.
				device.SensorInfo = null;
			}
			embeddedJob = new ReceiveStateJobClass(device);
			embeddedJob.ExecuteEmbeddedHcsiP(connection);
		}
	}
}
