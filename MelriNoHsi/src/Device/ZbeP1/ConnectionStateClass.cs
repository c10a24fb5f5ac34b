/*
 * Wraps one connection-state byte and exposes its fields as read-only properties. Each property is
 * decoded from the current Value through BitCoding.Get on every read, so setting Value changes
 * every derived property at once.
 */
namespace MelriNo.Hsi.Device.ZbeP1 {
    public class ConnectionStateClass {
        public ConnectionStateClass () {
            Value = 0;
        }

        public ConnectionStateClass (byte value) {
            Value = value;
        }

        public byte Value {
            get;
            set;
        }

        public ComModeEnum ComMode {
            get {
                return GetComMode ();
            }
        }

        /// <summary>
        /// Passes start 0 and width 2 to BitCoding.Get and casts the result straight to ComModeEnum
        /// without any range check.
        /// </summary>
        private ComModeEnum GetComMode () {
            return (ComModeEnum)BitCoding.Get (Value, 0, 2);
        }

        public bool PdInvalid {
            get {
                return GetPdInvalid ();
            }
        }

        private bool GetPdInvalid () {
            return BitCoding.Get (Value, 6);
        }

        public bool Established {
            get {
                return GetEstablished ();
            }
        }

        private bool GetEstablished () {
            return BitCoding.Get (Value, 2);
        }

        public bool Busy {
            get {
                return GetBusy ();
            }
        }

        private bool GetBusy () {
            return BitCoding.Get (Value, 3);
        }

        /// <summary>
        /// Passes position 7 inline, unlike the other flags, which go through private getters.
        /// </summary>
        public bool EventFlag {
            get {
                return BitCoding.Get (Value, 7);
            }
        }
    }
}
