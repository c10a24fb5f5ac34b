/*
 * Probes the CAN port behind a serial-to-CAN bridge for one device, trying J1939, then CanOpen,
 * then Hcsi, and stopping at the first protocol that answers. Each search sends request frames and
 * waits for a matching reply, and a TimeoutException means no device answered. A successful search
 * writes the address, protocol and variant into the job's properties. When variant detection is
 * on, a device counts as found only if it also answers one of the variant requests. Progress moves
 * from 0 to 1, and a UserException is thrown if nothing answers.
 */
using System;
using System.Threading;

using MelriNo.Hsi.Device;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Production;
using MelriNo.Ports;

namespace MelriNo.Hsi.Jobs
{
	/// <summary>
	/// Callers should read Id, Protocol and Variant only after ExecuteEmbeddedBp returns without
	/// throwing, because a failed search can leave some of them partly set.
	/// </summary>
	public class SearchCanDeviceJobClass : JobClass
	{
		#region Constructors

		public SearchCanDeviceJobClass(DeviceClass device)
			: this(device, true)
		{
		}

		public SearchCanDeviceJobClass(DeviceClass device, bool detectVariant)
			: base(device)
		{
			this.detectVariant = detectVariant;
		}
		#endregion Constructors

		#region Public Properties
		/// <summary>
		/// The can identifier of the detected device
		/// </summary>
		public byte Id
		{
			get;
			private set;
		}
		/// <summary>
		/// The firmware protocol for can communication.
		/// </summary>
		public CanProtocolEnum Protocol
		{
			get;
			private set;
		}
		/// <summary>
		/// The device variant.
		/// </summary>
		public int Variant
		{
			get;
			private set;
		}
		#endregion Public Properties

		#region Private Fields
		/// <summary>
		/// When false, each search stops once the bus address is known and never sends variant
		/// requests.
		/// </summary>
		private bool detectVariant;
		#endregion Private Fields

		#region Public Methods
		/// <summary>
		/// Runs a search for a bootloader protoctol that can connected by 
		/// a CAN interface.
		/// <para>All devices that contain a Bootloader and are connected by CAN interface 
		/// will be identified.</para>
		/// </summary>
		/// <param name="connection">The connection instance of a Bootloader device.</param>
		public override void ExecuteEmbeddedBp(BpConnectionClass connection)
		{
			progressValue = 0.0f;
			progressText = Texts.SearchingCanDevice;

			if (connection == null)
			{
				throw new InvalidOperationException("Device has no connection");
			}
			// The hardware uses only the Serial CAN Bridge and no plain can port.
			if (!(connection.Port is SerialCanPortClass))
			{
				throw new InvalidOperationException("Device has no connection with serial can port");
			}
			// All three searches share the raw CAN port wrapped by the bridge, so each one leaves
			// the port in whatever state the previous search left it.
			SerialCanPortClass serialPort = device.Connection.Port as SerialCanPortClass;
			CanPortClass canPort = serialPort.CanPort;

			// J1939 is tried first, then CanOpen, then Hcsi, and the first success skips the rest;
			// Hcsi gets no progress step of its own.
			progressValue = 0.2f;
			bool found = SearchJ1939Device(canPort, detectVariant);
			if (found == false)
			{
				progressValue = 0.4f;
				found = SearchCanOpenDevice(canPort, detectVariant);
			}
			if (found == false)
			{
				found = SearchHcsiDevice(canPort, detectVariant);
			}
			progressValue = 1.0f;
			if (found == false)
			{
				// UserException carries the text that is shown to the user.
				throw new UserException(Texts.NoCanDeviceFound);
			}
		}

		/// <summary>
		/// Resets the node and sends a request on identifier 2021, then expects a reply on 2020
		/// whose low byte echoes 94. The next byte is the node id, and 255 makes the node configure
		/// itself, after which Id becomes 1.
		/// </summary>
		private bool SearchCanOpenDevice(CanPortClass canPort, bool detectVariant)
		{
			bool found = false;
			// local CanOpen extras for 'read_variantCode'  
			uint transmitId = 0x600;
			uint receiveId = 0x580;

			// Save and set port settings
			int savedTimeout = canPort.ReadWriteTimeout;

			try
			{
				canPort.ReadWriteTimeout = 60; // new timeout [ms] 
				ulong responseData;
				int len;
				// reset canopen node
				canPort.TransmitData(0, 128, 2);
				canPort.TransmitData(2021, 260, 8);
				// now request all 
				canPort.TransmitData(2021, 94UL, 8);

				canPort.ReceiveData(2020, out responseData, out len);
				// For example, a reply of 0x0594 has 94 in its low byte, so it counts as found,
				// and 5 becomes canOpenId.
				found = ((byte)responseData) == (byte)94;
				if (found)
				{
					byte canOpenId = (byte)(responseData >> 8);
					if (canOpenId == 255)
					{
						// configure canopen id from node
						canPort.TransmitData(2021, 273UL, 8);
						canPort.ReceiveData(2020, out responseData, out len);
						found = ((responseData & 0xFFFF) == (273 & 0xFF));
						if (found)
						{
							Id = 0x01;
							Protocol = CanProtocolEnum.CanOpen;
						}
					}
					else
					{
						Id = canOpenId;
						Protocol = CanProtocolEnum.CanOpen;
						found = true;
					}
				}
				// stop node guarding 
				canPort.TransmitData(2021, 4UL, 8);
				if (found & detectVariant)
				{
					// detect variant
					bool ok = false;
					try
					{
						// With Id 1 the variant requests go out on 0x601 and the replies are read
						// on 0x581.
						transmitId += Id;	// add ID
						receiveId += Id;	// add ID
						// A timeout on this first request is swallowed so that the second request
						// is still tried: an exact reply here gives Variant 2, and a match on the
						// second gives Variant 1.
						canPort.TransmitData(transmitId, 0x68F579D10150BA23, 8);
						canPort.ReceiveData(receiveId, out responseData, out len);
						ok = (responseData == 0x150BA60);
					}
					catch (TimeoutException)
					{
					}
					if (ok)
					{
						Variant = 2;
					}
					else
					{
						found = false;
						canPort.TransmitData(transmitId, 0x00495348005FEE23, 8);
						canPort.ReceiveData(receiveId, out responseData, out len);
						ok = (responseData == 0x5FEE60);
						if (ok)
						{
							Variant = 1;
						}
					}
					// If neither variant reply matched, the search reports failure even though the
					// node answered.
					found = ok;
				}
			}
			catch (TimeoutException)
			{
			}
			finally
			{
				// shut down canopen node
				canPort.TransmitData(2021, 4UL, 8);
				canPort.ReadWriteTimeout = savedTimeout;
			}
			return found;
		}
		/// <summary>
		/// Search for device with J1939 CAN protocol
		/// </summary>
		/// <param name="canPort">device port</param>
		/// <param name="detectVariant">is true when detection of variant performed </param>
		/// <returns>true if device found</returns>
		private bool SearchJ1939Device(CanPortClass canPort, bool detectVariant)
		{
			bool found = false;
			try
			{
				const uint zeroMask = (uint)0xFFFFFF00;	//!< filter mask for all bits set to zero. 
				const uint filterMask = (uint)0x38EEFF00;	//!< filter for address claim
				uint receiveId;
				// Resets the port, then broadcasts a request and accepts the first frame whose
				// identifier matches filterMask under zeroMask; that identifier holds the device
				// address.
				canPort.InternalReset();
				canPort.TransmitData((uint)0x38EAFF00, (ulong)60928, 3);
				canPort.ReceiveData(out receiveId, zeroMask, filterMask, out ulong responseData, out int len);
				System.Threading.Thread.Sleep(300);		// wait for slave to configure new can id.
				Id = (byte)BitCoding.Get(receiveId, (int)0, (int)8);
				Protocol = CanProtocolEnum.J1939;
				Variant = 0;
				found = true;
				// The address step already set Variant 0 and found true; from here, found stays
				// false unless a variant reply matches.
				if (detectVariant)
				{
					found = false;
					int receiveVariantOffset = 0;
					// Address 0 uses offset 1, so both identifiers still differ: transmitId is
					// 0x38EF0001 and receiveVariantId is 0x38EF0100. Address 5 gives 0x38EF0500
					// and 0x38EF0005.
					if (Id == 0)
						receiveVariantOffset = 1;
					uint deviceId = (uint)Id;
					uint transmitId = (uint)0x38EF0000 | (deviceId << 8);
					transmitId |= (uint)receiveVariantOffset;
					uint receiveVariantId = (uint)0x38EF0000 | deviceId;
					receiveVariantId |= ((uint)receiveVariantOffset << 8);
					try
					{
						// variantCode Section 1 request
						ulong item = 0x7469646500000165;
						canPort.TransmitData(transmitId, item, 8);
						canPort.ReceiveData(receiveVariantId, out responseData, out len);
						// Each check compares the whole 64-bit reply with the low four bytes of
						// the request just sent.
						found = (responseData == (ulong)0x165);
						if (found)
						{
							// variantCode Section 2 request
							item = 0x68F579D1000001F1;
							canPort.TransmitData(transmitId, item, 8);
							canPort.ReceiveData(receiveVariantId, out responseData, out len);
							found = ((responseData == (ulong)0x1F1));
							if (found)
							{
								Variant = 2;
							}
							else
							{
								// variantCode Section 2 request
								item = 0x00495348000001DE;
								canPort.TransmitData(transmitId, item, 8);
								canPort.ReceiveData(receiveVariantId, out responseData, out len);
								found = ((responseData == (ulong)0x1DE));
								if (found)
								{
									Variant = 1;
								}
							}
						}
					}
					catch (TimeoutException)
					{
					}		// no variant detection.
				}
			}
			catch (TimeoutException)
			{
			}
			return found;
		}

		/// <summary>
		/// Sends an all-zero frame on 0x30000000 and accepts any reply whose identifier's top byte
		/// is 0x20; the second data byte is the address.
		/// </summary>
		private bool SearchHcsiDevice(CanPortClass canPort, bool detectVariant)
		{
			bool found = false;
			uint address = 0x30000000;
			uint receiveFilter = 0x20000000;
			uint transmitId = address;	// stay in bootloader 
			canPort.TransmitData(transmitId, 0, 8);
			try
			{
				canPort.ReceiveData(out uint receiveId, 0xFF000000, receiveFilter, out ulong receiveData, out int len);
				// For example, receiveData 0x0700 gives Id 7.
				Id = (byte)(receiveData >> 8);
				Protocol = CanProtocolEnum.Hcsi;
				Variant = 0;
				found = true;
				if (detectVariant)
				{
					try
					{
						ulong variantCode = 0x68F579D1000000F1;
						canPort.TransmitData(transmitId, variantCode, 8);
						canPort.ReceiveData(out receiveId, 0xFF000000, receiveFilter, out receiveData, out len);
						found = (receiveData == (ulong)0xF1);
						if (found)
						{
							Variant = 2;
						}
					}
					catch (TimeoutException)
					{
						// A device that does not answer the variant request is taken as variant 1,
						// while a wrong answer makes the search fail.
						Variant = 1;
						found = true;
					}
				}
			}
			catch (TimeoutException)
			{
			}
			return found;
		}
		#endregion Public Methods
	}
}
