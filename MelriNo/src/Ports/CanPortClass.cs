using System;
using System.Threading;

namespace MelriNo.Ports
{
    /// <summary>
    /// Abstrakte Kommunikationsklasse für CAN. Das PeakCanPortClass und das SerialCanPortClass erben von dieser Klasse.
    /// </summary>
    public abstract class CanPortClass : PortClass
    {
        #region Methoden
        /// <summary>
        /// Stellt den Kommunikationsport zurück
        /// </summary>
        public abstract void InternalReset();
        /// <summary>
        /// Sendet Daten. Muss von den erbenden Klassen implementiert werden. Id ist die CAN-ID, data der übertragene Wert (max. 8 Byte) und dlc die tatsächliche Länge von data
        /// </summary>
        protected abstract void InternalTransmitData(uint id, ulong data, int dlc);
        /// <summary>
        /// Empfängt Daten. Muss von den erbenden Klassen implementiert werden. Id ist die empfangene CAN-ID, data der empfangene Wert (max. 8 Byte) und dlc die tatsächliche Länge von data
        /// </summary>
        protected abstract void InternalReceiveData(out uint id, out ulong data, out int dlc);
        /// <summary>
        /// Setzt den Filter für eingehende Nachrichten auf den angegebenen Wertebereich. Müssen von den erbenden Klassen implementiert werden.
        /// </summary>
        protected abstract ResultClass InternalSetFilter(uint fromId, uint toId);

        /// <summary>
        /// Überschreibung der ReadWriteTimeout-Property der Basisklasse
        /// </summary>
        public override int ReadWriteTimeout
        {
            get
            {
                // Timeout is stored as a TimeSpan so the receive loops can add it to
                // DateTime.UtcNow directly.
                return (int)Timeout.TotalMilliseconds;
            }
            set
            {
                // Negative values are refused; zero is allowed and makes the ID-filtered receive
                // loops below skip reading and throw TimeoutException at once.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                Timeout = TimeSpan.FromMilliseconds(value);
            }
        }

        /// <summary>
        /// Gibt die aktuell verwendet ReadWrite-Timeoutzeit an
        /// </summary>
        protected TimeSpan Timeout
        {
            get;
            private set;
        }

        /// <summary>
        /// zeigt den aktuellen Zustand der CAN-Kommunikation an
        /// </summary>
        public CanBusStateEnum BusState
        {
            get;
            protected set;
        }
        #endregion

        #region Events
        /// <summary>
        /// Wird aufgerufen, wenn Daten erfolgreich gesendet wurden
        /// </summary>
        public event EventHandler DataTransmitted;
        /// <summary>
        /// Wird aufgerufen, wenn Daten erfolgreich empfangen wurden
        /// </summary>
        public event EventHandler DataReceived;

        /// <summary>
        /// Überschreibbare Methode in abgeleiteten Klassen, um die DataTransmitted-Events auszulösen
        /// </summary>
        protected virtual void OnDataTransmitted()
        {
            EventHandler handler = this.DataTransmitted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Überschreibbare Methode in abgeleiteten Klassen, um die DataReceived-Events auszulösen
        /// </summary>
        protected virtual void OnDataReceived()
        {
            EventHandler handler = this.DataReceived;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region öffentliche und Hilfsmethoden
        /// <summary>
        /// Sendet Daten
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="data">Max. 8 Byte-Datenwert, Bytereihenfolge ist low-Byte-first</param>
        /// <param name="dlc">tatsächliche Länge des Datenwerts</param>
        public void TransmitData(uint id, ulong data, int dlc)
        {
            // A classic CAN frame carries 0 to 8 data bytes, so any other dlc is rejected before
            // the adapter is reached.
            if ((dlc > 8) || (dlc < 0))
            {
                throw new ArgumentOutOfRangeException("dlc");
            }

            InternalTransmitData(id, data, dlc);
            
            // The event fires only after InternalTransmitData returns without throwing.
            OnDataTransmitted();
        }

        /// <summary>
        /// Liest empfangene Daten, ohne Berücksichtigung der ID (weitere Parameter siehe InternalReceiveData)
        /// </summary>
        public void ReceiveData(out uint id, out ulong data, out int dlc)
        {
            InternalReceiveData(out id, out data, out dlc);
        
            OnDataReceived();
        }

        /// <summary>
        /// Liest empfangene Daten, unter Berücksichtigung der ID. Nachrichten, deren ID nicht auf die angegebene Bitmaske passt, werden ignoriert und verworfen.
        /// </summary>
        /// <param name="id">out, tatsächliche ID</param>
        /// <param name="idMask">Bitfeld, welche Bits der erwarteten ID berücksichtigt werden sollen</param>
        /// <param name="expectedId">erwartete ID für empfangene Nachricht</param>
        /// <param name="data">out, tatsächlich empfangene Daten für die angegebene ID</param>
        /// <param name="dlc">out, tatsächliche Datenlänge</param>
        /// <exception cref="TimeoutException">Wenn innerhalb ReadWriteTimeout keine gültige Nachricht empfangen wurde</exception>
        public void ReceiveData(out uint id, uint idMask, uint expectedId, out ulong data, out int dlc)
        {
            uint id2;
            // The expected ID is masked too, so bits outside idMask cannot cause a mismatch; e.g.
            // mask 0x7F0 and expected 0x123 compare against 0x120.
            expectedId = expectedId & idMask;
            data = 0;
            dlc = 0;
            id = 0;

            uint maskedId = ~expectedId;
            
            // The deadline covers the whole search, not each single read, so a steady stream of
            // other IDs still ends in a timeout.
            var timeEnd = DateTime.UtcNow + this.Timeout;

            while (timeEnd > DateTime.UtcNow)
            {
                // Each InternalReceiveData call may itself throw TimeoutException after its own
                // wait; non-matching frames are dropped.
                InternalReceiveData(out id2, out data, out dlc);
                maskedId = id2 & idMask;

                if (maskedId == expectedId)
                {
                        id = id2;                      
                        break;
                }
            }
                
            // Also reached when the loop never ran or ended by the deadline; maskedId then still
            // holds the last non-matching value, or its non-matching start value.
            if (maskedId != expectedId)
            {
                throw new TimeoutException();
            }
            OnDataReceived();
        }

        /// <summary>
        /// Liest empfangene Daten, unter Berücksichtigung der ID. Nachrichten, deren ID nicht der erwarteten ID entspricht, werden ignoriert und verworfen.
        /// </summary>
        /// <param name="expectedId">erwartete ID für empfangene Nachricht</param>
        /// <param name="data">out, tatsächlich empfangene Daten für die angegebene ID</param>
        /// <param name="dlc">out, tatsächliche Datenlänge</param>
        /// <exception cref="TimeoutException">Wenn innerhalb ReadWriteTimeout keine gültige Nachricht empfangen wurde</exception>
        public void ReceiveData(uint expectedId, out ulong data, out int dlc)
        {
            uint id = ~expectedId;
            data = 0;
            dlc = 0;

            var timeEnd = DateTime.UtcNow + this.Timeout;

            while (timeEnd > DateTime.UtcNow)
            {
                InternalReceiveData(out id, out data, out dlc);

                // Comparison is exact, including the extended (0x20000000) and RTR (0x40000000)
                // flag bits added by the adapter class.
                if (id == expectedId)
                {
                    break;
                }
            }

            // If the loop never ran, id keeps its non-matching start value and this check throws,
            // since no frame has been read.
            if (id != expectedId)
            {
                throw new TimeoutException();
            }
            OnDataReceived();
        }

        /// <summary>
        /// Setzt den Filter für eingehende Nachrichten auf den angegebenen Wertebereich
        /// </summary>
        public virtual ResultClass SetFilter(uint fromId, uint toId)
        {
                return InternalSetFilter(fromId, toId);
       }

        /// <summary>
        /// Setzt den Filter für eingehende Nachrichten auf den angegebene ID
        /// </summary>
        public virtual ResultClass SetFilter(uint id)
        {

                // A single ID is expressed as a range from id to id.
                return InternalSetFilter(id, id);
   
        } 
        #endregion
    }
}
