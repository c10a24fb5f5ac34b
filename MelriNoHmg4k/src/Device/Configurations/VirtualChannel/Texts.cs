namespace MelriNo.Hmg4k.Device.Configurations.VirtualChannel {
	using System.CodeDom.Compiler;
	using System.Resources;
	using System.Diagnostics;
	using System.Globalization;
	using System.ComponentModel;

	/// <summary>
	///   Ein stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
	/// </summary>
	[GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[DebuggerNonUserCodeAttribute()]
	internal class Texts {
		
		private static ResourceManager resourceMan;
		
		private static CultureInfo resourceCulture;

		internal Texts() {
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					ResourceManager temp = new ResourceManager("MelriNo.Hmg4k.Device.Configurations.VirtualChannel.Texts", typeof(Texts).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		internal static string VcFormulaEmpty {
			get {
				return ResourceManager.GetString("VcFormulaEmpty", resourceCulture);
			}
		}
		
		internal static string VcGeneralError {
			get {
				return ResourceManager.GetString("VcGeneralError", resourceCulture);
			}
		}
		
		internal static string VcVariableNotExists {
			get {
				return ResourceManager.GetString("VcVariableNotExists", resourceCulture);
			}
		}
	}
}
