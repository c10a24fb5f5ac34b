namespace MelriNo.Hsi.Device {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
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
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Hsi.Device.Texts", typeof(Texts).Assembly);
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
        ///   Looks up a localized string similar to Boot loader.
        /// </summary>
        internal static string DeviceModeBootLoader {
            get {
                return ResourceManager.GetString("DeviceModeBootLoader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware.
        /// </summary>
        internal static string DeviceModeFirmware {
            get {
                return ResourceManager.GetString("DeviceModeFirmware", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid device id "{0}".
        /// </summary>
        internal static string InvalidDeviceId {
            get {
                return ResourceManager.GetString("InvalidDeviceId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Material {0}  Serial {1}{2}.
        /// </summary>
        internal static string SignatureFormat {
            get {
                return ResourceManager.GetString("SignatureFormat", resourceCulture);
            }
        }
    }
}
