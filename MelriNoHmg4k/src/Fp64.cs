/*
 * Checks on Double values as they are entered and shown with a number of decimals.
 */
namespace MelriNo.Hmg4k
{
    using System;

    /// <summary>
    /// Helpers for Double values.
    /// </summary>
    public static class Fp64
    {
        /// <summary>
        /// Checks whether a value shown with the given decimals has more than 10 significant
        /// digits, e.g. 12345678.901 with 3 decimals (11 digits).
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="decimals">The number of decimals the value is shown with.</param>
        /// <returns>True if more than 10 digits are needed, false otherwise.</returns>
        public static bool HasMoreThan10SignificantDigits(double value, int decimals)
        {
            return Math.Abs(Math.Round(value * Math.Pow(10, decimals))) >= 1e10;
        }
    }
}
