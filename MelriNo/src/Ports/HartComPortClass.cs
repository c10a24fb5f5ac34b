/*
 * Serial port for HART transmitters: opening forces 1200 baud and odd parity, and each transmit
 * sends a run of 0xFF preamble bytes ahead of the payload.
 */
using System;
using System.IO;
using System.IO.Ports;

namespace MelriNo.Ports
{
    /// <summary>
    /// Kommunikationsklasse für HART Messumformer
    /// </summary>
    public sealed class HartComPortClass : ComPortClass
    {
        #region Constructor
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="preambleByteCount">Anzahl der Preamble-Bytes; normalerweise 5</param>
        public HartComPortClass(int preambleByteCount)
        {
            this.preambleByteCount = preambleByteCount;
        } 
        #endregion

        #region Methoden - InternalOpen
        protected override ResultClass InternalOpen(PortSettingsClass settings)
        {
            basePort.PortName = settings.PortName;
            // Baud rate and parity are fixed here; only port name, stop bits and data bits are
            // taken from the settings.
            basePort.BaudRate = 1200;
            basePort.StopBits = settings.StopBits;
            basePort.Parity = Parity.Odd;
            basePort.DataBits = settings.DataBits;
            
            this.ReadWriteTimeout = 2000;
            // Starts as success; an IOException is reported as a missing port, and any other
            // exception as a general port error.
            ResultClass res = true;
            try
            {
                basePort.Open();
            }
            catch (IOException ex)
            {
                res.AssignException(Texts.PortNotExistError, ex);
            }
            catch (Exception ex)
            {
                res.AssignException(Texts.PortError, ex);
            }
            return res;
        } 
        #endregion

        /// <summary>
        /// Writes preambleByteCount bytes of 0xFF in one call; a count of zero writes nothing.
        /// </summary>
        private void TransmitPreamble()
        {
            byte[] tmp = new byte[preambleByteCount];
            for (int i = 0; i < preambleByteCount; i++)
            {
                tmp[i] = 0xFF;
            }

            basePort.Write(tmp, 0, preambleByteCount);
        }

        /// <summary>
        /// Preamble and payload go out as two separate writes, preamble first.
        /// </summary>
        protected override void InternalTransmitData(byte[] data, int offset, int count)
        {
            this.TransmitPreamble();
            basePort.Write(data, offset, count);
        }

        private int preambleByteCount;
    }
}
