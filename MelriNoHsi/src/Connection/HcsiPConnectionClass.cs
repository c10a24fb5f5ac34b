using System;

using MelriNo.Io;
using MelriNo.Ports;

using System.Diagnostics;

namespace MelriNo.Hsi.Connection
{
	/// <summary>
	/// Provides transfered point-to-point communication and bulk messages.
	/// </summary>
	public class HcsiPConnectionClass : MelriNo.Connection.ConnectionClass
	{
		#region Constants

		/// <summary>
		/// command specifier + flow control byte + six byte data
		/// </summary>
		const int MaxTransferDataSize = 6;

		/// <summary>
		/// standard CAN bus data size
		/// </summary>
		const int MessageLength = 8;
		/// <summary>
		/// 32767.
		/// </summary>
		const uint MaxSize = 32767;

		/// <summary>
		/// FlowControl-Type.
		/// </summary>
		enum FlowControlEnum : byte {
		   Start     = 0x10,
		   Sync      = 0x11,
		   Abort     = 0x1F
		}

		#endregion

		#region TransferMessageTypeEnum, TransferMessageStruct

		/// <summary>
		/// Type of the Message.
		/// </summary>
		enum TransferMessageTypeEnum {
		   StartMessage,
		   SyncMessage,
		   DataMessage,
		   AbortMessage
		}

		/// <summary>
		/// Defines the Structure of the message.
		/// </summary>
		struct TransferMessageStruct {
			/// <summary>
			/// Type of the Message.
			/// </summary>
			public TransferMessageTypeEnum  Type;
			/// <summary>
			/// HP message data size.
			/// </summary>
			public Int32                    Size;
			/// <summary>
			/// HP CommandSpecifier.
			/// </summary>
			public Byte                     CommandSpecifier;
			/// <summary>
			/// HP FlowControl.
			/// </summary>
			public Byte                     FlowControl;
			/// <summary>
			/// HP 6 byte data.
			/// </summary>
			public byte[]                   Data;
		}

		#endregion

		#region Fields

		private HcsiPCanIdClass canId;
		private CanPortClass    canPort;

		private Boolean flexibleData;	 	// receive flexible data

		private Byte    flowControl;     // alternating flow control
		private Byte    commandSpecifier;

		private UInt16  commandExtension;

		private Byte[]  convertData = new Byte[MessageLength];

		#endregion

		#region Constructors

		/// <summary>
		/// Initialize new HSi Connection.
		/// An existing port must be specified.
		/// </summary>
		/// <param name="canPort"></param>
		/// <param name="deviceTestId"></param>
		public HcsiPConnectionClass(CanPortClass canPort, UInt32 deviceTestId)
		{
			this.canPort = canPort;
			canId = new HcsiPCanIdClass(deviceTestId);

			receiveBuffer = new BufferClass();
			transmitBuffer = new BufferClass();

			ResponseTimeout = new TimeSpan(0, 0, 0, 0, 200);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Get a Canport
		/// </summary>
		public override PortClass Port { get { return canPort; } }

		/// <summary>
		/// Get a CanBus Id
		/// </summary>
		public HcsiPCanIdClass CanId { get { return canId; } }

		#endregion

		#region Private Methods

		/// <summary>
		/// Reset the CanPort-ResponseTimeout
		/// </summary>
		private void ResetTimeout()
		{
			((PortClass)canPort).ReadWriteTimeout = Convert.ToInt32(this.ResponseTimeout.TotalMilliseconds);
		}

		/// <summary>
		/// reset the transfer flow control
		/// </summary>
		private void ResetFlowControl()
		{
			flowControl = 0;
		}

		#endregion

		#region Transfer Methods

		/// <summary>
		/// Transfer a command to a device and handle HSi point-to-point telegram traffic.
		/// UserException will be thrown when transfer failed.
		/// The command command will be information specified by the commandBody.TransmitBody and
		/// information containedd in the receiveBuffer will be passed back with commandBody.ReceiveBody.
		/// </summary>
		/// <param name="commandSpecifier">CommandSpecifier.</param>
		/// <param name="commandExtension">CommandExtension.</param>
		public void Transfer(HcsiPTransferMessageEnum commandSpecifier, UInt16 commandExtension)
		{
			transmitBuffer.ResetPosition();
			receiveBuffer.ResetPosition();
			canPort.InternalReset();

			ResetFlowControl();
			ResetTimeout();

			this.commandSpecifier = (Byte)commandSpecifier;
			this.commandExtension = commandExtension;

			receiveBuffer.Clear();

			try {
				TransmitStartMessage();
				if (transmitBuffer.Length != 0) {
					TransferTransmitData();
				}
				TransferReceiveData();
			}
			catch (HcsiPException e) {
				if (e.ErrorCode != HcsiPTransferErrorEnum.None) {
					TransmitAbort((UInt16)e.ErrorCode, 0);
				}
				throw new UserException(e.Message, e);
			}
			finally {
				transmitBuffer.Clear();
				receiveBuffer.ResetPosition();
			}
		}

		/// <summary>
		/// Task to transfer the transmitbuffer.
		/// </summary>
		private void TransferTransmitData()
		{
			TransferMessageStruct transferMessage;
			Boolean dataMessage64 = false;

			byte[] data = new byte[MaxTransferDataSize];

			// transmit until buffer emprty
			while (transmitBuffer.Reader.UnreadBytes > 0) {
				bool received = false;
				try {
					received = ReceiveTransferMessage(out transferMessage);
				}
				catch (TimeoutException t) {
					tracer.Trace("TimeoutError", new byte[0], 0);
					throw new HcsiPException(Texts.TransmitErrTimeoutDeviceNotAvailable, HcsiPTransferErrorEnum.TimeoutDeviceSyncError, t);
				}

				// optional
				if (!received) {
					continue;
				}

				// delegate sync
				if (transferMessage.Type == TransferMessageTypeEnum.SyncMessage) {
					// decode sync-message
					Int32 buffersize = transferMessage.Data[0] + transferMessage.Data[1] * 256;
					Int32 size = 0;

					while (size < buffersize) {
						// transmit a bundle, not more most max bundle size
						int count = transmitBuffer.Reader.UnreadBytes;
						if (count > MaxTransferDataSize) {
							count = MaxTransferDataSize;
						}
						else if (count == MaxTransferDataSize) {
							dataMessage64 = true;
						}

						// fill transmit packet
						for (int i = 0; i < count; ++i) {
							if (size < buffersize) {
								data[i] = transmitBuffer.Reader.ReadByte();
								size++;
							}
							else {
								count = i;
								break;
							}
						}

						// transmit data
						TransmitDataMessage(count, data);
						// flexible transmit data with 64 bytes must be terminate with a empty data message
						if (dataMessage64 && flexibleData) {
							TransmitDataMessage(0, null);
						}
						if(!(transmitBuffer.Reader.UnreadBytes > 0)) {
							break;
						}
					}
				}
				// delegate abort
				else if (transferMessage.Type == TransferMessageTypeEnum.AbortMessage) {
					tracer.Trace("TransmitError ReceivedAbortMessage", new byte[0], 0);
					throw new HcsiPException(Texts.ReceivedAbortMessageError, HcsiPTransferErrorEnum.None);
				}
				// error message
				else {
					tracer.Trace("TransmitError Unknown", new byte[0], 0);
					throw new HcsiPException(Texts.TransmitErrUnknown, HcsiPTransferErrorEnum.UnexpectedCommandError);
				}
			}
		}

		/// <summary>
		/// Task to receive collected data in the receivebuffer.
		/// </summary>
		private void TransferReceiveData()
		{
			TransferMessageStruct transferMessage = new TransferMessageStruct();
			Boolean received = false;
			Boolean firstData = false;

			// receive start message
			while (!received) {
				try {
					received = ReceiveTransferMessage(out transferMessage);
				}
				catch (TimeoutException t) {
					tracer.Trace("TimeoutError", new byte[0], 0);
					throw new HcsiPException(Texts.TransmitErrTimeoutDeviceNotAvailable, HcsiPTransferErrorEnum.TimeoutDeviceStartError, t);
				}
			}

			// delegate start
			Int32 dataSize = 0;
			if (transferMessage.Type == TransferMessageTypeEnum.StartMessage) {
				// check command specifier
				if (transferMessage.CommandSpecifier == commandSpecifier) {
					// check flow control
					if (transferMessage.FlowControl == (Byte)FlowControlEnum.Start) {
						// decode start message
						int timeout;
						DecodeStartMessageData(transferMessage.Data, out int _, out dataSize, out flexibleData, out timeout);
						((PortClass)canPort).ReadWriteTimeout = timeout;
						firstData = true;
					}
					// error
					else {
						tracer.Trace("FlowContorlError", new byte[0], 0);
						throw new HcsiPException(Texts.TransmitFlowControlError, HcsiPTransferErrorEnum.FlowControlError);
					}
				}
				// error
				else {
					tracer.Trace("ReceiveError Wrong CommandSpecifier", new byte[0], 0);
					throw new HcsiPException(Texts.TransmitErrUnknown, HcsiPTransferErrorEnum.UnexpectedCommandError);
				}
			}
			// delegate abort
			else if (transferMessage.Type == TransferMessageTypeEnum.AbortMessage) {
				tracer.Trace("ReceiveError AbortMessage received", new byte[0], 0);
				throw new HcsiPException(Texts.ReceivedAbortMessageError, HcsiPTransferErrorEnum.None);
			}
			// error message
			else {
				tracer.Trace("ReceiveError UnknownError", new byte[0], 0);
				throw new HcsiPException(Texts.TransmitErrUnknown, HcsiPTransferErrorEnum.UnexpectedCommandError);
			}

			// receive data until amount of data is achievided
			if (flexibleData) {
				int size = MaxTransferDataSize;
				while (size == MaxTransferDataSize) {
					received = ReceiveData(out size);
					if (!received) {
						size = MaxTransferDataSize;
						continue;
					}
					// restore the response timeout after the first data message
					if (firstData) {
						firstData = false;
						ResetTimeout();
					}
				}
			}
			else {
				Int32 currentSize = 0;
				Int32 size = 0;
				while (currentSize < dataSize) {
					received = ReceiveData(out size);
					if (!received)
						continue;
					currentSize += size;
					// restore the response timeout after the first data message
					if (firstData) {
						firstData = false;
						ResetTimeout();
					}
				}

				// check data size
				if (currentSize != dataSize) {
					tracer.Trace("ReceiveError Wrong DataSize", new byte[0], 0);
					throw new HcsiPException(Texts.ReceivedWrongDataSize, HcsiPTransferErrorEnum.InvalidDataSize);
				}
			}
		}

		/// <summary>
		/// Receives a data telegram. 
		/// </summary>
		Boolean ReceiveData(out int size)
		{
			size = 0;

			if (ReceiveTransferMessage(out var message)) {
				// check command specifier
				switch (message.Type) {
					case TransferMessageTypeEnum.DataMessage:
						if (message.CommandSpecifier == commandSpecifier) {
							// write into receivebuffer
							for (int i = 0; i < message.Size; ++i) {
								receiveBuffer.Writer.WriteByte(message.Data[i]);
							}
							size = message.Size;
							return true;
						}
						// error
						else {
							tracer.Trace("ReceiveError Wrong CommandSpecifier", new byte[0], 0);
							throw new HcsiPException(Texts.TransmitErrUnknown, HcsiPTransferErrorEnum.UnexpectedCommandError);
						}

					// delegate abort
					case TransferMessageTypeEnum.AbortMessage:
						tracer.Trace("ReceiveError AbortMessage received", new byte[0], 0);
						throw new HcsiPException(Texts.ReceivedAbortMessageError, HcsiPTransferErrorEnum.None);


					// error message
					default:
						tracer.Trace("ReceiveError UnknownError", new byte[0], 0);
						throw new HcsiPException(Texts.TransmitErrUnknown, HcsiPTransferErrorEnum.UnexpectedCommandError);
				}
			}
			return false;
		}

		/// <summary>
		/// Receive a transfer message. Receive from can buffer.
		/// </summary>
		/// <param name="message">received message</param>
		/// <returns>true: if a message was received</returns>
		private Boolean ReceiveTransferMessage(out TransferMessageStruct message)
		{
			// receive message
			canPort.ReceiveData(out UInt32 canId, out UInt64 data, out Int32 count);
			// check length
			if (this.canId.DeviceCanId == canId && count != MessageLength) {
				tracer.Trace("ReceiveError Wrong Datasize", new byte[0], 0);
				throw new HcsiPException(Texts.ReceivedWrongDataSize, HcsiPTransferErrorEnum.InvalidDataSize);
			}

			message = new TransferMessageStruct
			{
				Data = new byte[MaxTransferDataSize],
			};

			// check CanBusID
			if (this.canId.DeviceCanId != canId) {
				tracer.Trace("ReceiveError Wrong Can-ID received", new byte[0], 0);
				return false;
			}

			// convert to byte array
			byte[] rxData = BitConverter.GetBytes(data);
			message.CommandSpecifier = rxData[0];
			// check command specifier
			if (commandSpecifier != message.CommandSpecifier) {
				tracer.Trace("ReceiveErrir Wrong CommandSpecifier received", new byte[0], 0);
				throw new HcsiPException(Texts.TransmitErrUnknown, HcsiPTransferErrorEnum.UnexpectedCommandError);
			}

			// trace received message
			tracer.Trace("Receive " + HcsiPCanIdClass.DecodeDeviceTestId(canId).Format(true), rxData, 8);

			// decode message
			Byte ctrl = rxData[1];
			message.FlowControl = (byte)(ctrl & 0x1f);
			message.Size = (ctrl & 0xe0) >> 5;
			switch (message.FlowControl) {
				case (byte)FlowControlEnum.Start:
					message.Type = TransferMessageTypeEnum.StartMessage;
					break;
				case (byte)FlowControlEnum.Sync:
					message.Type = TransferMessageTypeEnum.SyncMessage;
					break;
				case (byte)FlowControlEnum.Abort:
					message.Type = TransferMessageTypeEnum.AbortMessage;
					break;
				default:
					message.Type = TransferMessageTypeEnum.DataMessage;
					break;
			}
			// copy message bytes
			for (int i = 0; i < MaxTransferDataSize; ++i) {
				message.Data[i] = rxData[2 + i];
			}

			return true;
		}

		/// <summary>
		/// Decode the data of a start telegram.
		/// </summary>
		/// <param name="data"></param>
		/// <param name="commandExtension"></param>
		/// <param name="size">16 bit value. If size >= 32768, the flexible-flag must be set.</param>
		/// <param name="isFlexibleData"></param>
		/// <param name="responseTimeout"></param>
		void DecodeStartMessageData(byte[] data, out int commandExtension, out int size, out bool isFlexibleData, out int responseTimeout)
		{
			BufferClass receiveBuffer = new BufferClass(data);
			commandExtension = receiveBuffer.Reader.ReadInt16();

			size = receiveBuffer.Reader.ReadInt16();
			isFlexibleData = (size & 0x8000) != 0;
			size &= ~0x8000;

			responseTimeout = receiveBuffer.Reader.ReadUInt16();
		}

		/// <summary>
		/// Start the command. Specify a start telegram.
		/// </summary>
		private void TransmitStartMessage()
		{
			convertData[0] = commandSpecifier;
			convertData[1] = (byte)FlowControlEnum.Start;
			convertData[2] = (byte)commandExtension;
			convertData[3] = (byte)(commandExtension >> 8);

			if (transmitBuffer.Length > (short)MaxSize) {
				convertData[4] = 0;
				convertData[5] = 0x80;
				flexibleData = true;
			}
			else {
				convertData[4] = (byte)transmitBuffer.Length;
				convertData[5] = (byte)(transmitBuffer.Length >> 8);
				flexibleData = false;
			}

			convertData[6] = 0;
			convertData[7] = 0;

			UInt64 message = BitConverter.ToUInt64(convertData, 0);
			canPort.TransmitData(canId.MasterCanId, message, 8);

			tracer.Trace("Transmit " + HcsiPCanIdClass.DecodeDeviceTestId(canId.MasterCanId).Format(true), convertData, 8);
		}

		/// <summary>
		/// Send up some data.
		/// </summary>
		/// <param name="size">size must <= 6.</param>
		/// <param name="data"></param>
		private void TransmitDataMessage(Int32 size, Byte[] data)
		{
			if (size > MaxTransferDataSize) {
				tracer.Trace("TransmitError Wrong Datasize", new byte[0], 0);
				throw new HcsiPException(Texts.TransmitWrongDataSize, HcsiPTransferErrorEnum.InvalidDataSize);
			}

			// reset convert buffer
			ResetConvertData();

			// copy data
			convertData[0] = commandSpecifier;
			Byte ctrl = GetFlowControl();
			ctrl = (byte)(ctrl | (size << 5));
			convertData[1] = ctrl;
			for (int i = 0; i < size; ++i) {
				convertData[2 + i] = data[i];
			}

			// send data
			UInt64 message = BitConverter.ToUInt64(convertData, 0);
			canPort.TransmitData(canId.MasterCanId, message, 8);

			tracer.Trace("Transmit " + HcsiPCanIdClass.DecodeDeviceTestId(canId.MasterCanId).Format(true), convertData, 8);
		}

		/// <summary>
		/// Reset the data buffer.
		/// </summary>
		private void ResetConvertData()
		{
			for (int i = 0; i < MessageLength; ++i) {
				convertData[i] = 0;
			}
		}

		/// <summary>
		/// Get next flowcontrol number.
		/// </summary>
		/// <returns>next flow control number.</returns>
		private byte GetFlowControl()
		{
			++flowControl;
			if (flowControl > 0x0f) {
				flowControl = 0;
			}
			return flowControl;
		}

		/// <summary>
		/// Abort the transfer.
		/// </summary>
		/// <param name="error">error.</param>
		/// <param name="spec">spec.</param>
		private void TransmitAbort(UInt16 error, UInt32 spec)
		{
			Byte cs = (Byte)(commandSpecifier & 0x7f);
			convertData[0] = cs;
			convertData[1] = (byte)FlowControlEnum.Abort;
			convertData[2] = (byte)error;
			convertData[3] = (byte)(error >> 8);
			byte[] specBytes = BitConverter.GetBytes(spec);
			for (int i = 0; i < specBytes.Length; ++i) {
				convertData[4 + i] = specBytes[i];
			}

			UInt64 message = BitConverter.ToUInt64(convertData, 0);
			canPort.TransmitData(canId.MasterCanId, message, 8);

			tracer.Trace("Transmit " + HcsiPCanIdClass.DecodeDeviceTestId(canId.MasterCanId).Format(true), convertData, 8);
		}

		#endregion

		#region Bulk Methods

		/// <summary>
		/// Performe bulk transfer (Uniicast).
		/// </summary>
		/// <param name="bcs">Command</param>
		/// <returns>Number of received messages.</returns>
		public Int32 BulkUnicast(HcsiPBulkMessageEnum bcs)
		{
			if (canId.IsBroadcast || canId.IsMissing) {
				throw new InvalidOperationException();
			}

			Int32 count = BulkTransfer(bcs, canId.DeviceTestId, 1, false);
			return count;
		}

		/// <summary>
		/// Performe bulk transfer (Broadcast).
		/// </summary>
		/// <param name="bcs">Command</param>
		/// <returns>Number of received messages.</returns>
		public Int32 BulkBroadcast(HcsiPBulkMessageEnum bcs)
		{
			Int32 count = BulkTransfer(bcs, 0, 1, true);
			return count;
		}

		/// <summary>
		/// Performe bulk transfer (Multicast).
		/// </summary>
		/// <param name="bcs">Command</param>
		/// <param name="deviceTestId"></param>
		/// <param name="minResponseCount"></param>
		/// <returns>Number of received messages.</returns>
		public Int32 BulkMulticast(HcsiPBulkMessageEnum bcs, UInt32 deviceTestId, Int32 minResponseCount)
		{
			if (minResponseCount < 0)
				throw new ArgumentOutOfRangeException("minResponseCount");

			Int32 count = BulkTransfer(bcs, deviceTestId, minResponseCount, true);
			return count;
		}

		/// <summary>
		/// Bulk transfer. Transfers one CAN frame only.
		/// </summary>
		/// <param name="bcs">Bulk command specifier.</param>
		/// <param name="deviceTestId">Recipient Device Test Id.</param>
		/// <param name="count">Minimal number of messages to receive or the number of messages to continue to receive after the first response.</param>
		/// <param name="min">If true, receive at least number of messages specified by <paramref name="count"/>, after having received some messages if desired. If false, return immediately when count messages have been received.</param>
		/// <returns>Number of received messages.</returns>
		private Int32 BulkTransfer(HcsiPBulkMessageEnum bcs, UInt32 deviceTestId, Int32 count, Boolean min)
		{
			receiveBuffer.ResetPosition();
			receiveBuffer.Clear();
			transmitBuffer.ResetPosition();
			canPort.InternalReset();

			Int32 received = 0;

			try {
				// Start with Master in CAN ID
				UInt32 messageCanId = 0x30000000;

				// add device test id
				messageCanId = HcsiPCanIdClass.EncodeDeviceTestId(messageCanId, deviceTestId);

				Boolean isBroadcast = deviceTestId == 0;

				ResetTimeout();

				TransmitBulkMessage(bcs, messageCanId);
				DateTime timeout = DateTime.UtcNow + ResponseTimeout;
				while (count > 0 || min) {
					if (ReceiveBulkMessage(bcs, isBroadcast)) {
						// reset this connection's timeout 'cause we've just got something useful
						timeout = DateTime.UtcNow + ResponseTimeout;
						if (count > 0) {
							--count;
							if (count == 0) {
								double delay = ResponseTimeout.TotalMilliseconds / 10;
								((PortClass)canPort).ReadWriteTimeout = Convert.ToInt32(delay);
							}
						}
						++received;
					}
					// check the global connection timeout and don't carry on waiting for responses if no response has been received for too long
					else if (DateTime.UtcNow > timeout) {
						throw new TimeoutException();
					}
				}
			}
			catch (TimeoutException x) {
				if (count > 0) {
					tracer.Trace("TimeoutError", new byte[0], 0);
					throw new UserException(x.Message, x);
				}
			}
			finally {
				transmitBuffer.Clear();
				receiveBuffer.ResetPosition();
			}

			return received;
		}

		/// <summary>
		/// Send up some data.
		/// </summary>
		/// <param name="bcs">Specifier.</param>
		/// <param name="id">Send up message.</param>
		private void TransmitBulkMessage(HcsiPBulkMessageEnum bcs, UInt32 id)
		{
			if (!(transmitBuffer.Reader.UnreadBytes < MessageLength)) {
				tracer.Trace("TransmitError Wrong Datasize", new byte[0], 0);
				throw new UserException(Texts.TransmitWrongDataSize);
			}

			convertData[0] = (byte)bcs;

			for (int i = 1; i < MessageLength; ++i) {
				convertData[i] = 0;
				if (transmitBuffer.Reader.UnreadBytes > 0)
					convertData[i] = transmitBuffer.Reader.ReadByte();
			}

			UInt64 message = BitConverter.ToUInt64(convertData, 0);
			canPort.TransmitData(id, message, 8);

			tracer.Trace("Transmit " + HcsiPCanIdClass.DecodeDeviceTestId(id).Format(true), convertData, 8);
		}

		/// <summary>
		/// Receive a bulk telegram, but only if it matches the request.
		/// </summary>
		Boolean ReceiveBulkMessage(HcsiPBulkMessageEnum bcs, Boolean broadcast)
		{
			UInt64 message;
			UInt32 id;
			Int32 count;

			canPort.ReceiveData(out id, out message, out count);

			id = HcsiPCanIdClass.DecodeDeviceTestId(id);
			Boolean matched = true;

			if (!broadcast) {
				matched = id == this.canId.DeviceTestId;
			}

			byte[] data = BitConverter.GetBytes(message);

			Boolean received = false;
			// check command specifier
			if (matched && (Byte)bcs == data[0] && 8 == count) {
				receiveBuffer.Writer.WriteUInt32(id);
				receiveBuffer.Writer.WriteData(data, 1, 7);
				received = true;
			}

			tracer.Trace("Receive " + HcsiPCanIdClass.DecodeDeviceTestId(id).Format(true), data, 8);

			return received;
		}

		#endregion
	}
}
