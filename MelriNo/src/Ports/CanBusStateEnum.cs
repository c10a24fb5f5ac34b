using System;

namespace MelriNo.Ports
{
    /// <summary>
    /// State of a CAN bus connection.
    /// </summary>
    public enum CanBusStateEnum
    {
        Ok,
        ErrorWarning,
        ErrorPassive,
        BusOff,
        Closed,
    }

    /// <summary>
    /// A failure on a serial port.
    /// </summary>
    [Serializable]
    public class SerialPortException : Exception
    {
        public SerialPortException(string message)
            : base(message)
        {
        }

        public SerialPortException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
