/*
 * Holds a fixed list of CAN baud rates, ordered from fastest to slowest.
 */
namespace MelriNo.Ports
{
    public static class CanBaudrateClass
    {
        public static readonly int[] CanBaudRates = new[] { 1000, 800, 500, 250, 125, 100, 50, 20, 10 };
    }
}
