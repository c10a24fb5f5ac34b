/*
 * Puts a device that is reached over a CAN port into its bootloader through a three-step request
 * and acknowledge exchange. ExecuteEmbeddedBp checks that the connection carries a
 * SerialCanPortClass, takes its CanPort, and dispatches on the protocol given at construction to
 * one of three private routines. Each routine sends a first request, then a second, then a CRC-32
 * computed over the processor id from the second reply and the platform id. A step runs only when
 * the reply to the previous step matched its expected value. Failures inside an exchange are
 * rethrown as a UserException that wraps the cause.
 */
using MelriNo.Hsi.Device;
using MelriNo.Ports;
using System;
using System.IO;

namespace MelriNo.Hsi.Jobs
{
    public class SwitchToBootloaderJobClass : JobClass
    {
        /// <summary>
        /// Selects which switch routine ExecuteEmbeddedBp runs; any value other than the three
        /// handled ones ends in NotSupportedException.
        /// </summary>
        private readonly Production.CanProtocolEnum canProtocol;
        /// <summary>
        /// Stored as int although it is passed as a byte, so it lies in 0..255. The CANopen and
        /// J1939 routines narrow that range further and build their identifiers from it; the Hcsi
        /// routine ignores it.
        /// </summary>
        private readonly int canId;
        /// <summary>
        /// Fed into the third-step CRC after the processor id, so the device's final reply depends
        /// on this value.
        /// </summary>
        private readonly uint platformId;

        /// <summary>
        /// Only stores the values; canId is not validated until the job executes.
        /// </summary>
        public SwitchToBootloaderJobClass(DeviceClass device, byte canId, Production.CanProtocolEnum canProtocol,
            uint platformId) : base(device)
        {
            this.canProtocol = canProtocol;
            this.canId = canId;
            this.platformId = platformId;
        }

        /// <summary>
        /// Throws InvalidOperationException before sending anything if there is no connection or
        /// its port is not a serial CAN port.
        /// </summary>
        public override void ExecuteEmbeddedBp(MelriNo.Hsi.Connection.BpConnectionClass connection)
        {
            // Check port
            if (connection == null)
            {
                throw new InvalidOperationException("Device has no connection");
            }
            if (!(connection.Port is SerialCanPortClass))
            {
                throw new InvalidOperationException("Device has no connection with serial can port");
            }
            var serialCanPort = device.Connection.Port as SerialCanPortClass;
            var canPort = serialCanPort.CanPort;

            // Switch device to bootloader
            switch (canProtocol)
            {
                case Production.CanProtocolEnum.CanOpen:
                    SwitchCanOpenDeviceToBootloader(canPort);
                    break;
                case Production.CanProtocolEnum.J1939:
                    SwitchJ1939DeviceToBootloader(canPort);
                    break;
                case Production.CanProtocolEnum.Hcsi:
                    SwitchHcsiDeviceToBootloader(canPort);
                    break;
                default:
                    throw new NotSupportedException("Protocol not supported.");
            }
        }

        private void SwitchCanOpenDeviceToBootloader( CanPortClass canPort)
        {
            // Node ids outside 1..127 throw UserException from the else branch, which lies outside
            // the try, so that exception is not wrapped with the id-specific message.
            if (canId >= 1 && canId <= 127)
            {
                // For example, canId 5 sends on 0x605 and listens on 0x585.
                uint cobIdSdoRequest = (uint)1536 + (uint)canId; // 0x600 + canId
                uint cobIdSdoResponse = (uint)1408 + (uint)canId; // 0x580 + canId

                try
                {
                    ulong requestData = (ulong)0x365E78940150BA23;
                    canPort.TransmitData(cobIdSdoRequest, requestData, 8);
                    canPort.ReceiveData(cobIdSdoResponse, out ulong receiveData, out int count);
                    bool switchOk = (receiveData == 22067808);

                    if (switchOk == true) // first ack received
                    {
                        requestData = (ulong)0x0250BA40;
                        canPort.TransmitData(cobIdSdoRequest, requestData, 8);
                        canPort.ReceiveData(cobIdSdoResponse, out receiveData, out count);
                        // Only the low 32 bits are compared, which leaves the upper half free to
                        // carry the processor id read next.
                        switchOk = ((receiveData & 0xffffffff) == 0x0250BA43);
                    }

                    if (switchOk == true) // second ack received
                    {
                        // The CRC is reset and then fed procId before platformId, so swapping the
                        // two updates would give a different value.
                        uint procId = (uint)BitCoding.Get(receiveData, 32, 32);
                        Crc32Class crc = new Crc32Class();
                        crc.Reset();
                        crc.UpdateUint32(procId);
                        crc.UpdateUint32(platformId);

                        // The CRC occupies the upper 32 bits, and the fixed command stays in the
                        // low 32 bits.
                        requestData = (ulong)0x0350BA23 | ((ulong)crc.Value << 32);
                        canPort.TransmitData(cobIdSdoRequest, requestData, 8);
                        canPort.ReceiveData(cobIdSdoResponse, out receiveData, out count);
                        switchOk = (receiveData == 0x0350BA60);
                    }

                    if (switchOk == false)
                    {
                        throw new InvalidDataException("Received data not valid.");
                    }
                }
                catch (Exception ex)
                {
                    // Wraps every failure, including the InvalidDataException above and any port
                    // error, in a message that carries canId.
                    throw new UserException(string.Format(Texts.SwitchCanOpenToBootloaderError, canId), ex);
                }
            }
            else
            {
                throw new UserException(Texts.InvalidCanOpenId);
            }
        }

        private void SwitchJ1939DeviceToBootloader( CanPortClass canPort)
        {
            // J1939 accepts ids 0..253; larger ids throw UserException outside the try.
            if (canId >= 0 && canId <= 253)
            {
                // The peer address is 0 unless the device's own id is 0, in which case it is 1, so
                // the two addresses never coincide.
                int destinationAddress = (canId == 0)? 1: 0;

                try
                {
                    // The two bytes swap between request and response. For canId 0x12: request
                    // 0x20EF1200, response 0x20EF0012. For canId 0: request 0x20EF0001, response
                    // 0x20EF0100.
                    uint cobIdSdoRequest  = (uint)(0x20EF0000 | (canId << 8));
                    cobIdSdoRequest |= (uint)destinationAddress;

                    uint cobIdSdoResponse = (uint)(0x20EF0000 | (canId));
                    cobIdSdoResponse |= (uint)destinationAddress << 8;

                    ulong requestData = (ulong)0x365E7894000001F1;
                    canPort.TransmitData(cobIdSdoRequest, requestData, 8);

                    canPort.ReceiveData(cobIdSdoResponse, out ulong receiveData, out int count);
                    bool switchOk = (receiveData == 0x1F1);

                    if (switchOk == true) // first ack received
                    {
                        requestData = (ulong)0xF2;
                        canPort.TransmitData(cobIdSdoRequest, requestData, 8);
                        canPort.ReceiveData(cobIdSdoResponse, out receiveData, out count);
                        // As in the CANopen routine, the upper 32 bits are left unchecked because
                        // they supply procId below.
                        switchOk = ((receiveData & 0xffffffff) == 0xF2);
                    }

                    if (switchOk == true) // second ack received
                    {
                        uint procId = (uint)BitCoding.Get(receiveData, 32, 32);
                        Crc32Class crc = new Crc32Class();
                        crc.Reset();
                        crc.UpdateUint32(procId);
                        crc.UpdateUint32(platformId);

                        requestData = (ulong)0x1F3 | ((ulong)crc.Value << 32);
                        canPort.TransmitData(cobIdSdoRequest, requestData, 8);
                        canPort.ReceiveData(cobIdSdoResponse, out receiveData, out count);
                        switchOk = (receiveData == 0x1F3);
                    }

                    if (switchOk == false)
                    {
                        throw new InvalidDataException("Received data not valid.");
                    }
                }
                catch (Exception ex)
                {
                    throw new UserException(string.Format(Texts.SwitchJ1939ToBootloaderError, canId), ex);
                }
            }
            else
            {
                throw new UserException(Texts.InvalidJ1939Id);
            }
        }

        /// <summary>
        /// Uses the fixed request identifier 0x30000000 regardless of canId. Replies come through
        /// the ReceiveData overload given 0x80000000 and 0, and the received identifier lands in
        /// cobId without being checked.
        /// </summary>
        private void SwitchHcsiDeviceToBootloader( CanPortClass canPort)
        {
            try
            {
                uint cobId;

               
                uint cobIdSdoRequest = 0x30000000;
                ulong requestData = (ulong)0x365E7894000000F1;
                canPort.TransmitData(cobIdSdoRequest, requestData, 8);
                canPort.ReceiveData(out cobId, 0x80000000, 0, out ulong receiveData, out int count);
                bool switchOk = (receiveData == 0xF1);

                if (switchOk == true) // first ack received
                {
                    requestData = (ulong)0xF2;
                    canPort.TransmitData(cobIdSdoRequest, requestData, 8);
                    canPort.ReceiveData(out cobId, 0x80000000, 0, out receiveData, out count);
                    // The mask drops bits 8..15 and the whole upper half, so a reply of 0x00007AF2
                    // passes as 0xF2. The upper half is then used for procId.
                    switchOk = ((receiveData & 0xFFFF00FF) == 0xF2);

                    if (switchOk == true)
                    {
                        uint procId = (uint)BitCoding.Get(receiveData, 32, 32);
                        Crc32Class crc = new Crc32Class();
                        crc.Reset();
                        crc.UpdateUint32(procId);
                        crc.UpdateUint32(platformId);

                        requestData = (ulong)0xF3 | ((ulong)crc.Value << 32);
                        canPort.TransmitData(cobIdSdoRequest, requestData, 8);
                        canPort.ReceiveData(out cobId, 0x80000000, 0, out receiveData, out count);
                        // Only bits 8..15 are ignored here, so 0x00003CF3 passes, while any set
                        // bit above bit 15 fails.
                        switchOk = ((receiveData & 0xFFFFFFFFFFFF00FF) == 0xF3);
                    }
                }

                // switchOk is false here whenever any step's reply mismatched, because all later
                // steps are then skipped.
                if (switchOk == false)
                {
                    throw new InvalidDataException("Received data not valid.");
                }
            }
            catch (Exception ex)
            {
                // Unlike the other two routines, this message carries no canId.
                throw new UserException(Texts.SwitchHcsiToBootloaderError, ex);
            }
        }
    }
}
