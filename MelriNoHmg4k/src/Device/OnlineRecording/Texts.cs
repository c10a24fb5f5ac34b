namespace MelriNo.Hmg4k.Device.OnlineRecording {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelriNo.Hmg4k.Device.OnlineRecording.Texts", typeof(Texts).Assembly);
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
        ///   Looks up a localized string similar to to.
        /// </summary>
        internal static string CommonRangeTo {
            get {
                return ResourceManager.GetString("CommonRangeTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Channel.
        /// </summary>
        internal static string MvChannel {
            get {
                return ResourceManager.GetString("MvChannel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to disabled.
        /// </summary>
        internal static string MvRecEventDisabled {
            get {
                return ResourceManager.GetString("MvRecEventDisabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input I.
        /// </summary>
        internal static string MvRecEventInput0I {
            get {
                return ResourceManager.GetString("MvRecEventInput0I", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input J.
        /// </summary>
        internal static string MvRecEventInput1J {
            get {
                return ResourceManager.GetString("MvRecEventInput1J", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Begin condition.
        /// </summary>
        internal static string MvRecEventSetBeginCondition {
            get {
                return ResourceManager.GetString("MvRecEventSetBeginCondition", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to End condition.
        /// </summary>
        internal static string MvRecEventSetEndCondition {
            get {
                return ResourceManager.GetString("MvRecEventSetEndCondition", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Duration.
        /// </summary>
        internal static string MvRecStatusDuration {
            get {
                return ResourceManager.GetString("MvRecStatusDuration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trigger 1 or 2 or 3 or 4.
        /// </summary>
        internal static string MvRecTriggerOperation0 {
            get {
                return ResourceManager.GetString("MvRecTriggerOperation0", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trigger 1 and 2 and 3 and 4.
        /// </summary>
        internal static string MvRecTriggerOperation1 {
            get {
                return ResourceManager.GetString("MvRecTriggerOperation1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (Trigger 1 and 2) or (Trigger 3 and 4).
        /// </summary>
        internal static string MvRecTriggerOperation2 {
            get {
                return ResourceManager.GetString("MvRecTriggerOperation2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (Trigger 1 or 2) and (Trigger 3 or 4).
        /// </summary>
        internal static string MvRecTriggerOperation3 {
            get {
                return ResourceManager.GetString("MvRecTriggerOperation3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trigger 1 then 2 then 3 then 4.
        /// </summary>
        internal static string MvRecTriggerOperation4 {
            get {
                return ResourceManager.GetString("MvRecTriggerOperation4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recording is running.
        /// </summary>
        internal static string OrRecStatusRunning {
            get {
                return ResourceManager.GetString("OrRecStatusRunning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recording is stopped.
        /// </summary>
        internal static string OrRecStatusStopped {
            get {
                return ResourceManager.GetString("OrRecStatusStopped", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Waiting for the begin condition.
        /// </summary>
        internal static string OrRecStatusWaitForBegin {
            get {
                return ResourceManager.GetString("OrRecStatusWaitForBegin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Waiting until the end condition is no longer met.
        /// </summary>
        internal static string OrRecStatusWaitForNotEnd {
            get {
                return ResourceManager.GetString("OrRecStatusWaitForNotEnd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not triggered.
        /// </summary>
        internal static string OrStatusNotTriggered {
            get {
                return ResourceManager.GetString("OrStatusNotTriggered", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Triggered.
        /// </summary>
        internal static string OrStatusTriggered {
            get {
                return ResourceManager.GetString("OrStatusTriggered", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} channel with {1} records.
        /// </summary>
        internal static string RecInfoChannelRecords1 {
            get {
                return ResourceManager.GetString("RecInfoChannelRecords1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} channels with {1} records each.
        /// </summary>
        internal static string RecInfoChannelRecords2 {
            get {
                return ResourceManager.GetString("RecInfoChannelRecords2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to At {0}.
        /// </summary>
        internal static string RecInfoConditionTime {
            get {
                return ResourceManager.GetString("RecInfoConditionTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Conditions:.
        /// </summary>
        internal static string RecInfoEventConditions {
            get {
                return ResourceManager.GetString("RecInfoEventConditions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input {0} switches on.
        /// </summary>
        internal static string RecInfoEventDigitalDirection0On {
            get {
                return ResourceManager.GetString("RecInfoEventDigitalDirection0On", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input {0} switches off.
        /// </summary>
        internal static string RecInfoEventDigitalDirection1Off {
            get {
                return ResourceManager.GetString("RecInfoEventDigitalDirection1Off", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input {0} is on.
        /// </summary>
        internal static string RecInfoEventDigitalPosition0On {
            get {
                return ResourceManager.GetString("RecInfoEventDigitalPosition0On", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input {0} is off.
        /// </summary>
        internal static string RecInfoEventDigitalPosition1Off {
            get {
                return ResourceManager.GetString("RecInfoEventDigitalPosition1Off", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trigger.
        /// </summary>
        internal static string RecInfoEventTrigger {
            get {
                return ResourceManager.GetString("RecInfoEventTrigger", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trigger events:.
        /// </summary>
        internal static string RecInfoEventTriggerEvents {
            get {
                return ResourceManager.GetString("RecInfoEventTriggerEvents", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trigger operation.
        /// </summary>
        internal static string RecInfoEventTriggerOperation {
            get {
                return ResourceManager.GetString("RecInfoEventTriggerOperation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} rises above {1}.
        /// </summary>
        internal static string RecInfoEventValueDirection0Over {
            get {
                return ResourceManager.GetString("RecInfoEventValueDirection0Over", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} falls below {1}.
        /// </summary>
        internal static string RecInfoEventValueDirection1Under {
            get {
                return ResourceManager.GetString("RecInfoEventValueDirection1Under", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} is above {1}.
        /// </summary>
        internal static string RecInfoEventValuePosition0Over {
            get {
                return ResourceManager.GetString("RecInfoEventValuePosition0Over", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} is below {1}.
        /// </summary>
        internal static string RecInfoEventValuePosition1Under {
            get {
                return ResourceManager.GetString("RecInfoEventValuePosition1Under", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} enters the window {1} to {2}.
        /// </summary>
        internal static string RecInfoEventWindowDirection0Enter {
            get {
                return ResourceManager.GetString("RecInfoEventWindowDirection0Enter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} leaves the window {1} to {2}.
        /// </summary>
        internal static string RecInfoEventWindowDirection1Leave {
            get {
                return ResourceManager.GetString("RecInfoEventWindowDirection1Leave", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} is inside the window {1} to {2}.
        /// </summary>
        internal static string RecInfoEventWindowPosition0In {
            get {
                return ResourceManager.GetString("RecInfoEventWindowPosition0In", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} is outside the window {1} to {2}.
        /// </summary>
        internal static string RecInfoEventWindowPosition1Out {
            get {
                return ResourceManager.GetString("RecInfoEventWindowPosition1Out", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Channels.
        /// </summary>
        internal static string RecInfoHeadChannels {
            get {
                return ResourceManager.GetString("RecInfoHeadChannels", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        internal static string RecInfoHeadCommon {
            get {
                return ResourceManager.GetString("RecInfoHeadCommon", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Events.
        /// </summary>
        internal static string RecInfoHeadEvents {
            get {
                return ResourceManager.GetString("RecInfoHeadEvents", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Note.
        /// </summary>
        internal static string RecInfoHeadHint {
            get {
                return ResourceManager.GetString("RecInfoHeadHint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Triggered manually.
        /// </summary>
        internal static string RecInfoManualTrigger {
            get {
                return ResourceManager.GetString("RecInfoManualTrigger", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recorded with {0}.
        /// </summary>
        internal static string RecInfoRecordedWith {
            get {
                return ResourceManager.GetString("RecInfoRecordedWith", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Started at {0}.
        /// </summary>
        internal static string RecInfoStartedAt {
            get {
                return ResourceManager.GetString("RecInfoStartedAt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Triggered by time.
        /// </summary>
        internal static string RecInfoTimeTrigger {
            get {
                return ResourceManager.GetString("RecInfoTimeTrigger", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Triggered by trigger {0}.
        /// </summary>
        internal static string RecInfoTrigger {
            get {
                return ResourceManager.GetString("RecInfoTrigger", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Isochronous recording, sample rate {0}.
        /// </summary>
        internal static string RecInfoTypeIsochronous {
            get {
                return ResourceManager.GetString("RecInfoTypeIsochronous", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recording without time.
        /// </summary>
        internal static string RecInfoTypeNoTime {
            get {
                return ResourceManager.GetString("RecInfoTypeNoTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recording with time stamps.
        /// </summary>
        internal static string RecInfoTypeTimeStamps {
            get {
                return ResourceManager.GetString("RecInfoTypeTimeStamps", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A sensor reported an error during the recording..
        /// </summary>
        internal static string RecSensorError {
            get {
                return ResourceManager.GetString("RecSensorError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The recording was stopped by an error..
        /// </summary>
        internal static string RecordingError {
            get {
                return ResourceManager.GetString("RecordingError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 10 ms.
        /// </summary>
        internal static string CommonTimeSpanList01 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList01", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 20 ms.
        /// </summary>
        internal static string CommonTimeSpanList02 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList02", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 50 ms.
        /// </summary>
        internal static string CommonTimeSpanList03 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList03", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 100 ms.
        /// </summary>
        internal static string CommonTimeSpanList04 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList04", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 200 ms.
        /// </summary>
        internal static string CommonTimeSpanList05 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList05", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 250 ms.
        /// </summary>
        internal static string CommonTimeSpanList06 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList06", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 500 ms.
        /// </summary>
        internal static string CommonTimeSpanList07 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList07", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 s.
        /// </summary>
        internal static string CommonTimeSpanList08 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList08", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 2 s.
        /// </summary>
        internal static string CommonTimeSpanList09 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList09", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 3 s.
        /// </summary>
        internal static string CommonTimeSpanList10 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList10", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 4 s.
        /// </summary>
        internal static string CommonTimeSpanList11 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList11", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 5 s.
        /// </summary>
        internal static string CommonTimeSpanList12 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList12", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 6 s.
        /// </summary>
        internal static string CommonTimeSpanList13 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList13", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 8 s.
        /// </summary>
        internal static string CommonTimeSpanList14 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList14", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 10 s.
        /// </summary>
        internal static string CommonTimeSpanList15 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList15", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 12 s.
        /// </summary>
        internal static string CommonTimeSpanList16 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList16", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 15 s.
        /// </summary>
        internal static string CommonTimeSpanList17 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList17", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 20 s.
        /// </summary>
        internal static string CommonTimeSpanList18 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList18", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 25 s.
        /// </summary>
        internal static string CommonTimeSpanList19 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList19", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 30 s.
        /// </summary>
        internal static string CommonTimeSpanList20 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList20", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 35 s.
        /// </summary>
        internal static string CommonTimeSpanList21 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList21", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 40 s.
        /// </summary>
        internal static string CommonTimeSpanList22 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList22", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 45 s.
        /// </summary>
        internal static string CommonTimeSpanList23 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList23", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 50 s.
        /// </summary>
        internal static string CommonTimeSpanList24 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList24", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 min.
        /// </summary>
        internal static string CommonTimeSpanList25 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList25", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 2 min.
        /// </summary>
        internal static string CommonTimeSpanList26 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList26", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 5 min.
        /// </summary>
        internal static string CommonTimeSpanList27 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList27", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 10 min.
        /// </summary>
        internal static string CommonTimeSpanList28 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList28", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 30 min.
        /// </summary>
        internal static string CommonTimeSpanList29 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList29", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 h.
        /// </summary>
        internal static string CommonTimeSpanList30 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList30", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 6 h.
        /// </summary>
        internal static string CommonTimeSpanList31 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList31", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 12 h.
        /// </summary>
        internal static string CommonTimeSpanList32 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList32", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 d.
        /// </summary>
        internal static string CommonTimeSpanList33 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList33", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 7 d.
        /// </summary>
        internal static string CommonTimeSpanList34 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList34", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 25 d.
        /// </summary>
        internal static string CommonTimeSpanList35 {
            get {
                return ResourceManager.GetString("CommonTimeSpanList35", resourceCulture);
            }
        }
    }
}
