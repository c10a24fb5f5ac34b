using System;
using System.IO;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Production;
using MelriNo.Ports;

namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// Switches a CAN sensor (CANopen, J1939 or HCSI) to HSI over the serial CAN port of the
    /// connection, until its next reset. The request carries the same key (0x365E7894) as the
    /// switch to the boot loader (SwitchToBootloaderJobClass), with the HSI command: CANopen writes
    /// object 0x50BB, subindex 1 (temporary) or 2 (permanent); J1939 and HCSI send command 0xE1
    /// (temporary) or 0xE2 (permanent). The variant (1 or 2) goes in the byte above the command;
    /// the device acknowledges with the request's low word.
    /// </summary>
    public class SwitchTemporaryToHsiJobClass : JobClass
    {
        private readonly byte identifier;
        private readonly CanProtocolEnum canProtocol;
        private readonly int variant;
        private readonly bool permanent;

        public SwitchTemporaryToHsiJobClass(DeviceClass device, byte identifier, CanProtocolEnum canProtocol, int variant)
            : this(device, identifier, canProtocol, variant, false)
        {
        }

        protected SwitchTemporaryToHsiJobClass(DeviceClass device, byte identifier, CanProtocolEnum canProtocol, int variant, bool permanent)
            : base(device)
        {
            this.identifier = identifier;
            this.canProtocol = canProtocol;
            this.variant = variant;
            this.permanent = permanent;
        }

        public override void ExecuteEmbeddedBp(MelriNo.Hsi.Connection.BpConnectionClass connection)
        {
            if (!(connection.Port is SerialCanPortClass))
            {
                throw new InvalidOperationException("Device has no connection with serial can port");
            }
            CanPortClass canPort = ((SerialCanPortClass)connection.Port).CanPort;
            progressValue = 0.0f;
            progressText = Texts.SwitchingToHsi;

            uint requestId;
            uint responseId;
            ulong command;
            switch (canProtocol)
            {
                case CanProtocolEnum.CanOpen:
                    requestId = 0x600u + identifier;
                    responseId = 0x580u + identifier;
                    command = 0x0050BB23u | ((ulong)(permanent ? 2 : 1) << 24);
                    break;
                case CanProtocolEnum.J1939:
                    int destination = (identifier == 0) ? 1 : 0;
                    requestId = (uint)(0x20EF0000 | (identifier << 8) | destination);
                    responseId = (uint)(0x20EF0000 | identifier | (destination << 8));
                    command = permanent ? 0xE2u : 0xE1u;
                    break;
                case CanProtocolEnum.Hcsi:
                    requestId = 0x30000000;
                    responseId = 0x20000000;
                    command = permanent ? 0xE2u : 0xE1u;
                    break;
                default:
                    throw new NotSupportedException("Protocol not supported.");
            }
            if (canProtocol != CanProtocolEnum.CanOpen)
            {
                command |= (ulong)(byte)variant << 8;
            }
            try
            {
                canPort.TransmitData(requestId, 0x365E789400000000 | command, 8);
                ulong receiveData;
                int count;
                canPort.ReceiveData(responseId, out receiveData, out count);
                if ((receiveData & 0xFFFFFFFF) != (command & 0xFFFFFFFF))
                {
                    throw new InvalidDataException("Received data not valid.");
                }
            }
            catch (Exception ex)
            {
                throw new UserException(string.Format(Texts.SwitchToHsiError, identifier), ex);
            }
            progressValue = 1.0f;
        }
    }

    /// <summary>
    /// Switches a CAN sensor to HSI for good (see SwitchTemporaryToHsiJobClass).
    /// </summary>
    public class SwitchPermanentToHsiJobClass : SwitchTemporaryToHsiJobClass
    {
        public SwitchPermanentToHsiJobClass(DeviceClass device, byte identifier, CanProtocolEnum canProtocol, int variant)
            : base(device, identifier, canProtocol, variant, true)
        {
        }
    }
}
