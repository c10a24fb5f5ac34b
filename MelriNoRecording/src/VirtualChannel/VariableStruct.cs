/*
 * Holds a variable reference as a port and a channel, both 16-bit signed values.
 */
namespace MelriNo.Recording.VirtualChannel
{
    public struct VariableStruct
    {
        public short Port;
        public short Channel;
    }
}
