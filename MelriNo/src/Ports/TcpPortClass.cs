/*
 * A TCP port type whose open, close and reopen each throw NotSupportedException; ReadWriteTimeout
 * only stores a value that starts at -1, and each instance creates a socket and a loopback
 * endpoint on port 8080.
 */
using System;
using System.Net;
using System.Net.Sockets;
namespace MelriNo.Ports;
public sealed class TcpPortClass : PortClass
{
    private Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
    private int timeout = -1;
    private IPEndPoint ip = new IPEndPoint(IPAddress.Loopback, 8080);

    public override int ReadWriteTimeout { get => timeout; set => timeout = value; }

    protected override ResultClass InternalOpen(PortSettingsClass settings)
    {
        throw new System.NotSupportedException();
    }

    protected override void InternalClose()
    {
        throw new System.NotSupportedException();
    }

    protected override void InternalReOpen()
    {
        throw new System.NotSupportedException();
    }
}
