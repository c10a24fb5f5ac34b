namespace MelriNo.Connection.Forms {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelriNo.Connection.Forms.Texts", typeof(Texts).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CaptionBaudrate {
            get {
                return ResourceManager.GetString("CaptionBaudrate", resourceCulture);
            }
        }
        
        internal static string CaptionConnectionKind {
            get {
                return ResourceManager.GetString("CaptionConnectionKind", resourceCulture);
            }
        }
        
        internal static string CaptionConnectionSettings {
            get {
                return ResourceManager.GetString("CaptionConnectionSettings", resourceCulture);
            }
        }
        
        internal static string CaptionHartPreambleLength {
            get {
                return ResourceManager.GetString("CaptionHartPreambleLength", resourceCulture);
            }
        }
        
        internal static string CaptionPcanAdapter {
            get {
                return ResourceManager.GetString("CaptionPcanAdapter", resourceCulture);
            }
        }
        
        internal static string CaptionPcanBaudRate {
            get {
                return ResourceManager.GetString("CaptionPcanBaudRate", resourceCulture);
            }
        }
        
        internal static string CaptionPort {
            get {
                return ResourceManager.GetString("CaptionPort", resourceCulture);
            }
        }
        
        internal static string CaptionUartDataBits {
            get {
                return ResourceManager.GetString("CaptionUartDataBits", resourceCulture);
            }
        }
        
        internal static string CaptionUartParity {
            get {
                return ResourceManager.GetString("CaptionUartParity", resourceCulture);
            }
        }
        
        internal static string CaptionUartStopBits {
            get {
                return ResourceManager.GetString("CaptionUartStopBits", resourceCulture);
            }
        }
        
        internal static string TitelSerialCan {
            get {
                return ResourceManager.GetString("TitelSerialCan", resourceCulture);
            }
        }
        
        internal static string TitleCanHcsip {
            get {
                return ResourceManager.GetString("TitleCanHcsip", resourceCulture);
            }
        }
        
        internal static string TitleComPort {
            get {
                return ResourceManager.GetString("TitleComPort", resourceCulture);
            }
        }
        
        internal static string TitleCommon {
            get {
                return ResourceManager.GetString("TitleCommon", resourceCulture);
            }
        }
        
        internal static string TitleHartModem {
            get {
                return ResourceManager.GetString("TitleHartModem", resourceCulture);
            }
        }
        
        internal static string TitleZbeP1 {
            get {
                return ResourceManager.GetString("TitleZbeP1", resourceCulture);
            }
        }
        
        internal static string ToolTipHartPreamble {
            get {
                return ResourceManager.GetString("ToolTipHartPreamble", resourceCulture);
            }
        }
        
        internal static string ToolTipPcanAdapterBaudRate {
            get {
                return ResourceManager.GetString("ToolTipPcanAdapterBaudRate", resourceCulture);
            }
        }
        
        internal static string ToolTipPcanDllMissing {
            get {
                return ResourceManager.GetString("ToolTipPcanDllMissing", resourceCulture);
            }
        }
    }
}
