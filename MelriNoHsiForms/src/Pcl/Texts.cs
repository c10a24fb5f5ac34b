namespace MelriNo.Hsi.Pcl {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Texts {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Texts() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Hsi.Pcl.Texts", typeof(Texts).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Found devices
        /// </summary>
        internal static string FddCaption {
            get {
                return ResourceManager.GetString("FddCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose the device to connect:
        /// </summary>
        internal static string FddInfo {
            get {
                return ResourceManager.GetString("FddInfo", resourceCulture);
            }
        }
    }
}
