/*
 * Tells whether an IoElementEnum value addresses a single bit: the five Bit members return true
 * and any other value returns false.
 */
namespace MelriNo.Hsi.Production
{
    public static class IoElementHelper
    {
        public static bool IsBitElement(this IoElementEnum ioElement)
        {
            switch (ioElement)
            {
                case IoElementEnum.InputPortsBit:
                case IoElementEnum.OutputPortsBit:
                case IoElementEnum.ButtonBit:
                case IoElementEnum.LedBit:
                case IoElementEnum.FlagsBit:
                    return true;
                default:
                    return false;
            }
        }
    }
}
