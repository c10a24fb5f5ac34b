/*
 * Holds a token as a number and a position, both 16-bit signed values.
 */
namespace MelriNo.Recording.VirtualChannel
{
    public struct TokenStruct
    {
        public short Number;
        public short Position;
    }
}
