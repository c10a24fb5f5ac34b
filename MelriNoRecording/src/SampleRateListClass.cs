namespace MelriNo.Recording
{
    /// <summary>
    /// Helper Class for Valid Recording Sample rates
    /// </summary>
    public static class SampleRateListClass
    {
        public const int TicksPerSecond = 10000;
        private const long TicksPerMinute = TicksPerSecond * 60;
        private const long TicksPerHour = TicksPerMinute * 60;
        private const long TicksPerDay = TicksPerHour * 24;

        private static readonly long[] Ticks = {
            0,
            TicksPerSecond / 10000 * 1/*0.1ms*/,
            TicksPerSecond / 10000 * 2/*0.2ms*/,
            TicksPerSecond / 10000 * 5/*0.5ms*/,
            TicksPerSecond / 1000 * 1/*1ms*/, 
            TicksPerSecond / 1000 * 2/*2ms*/, 
            TicksPerSecond / 1000 * 5/*5ms*/, 
            TicksPerSecond / 100/*10ms*/, 
            TicksPerSecond / 50/*20ms*/,
            TicksPerSecond / 20/*50ms*/,
            TicksPerSecond / 10/*100ms*/,
            TicksPerSecond / 5/*200ms*/,
            TicksPerSecond / 2/*500ms*/,
            TicksPerSecond * 1/*1s*/, 
            TicksPerSecond * 2/*2s*/, 
            TicksPerSecond * 5/*5s*/, 
            TicksPerSecond * 10/*10s*/, 
            TicksPerSecond * 15/*15s*/, 
            TicksPerSecond * 30/*30s*/,
            TicksPerMinute * 1/*1min*/, 
            TicksPerMinute * 2/*2min*/, 
            TicksPerMinute * 5/*5min*/,
            TicksPerMinute * 10/*10min*/,
            TicksPerMinute * 15/*15min*/,
            TicksPerMinute * 30/*30min*/,
            TicksPerHour * 1/*1h*/,
            TicksPerHour * 2/*2h*/,
            TicksPerHour * 4/*4h*/,
            TicksPerHour * 8/*8h*/,
            TicksPerHour * 12/*12h*/,
            TicksPerDay/*1 day*/,
            TicksPerDay * 2/*2 days*/,
            TicksPerDay * 3/*3 days*/,
            TicksPerDay * 7/*7 days*/,
            TicksPerDay * 14/*14 days*/,
            TicksPerDay * 28/*28 days*/
        };

        public const int Count = 36; 
        public static long GetTicks(int index) {
            return Ticks[index];
        }
    }
}
