/*
 * Wraps a device and its connection as the entry point for production tests. The constructor
 * creates a new DeviceClass bound to the given connection, and each feature area is handed out by
 * a property that builds its helper on first use and then reuses it, so all helpers share that one
 * device. The methods talk to the device directly over a BP connection or set its address.
 */
using System;
using System.Text;
using MelriNo.Hsi.Jobs;
using MelriNo.Connection;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Ports;
using MelriNo.Io;

namespace MelriNo.Hsi.Production
{
	public class DeviceUnderTestClass
	{
		#region Members

		protected DeviceClass device;
		private DeviceIdClass id;
		private DeviceIdClass externalId;
		private DeviceStateClass state;
		private TestStateClass testState;
		private IoClass io;
		private ConfigurationClass configuration;
		private UpdateClass update;
		private DateTimeClass dateTime;
		private ZbeP1Class zbeP1;
		private II2cTunnel i2cTunnel;
		private CanClass can;

		#endregion
		#region Constructors

		public DeviceUnderTestClass(MelriNo.Connection.ConnectionClass connection)
		{
			device = new DeviceClass();
			device.Connection = connection;
		}

		#endregion
		#region DeviceUnderTest implementation

		public string ConnectToCan()
		{
			if (device.Connection == null) throw new InvalidOperationException("Device has no connection");
			if (!(device.Connection is BpConnectionClass)) throw new InvalidOperationException("Connection is no BpConnection");
			if (!(device.Connection.Port is SerialCanPortClass)) throw new InvalidOperationException("Device has no connection with serial can port");

			// Attempts run on short timeouts, 50 ms for a response and 10 for the port, so ten
			// tries finish quickly; the current values are saved first for restoring.
			TimeSpan defaultResponseTimeout = TimeSpan.FromMilliseconds(50);

			TimeSpan defaultReceiveTimeout = (device.Connection as BpConnectionClass).DefaultResponseTimeout;
			int defaultReadWriteTimeout = device.Connection.Port.ReadWriteTimeout;

			device.Connection.Port.ReadWriteTimeout = 10;
			(device.Connection as BpConnectionClass).DefaultResponseTimeout = defaultResponseTimeout;
			int connectCount = 10;

			StringBuilder builder = new StringBuilder();

			while (connectCount > 0)
			{
				try
				{
					builder.AppendLine(DateTime.UtcNow.Format(DateTimeFormatEnum.Time, 3));
					// A successful Receive of the device id ends the loop by setting the counter
					// to zero.
					Id.Receive();
					connectCount = 0;
				}
				catch (Exception ex)
				{
					connectCount--;
					// After the tenth failure the saved timeouts are restored and the timestamp
					// log is printed before the last exception is rethrown.
					if (connectCount == 0)
					{
						(device.Connection as BpConnectionClass).DefaultResponseTimeout = defaultReceiveTimeout;
						device.Connection.Port.ReadWriteTimeout = defaultReadWriteTimeout;
						Console.Write(builder.ToString());
						throw ex;
					}
				}
			}

			// On success the saved timeouts are restored and the id text just received is
			// returned.
			device.Connection.Port.ReadWriteTimeout = defaultReadWriteTimeout;
			(device.Connection as BpConnectionClass).DefaultResponseTimeout = defaultReceiveTimeout;

			return Id.Text;
		}

		public void SetDeviceAddress(char address)
		{
			// Only lowercase letters a to z or '+' are accepted; 'A' or '1', for example, throw
			// ArgumentException.
			if (((address < 'a') || (address > 'z')) && (address != '+')) throw new ArgumentException("Invalid address (allowed: a-z or '+')", "address");

			device.Address = address;
		}

		public BufferClass GenericHsiTransfer(int messageNumber, BufferClass transmitBuffer)
		{
			if (device.Connection == null) throw new InvalidOperationException("Device has no connection");
			if (!(device.Connection is BpConnectionClass)) throw new InvalidOperationException("Connection is no BpConnection");

			// Rewinds the caller's buffer so its whole length is sent regardless of earlier reads.
			transmitBuffer.ResetPosition();
			BufferClass receiveBuffer = new BufferClass();

			int packageLength = transmitBuffer.Length;
			BpConnectionClass connection = (device.Connection as BpConnectionClass);
			connection.Prepare(device, (MessageNumberEnum)messageNumber);
			device.Connection.Writer.WriteData(transmitBuffer.Reader.ReadData(packageLength), 0, packageLength);
			connection.Transfer(0);
			// All unread reply bytes after Transfer are copied into a new buffer, which is rewound
			// so the caller reads from its start.
			packageLength = connection.Reader.UnreadBytes;
			receiveBuffer.Writer.WriteData(connection.Reader.ReadData(packageLength), 0, packageLength);
			receiveBuffer.ResetPosition();

			return receiveBuffer;
		}

		#endregion
		#region DeviceUnderTest properties

		public IDeviceId Id
		{
			get
			{
				// Each property builds its helper on first access and returns the cached instance
				// afterwards; ExternalId builds the same DeviceIdClass with the flag set to true.
				if (id == null) id = new DeviceIdClass(device, false);
				return id;
			}
		}

		public IDeviceId ExternalId
		{
			get
			{
				if (externalId == null) externalId = new DeviceIdClass(device, true);
				return externalId;
			}
		}

		public IDeviceState State
		{
			get
			{
				if (state == null) state = new DeviceStateClass(device);
				return state;
			}
		}

		public ITestState TestState
		{
			get
			{
				if (testState == null) testState = new TestStateClass(device);
				return testState;
			}
		}

		public IIo Io
		{
			get
			{
				if (io == null) io = new IoClass(device);
				return io;
			}
		}

		public IConfiguration Configuration
		{
			get
			{
				if (configuration == null) configuration = new ConfigurationClass(device);
				return configuration;
			}
		}

		public IUpdate Update
		{
			get
			{
				if (update == null) update = new UpdateClass(device);
				return update;
			}
		}

		public IDateTime DeviceDateTime
		{
			get
			{
				if (dateTime == null) dateTime = new DateTimeClass(device);
				return dateTime;
			}
		}

		public IZbeP1 ZbeP1
		{
			get
			{
				if (zbeP1 == null) zbeP1 = new ZbeP1Class(device);
				return zbeP1;
			}
		}

		public II2cTunnel I2cTunnel
		{
			get
			{
				if (i2cTunnel == null) i2cTunnel = new I2cTunnelClass(device);
				return i2cTunnel;
			}
		}

		public ICan Can
		{
			get
			{
				if (can == null) can = new CanClass(device);
				return can;
			}
		}
		#endregion
	}
}
