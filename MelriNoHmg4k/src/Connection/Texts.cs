namespace MelriNo.Hmg4k.Connection {
	using System.CodeDom.Compiler;
	using System.Resources;
	using System.Diagnostics;
	using System.Globalization;
	using System.ComponentModel;

	/// <summary>
	///   Ein stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
	/// </summary>
	[GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[DebuggerNonUserCodeAttribute()]
	internal class Texts {

		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		internal Texts() {
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					ResourceManager temp = new ResourceManager("MelriNo.Hmg4k.Connection.Texts", typeof(Texts).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		internal static string Dez {
			get {
				return ResourceManager.GetString("Dez", resourceCulture);
			}
		}

		internal static string DezExtension {
			get {
				return ResourceManager.GetString("DezExtension", resourceCulture);
			}
		}

		internal static string Hex {
			get {
				return ResourceManager.GetString("Hex", resourceCulture);
			}
		}

		internal static string HexConverterError {
			get {
				return ResourceManager.GetString("HexConverterError", resourceCulture);
			}
		}

		internal static string HexExtension {
			get {
				return ResourceManager.GetString("HexExtension", resourceCulture);
			}
		}

		internal static string ManualEntryVersionError {
			get {
				return ResourceManager.GetString("ManualEntryVersionError", resourceCulture);
			}
		}

		internal static string MsgUserAbort {
			get {
				return ResourceManager.GetString("MsgUserAbort", resourceCulture);
			}
		}

		internal static string ReceiveErrNoValidAnswer {
			get {
				return ResourceManager.GetString("ReceiveErrNoValidAnswer", resourceCulture);
			}
		}

		internal static string ReceiveErrTimeout {
			get {
				return ResourceManager.GetString("ReceiveErrTimeout", resourceCulture);
			}
		}

		internal static string ReceiveErrUnexpected {
			get {
				return ResourceManager.GetString("ReceiveErrUnexpected", resourceCulture);
			}
		}

		internal static string TransmitErrTimeoutDeviceNotAvailable {
			get {
				return ResourceManager.GetString("TransmitErrTimeoutDeviceNotAvailable", resourceCulture);
			}
		}

		internal static string TransmitErrUnknown {
			get {
				return ResourceManager.GetString("TransmitErrUnknown", resourceCulture);
			}
		}
	}
}
