namespace MelriNo.Hmg4k.Device {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelriNo.Hmg4k.Device.Texts", typeof(Texts).Assembly);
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
        ///   Looks up a localized string similar to Id.
        /// </summary>
        internal static string MvInformationId {
            get {
                return ResourceManager.GetString("MvInformationId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        internal static string MvInformationName {
            get {
                return ResourceManager.GetString("MvInformationName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Measuring range.
        /// </summary>
        internal static string MvInformationRange {
            get {
                return ResourceManager.GetString("MvInformationRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} to {1} {2}.
        /// </summary>
        internal static string MvInformationRangeMask {
            get {
                return ResourceManager.GetString("MvInformationRangeMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Measured values.
        /// </summary>
        internal static string MvdCaption {
            get {
                return ResourceManager.GetString("MvdCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Online recording.
        /// </summary>
        internal static string MvdRecordingState {
            get {
                return ResourceManager.GetString("MvdRecordingState", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start recording.
        /// </summary>
        internal static string MvdStartRecording {
            get {
                return ResourceManager.GetString("MvdStartRecording", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manual trigger.
        /// </summary>
        internal static string MvdManualTrigger {
            get {
                return ResourceManager.GetString("MvdManualTrigger", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stop recording.
        /// </summary>
        internal static string MvdStopRecording {
            get {
                return ResourceManager.GetString("MvdStopRecording", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware update.
        /// </summary>
        internal static string DudCaption {
            get {
                return ResourceManager.GetString("DudCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Load firmware file...
        /// </summary>
        internal static string DudLoad {
            get {
                return ResourceManager.GetString("DudLoad", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No HMG 4000 is connected; a file can be chosen, the update needs a connected device.
        /// </summary>
        internal static string DudNoDevice {
            get {
                return ResourceManager.GetString("DudNoDevice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Verify the transferred firmware.
        /// </summary>
        internal static string DudVerify {
            get {
                return ResourceManager.GetString("DudVerify", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update device.
        /// </summary>
        internal static string DudUpdate {
            get {
                return ResourceManager.GetString("DudUpdate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The firmware update was transferred and activated successfully.
        /// </summary>
        internal static string DudUpdateSuccessful {
            get {
                return ResourceManager.GetString("DudUpdateSuccessful", resourceCulture);
            }
        }
    }
}
