/*
 * Finds the baud rate at which a CAN device answers on the serial-CAN port, together with the node
 * id it answers with. ExecuteEmbeddedBp closes and reopens the port at each rate from
 * CanBaudrateClass.CanBaudRates, then runs the probe for the protocol chosen at construction. The
 * first probe that returns true stops the loop, and its rate is recorded in Baudrate. Each probe
 * writes Id from a device reply, then checks a variant-specific answer against the variant given
 * at construction. Probes turn timeouts into false, so the next rate is tried.
 */
using System;
using MelriNo.Hsi.Production;
using MelriNo.Ports;

namespace MelriNo.Hsi.Jobs
{
    public class SearchCanDeviceBaudrateJobClass : MultiJobClass
    {
        private PortSettingsClass portSettings;
        private readonly ProtocolEnum protocol;
        /// <summary>
        /// Selects which answer the probes expect; the constructor allows only 1 and 2.
        /// </summary>
        private readonly int variant;
        /// <summary>
        /// Reflects only the probe at the last rate tried. Id can be set by a probe that later
        /// fails, and Baudrate is written only on success, so read both only when Found is true.
        /// </summary>
        public bool Found { get; private set; }
        public byte Id { get; private set; }

        public int Baudrate { get; private set; }

        /// <summary>
        /// Constructor for searching a can device on the active port.
        /// </summary>
        /// <param name="portSettings">PortSettings with Protocol Can settings.</param>
        /// <param name="protocol">Protocol</param>
        /// <param name="variant">Protocol variant</param>
        public SearchCanDeviceBaudrateJobClass(
            Device.DeviceClass device,
            PortSettingsClass portSettings,
            ProtocolEnum protocol,
            int variant
        )
            : base(device)
        {
            // Only Variant 1, 2 are supported at the moment
            if (!(variant == 1 || variant == 2))
            {
                throw new ArgumentException("Only 1 and 2 are allowed for $" + nameof(variant), nameof(variant));
            }

            // Only CanOpen, J1939 and Hcsi have a probe; any other protocol is rejected here, so
            // ExecuteEmbeddedBp always has one to run.
            switch (protocol)
            {
                case ProtocolEnum.CanOpen:
                case ProtocolEnum.J1939:
                case ProtocolEnum.Hcsi:
                    break;
                default:
                    throw new ArgumentException("Invalid value for " + nameof(protocol), nameof(protocol));
            }

            this.portSettings = portSettings;
            this.protocol = protocol;
            this.variant = variant;
        }

        /// <summary>
        /// Sucht active CAN-Geräte mit Can-Adapter
        /// </summary>
        public override void ExecuteEmbeddedBp(Connection.BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.SearchingCanDevice;

            if (connection == null)
            {
                throw new InvalidOperationException("Device has no connection");
            }

            if (!(connection.Port is SerialCanPortClass))
            {
                throw new InvalidOperationException(
                    "Device has no connection with serial can port"
                );
            }

            SerialCanPortClass serialCanPort = device.Connection.Port as SerialCanPortClass;
            CanPortClass canPort = serialCanPort.CanPort;

            progressValue = 0.2f;

            bool res = false;

            // Baudrate absuchen
            for (int i = 0; i < CanBaudrateClass.CanBaudRates.Length; i++)
            {
                // Port kurz zurücksetzen, Baudrate einstellen und öffnen
                canPort.Close();
                // The rate is written into the stored portSettings before Open uses it; after a
                // failed search it holds the last rate in the list.
                portSettings.PcanBaudRate = CanBaudrateClass.CanBaudRates[i];
                canPort.Open(portSettings);

                switch (protocol)
                {
                    case ProtocolEnum.CanOpen:
                        res = SearchCanOpenDevice(canPort);
                        break;
                    case ProtocolEnum.J1939:
                        res = SearchJ1939Device(canPort);
                        break;
                    case ProtocolEnum.Hcsi:
                        res = SearchHcsiDevice(canPort);
                        break;
                }

                if (res)
                {
                    Baudrate = portSettings.PcanBaudRate;
                    break;
                }
            }

            progressValue = 1.0f;
            Found = res;
        }

        private bool SearchCanOpenDevice(CanPortClass canPort)
        {
            bool deviceFound = false;
            uint rtuCobId = 0x600;
            uint txSdoCobId = 0x580;

            ulong responseData;
            int dataLength;

            // The port's own timeout is saved so the finally block can restore it after using 60
            // during the probe.
            int timeout = canPort.ReadWriteTimeout;

            try
            {
                canPort.ReadWriteTimeout = 60;

                // Nmt (Set to preoperational)
                canPort.TransmitData(0, 0x80, 2);

                // Set to intialisation request
                canPort.TransmitData(0x7E5u, 260, 8);
                canPort.TransmitData(0x7E5u, 94, 8);

                canPort.ReceiveData(
                    0x7E4u,
                    out responseData,
                    out dataLength
                );

                // Only a reply whose low byte is 94, the value just sent, counts as an answer.
                deviceFound = (byte)responseData == 94;
                if (deviceFound)
                {
                    // Byte 1 of the reply is the node id, so 0x055E gives Id 5. A value of 0xFF
                    // instead triggers a second query, and Id 1 is used if that reply's low 16
                    // bits equal 0x0011 (273 & 0xFF).
                    byte requestId = (byte)(responseData >> 8);
                    if (requestId != 0xFF)
                    {
                        Id = requestId;
                        deviceFound = true;
                    }
                    else
                    {
                        canPort.TransmitData(0x7E5u, 273, 8);
                        canPort.ReceiveData(
                            0x7E4u,
                            out responseData,
                            out dataLength
                        );
                        deviceFound = (responseData & 0xFFFF) == (273 & 0xFF);
                        if (deviceFound)
                        {
                            // test canopen id 1
                            Id = 1;
                        }
                    }
                }

                // Switch to waiting state
                canPort.TransmitData(0x7E5u, 0x04, 8);

                if (deviceFound)
                {
                    bool correctIdReceived = false;

                    if (variant == 2)
                    {
                        // Variant 2 addresses the node just found: Id 5 moves the identifiers to
                        // 0x605 and 0x585, while variant 1 keeps 0x600 and 0x580.
                        rtuCobId += Id;
                        txSdoCobId += Id;
                        canPort.TransmitData(rtuCobId, 0x68F579D10150BA23, 8);
                        canPort.ReceiveData(txSdoCobId, out responseData, out dataLength);
                        // The whole 64-bit reply must equal the constant, so any additional
                        // payload bytes make the check fail.
                        correctIdReceived = responseData == 0x0150BA60;
                    }
                    else if (variant == 1)
                    {
                        canPort.TransmitData(rtuCobId, 0x00495348005FEE23, 8);
                        canPort.ReceiveData(txSdoCobId, out responseData, out dataLength);
                        correctIdReceived = responseData == 0x005FEE60;
                    }
                    else
                    {
                        throw new ArgumentException("Only 1 and 2 are allowed for $" + nameof(variant), nameof(variant));
                    }

                    deviceFound = correctIdReceived;
                }
            }
            catch (TimeoutException)
            {
                // A timeout anywhere in the probe means no device at this rate; other exceptions
                // leave the method and end the search.
                deviceFound = false;
            }
            finally
            {
                // The 0x04 frame is sent again on every exit, including after a timeout, before
                // the saved timeout is restored.
                canPort.TransmitData(0x7E5u, 0x04, 8);

                canPort.ReadWriteTimeout = timeout;
            }

            return deviceFound;
        }

        private bool SearchJ1939Device(CanPortClass canPort)
        {
            bool deviceFound = false;

            try
            {
                ulong data;
                uint id;
                int dataLength;

                uint responseIdFilter = 0x38EEFF00;
                canPort.InternalReset();

                canPort.TransmitData(0x38EAFF00, 0xEE00u, 3);

                // The broadcast reply is received with 0xFFFFFF00 and the filter 0x38EEFF00, and
                // its identifier supplies the node address stored in Id.
                canPort.ReceiveData(out id, 0xFFFFFF00u, responseIdFilter, out data, out dataLength);

                // A fixed 300 ms pause separates the broadcast reply from the directed exchanges
                // below.
                System.Threading.Thread.Sleep(300);

                Id = (byte)BitCoding.Get(id, 0, 8);

                bool correctIdReceived = false;

                uint srcAddress = Id == 0 ? 0x01u : 0x00u;
                uint requestIdentifier = 0x38EF0000 | ((uint)Id << 8);
                requestIdentifier |= srcAddress;
                // Example: Id 0x21 gives request 0x38EF2100 and reply filter 0x38EF0021; Id 0
                // switches the source to 1, giving 0x38EF0001 and 0x38EF0100.
                responseIdFilter = 0x38EF0000u | Id;
                responseIdFilter |= (srcAddress << 8);

                try
                {
                    data = 0x7469646500000165;
                    canPort.TransmitData(requestIdentifier, data, 8);
                    canPort.ReceiveData(responseIdFilter, out data, out dataLength);
                    // Each reply must equal the expected value in full: first 0x165, then 0x1F1
                    // for variant 2 or 0x1DE for variant 1.
                    correctIdReceived = data == 0x165;
                    if (correctIdReceived)
                    {
                        if (variant == 2)
                        {
                            data = 0x68F579D1000001F1;
                            canPort.TransmitData(requestIdentifier, data, 8);
                            canPort.ReceiveData(responseIdFilter, out data, out dataLength);
                            correctIdReceived = data == 0x1F1;
                        }
                        else if (variant == 1)
                        {
                            data = 0x00495348000001DE;
                            canPort.TransmitData(requestIdentifier, data, 8);
                            canPort.ReceiveData(responseIdFilter, out data, out dataLength);
                            correctIdReceived = data == 0x1DE;
                        }
                        else
                        {
                            throw new ArgumentException("Only 1 and 2 are allowed for $" + nameof(variant), nameof(variant));
                        }
                    }
                }
                catch (TimeoutException)
                {
                }
                // A timeout in the directed exchanges leaves correctIdReceived false. A timeout
                // while waiting for the broadcast reply is caught by the outer handler and also
                // yields false.
                deviceFound = correctIdReceived;
            }
            catch (TimeoutException)
            {
            }

            return deviceFound;
        }

        private bool SearchHcsiDevice(CanPortClass canPort)
        {
            bool deviceFound = false;

            uint id;
            ulong rdData;
            int dataLength;
            uint id1 = 0x30000000u;

            // The probe request is sent before the try, so only timeouts from the receives below
            // are caught.
            canPort.TransmitData(id1, 0, 8);
            try
            {
                canPort.ReceiveData(
                    out id,
                    0xFF000000u,
                    0x20000000u,
                    out rdData,
                    out dataLength
                );

                // Byte 1 of the first reply payload becomes Id; for example, rdData 0x0700 gives
                // Id 7.
                Id = (byte)(rdData >> 8);

                bool deviceCorrect = false;

                // Look for variant V1 or V2
                try
                {
                    ulong data = 0x68F579D1000000F1;
                    canPort.TransmitData(id1, data, 8);
                    canPort.ReceiveData(
                        out id,
                        0xFF000000u,
                        0x20000000u,
                        out rdData,
                        out dataLength
                    );

                    // The variant is told by the reply to the second request: exactly 0xF1 means
                    // variant 2, no reply within the timeout means variant 1, and any other reply
                    // fails for both.
                    deviceCorrect = rdData == 0xF1;
                    if (deviceCorrect && variant == 2)
                    {
                        deviceFound = true;
                    }
                }
                catch (TimeoutException)
                {
                    if (variant == 1)
                    {
                        deviceFound = true;
                    }
                }
            }
            catch (TimeoutException)
            {
            }

            return deviceFound;
        }
    }
}
