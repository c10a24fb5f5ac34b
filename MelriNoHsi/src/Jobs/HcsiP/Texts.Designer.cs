namespace MelriNo.Hsi.Jobs.HcsiP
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
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelriNo.Hsi.Jobs.HcsiP.Texts", typeof(Texts).Assembly);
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
		///   Looks up a localized string similar to The device test ID could not be set on all instances..
		/// </summary>
		internal static string DeviceTestIdError {
			get {
				return ResourceManager.GetString("DeviceTestIdError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The device test ID could not be saved non-volatile..
		/// </summary>
		internal static string DeviceTestIdError1 {
			get {
				return ResourceManager.GetString("DeviceTestIdError1", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The device test ID is not writeable..
		/// </summary>
		internal static string DeviceTestIdError2 {
			get {
				return ResourceManager.GetString("DeviceTestIdError2", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The Embedded Bootloader could not be started. There could be another update action in progress..
		/// </summary>
		internal static string EnableBootloaderError {
			get {
				return ResourceManager.GetString("EnableBootloaderError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The Embedded Bootloader could not be started because the component is not capable of switching to it..
		/// </summary>
		internal static string EnableBootloaderError1 {
			get {
				return ResourceManager.GetString("EnableBootloaderError1", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The Embedded Bootloader could not be started because the component state caused by another update action, but the indentification is set to a wrong procedure identification..
		/// </summary>
		internal static string EnableBootloaderError2 {
			get {
				return ResourceManager.GetString("EnableBootloaderError2", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The Embedded Bootloader was successfully started..
		/// </summary>
		internal static string EnableBootloaderFinishProgress {
			get {
				return ResourceManager.GetString("EnableBootloaderFinishProgress", resourceCulture);
			}
		}
		
		internal static string EnableBootloaderStartProgress {
			get {
				return ResourceManager.GetString("EnableBootloaderStartProgress", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The instance number will be checked..
		/// </summary>
		internal static string IdentifyingDeviceInstance {
			get {
				return ResourceManager.GetString("IdentifyingDeviceInstance", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The device test ID will be checked..
		/// </summary>
		internal static string IdentifyingDeviceTestId {
			get {
				return ResourceManager.GetString("IdentifyingDeviceTestId", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The HCSI-P server will be identified..
		/// </summary>
		internal static string IdentifyingUpdate {
			get {
				return ResourceManager.GetString("IdentifyingUpdate", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to A hard-reset will be requested for all instances..
		/// </summary>
		internal static string RequestingHardReset {
			get {
				return ResourceManager.GetString("RequestingHardReset", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to A soft-reset will be requested for all instances..
		/// </summary>
		internal static string RequestingSoftReset {
			get {
				return ResourceManager.GetString("RequestingSoftReset", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Errors occured during reset of the device test ID for the following components:
		///{0}.
		/// </summary>
		internal static string ResetDeviceTestIdError {
			get {
				return ResourceManager.GetString("ResetDeviceTestIdError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The device test ID will be resetted..
		/// </summary>
		internal static string ResettingDeviceTestId {
			get {
				return ResourceManager.GetString("ResettingDeviceTestId", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Errors occured during set of the device test ID for the following components:
		///{0}.
		/// </summary>
		internal static string SetDeviceTestIdError {
			get {
				return ResourceManager.GetString("SetDeviceTestIdError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The device test ID will be set for all instances..
		/// </summary>
		internal static string SettingDeviceTestId {
			get {
				return ResourceManager.GetString("SettingDeviceTestId", resourceCulture);
			}
		}
	}
}
