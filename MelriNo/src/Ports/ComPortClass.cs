/*
 * Adapts a System.IO.Ports.SerialPort to the SerialPortClass base, whose Internal overrides here
 * forward opening, closing, writing and reading to the one wrapped port. InternalOpen copies port
 * name, baud rate, stop bits, parity and data bits from the settings, sets a 100000-byte read
 * buffer and the default timeout, then opens the port. Exceptions from opening come back as a
 * failed ResultClass instead of being thrown. InternalReOpen opens again with whatever settings
 * the port already holds.
 */
using System;

namespace MelriNo.Ports
{
    public class ComPortClass : SerialPortClass
    {
        public System.IO.Ports.SerialPort BasePort
        {
            get { return this.basePort; }
        }
        /// <summary>
        /// Starts as COM1 at 9600 baud, 8 data bits, no parity and one stop bit until InternalOpen
        /// overwrites these.
        /// </summary>
        protected System.IO.Ports.SerialPort basePort
            = new System.IO.Ports.SerialPort("COM1", 9600, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);

        protected override void InternalReOpen()
        {
            basePort.Open();
        }

        private int defaultReadWriteTimeout = 2000;

        public int DefaultReadWriteTimeout
        {
            get { return this.defaultReadWriteTimeout; }
            set { this.defaultReadWriteTimeout = value; }
        }

        protected override ResultClass InternalOpen(PortSettingsClass settings)
        {
            basePort.PortName = settings.PortName;
            basePort.BaudRate = settings.BaudRate;
            basePort.StopBits = settings.StopBits;
            basePort.Parity = settings.Parity;
            basePort.DataBits = settings.DataBits;
            basePort.ReadBufferSize = 100000;
            // Goes through the ReadWriteTimeout property, so the read and write timeouts both get
            // the default.
            ReadWriteTimeout = DefaultReadWriteTimeout;
            // Built from true through ResultClass's conversion from bool; the catch blocks below
            // attach an error text and the exception to it.
            ResultClass res = true;
            // The specific IOException and InvalidOperationException handlers must come before the
            // general Exception handler.
            try
            {
                basePort.Open();
            }
            catch (System.IO.IOException ex)
            {
                res.AssignException(Texts.PortNotExistError, ex);
            }
            catch (InvalidOperationException ex)
            {
                res.AssignException(Texts.PortAlreadyOpenError, ex);
            }
            catch (Exception ex)
            {
                res.AssignException(Texts.PortError, ex);
            }
            return res;
        }

        protected override void InternalClose()
        {
            // Any error from Close is swallowed, so this method never throws.
            try { basePort.Close(); }
            catch { }
        }

        protected override void InternalTransmitData(byte[] data, int offset, int count)
        {
            basePort.Write(data, offset, count);
        }

        protected override int InternalReceiveData(byte[] data, int offset, int count)
        {
            return basePort.Read(data, offset, count);
        }

        public override double ByteTime
        {
            // Counts 10 bits per byte whatever the data bits, parity or stop bits; e.g. 10 / 9600
            // ≈ 0.00104 s.
            get { return 10.0 / basePort.BaudRate; }
        }

        public override int UnreadBytes
        {
            get { return basePort.BytesToRead; }
        }

        public override int ReadWriteTimeout
        {
            // Returns only the read timeout; the setter keeps the write timeout equal to it.
            get { return basePort.ReadTimeout; }
            set
            {
                basePort.ReadTimeout = value;
                basePort.WriteTimeout = value;
            }
        }

        public override void Dispose()
        {
            basePort.Dispose();
        }

        public override void DiscardAll()
        {
            basePort.DiscardInBuffer();
            basePort.DiscardOutBuffer();
        }
    }
}
