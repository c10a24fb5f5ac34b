/*
 * Replacement for Mti.Usb's UsbDeviceInfoClass (outside code that is not available) - not the
 * original library. Only what HmgWin's connection dialog calls: GetUsbDevices, Description and
 * DeviceID (the serial port name to open).
 *
 * It lists the serial devices this machine has: the USB serial ports under /dev (ttyUSB*, ttyACM*)
 * with the USB product name from sysfs as description, and the ports named in the environment
 * variable HMGWIN_HMG4000_PORTS (separated by ';' or ':'), described as "HMG4000 USB Serial Port",
 * e.g. HMGWIN_HMG4000_PORTS=/tmp/hmg4000-app for the stand-in device of stubs/Hmg4kDevice.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Mti.Usb
{
    /// <summary>
    /// A serial device attached to this machine.
    /// </summary>
    public class UsbDeviceInfoClass
    {
        private UsbDeviceInfoClass(string deviceId, string description)
        {
            DeviceID = deviceId;
            Description = description;
        }

        /// <summary>
        /// The device's description (for an HMG 4000: "HMG4000 USB Serial Port").
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// The name of the serial port to open for the device.
        /// </summary>
        public string DeviceID { get; private set; }

        /// <summary>
        /// Lists the ports named by HMGWIN_HMG4000_PORTS, then the USB serial ports under /dev.
        /// </summary>
        public static IList<UsbDeviceInfoClass> GetUsbDevices()
        {
            var devices = new List<UsbDeviceInfoClass>();
            string named = Environment.GetEnvironmentVariable("HMGWIN_HMG4000_PORTS") ?? "";
            foreach (string port in named.Split(new[] { ';', ':' }, StringSplitOptions.RemoveEmptyEntries))
            {
                devices.Add(new UsbDeviceInfoClass(port.Trim(), "HMG4000 USB Serial Port"));
            }
            if (Directory.Exists("/dev"))
            {
                foreach (string pattern in new[] { "ttyUSB*", "ttyACM*" })
                {
                    foreach (string port in Directory.GetFiles("/dev", pattern))
                    {
                        devices.Add(new UsbDeviceInfoClass(port, ProductName(Path.GetFileName(port))));
                    }
                }
            }
            return devices;
        }

        /// <summary>
        /// The USB product string of a tty from sysfs, or "USB Serial Port" when there is none.
        /// </summary>
        private static string ProductName(string tty)
        {
            foreach (string relative in new[] { "device/../product", "device/../../product" })
            {
                string path = Path.Combine("/sys/class/tty", tty, relative);
                if (File.Exists(path))
                {
                    return File.ReadAllText(path).Trim();
                }
            }
            return "USB Serial Port";
        }
    }
}
