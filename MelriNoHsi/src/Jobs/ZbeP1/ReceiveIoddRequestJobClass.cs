/*
 * Adds a Parameter name to an IoLink parameter read and fixes the base job name to
 * "ReceiveIoddRequest". ReceiveIoLinkParametersJobClass uses that name as the result key.
 */
namespace MelriNo.Hsi.Jobs.ZbeP1
{
    public class ReceiveIoddRequestJobClass : ReceiveIoLinkParameterJobClass
    {
        public string Parameter { get; private set; }

        public ReceiveIoddRequestJobClass(Device.DeviceClass device, ushort index, byte subIndex, string parameter) : base(device, index, subIndex, "ReceiveIoddRequest") 
        {
            Parameter = parameter;
        }
    }
}
