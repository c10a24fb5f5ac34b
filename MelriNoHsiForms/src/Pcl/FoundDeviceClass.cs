using MelriNo.Hsi.Device;

namespace MelriNo.Hsi.Pcl
{
    /// <summary>
    /// A device found by the connection dialog's search: the port and baud rate it answered on and
    /// the id it reported.
    /// </summary>
    public class FoundDeviceClass
    {
        /// <summary>
        /// Notes a device that answered on portName at baudRate with id.
        /// </summary>
        public FoundDeviceClass(string portName, int baudRate, IdClass id)
        {
            PortName = portName;
            BaudRate = baudRate;
            Id = id;
        }

        /// <summary>
        /// Port the device answered on.
        /// </summary>
        public string PortName { get; private set; }

        /// <summary>
        /// Baud rate the device answered at.
        /// </summary>
        public int BaudRate { get; private set; }

        /// <summary>
        /// Id the device reported.
        /// </summary>
        public IdClass Id { get; private set; }

        /// <summary>
        /// The line shown in the list of found devices.
        /// </summary>
        public override string ToString()
        {
            return PortName + " (" + BaudRate + " Bd): " + Id;
        }
    }
}
