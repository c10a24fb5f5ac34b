/*
 * Carries a serial-port style byte stream over UDP by wrapping outgoing chunks in a SOME/IP header
 * and unpacking matching incoming datagrams. InternalOpen fills the shared header with fixed ids
 * and a fresh session id, connects the UdpClient and starts a background thread running
 * ReceiveUdpTask. That thread appends payloads from datagrams whose service, method, client and
 * session ids match into rxBuffer and signals rxEvent. InternalReceiveData waits on that event and
 * consumes bytes. The buffer is linear rather than circular: both positions return to zero only
 * when the reader reaches its end.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace MelriNo.Ports;

public class SerialSomeIpPort : SerialPortClass
{
    private static readonly byte[] DefaultIpAddress = { 192, 168, 1, 5 };
    private const int DefaultPort = 18499;
    private const int DefaultServiceId = 18499;
    private const int DefaultMethodId = 0x1040;
    private const int DefaultClientId = 0x5059;
    private const int BufferSize = 256;

    private IPAddress ipAddress = new IPAddress(DefaultIpAddress);

    private int port = DefaultPort;

    private uint serviceId = DefaultServiceId;

    private uint methodId = DefaultMethodId;

    private uint clientId = DefaultClientId;

    private UdpClient udpClient = new UdpClient();

    private readonly SomeIpHeader someIpHeader = new SomeIpHeader();

    private readonly byte[] rxBuffer = new byte[BufferSize];

    private byte[] txBuffer = new byte[BufferSize];

    private readonly AutoResetEvent rxEvent = new AutoResetEvent(false);

    /// <summary>
    /// Index of the next unread byte in rxBuffer. Only the reading side advances it, and it never
    /// passes rxWritePosition.
    /// </summary>
    private volatile int rxReadPosition;

    /// <summary>
    /// Index one past the last byte stored by the receive thread. The receive thread never sets it
    /// above BufferSize.
    /// </summary>
    private volatile int rxWritePosition;

    private Thread? rxTask;

    /// <summary>
    /// Static, so every instance draws distinct session ids from the same counter.
    /// </summary>
    private static int sessionCounter;

    /// <summary>
    /// Time in milliseconds how long the class have to wait in a read operation to get
    /// at least one character for whatever reason. Also it implicitly describes the
    /// interval between the byte A and the next byte B.
    /// </summary>
    public override int ReadWriteTimeout { get; set; } = 2000;

    public override double ByteTime => throw new NotSupportedException();

    public override int UnreadBytes => rxWritePosition - rxReadPosition;

    public override void DiscardAll()
    {
        rxReadPosition = 0;
        rxWritePosition = 0;
    }

    protected override void InternalTransmitData(byte[] data, int offset, int count)
    {
        CheckOpen();
        try
        {
            while (count > 0)
            {
                // Each datagram carries at most BufferSize minus the header size in payload bytes,
                // so a long write is sent as several datagrams.
                int chunk = Math.Min(count, BufferSize - SomeIpHeader.Size);
                Buffer.BlockCopy(data, offset, txBuffer, SomeIpHeader.Size, chunk);
                // This value is written into the header and also used as the number of bytes sent,
                // so it counts the header too.
                someIpHeader.PayloadLength = SomeIpHeader.Size + chunk;
                someIpHeader.Get(txBuffer);

                try
                {
                    udpClient.Send(txBuffer, someIpHeader.PayloadLength);
                }
                catch (Exception exception)
                {
                    throw new SerialPortException("SOME/IP port write failed.", exception);
                }

                offset += chunk;
                count -= chunk;
            }
        }
        catch (Exception exception)
        {
            throw new SerialPortException("SOME/IP port write failed.", exception);
        }
    }

    private void CheckOpen()
    {
        if (IsOpen == false)
        {
            throw new InvalidOperationException("SOME/IP port is closed.");
        }
    }

    protected override int InternalReceiveData(byte[] data, int offset, int count)
    {
        CheckOpen();
        
        int requestedCount = count;
        int bytesToCopy = 0;
        while (count > 0)
        {
            // Waits only when nothing is unread. If no datagram arrives within ReadWriteTimeout, a
            // TimeoutException ends the read.
            if (rxWritePosition <= rxReadPosition)
            {
                bool received = rxEvent.WaitOne(ReadWriteTimeout);
                if (received == false)
                {
                    throw new TimeoutException("No byte received.");
                }
            }
            // Clears any signal left over from earlier datagrams, so the next wait blocks until
            // new data is stored.
            rxEvent.Reset();

            // Takes whichever is smaller, the unread bytes or the bytes still requested. For
            // example, 10 unread bytes and 4 requested copies 4 and leaves 6.
            bytesToCopy = Math.Min(rxWritePosition - rxReadPosition, count);
            Buffer.BlockCopy(rxBuffer, rxReadPosition, data, offset, bytesToCopy);
            offset += bytesToCopy;
            count -= bytesToCopy;
            rxReadPosition += bytesToCopy;

            // Prevents the read position from overflow.
            if (rxReadPosition >= BufferSize)
            {
                // The receive thread stops storing once rxWritePosition reaches BufferSize. This
                // reset lets it resume writing from the start of the buffer.
                rxReadPosition = 0;
                rxWritePosition = 0;
            }
        }

        // The loop exits only after all requested bytes are copied, since the other path throws,
        // so the full count is returned.
        return requestedCount;
    }

    protected override ResultClass InternalOpen(PortSettingsClass settings)
    {
        // Only the address and port come from the settings. The service, method and client ids
        // keep their defaults.
        ipAddress = settings.IpAddress;
        port = settings.PortNumber;
        uint sessionId = GetSessionId();
        try
        {
            someIpHeader.ServiceId = serviceId;
            someIpHeader.MethodId = methodId;
            someIpHeader.ClientId = clientId;
            someIpHeader.SessionId = sessionId;

            someIpHeader.ProtocolVersion = 1;
            someIpHeader.InterfaceVersion = 1;
            someIpHeader.MessageType = 0;
            someIpHeader.ReturnCode = 0;

            // Reopening starts from a new connected socket instead of reusing the previous one.
            udpClient.Close();
            udpClient = new UdpClient();
            udpClient.Connect(ipAddress, port);
            rxTask = new Thread(ReceiveUdpTask);
            rxTask.Start();
            return true;
        }
        catch (Exception exception)
        {
            // Failures during setup are returned as a failed ResultClass rather than thrown.
            return new ResultClass("SOME/IP port is not supported.", exception);
        }
    }

    private static uint GetSessionId()
    {
        int lastSessionCounter = Interlocked.Increment(ref sessionCounter);
        // Keeps only the low 16 bits. A counter value of 65537 gives 1, and 65536 gives 0.
        uint sessionId = (uint)(lastSessionCounter & ushort.MaxValue);
        return sessionId;
    }

    private void ReceiveUdpTask()
    {
        IPEndPoint remoteIpEndpoint = new IPEndPoint(IPAddress.Any, port: 0);

        SomeIpHeader epxectedSomeIpHeader = new SomeIpHeader();
        // The ids are captured once when the thread starts, so only replies for this open session
        // are accepted.
        uint expectedServiceId = someIpHeader.ServiceId;
        uint expectedMethodId = someIpHeader.MethodId;
        uint expectedClientId = someIpHeader.ClientId;
        uint expectedSessionId = someIpHeader.SessionId;

        while (IsOpen)
        {
            // Busy-waits while the buffer is full, until the reader resets the positions.
            if (rxWritePosition >= BufferSize)
            {
                continue;
            }

            byte[] data;
            try
            {
                // Polls Available so Receive does not block, which lets the IsOpen check run
                // again.
                if (udpClient.Available <= 0)
                {
                    continue;
                }

                data = udpClient.Receive(ref remoteIpEndpoint);
            }
            catch (ObjectDisposedException)
            {
                // The client was disposed, so the thread ends.
                break;
            }
            catch (SocketException)
            {
                continue;
            }
            try
            {
                epxectedSomeIpHeader.Set(data);

                // The required length is taken from the received header's PayloadLength plus the
                // header size.
                int requiredDataLength = SomeIpHeader.Size + epxectedSomeIpHeader.PayloadLength;
                int posititon = SomeIpHeader.Size;

                if (data.Length < requiredDataLength || epxectedSomeIpHeader.ServiceId != expectedServiceId ||
                	epxectedSomeIpHeader.MethodId != expectedMethodId || epxectedSomeIpHeader.ClientId != expectedClientId ||
                	epxectedSomeIpHeader.SessionId != expectedSessionId)
                {
                    // Short or mismatching datagrams skip the copy loop and are dropped.
                    requiredDataLength = 0;
                }

                while (posititon < requiredDataLength)
                {
                    // Copies only as much as still fits in the buffer. When no space is left, the
                    // loop repeats until the reader frees space or the port closes.
                    int numberOfBytesToCopy = Math.Min(requiredDataLength - posititon, BufferSize - rxWritePosition);
                    if (numberOfBytesToCopy > 0)
                    {
                        Buffer.BlockCopy(data, posititon, rxBuffer, rxWritePosition, numberOfBytesToCopy);
                        rxWritePosition += numberOfBytesToCopy;
                        posititon += numberOfBytesToCopy;
                        rxEvent.Set();
                    }

                    if (IsOpen == false)
                    {
                        break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                //Let's skip this package.
            }
        }
    }

    protected override void InternalClose()
    {
        try
        {
            udpClient.Close();
        }
        catch (SocketException)
        {
            //IGNORE
        }
    }

    protected override void InternalReOpen()
    {
        Close();
        // Reconnects to the stored address and port, and a new session id is drawn.
        Open(new PortSettingsClass { IpAddress = ipAddress, PortNumber = port });
    }
}
