namespace MelriNo.HmgWin.CanTools
{
    #region 'using'

    using System;

    #endregion 'using'

    /// <summary>
    /// Functionality for CanTrace based on can4-z3.
    /// </summary>
    public static class CanTraceUtilities
    {
        #region const

        /// <summary>Time in days from 1.1.1984 to 1.1.2000.</summary>
        private static ushort DaysFrom84to00 = 5844;

        /// <summary>Days in a century.</summary>
        private static uint DaysPerCentury = 36525;

        /// <summary>Number of millisecond per day.</summary>
        private static uint MillisPerDay = 86400000;

        #endregion const

        /// <summary>
        /// Determines whether [is can trace extension] [the specified extension].
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>
        /// 	<c>true</c> if [is can trace extension] [the specified extension]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCanTraceExtension(string extension)
        {
            bool result = false;
            // Case and leading dot are ignored, so ".HECTF" and "hectf" both match.
            extension = extension.ToLower().Trim();
            if (extension.StartsWith("."))
            {
                extension = extension.Substring(1);
            }
            if (extension == "hectf")
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Decodes the millisecond and days in CanFestival time format
        /// to a DateTime Object.
        /// </summary>
        /// <param name="millis">Time in from midnight in Milliseconds.</param>
        /// <param name="days">Days since 1.1.1984.</param>
        /// <param name="dateTime">The date.</param>
        /// <returns>Determines, whether a year 2100 problem has occured.</returns>
        public static bool DecodeDateTime(uint millis, ushort days, ref DateTime dateTime)
        {
            bool result = true;
            // Values above one day are clamped to exactly one day and reported as false.
            if (millis > MillisPerDay)
            {
                millis = MillisPerDay;
                result = false;
            }
            dateTime = dateTime.AddMilliseconds(millis);
            uint idays = days;
            // Days before 2000 are clamped to 0, so the date never falls before the start date.
            if (idays >= DaysFrom84to00) { idays = idays - DaysFrom84to00; }
            else { idays = 0; }
            // Values of a century or more are clamped to the last day of the century and reported
            // as false.
            if (idays >= DaysPerCentury)
            {
                idays = DaysPerCentury - 1;
                result = false;
            }
            dateTime = dateTime.AddDays(idays);
            return result;
        }

    }
}
