namespace MelriNo.Recording.View
{
    /// <summary>Value scale states; numbers as RecordingViewConfigurationClass.Vs*.</summary>
    public enum ValueScalingColors
    {
        None = RecordingViewConfigurationClass.VsNone,
        Fit = RecordingViewConfigurationClass.VsFit,
        MinimalMax = RecordingViewConfigurationClass.VsMax,
    }

    /// <summary>Time scale states; numbers as RecordingViewConfigurationClass.Ts*.</summary>
    public enum TimeScalingColors
    {
        None = RecordingViewConfigurationClass.TsNone,
        Fit = RecordingViewConfigurationClass.TsFit,
    }

    /// <summary>Grid states; numbers as RecordingViewConfigurationClass.Gd*.</summary>
    public enum GridColors
    {
        None = RecordingViewConfigurationClass.GdNone,
        Fine = RecordingViewConfigurationClass.GdFine,
        Roughly = RecordingViewConfigurationClass.GdRoughly,
    }

    /// <summary>Common scale modes; numbers as RecordingViewConfigurationClass.Cm*.</summary>
    public enum CommonModeColors
    {
        None = RecordingViewConfigurationClass.CmSeparate,
        AllByRange = RecordingViewConfigurationClass.CmAllByRange,
        AllByUnit = RecordingViewConfigurationClass.CmAllByUnit,
        AllByRangeAndVisibility = RecordingViewConfigurationClass.CmVisibleByRange,
        AllByUnitAndVisibility = RecordingViewConfigurationClass.CmVisibleByUnit,
    }
}
