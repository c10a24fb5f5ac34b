/*
 * Base for byte-stream ports: subclasses supply the raw transmit and receive, and TransmitData and
 * ReceiveData wrap them, raising DataTransmitted or DataReceived after the transfer.
 */
using System;

namespace MelriNo.Ports;

public abstract class SerialPortClass : PortClass
{
	public abstract double ByteTime { get; }

	public abstract int UnreadBytes { get; }

	public event EventHandler? DataTransmitted;

	public event EventHandler? DataReceived;

	public abstract void DiscardAll();

	public void TransmitData(byte[] data, int offset, int count)
	{
		InternalTransmitData(data, offset, count);
		OnDataTransmitted();
	}

	public void ReceiveData(byte[] data, int offset, int count)
	{
		int needToRead = count;
		do
		{
			// Each pass resumes where the last stopped, e.g. count 10 with 4 read first resumes at
			// offset+4 for 6; the loop ends only once all bytes arrive or a read throws.
			int successfullyRead = InternalReceiveData(data, offset + count - needToRead, needToRead);
			needToRead -= successfullyRead;
		} while (needToRead > 0);

		OnDataReceived();
	}
	protected abstract void InternalTransmitData(byte[] data, int offset, int count);

	protected abstract int InternalReceiveData(byte[] data, int offset, int count);

	protected virtual void OnDataTransmitted()
	{
		DataTransmitted?.Invoke(this, EventArgs.Empty);
	}

	protected virtual void OnDataReceived()
	{
		DataReceived?.Invoke(this, EventArgs.Empty);
	}
}
