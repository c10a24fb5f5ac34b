namespace MelriNo.Hmg4k.Connection {
	using System;
	using MelriNo.Hmg4k;
	using MelriNo.Io;
	using MelriNo.Ports;

	public abstract class ConnectionClass {
		public TracerClass Tracer { get { return this.tracer; } }
		protected TracerClass tracer = new TracerClass();

		/// <summary>
		/// This member is declared as volatile to prevent compiler optimizations.
		/// This value can be asynchronously changed by the main UI thread.
		/// </summary>
		private volatile bool abortRequested;

		/// <summary>
		/// Receive buffer containing received data from device.
		/// </summary>
		protected BufferClass receiveBuffer;

		/// <summary>
		/// Transmit buffer containing sent data to device.
		/// </summary>
		protected BufferClass transmitBuffer;

		/// <summary>
		/// Gibt an ob durch die Hauptanwendung ein Abbruch der Kommunikation gewünscht ist.
		/// </summary>
		public bool HasAbortRequest() {
			return this.abortRequested;
		}

		/// <summary>
		/// Löst einen Abruch der Kommunikation aus. Setzt den abortRequested-Status.
		/// </summary>
		public void RequestAbort() {
			this.abortRequested = true;
		}

		/// <summary>
		/// Löscht den Abruch der Kommunikation aus. Setzt den abortRequested-Status zurück auf false.
		/// </summary>
		public void ResetAbortRequest() {
			this.abortRequested = false;
		}

		/// <summary>
		/// How long to wait for the incoming data once we sent the request to device.
		/// </summary>
		public TimeSpan ResponseTimeout { get; protected set; }
		public abstract PortClass Port { get; }

		/// <summary>
		/// Reader for receive buffer.
		/// </summary>
		public BufferReaderClass Reader { get { return this.receiveBuffer.Reader; } }

		/// <summary>
		/// Writer for transmit buffer.
		/// </summary>
		public BufferWriterClass Writer { get { return this.transmitBuffer.Writer; } }
		
	}
}
