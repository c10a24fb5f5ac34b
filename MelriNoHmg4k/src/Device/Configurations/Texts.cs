namespace MelriNo.Hmg4k.Device.Configurations {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Texts {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Texts() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelriNo.Hmg4k.Device.Configurations.Texts", typeof(Texts).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to HSI sensor.
        /// </summary>
        internal static string AnalogHsiSensor0 {
            get {
                return ResourceManager.GetString("AnalogHsiSensor0", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to HSI pressure sensor.
        /// </summary>
        internal static string AnalogHsiSensor1 {
            get {
                return ResourceManager.GetString("AnalogHsiSensor1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to HSI temperature sensor.
        /// </summary>
        internal static string AnalogHsiSensor2 {
            get {
                return ResourceManager.GetString("AnalogHsiSensor2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to HSI flow sensor.
        /// </summary>
        internal static string AnalogHsiSensor3 {
            get {
                return ResourceManager.GetString("AnalogHsiSensor3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to HSI.
        /// </summary>
        internal static string AsHsi {
            get {
                return ResourceManager.GetString("AsHsi", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pt100.
        /// </summary>
        internal static string AsPt100 {
            get {
                return ResourceManager.GetString("AsPt100", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pt1000.
        /// </summary>
        internal static string AsPt1000 {
            get {
                return ResourceManager.GetString("AsPt1000", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} to {1} {2}.
        /// </summary>
        internal static string AsSignalMask {
            get {
                return ResourceManager.GetString("AsSignalMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to mA.
        /// </summary>
        internal static string AsUnitCurrent {
            get {
                return ResourceManager.GetString("AsUnitCurrent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to V.
        /// </summary>
        internal static string AsUnitVoltage {
            get {
                return ResourceManager.GetString("AsUnitVoltage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to at {0}.
        /// </summary>
        internal static string AtTimeMask {
            get {
                return ResourceManager.GetString("AtTimeMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANopen PDO.
        /// </summary>
        internal static string CanChannelSettingsCanOpenPdo {
            get {
                return ResourceManager.GetString("CanChannelSettingsCanOpenPdo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CANopen SDO.
        /// </summary>
        internal static string CanChannelSettingsCanOpenSdo {
            get {
                return ResourceManager.GetString("CanChannelSettingsCanOpenSdo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid CAN channel settings..
        /// </summary>
        internal static string CanChannelSettingsError {
            get {
                return ResourceManager.GetString("CanChannelSettingsError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extended frame.
        /// </summary>
        internal static string CanChannelSettingsFtExtended {
            get {
                return ResourceManager.GetString("CanChannelSettingsFtExtended", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Standard frame.
        /// </summary>
        internal static string CanChannelSettingsFtStandard {
            get {
                return ResourceManager.GetString("CanChannelSettingsFtStandard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to J1939.
        /// </summary>
        internal static string CanChannelSettingsJ1939 {
            get {
                return ResourceManager.GetString("CanChannelSettingsJ1939", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The lower value has more than 10 significant digits..
        /// </summary>
        internal static string CommonInputErrorLower10SignificantDigits {
            get {
                return ResourceManager.GetString("CommonInputErrorLower10SignificantDigits", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The lower value is out of range..
        /// </summary>
        internal static string CommonInputErrorSpanLowerValue {
            get {
                return ResourceManager.GetString("CommonInputErrorSpanLowerValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The upper value is out of range..
        /// </summary>
        internal static string CommonInputErrorSpanUpperValue {
            get {
                return ResourceManager.GetString("CommonInputErrorSpanUpperValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The upper value has more than 10 significant digits..
        /// </summary>
        internal static string CommonInputErrorUpper10SignificantDigits {
            get {
                return ResourceManager.GetString("CommonInputErrorUpper10SignificantDigits", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internal error..
        /// </summary>
        internal static string CommonInternalError {
            get {
                return ResourceManager.GetString("CommonInternalError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cycle switch-off time.
        /// </summary>
        internal static string CycleSwitchOffTime {
            get {
                return ResourceManager.GetString("CycleSwitchOffTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cycle switch-on time.
        /// </summary>
        internal static string CycleSwitchOnTime {
            get {
                return ResourceManager.GetString("CycleSwitchOnTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cycle time.
        /// </summary>
        internal static string CycleTime {
            get {
                return ResourceManager.GetString("CycleTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Advanced recording.
        /// </summary>
        internal static string DpAdvancedRecording {
            get {
                return ResourceManager.GetString("DpAdvancedRecording", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Digital state.
        /// </summary>
        internal static string DpDigitalState {
            get {
                return ResourceManager.GetString("DpDigitalState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Frequency.
        /// </summary>
        internal static string DpFrequencyRecording {
            get {
                return ResourceManager.GetString("DpFrequencyRecording", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pulse count.
        /// </summary>
        internal static string DpPulseCount {
            get {
                return ResourceManager.GetString("DpPulseCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PWM duty factor.
        /// </summary>
        internal static string DpPwmDutyFactor {
            get {
                return ResourceManager.GetString("DpPwmDutyFactor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Switched off.
        /// </summary>
        internal static string DpSwitchedOff {
            get {
                return ResourceManager.GetString("DpSwitchedOff", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to h.
        /// </summary>
        internal static string DpTuHour {
            get {
                return ResourceManager.GetString("DpTuHour", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to min.
        /// </summary>
        internal static string DpTuMinutes {
            get {
                return ResourceManager.GetString("DpTuMinutes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to s.
        /// </summary>
        internal static string DpTuSeconds {
            get {
                return ResourceManager.GetString("DpTuSeconds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hz.
        /// </summary>
        internal static string DpUnitFuHz {
            get {
                return ResourceManager.GetString("DpUnitFuHz", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to l/min.
        /// </summary>
        internal static string DpUnitFuLpm {
            get {
                return ResourceManager.GetString("DpUnitFuLpm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to rpm.
        /// </summary>
        internal static string DpUnitFuRpm {
            get {
                return ResourceManager.GetString("DpUnitFuRpm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to USgpm.
        /// </summary>
        internal static string DpUnitFuUsgpm {
            get {
                return ResourceManager.GetString("DpUnitFuUsgpm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to %.
        /// </summary>
        internal static string DpUnitPmPwm {
            get {
                return ResourceManager.GetString("DpUnitPmPwm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to enters.
        /// </summary>
        internal static string EnterWindow {
            get {
                return ResourceManager.GetString("EnterWindow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid settings..
        /// </summary>
        internal static string ErrorInvalidSettings {
            get {
                return ResourceManager.GetString("ErrorInvalidSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No entry selected..
        /// </summary>
        internal static string ErrorNoEntrySelected {
            get {
                return ResourceManager.GetString("ErrorNoEntrySelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to End condition.
        /// </summary>
        internal static string EsEndConditionShort {
            get {
                return ResourceManager.GetString("EsEndConditionShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to not repeating.
        /// </summary>
        internal static string EsRepeatingInfo0 {
            get {
                return ResourceManager.GetString("EsRepeatingInfo0", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to repeating endlessly.
        /// </summary>
        internal static string EsRepeatingInfo1 {
            get {
                return ResourceManager.GetString("EsRepeatingInfo1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to repeating {0} times.
        /// </summary>
        internal static string EsRepeatingInfo2 {
            get {
                return ResourceManager.GetString("EsRepeatingInfo2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start condition.
        /// </summary>
        internal static string EsStartConditionShort {
            get {
                return ResourceManager.GetString("EsStartConditionShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manual trigger.
        /// </summary>
        internal static string EsTriggerManualShort {
            get {
                return ResourceManager.GetString("EsTriggerManualShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trigger {0}.
        /// </summary>
        internal static string EsTriggerShort {
            get {
                return ResourceManager.GetString("EsTriggerShort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No events.
        /// </summary>
        internal static string EvEventsNone {
            get {
                return ResourceManager.GetString("EvEventsNone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to falls below.
        /// </summary>
        internal static string FallTo {
            get {
                return ResourceManager.GetString("FallTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} to {1} {2}.
        /// </summary>
        internal static string HsiSensorSettingsMask {
            get {
                return ResourceManager.GetString("HsiSensorSettingsMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to leaves.
        /// </summary>
        internal static string LeaveWindow {
            get {
                return ResourceManager.GetString("LeaveWindow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Measurement threshold.
        /// </summary>
        internal static string MeasurementBorders {
            get {
                return ResourceManager.GetString("MeasurementBorders", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Measurement window.
        /// </summary>
        internal static string MeasurementWindow {
            get {
                return ResourceManager.GetString("MeasurementWindow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The lower value must be less than the upper value..
        /// </summary>
        internal static string MrErrorLowerGreaterEqualUpper {
            get {
                return ResourceManager.GetString("MrErrorLowerGreaterEqualUpper", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} to {1}.
        /// </summary>
        internal static string MrMask {
            get {
                return ResourceManager.GetString("MrMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No sensor found.
        /// </summary>
        internal static string NoSensorFoundError {
            get {
                return ResourceManager.GetString("NoSensorFoundError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Point in time.
        /// </summary>
        internal static string PointInTime {
            get {
                return ResourceManager.GetString("PointInTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pulses.
        /// </summary>
        internal static string Pulses {
            get {
                return ResourceManager.GetString("Pulses", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A channel used by an event is not available..
        /// </summary>
        internal static string RcSettingsErrorChannelNotAvailable {
            get {
                return ResourceManager.GetString("RcSettingsErrorChannelNotAvailable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The recording exceeds the maximum size. Reduce the duration or the number of channels..
        /// </summary>
        internal static string RcSettingsErrorMaxSizeExceeded {
            get {
                return ResourceManager.GetString("RcSettingsErrorMaxSizeExceeded", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There is no active channel..
        /// </summary>
        internal static string RcSettingsErrorNoChannels {
            get {
                return ResourceManager.GetString("RcSettingsErrorNoChannels", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The recording has too few records. Increase the duration or the sample rate..
        /// </summary>
        internal static string RcSettingsErrorRecordCountToLow {
            get {
                return ResourceManager.GetString("RcSettingsErrorRecordCountToLow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to With more than 10 channels the sample rate must be slower..
        /// </summary>
        internal static string RcSettingsErrorSampleRate10 {
            get {
                return ResourceManager.GetString("RcSettingsErrorSampleRate10", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to With more than 20 channels the sample rate must be slower..
        /// </summary>
        internal static string RcSettingsErrorSampleRate20 {
            get {
                return ResourceManager.GetString("RcSettingsErrorSampleRate20", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to With more than 50 channels the sample rate must be slower..
        /// </summary>
        internal static string RcSettingsErrorSampleRate50 {
            get {
                return ResourceManager.GetString("RcSettingsErrorSampleRate50", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to With virtual channels the sample rate must be 100 ms or slower..
        /// </summary>
        internal static string RcSettingsErrorSampleRateVirtual {
            get {
                return ResourceManager.GetString("RcSettingsErrorSampleRateVirtual", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The zoom range is larger than the recording duration..
        /// </summary>
        internal static string RcSettingsErrorZoomRangeToLarge {
            get {
                return ResourceManager.GetString("RcSettingsErrorZoomRangeToLarge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The zoom range is too small for the sample rate..
        /// </summary>
        internal static string RcSettingsErrorZoomRangeToSmall {
            get {
                return ResourceManager.GetString("RcSettingsErrorZoomRangeToSmall", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recording.
        /// </summary>
        internal static string RcSettingsFileName {
            get {
                return ResourceManager.GetString("RcSettingsFileName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recordings.
        /// </summary>
        internal static string RcSettingsFolder {
            get {
                return ResourceManager.GetString("RcSettingsFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The event time is invalid..
        /// </summary>
        internal static string ReErrorEventDateTime {
            get {
                return ResourceManager.GetString("ReErrorEventDateTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The value is out of the measuring range..
        /// </summary>
        internal static string ReErrorValueOutOfRange {
            get {
                return ResourceManager.GetString("ReErrorValueOutOfRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The channel of the event is not active..
        /// </summary>
        internal static string ReEventErrorChannelNotVisible {
            get {
                return ResourceManager.GetString("ReEventErrorChannelNotVisible", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Begin and end condition must not be the same..
        /// </summary>
        internal static string ReEventSetBeginEndErrorHint {
            get {
                return ResourceManager.GetString("ReEventSetBeginEndErrorHint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to rises above.
        /// </summary>
        internal static string RiseTo {
            get {
                return ResourceManager.GetString("RiseTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Triggers are not possible in log mode..
        /// </summary>
        internal static string RtErrorNoTriggerAtLog {
            get {
                return ResourceManager.GetString("RtErrorNoTriggerAtLog", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No trigger.
        /// </summary>
        internal static string RtTriggerNone {
            get {
                return ResourceManager.GetString("RtTriggerNone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} active channels.
        /// </summary>
        internal static string ScActiveChannelsMask {
            get {
                return ResourceManager.GetString("ScActiveChannelsMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No active channel.
        /// </summary>
        internal static string ScNoActiveChannel {
            get {
                return ResourceManager.GetString("ScNoActiveChannel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to One active channel.
        /// </summary>
        internal static string ScOneActiveChannel {
            get {
                return ResourceManager.GetString("ScOneActiveChannel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Switched off.
        /// </summary>
        internal static string SwitchedOff {
            get {
                return ResourceManager.GetString("SwitchedOff", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to , falling edge.
        /// </summary>
        internal static string SwitchingDirectionFalling {
            get {
                return ResourceManager.GetString("SwitchingDirectionFalling", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to , rising edge.
        /// </summary>
        internal static string SwitchingDirectionRising {
            get {
                return ResourceManager.GetString("SwitchingDirectionRising", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} {1} {2}.
        /// </summary>
        internal static string ThresholdTrendRangeMask {
            get {
                return ResourceManager.GetString("ThresholdTrendRangeMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Total switch-off time.
        /// </summary>
        internal static string TotalSwitchOffTimes {
            get {
                return ResourceManager.GetString("TotalSwitchOffTimes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Total switch-on time.
        /// </summary>
        internal static string TotalSwitchOnTimes {
            get {
                return ResourceManager.GetString("TotalSwitchOnTimes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input {0}.
        /// </summary>
        internal static string TriggerSwitchMask {
            get {
                return ResourceManager.GetString("TriggerSwitchMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No formula.
        /// </summary>
        internal static string VcNoFormula {
            get {
                return ResourceManager.GetString("VcNoFormula", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Switched off.
        /// </summary>
        internal static string VcSwitchedOff {
            get {
                return ResourceManager.GetString("VcSwitchedOff", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} {1} to {2} {3}.
        /// </summary>
        internal static string WindowTrendRangeMask {
            get {
                return ResourceManager.GetString("WindowTrendRangeMask", resourceCulture);
            }
        }
    }
}
