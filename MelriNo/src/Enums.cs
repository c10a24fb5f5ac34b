namespace MelriNo
{
    /// <summary>
    /// Answer of a message box. The numbers equal System.Windows.Forms.DialogResult, so the two
    /// can be cast into each other. The lower-case, OK and Positive names are aliases used by
    /// other parts.
    /// </summary>
    public enum MessageResultEnum
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7,

        none = None,
        ok = Ok,
        OK = Ok,
        Positive = Ok,
        cancel = Cancel,
        abort = Abort,
        retry = Retry,
        ignore = Ignore,
        yes = Yes,
        no = No,
    }

    /// <summary>
    /// Button set of a message box.
    /// </summary>
    public enum MessageButtonsEnum
    {
        Ok,
        OkCancel,
        Abort,
        AbortRetry,
        AbortRetryIgnore,
        YesNoCancel,
        YesNo,
        RetryCancel,
    }

    /// <summary>
    /// Icon of a message box.
    /// </summary>
    public enum MessageIconEnum
    {
        Nothing,
        Error,
        Warning,
        Information,
        Question,
    }

    /// <summary>
    /// Formats of floating point numbers (see FormatExtensions).
    /// </summary>
    public enum FloatFormatEnum
    {
        FixDecimals,
        MaxDecimals,
        Significants,
        Scientific,
        Auto,
    }

    /// <summary>
    /// Formats of time spans (see FormatExtensions.FormatTimeSpan). The recording part's time view
    /// indexes its automatic format table (11 rows) with these numbers, so all values stay below 11.
    /// The recording names are aliases of the format with the same meaning: Ss seconds, Mss/Mmss/mss/
    /// Mmmmss/mmmmss minutes and seconds, Hmmss/Hhmmss/HMS hours, minutes and seconds, Dhhmmss/
    /// Ddhhmmss days to seconds.
    /// </summary>
    public enum TimeSpanFormatEnum
    {
        Millis = 0,
        Seconds = 1,
        Minutes = 2,
        MinutesSeconds = 3,
        Hours = 4,
        HoursMinutes = 5,
        HoursMinutesSeconds = 6,
        Days = 7,
        DaysHours = 8,
        DaysHoursMinutes = 9,
        DaysHoursMinutesSeconds = 10,

        TotalMilliseconds = Millis,
        Ss = Seconds,
        Time = Seconds,
        mss = MinutesSeconds,
        Mss = MinutesSeconds,
        Mmss = MinutesSeconds,
        Mmmmss = MinutesSeconds,
        mmmmss = MinutesSeconds,
        Hmmss = HoursMinutesSeconds,
        Hhmmss = HoursMinutesSeconds,
        HMS = HoursMinutesSeconds,
        HourMinSec = HoursMinutesSeconds,
        hms_ms = HoursMinutesSeconds,
        TimeAsClock = HoursMinutesSeconds,
        ShortTime = HoursMinutesSeconds,
        Dhhmmss = DaysHoursMinutesSeconds,
        Ddhhmmss = DaysHoursMinutesSeconds,
        DdHhMmSs = DaysHoursMinutesSeconds,
        TimeStamp = DaysHoursMinutesSeconds,
    }

    /// <summary>
    /// Formats of date/time values (see FormatExtensions). Default, NoMilli, DateTime3 and
    /// dd_MM_yyyy_HH_mm_ss are aliases of DateTime, Hhmmss of Time.
    /// </summary>
    public enum DateTimeFormatEnum
    {
        Date,
        Time,
        DateTime,

        Default = DateTime,
        NoMilli = DateTime,
        dd_MM_yyyy_HH_mm_ss = DateTime,
        DateTime3 = DateTime,
        Hhmmss = Time,
    }

    /// <summary>
    /// Replacement characters for the Base64 values 62 and 63 (see Base64Class).
    /// </summary>
    public enum Base64Enum
    {
        None,
        DotMinus,
        DotUnderscore,
        ExclamationMarkMinus,
        MinusUnderscore,
        PlusMinus,
        UnderscoreColon,
        UnderscoreMinus,
    }

    /// <summary>
    /// Row order of an ITable.
    /// </summary>
    public enum SortModeEnum
    {
        None,
        Ascending,
        Descending,

        none = None,
    }

    /// <summary>
    /// Checksum kind of a firmware segment.
    /// </summary>
    public enum CrcTypeEnum
    {
        None = 0,
        Crc16 = 1,
        Crc32 = 2,
    }
}
