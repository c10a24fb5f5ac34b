using System;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device.ZbeP1;

namespace MelriNo.Hsi.Jobs.ZbeP1
{
	/// <summary>
	/// Implementation of an ZbeP1 job.
	/// </summary>
	public class TransmitIoLinkParameterJobClass : JobClass
	{
		// PRIVATE STUFF ==========================================================================
		private byte[] data;
		private int count;
		/// <summary>
		/// The constructors taking a single byte always send exactly one data byte.
		/// </summary>
		private TimeSpan transmitIoLinkParameterTimeout = new TimeSpan(0, 0, 0, 1, 500);  // 1.5s Timeout time to process transmit IOLink parameer data
		private TimeSpan pollingDelay = new TimeSpan(0, 0, 0, 0, 100);  //100ms pollind delay between readoutjob status queries

		// PROPERTIES =============================================================================

        /// <summary>
        /// Name of the job if the job was created for a pre-defined job. Otherwise this property is a null reference.
        /// </summary>
		public string JobName { get; private set; }

		/// <summary>
		/// IODD ISDU index of the parameter to transmit.
		/// </summary>
		public UInt16 Index { get; private set; }

		/// <summary>
		/// IODD ISDU subtindex of the parameter to transmit.
		/// </summary>
		public byte SubIndex { get; private set; }

		/// <summary>
		/// Current ZBE P1 state.
		/// </summary>
		public ConnectionStateClass State { get; private set; }

		/// <summary>
		/// IODD Error Return to master.
		/// </summary>
		public byte IsduErrorCode { get; private set; }

		// CONSTRUCTORS ===========================================================================
		/// <summary>
		/// Prepare to transmit IO-Link parameter.
		/// </summary>
		/// <param name="device">ZBE P1</param>
		/// <param name="index">ISDU index of parameter to transmit.</param>
		/// <param name="subIndex">ISDU subtindex of parameter to transmit.</param>
		/// <param name="data">Transmit data.</param>
		/// <param name="count">Number of bytes in data to transmit.</param>
		public TransmitIoLinkParameterJobClass(DeviceClass device, UInt16 index, byte subIndex, byte[] data, int count) : base(device)
		{
			this.Index = index;
			this.SubIndex = subIndex;
			this.data = data;
			this.count = count;
		}

		/// <summary>
		/// Prepare to transmit IO-Link parameter.
		/// </summary>
		/// <param name="device">ZBE P1</param>
		/// <param name="index">ISDU index of parameter to transmit.</param>
		/// <param name="subIndex">ISDU subtindex of parameter to transmit.</param>
		/// <param name="data">Transmit data.</param>
		/// <param name="count">Number of bytes in data to transmit.</param>
		/// <param name="jobName">Name the job if it was created for a pre-defined job. Otherwise set null.</param>
		public TransmitIoLinkParameterJobClass(DeviceClass device, UInt16 index, byte subIndex, byte[] data, int count, string jobName) : base(device)
		{
			this.Index = index;
			this.SubIndex = subIndex;
			this.data = data;
			this.count = count;
			this.JobName = jobName;
		}

		/// <summary>
		/// Prepare to transmit IO-Link parameter.
		/// </summary>
		/// <param name="device">ZBE P1</param>
		/// <param name="index">ISDU index of parameter to transmit.</param>
		/// <param name="subIndex">ISDU subtindex of parameter to transmit.</param>
		/// <param name="data">Transmit data.</param>
		public TransmitIoLinkParameterJobClass(DeviceClass device, UInt16 index, byte subIndex, byte data) : base(device)
		{
			this.Index = index;
			this.SubIndex = subIndex;
			// A one-element array wraps the single byte so ExecuteEmbeddedBp can use the same
			// WriteData path as the array constructors.
			this.data = new byte[1];
			this.data[0] = data;
			this.count = 1;
		}

		/// <summary>
		/// Prepare to transmit IO-Link parameter.
		/// </summary>
		/// <param name="device">ZBE P1</param>
		/// <param name="index">ISDU index of parameter to transmit.</param>
		/// <param name="subIndex">ISDU subtindex of parameter to transmit.</param>
		/// <param name="data">Transmit data.</param>
		/// <param name="jobName">Name the job if it was created for a pre-defined job. Otherwise set null.</param>
		public TransmitIoLinkParameterJobClass(DeviceClass device, UInt16 index, byte subIndex, byte data, string jobName) : base(device)
		{
			this.Index = index;
			this.SubIndex = subIndex;
			this.data = new byte[1];
			this.data[0] = data;
			this.count = 1;
			this.JobName = jobName;
		}

		/// <summary>
		/// Only sets the device.
		/// </summary>
		/// <param name="device">Associated device.</param>
		public TransmitIoLinkParameterJobClass(DeviceClass device) : base(device)
		{
			// Empty possible.
		}


    // METHODS ================================================================================

		// EXTERNAL INTERFACE =====================================================================

		/// <summary>
		/// Implements the RS job processing in the context of an HG job.
		/// </summary>
		/// <param name="connection">BP connection object to be used for data transfer.</param>
		/// <exception cref="UserException">Throws a user exception on communication failure or device error.</exception>
		/// <remarks>The high-level API never calls this method.</remarks>
		public override void ExecuteEmbeddedBp(BpConnectionClass connection)
		{
			progressValue = 0.0f;
			progressText = Texts.TipjStartProgress;
			IsduErrorCode = 0;
			connection.Prepare(device, MessageNumberEnum.Hmg3kTriggerSetupToSlave);
			connection.Writer.WriteUInt16(Index);
			connection.Writer.WriteByte(SubIndex);
			// Only the first count bytes of data are sent, so count must not exceed data.Length.
			connection.Writer.WriteData(data, 0, count);
			connection.Transfer(0);
			// The timeout is measured from after the first transfer, so the 1.5 s budget covers
			// only the polling phase and not the initial write.
			DateTime TimeoutTime = DateTime.Now + transmitIoLinkParameterTimeout;
			byte status = 0;
			// A status byte may come back with the first reply; only when the reply is empty does
			// the loop below re-send the same message without payload to poll for the result.
			if (connection.Reader.UnreadBytes > 0)
			{
				status = connection.Reader.ReadByte();
			}
			else
			{
				while (true)
				{
					if (DateTime.Now > TimeoutTime)
					{
						device.Connection.Tracer.Trace("Timeout transmit parameter", null, 0);
						throw new UserException(Texts.TipjTimeoutError);
					}
					// Each poll waits 100 ms first, so about 15 polls fit into the 1.5 s timeout
					// before TipjTimeoutError is thrown.
					System.Threading.Thread.Sleep(pollingDelay);
					// The polling request carries no index, subindex or data; only the message
					// number is repeated to query the pending status.
					connection.Prepare(device, MessageNumberEnum.Hmg3kTriggerSetupToSlave);
					connection.Transfer(0);
					if (connection.Reader.UnreadBytes > 0)
					{
						status = connection.Reader.ReadByte();
						break;
					}
				}

			}

			// Zero means success; 1, 2 and 3 map to specific texts, and every other nonzero value
			// falls through to the common error. The raw code is appended in hex, e.g. 5 gives "
			// (0x05).".
			if (status != 0)
			{
				if (status == 1)
				{
					throw new UserException(Texts.TipjDeviceNotConnectedError, string.Format(Texts.StateCodeMask, status));
				}
				if (status == 2)
				{
					throw new UserException(Texts.TipjZbeP1IsBusy, string.Format(Texts.StateCodeMask, status));
				}
				if (status == 3)
				{
					throw new UserException(Texts.TipjTransmitDataSizeError, string.Format(Texts.StateCodeMask, status));
				}
				throw new UserException(Texts.TipjCommonError, string.Format(Texts.StateCodeMask, status));
			}
			progressValue = 1.0f;
			progressText = Texts.TipjFinishProgress;
		}
	}
}
