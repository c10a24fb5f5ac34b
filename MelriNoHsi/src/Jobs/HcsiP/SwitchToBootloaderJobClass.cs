using System;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Connection;

namespace MelriNo.Hsi.Jobs.HcsiP
{
	/// <summary>
	/// Implementation of a switch to bootloader job.
	/// </summary>
	public class SwitchToBootloaderJobClass : MultiJobClass
	{
		public SwitchToBootloaderJobClass(DeviceClass device) : base(device)
		{
		}


		/// <summary>
		/// Implements the polling in a job sequence.
		/// Overrides the MultiJobClass.ProgressValue as the progress is accumulated in the Indentify and EnableBooloader Job classes.
		/// </summary>
		public override float ProgressValue
		{
			// Returns the fields set here, so progress jumps 0, 0.5, 1 instead of following the
			// embedded jobs.
			get
			{
				return progressValue;
			}
		}

		/// <summary>
		/// Implements the polling in a job sequence.
		/// Overrides the MultiJobClass.ProgressText as the progress is accumulated in the Indentify and EnableBooloader Job classes.
		/// </summary>
		public override string ProgressText
		{
			get
			{
				return progressText;
			}
		}

		/// <summary>
		/// Implements the RSI job processing in the context of an HCSI-P job.
		/// </summary>
		/// <param name="connection">HcsiP connection object to be used for data transfer.</param>
		/// <exception cref="UserException">Throws a user exception on communication failure or device error.</exception>
		/// <remarks>The high-level API never calls this method.</remarks>
		public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
		{
			progressText = Texts.EnableBootloaderStartProgress;
			progressValue = 0;
			// The identify step must run first because its PlatformId is the input for the enable
			// step.
			embeddedJob = new IdentifyUpdateJobClass(device);
			embeddedJob.ExecuteEmbeddedHcsiP(connection);
			UInt16 platformId = (embeddedJob as IdentifyUpdateJobClass).PlatformId;
			progressValue = 0.5f;
			embeddedJob = new EnableBootloaderJobClass(device, platformId);
			embeddedJob.ExecuteEmbeddedHcsiP(connection);
			UInt16 bootloaderReadyTime = (embeddedJob as EnableBootloaderJobClass).BootloaderReadyTime;
			// Sleeps for the device-reported ready time in milliseconds, so the bootloader is up
			// before this job returns; a reported 0 means no wait.
			System.Threading.Thread.Sleep(bootloaderReadyTime);
			progressValue = 1;
			progressText = Texts.EnableBootloaderFinishProgress;
		}
	}
}
