/*
 * Reads a device's serial number over the CAN port behind the device's serial-CAN connection. The
 * exchange used depends on the protocol given at construction. ExecuteEmbeddedBp checks the
 * connection, takes the CanPort from the SerialCanPortClass, runs the matching Receive method and
 * stores the result in SerialNumber. Each Receive method first checks canId against its own range,
 * then sends one request and waits for one reply. Any failure becomes a UserException naming the
 * id.
 */
using System;
using MelriNo.Hsi.Production;
using MelriNo.Ports;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Job um Seriennummer über Can zu lesen
    /// </summary>
    public class ReceiveCanSerialNumberJobClass : JobClass
    {
        private readonly CanProtocolEnum canProtocol;
        private readonly int canId;
        /// <summary>
        /// Taken from the serial-CAN connection on every ExecuteEmbeddedBp call; the protocol
        /// methods also receive it as an argument.
        /// </summary>
        private CanPortClass canPort;

        /// <summary>
        /// Stays 0 until an ExecuteEmbeddedBp call completes; a failing call leaves the previous
        /// value in place.
        /// </summary>
        public uint SerialNumber { get; set; }

        public ReceiveCanSerialNumberJobClass(
            Device.DeviceClass device,
            byte canId,
            CanProtocolEnum canProtocol
        )
            : base(device)
        {
            this.canProtocol = canProtocol;
            this.canId = canId;
        }

        /// <summary>
        /// Setzt die Seriennummer
        /// </summary>
        public override void ExecuteEmbeddedBp(Connection.BpConnectionClass connection)
        {
            if (connection == null)
            {
                throw new InvalidOperationException("Device has no connection");
            }

            // The exchanges below go through the CanPort of a SerialCanPortClass, so any other
            // port type is rejected before anything is sent.
            if (!(connection.Port is SerialCanPortClass))
            {
                throw new InvalidOperationException(
                    "Device has no connection with serial can port"
                );
            }

            SerialCanPortClass serialCanPort = device.Connection.Port as SerialCanPortClass;
            canPort = serialCanPort.CanPort;

            switch (canProtocol)
            {
                case CanProtocolEnum.CanOpen:
                    SerialNumber = ReceiveCanOpenSerialNumber(canPort);
                    break;
                case CanProtocolEnum.J1939:
                    SerialNumber = ReceiveJ1939SerialNumber(canPort);
                    break;
                case CanProtocolEnum.Hcsi:
                    SerialNumber = ReceiveHcsiSerialNumber(canPort);
                    break;
                default:
                    // Reached only for enum values other than the three protocols handled above.
                    throw new NotSupportedException("Protocol not supported.");
            }
        }

        private uint ReceiveHcsiSerialNumber(CanPortClass canPort)
        {
            uint serialNumber = 0;

            // Ids 0 to 27 are accepted; any other id fails with InvalidHcsiId before the port is
            // used.
            if (canId >= 0 && canId <= 27)
            {
                try
                {
                    uint id = 0x30000000u;
                    uint id2;
                    ulong rdData;
                    int dataLength;
                    ulong data = 0;
                    // The request is an all-zero payload of length 8 on 0x30000000; the reply is
                    // received through the overload that also returns its identifier in id2.
                    canPort.TransmitData(id, data, 8);

                    canPort.ReceiveData(out id2, 0x80000000, 0, out rdData, out dataLength);

                    // Byte 1 of the reply payload must equal canId: for canId 3, rdData & 0xFF00
                    // must be 0x0300, otherwise InvalidDataException is raised.
                    bool id2IsEqual = (rdData & 0xFF00) == ((ulong)canId << 8);

                    if (!id2IsEqual)
                    {
                        throw new System.IO.InvalidDataException();
                    }
                    else
                    {
                        // The serial number comes from the reply's identifier id2, not from its
                        // payload.
                        serialNumber = BitCoding.Get(id2, 0, 20);
                    }
                }
                catch (Exception e)
                {
                    // Every failure inside the exchange, including the mismatch above, is wrapped
                    // in UserException with canId in the message and the original as inner
                    // exception.
                    throw new UserException(
                        string.Format(Texts.HcsiSerialNumberError, canId),
                        e
                    );
                }
            }
            else
            {
                throw new UserException(Texts.InvalidHcsiId);
            }
            return serialNumber;
        }

        private uint ReceiveJ1939SerialNumber(CanPortClass canPort)
        {
            uint serialNumber = 0;

            if (canId >= 0 && canId <= 253)
            {
                try
                {
                    // The request's low byte is 0, or 1 when the target is 0, so it never equals
                    // canId.
                    uint srcAddress = canId == 0 ? 0x01u : 0x00u;

                    // Example: canId 0x20 gives requestId 0x38EA2000 and responseId 0x38EEFF20;
                    // canId 0 gives requestId 0x38EA0001.
                    uint requestId = 0x38EA0000 | ((uint)(canId) << 8);
                    requestId |= srcAddress;

                    uint responseId = 0x38EEFF00 | ((uint)(canId));

                    ulong responseData;
                    int dataLength;

                    ulong requestData = 0x0EE00;
                    canPort.TransmitData(requestId, requestData, 3);
                    canPort.ReceiveData(responseId, out responseData, out dataLength);

                    // The number comes from the reply payload via BitCoding.Get(responseData, 0,
                    // 21), cast to uint.
                    serialNumber = (uint)BitCoding.Get(responseData, 0, 21);
                }
                catch (Exception e)
                {
                    throw new UserException(
                        string.Format(Texts.J1939SerialNumberError, canId),
                        e
                    );
                }
            }
            else
            {
                throw new UserException(Texts.InvalidJ1939Id);
            }

            return serialNumber;
        }

        private uint ReceiveCanOpenSerialNumber(CanPortClass canPort)
        {
            uint serialNumber = 0;

            // CanOpen accepts ids 1 to 127; 0 is rejected along with larger ids.
            if (canId >= 1 && canId <= 127)
            {
                try
                {
                    // Seriennummer
                    uint requestId = (uint)(0x600 + canId);
                    // Both identifiers are offset by the node id: canId 5 gives request 0x605 and
                    // reply 0x585.
                    uint responseId = (uint)(0x580 + canId);

                    ulong responseData;
                    int dataLength;

                    ulong requestData = 0x04101840;

                    canPort.TransmitData(requestId, requestData, 8);
                    canPort.ReceiveData(responseId, out responseData, out dataLength);

                    // The low byte of the reply is ignored, and bits 8 to 31 must equal 0x041018
                    // exactly. Only then is the number taken from responseData via BitCoding.Get
                    // with 32 and 32.
                    bool isValidData = (responseData & 0xFFFFFF00) == 0x04101800;

                    if (isValidData)
                    {
                        serialNumber = (uint)BitCoding.Get(responseData, 32, 32);
                    }

                    if (!isValidData)
                    {
                        throw new System.IO.InvalidDataException("Received data not valid.");
                    }
                }
                catch (Exception e)
                {
                    throw new UserException(
                        string.Format(Texts.CanOpenSerialNumberError, canId),
                        e
                    );
                }
            }
            else
            {
                throw new UserException(Texts.InvalidCanOpenId);
            }
            return serialNumber;
        }
    }
}
