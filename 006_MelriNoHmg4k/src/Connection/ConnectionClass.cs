namespace MelriNo.Hmg4k.Connection {
	/// <summary>
	/// Connection to an HMG 4000. The tracer, the abort request, the response timeout, the port and
	/// the receive/transmit buffers with their reader and writer are those of the common
	/// MelriNo.Connection.ConnectionClass, so a trace dialog shows this connection's frames.
	/// </summary>
	public abstract class ConnectionClass : MelriNo.Connection.ConnectionClass {
	}
}
