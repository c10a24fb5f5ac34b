/*
 * The list of time spans that the recording settings of the HMG 4000 select by index: sample
 * rates, maximum durations and zoom ranges all store an index 1 .. 35 into this one list. The
 * texts CommonTimeSpanList01 .. 35 name the same spans.
 */
namespace MelriNo.Hmg4k.Device
{
    /// <summary>
    /// Time spans selected by index in the recording settings.
    /// </summary>
    public static class TimeListClass
    {
        /// <summary>
        /// Ticks per millisecond (a tick is 1/10000 s).
        /// </summary>
        private const long Ms = 10;

        /// <summary>
        /// Ticks per second.
        /// </summary>
        private const long S = 1000 * Ms;

        /// <summary>
        /// The time spans in ticks; index 0 is unused.
        /// </summary>
        private static readonly long[] ticks =
        {
            0,
            10 * Ms, 20 * Ms, 50 * Ms, 100 * Ms, 200 * Ms, 250 * Ms, 500 * Ms,
            1 * S, 2 * S, 3 * S, 4 * S, 5 * S, 6 * S, 8 * S, 10 * S, 12 * S, 15 * S, 20 * S, 25 * S,
            30 * S, 35 * S, 40 * S, 45 * S, 50 * S, 60 * S,
            120 * S, 300 * S, 600 * S, 1800 * S, 3600 * S, 6 * 3600 * S, 12 * 3600 * S,
            86400 * S, 7 * 86400 * S, 25 * 86400 * S
        };

        /// <summary>
        /// Returns the time span of a list index.
        /// </summary>
        /// <param name="index">The index [1 .. 35].</param>
        /// <returns>The time span in ticks (1/10000 s).</returns>
        public static long GetTicks(int index)
        {
            return ticks[index];
        }
    }
}
