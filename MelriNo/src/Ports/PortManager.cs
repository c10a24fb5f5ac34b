using System.Collections.Generic;

namespace MelriNo.Ports
{
    /// <summary>
    /// Verwaltet alle verwendeten Kommunikationsports. In dem hier verwendeten Softwaredesign wird immer nur ein PortManager verwendet.
    /// </summary>
    public static class PortManager
    {
        /// <summary>
        /// Eine Listenklasse, in der alle verwendeten Ports enthalten sind
        /// </summary>
        private static List<PortClass> ports = new List<PortClass>();

        /// <summary>
        /// READONLY liste mit allen erzeugten Ports
        /// </summary>
        public static IList<PortClass> Ports
        {
            get
            {
                // Callers get a read-only view, so the list changes only through CreatePort and
                // RemovePort.
                return ports.AsReadOnly();
            }
        }

        /// <summary>
        /// Finder alle Schnittstellen des angegebenen Typs zurück
        /// </summary>
        private static List<T> GetPorts<T>() where T : PortClass
        {
            List<T> result = new List<T>();

            foreach (PortClass port in ports)
            {
                T specificPort = port as T;
                if (specificPort != null)
                    result.Add(specificPort);
            }

            return result;
        }

        /// <summary>
        /// Erzeugt eine neue Schnittstelle vom gegebenen Typ
        /// </summary>
        public static T CreatePort<T>() where T : PortClass, new()
        {
            // Only this generic overload registers the new port in the list.
            T port = new T();
            ports.Add(port);
            return port;
        }

        /// <summary>
        /// Erzeugt eine neue Schnittstelle vom jeweiligen Typ
        /// </summary>
        public static PortClass CreatePort(PortSettingsClass settings)
        {
            // Ports created here are not added to the registry; the caller must track or dispose
            // them.
            switch (settings.Kind)
            {
                case PortSettingsClass.KindEnum.Com:
                    return new ComPortClass();

                case PortSettingsClass.KindEnum.TcpIp:
                    return new TcpPortClass();

                // ZbeP1 uses a plain serial port.
                case PortSettingsClass.KindEnum.ZbeP1:
                    return new ComPortClass();

                case PortSettingsClass.KindEnum.HartModem:
                    return new HartComPortClass(settings.PreambleByteCount);

                case PortSettingsClass.KindEnum.Pcan:
                    return new PeakCanPortClass();

                case PortSettingsClass.KindEnum.SerialCan:
                    // The serial CAN port wraps its own new PEAK port.
                    PeakCanPortClass peakPort = new PeakCanPortClass();
                    return new SerialCanPortClass(peakPort);
                default:
                    // Unknown kinds return null, so callers must check the result.
                    return null;
            }
        }

        /// <summary>
        /// Entfernt die angegebene Schnittstelle
        /// </summary>
        /// <param name="port">Schnittstelle</param>
        public static bool RemovePort(PortClass port)
        {
            // Removing only drops the entry; the port is neither closed nor disposed.
            return ports.Remove(port);
        }
    }
}
