/*
 * Holds the current serial port, a slow-communication flag and two device objects: a generic one
 * and an HMG4000-specific one. The constructor calls Reset, so both device objects exist from the
 * start, and Reset swaps them for fresh instances. ConnectedDevice works out the instrument family
 * from the generic device's ID text, and ConnectedDeviceId uses that result to decide which ID to
 * hand out.
 */
using MelriNo.Hsi.Device;
using MelriNo.Ports;
using MelriNo.Hmg4k.Device;
using System;

namespace MelriNo.HmgWin.Connection
{
    /// <summary>
    /// General class for managing the serial connection.
    /// </summary>
    public class ConnectionManagerClass
    {
        #region Private members

        /// <summary>
        /// Never null after construction, since Reset assigns it; a reference read before Reset
        /// keeps pointing to the old instance.
        /// </summary>
        private Hmg4k.Device.Hmg4kDeviceClass hmg4kDevice;
        private MelriNo.Hsi.Device.DeviceClass device;

        #endregion Private members

        #region Constructor and destructor

        /// <summary>
        /// Initializes a new instance of the ConnectionManagerClass class.
        /// </summary>
        public ConnectionManagerClass()
        {
            Reset();
        }

        #endregion Constructor and destructor

        #region Public properties

        /// <summary>
        /// Gets a DeviceClass object that represents the connection to the HMG.
        /// </summary>
        public MelriNo.Hsi.Device.DeviceClass HsiDevice
        {
            get
            {
                return device;
            }
        }

        /// <summary>
        /// Gets a Hmg4kDeviceClass object that represents the connection to the HMG.
        /// </summary>
        public MelriNo.Hmg4k.Device.Hmg4kDeviceClass Hmg4kDevice
        {
            get
            {
                return hmg4kDevice;
            }
        }

        /// <summary>
        /// Gets and sets the used serial port.
        /// </summary>
        public SerialPortClass Port
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets if slow communication is used.
        /// </summary>
        public bool SlowConnection
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the type of device the program is currently connected to.
        /// </summary>
        public ConnectedDeviceEnum ConnectedDevice
        {
            get
            {
                // A port alone is not enough: the generic device must also carry an ID, otherwise
                // the result is None.
                if (Port != null && device.Id != null)
                {
                    // Substring checks run in this order and the first match wins, e.g. an ID
                    // containing "HMG4000" is reported as Hmg4k without testing the others.
                    if (device.Id.Value.Contains("HMG4000"))
                    {
                        return ConnectedDeviceEnum.Hmg4k;
                    }
                    else if (device.Id.Value.Contains("HMG3000"))
                    {
                        return ConnectedDeviceEnum.Hmg3k;
                    }
                    else if (device.Id.Value.Contains("HMG2500"))
                    {
                        // HMG2500 and HMG3010 IDs are grouped with the Hmg3k family.
                        return ConnectedDeviceEnum.Hmg3k;
                    }
                    else if (device.Id.Value.Contains("HMG3010"))
                    {
                        return ConnectedDeviceEnum.Hmg3k;
                    }
                    else
                    {
                        // Any ID that matches none of the four model strings counts as a smart
                        // sensor.
                        return ConnectedDeviceEnum.SmartSensor;
                    }
                }
                else
                {
                    return ConnectedDeviceEnum.None;
                }
            }
        }

        /// <summary>
        /// Returns the connected device ID.
        /// </summary>
        public MelriNo.Hsi.Device.IdClass ConnectedDeviceId
        {
            get
            {
                if (ConnectedDevice != ConnectedDeviceEnum.None)
                {
                    return device.Id;
                }
                else
                {
                    // When nothing is connected, a newly created IdClass is returned instead of
                    // null, and each call gives a separate object.
                    return new MelriNo.Hsi.Device.IdClass();
                }
            }
        }

        #endregion Public properties

        #region Public functions

        /// <summary>
        /// Resets the connection.
        /// </summary>
        public void Reset()
        {
            // Only the device objects are replaced; Port and SlowConnection keep their values.
            device = new MelriNo.Hsi.Device.DeviceClass();
            hmg4kDevice = new MelriNo.Hmg4k.Device.Hmg4kDeviceClass();
        }

        #endregion Public functions
    }
}
