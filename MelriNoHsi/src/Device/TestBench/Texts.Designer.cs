namespace MelriNo.Hsi.Device.TestBench {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Texts {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Texts() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelriNo.Hsi.Device.TestBench.Texts", typeof(Texts).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungssuchen, die diese stark typisierte Ressourcenklasse verwenden.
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Current ähnelt.
        /// </summary>
        internal static string Current {
            get {
                return ResourceManager.GetString("Current", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler in Display-Name erhalten. ähnelt.
        /// </summary>
        internal static string DisplayErrorMessage {
            get {
                return ResourceManager.GetString("DisplayErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte Parameter Display-Name. ähnelt.
        /// </summary>
        internal static string DoubleNameErrorDetailsDisplay {
            get {
                return ResourceManager.GetString("DoubleNameErrorDetailsDisplay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte Parameter EnterKeyDirect. ähnelt.
        /// </summary>
        internal static string DoubleNameErrorDetailsEnterKey {
            get {
                return ResourceManager.GetString("DoubleNameErrorDetailsEnterKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte Parameter FlagBytes. ähnelt.
        /// </summary>
        internal static string DoubleNameErrorDetailsFlagBytes {
            get {
                return ResourceManager.GetString("DoubleNameErrorDetailsFlagBytes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte Parameter Methoden. ähnelt.
        /// </summary>
        internal static string DoubleNameErrorDetailsFunctions {
            get {
                return ResourceManager.GetString("DoubleNameErrorDetailsFunctions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte Parameter InputBytes. ähnelt.
        /// </summary>
        internal static string DoubleNameErrorDetailsInputBytes {
            get {
                return ResourceManager.GetString("DoubleNameErrorDetailsInputBytes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte Parameter InputChannels. ähnelt.
        /// </summary>
        internal static string DoubleNameErrorDetailsInputChannels {
            get {
                return ResourceManager.GetString("DoubleNameErrorDetailsInputChannels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte Parameter KeyCodes. ähnelt.
        /// </summary>
        internal static string DoubleNameErrorDetailsKeyCodes {
            get {
                return ResourceManager.GetString("DoubleNameErrorDetailsKeyCodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte Parameter LED. ähnelt.
        /// </summary>
        internal static string DoubleNameErrorDetailsLed {
            get {
                return ResourceManager.GetString("DoubleNameErrorDetailsLed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte Parameter OutputChannels. ähnelt.
        /// </summary>
        internal static string DoubleNameErrorDetailsOutputChannels {
            get {
                return ResourceManager.GetString("DoubleNameErrorDetailsOutputChannels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte Parameter OutputPorts. ähnelt.
        /// </summary>
        internal static string DoubleNameErrorDetailsOutputPorts {
            get {
                return ResourceManager.GetString("DoubleNameErrorDetailsOutputPorts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte Parameter Parameter. ähnelt.
        /// </summary>
        internal static string DoubleNameErrorDetailsParameters {
            get {
                return ResourceManager.GetString("DoubleNameErrorDetailsParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doppelte Parameter Selections. ähnelt.
        /// </summary>
        internal static string DoubleNameErrorDetailsSelections {
            get {
                return ResourceManager.GetString("DoubleNameErrorDetailsSelections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einige Parameter besitzen den gleichen Namen, Display-Name, EnthkeyDirect, oder KeyCode ähnelt.
        /// </summary>
        internal static string DoubleNameErrorMessage {
            get {
                return ResourceManager.GetString("DoubleNameErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IO-XML-Datei {0} nicht gefunden ähnelt.
        /// </summary>
        internal static string IoXmlFileNotFound {
            get {
                return ResourceManager.GetString("IoXmlFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MA ähnelt.
        /// </summary>
        internal static string MA {
            get {
                return ResourceManager.GetString("MA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Max ähnelt.
        /// </summary>
        internal static string Max {
            get {
                return ResourceManager.GetString("Max", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Median ähnelt.
        /// </summary>
        internal static string Median {
            get {
                return ResourceManager.GetString("Median", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Middle ähnelt.
        /// </summary>
        internal static string Middle {
            get {
                return ResourceManager.GetString("Middle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Min ähnelt.
        /// </summary>
        internal static string Min {
            get {
                return ResourceManager.GetString("Min", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Modal ähnelt.
        /// </summary>
        internal static string Modal {
            get {
                return ResourceManager.GetString("Modal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler in bool-Parameter {1}. ähnelt.
        /// </summary>
        internal static string ParseBoolError {
            get {
                return ResourceManager.GetString("ParseBoolError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Q1 ähnelt.
        /// </summary>
        internal static string Q1 {
            get {
                return ResourceManager.GetString("Q1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Q3 ähnelt.
        /// </summary>
        internal static string Q3 {
            get {
                return ResourceManager.GetString("Q3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die S ähnelt.
        /// </summary>
        internal static string S {
            get {
                return ResourceManager.GetString("S", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Span ähnelt.
        /// </summary>
        internal static string Span {
            get {
                return ResourceManager.GetString("Span", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Name ähnelt.
        /// </summary>
        internal static string TheName {
            get {
                return ResourceManager.GetString("TheName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Time ähnelt.
        /// </summary>
        internal static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
    }
}
