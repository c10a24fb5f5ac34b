namespace MelriNo.Hsi.Jobs.ZbeP1
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Texts {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Texts() {
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if ((resourceMan == null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelriNo.Hsi.Jobs.ZbeP1.Texts", typeof(Texts).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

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
		///   Looks up a localized string similar to The communication with ZBE P1 was not possible..
		/// </summary>
		internal static string ChjCommonError {
			get {
				return ResourceManager.GetString("ChjCommonError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Communication finished.
		/// </summary>
		internal static string ChjFinishProgress {
			get {
				return ResourceManager.GetString("ChjFinishProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ZBE P1 has rejected the command..
		/// </summary>
		internal static string ChjOtherCommandRunningError {
			get {
				return ResourceManager.GetString("ChjOtherCommandRunningError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Communicate with ZBE P1..
		/// </summary>
		internal static string ChjStartProgress {
			get {
				return ResourceManager.GetString("ChjStartProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The communication with ZBE P1 was not possible..
		/// </summary>
		internal static string ChjTimeoutError {
			get {
				return ResourceManager.GetString("ChjTimeoutError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The communication with ZBE P1 was not possible..
		/// </summary>
		internal static string CilCommonError {
			get {
				return ResourceManager.GetString("CilCommonError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Communication finished.
		/// </summary>
		internal static string CilFinishProgress {
			get {
				return ResourceManager.GetString("CilFinishProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ZBE P1 has rejected the command..
		/// </summary>
		internal static string CilOtherCommandRunningError {
			get {
				return ResourceManager.GetString("CilOtherCommandRunningError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Communicate with ZBE P1..
		/// </summary>
		internal static string CilStartProgress {
			get {
				return ResourceManager.GetString("CilStartProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The communication with ZBE P1 was not possible..
		/// </summary>
		internal static string CilTimeoutError {
			get {
				return ResourceManager.GetString("CilTimeoutError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ZBE P1 is not connected to the HPG 3K..
		/// </summary>
		internal static string ErrorDeviceNotConnectedToHpg3k {
			get {
				return ResourceManager.GetString("ErrorDeviceNotConnectedToHpg3k", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ZBE P1 is not connected..
		/// </summary>
		internal static string ErrorNoZbeP1 {
			get {
				return ResourceManager.GetString("ErrorNoZbeP1", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to 1. ZBE P1 is not connected to the HPG 3K.
		///2. Communication with ZBE HPG 3K is not possible..
		/// </summary>
		internal static string ErrorZbeP1Causes {
			get {
				return ResourceManager.GetString("ErrorZbeP1Causes", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The communication with ZBE P1 was not possible..
		/// </summary>
		internal static string RcjCommonError {
			get {
				return ResourceManager.GetString("RcjCommonError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Communication finished.
		/// </summary>
		internal static string RcjFinishProgress {
			get {
				return ResourceManager.GetString("RcjFinishProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Communicate with ZBE P1..
		/// </summary>
		internal static string RcjStartProgress {
			get {
				return ResourceManager.GetString("RcjStartProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The communication with ZBE P1 was not possible..
		/// </summary>
		internal static string RcjTimeoutError {
			get {
				return ResourceManager.GetString("RcjTimeoutError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Communication finished.
		/// </summary>
		internal static string RcsjFinishProgress {
			get {
				return ResourceManager.GetString("RcsjFinishProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Communicate with ZBE P1..
		/// </summary>
		internal static string RcsjStartProgress {
			get {
				return ResourceManager.GetString("RcsjStartProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The communication with ZBE P1 was not possible..
		/// </summary>
		internal static string RipjCommonError {
			get {
				return ResourceManager.GetString("RipjCommonError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ZBE P1 is not connected to the HPG 3K..
		/// </summary>
		internal static string RipjDeviceNotConnectedError {
			get {
				return ResourceManager.GetString("RipjDeviceNotConnectedError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Communication finished.
		/// </summary>
		internal static string RipjFinishProgress {
			get {
				return ResourceManager.GetString("RipjFinishProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The number of returned bytes does not match the requested data size..
		/// </summary>
		internal static string RipjReceiveDataSizeError {
			get {
				return ResourceManager.GetString("RipjReceiveDataSizeError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Communicate with ZBE P1..
		/// </summary>
		internal static string RipjStartProgress {
			get {
				return ResourceManager.GetString("RipjStartProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The communication with ZBE P1 was not possible..
		/// </summary>
		internal static string RipjTimeoutError {
			get {
				return ResourceManager.GetString("RipjTimeoutError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ZBE P1 is not available for communication..
		/// </summary>
		internal static string RipjZbeP1IsBusy {
			get {
				return ResourceManager.GetString("RipjZbeP1IsBusy", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to  (0x{0:X2})..
		/// </summary>
		internal static string StateCodeMask {
			get {
				return ResourceManager.GetString("StateCodeMask", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The communication with ZBE P1 was not possible..
		/// </summary>
		internal static string TipjCommonError {
			get {
				return ResourceManager.GetString("TipjCommonError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ZBE P1 is not connected to the HPG 3K..
		/// </summary>
		internal static string TipjDeviceNotConnectedError {
			get {
				return ResourceManager.GetString("TipjDeviceNotConnectedError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Communication finished.
		/// </summary>
		internal static string TipjFinishProgress {
			get {
				return ResourceManager.GetString("TipjFinishProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Communicate with ZBE P1..
		/// </summary>
		internal static string TipjStartProgress {
			get {
				return ResourceManager.GetString("TipjStartProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The communication with ZBE P1 was not possible..
		/// </summary>
		internal static string TipjTimeoutError {
			get {
				return ResourceManager.GetString("TipjTimeoutError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The number of bytes to transmit has to be greater than 0 and smaller than 254..
		/// </summary>
		internal static string TipjTransmitDataSizeError {
			get {
				return ResourceManager.GetString("TipjTransmitDataSizeError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ZBE P1 is not available for communication..
		/// </summary>
		internal static string TipjZbeP1IsBusy {
			get {
				return ResourceManager.GetString("TipjZbeP1IsBusy", resourceCulture);
			}
		}
	}
}
