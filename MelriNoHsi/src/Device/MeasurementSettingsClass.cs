using System.Linq;
using static MelriNo.Io.ApplicationSettings;


namespace MelriNo.Hsi.Device
{
	/// \brief Overall configuration of the measurement view.
	/// 
	public class MeasurementSettingsClass
	{
		/// \brief Initializes a new instance of class MeasurementSettingsClass.
		///
		public MeasurementSettingsClass()
		{
			ShowBars = false;
			ShowMinMaxValues = false;
			// The constructor default is M, the same value a missing entry on read gives, so a fresh
			// object and one read from an empty section agree.
			PanelIllustration = PanelIllustrationEnum.M;
		}

		/// \brief true if the GUI must contain the minimum and maximum values for ranges.
		/// 
		public bool ShowMinMaxValues { get; set; }

		/// \brief true if the GUI must include bars that indicate the process values relative to the ranges.
		/// 
		public bool ShowBars { get; set; }

		/// \brief The panel illustration method.
		/// 
		public PanelIllustrationEnum PanelIllustration { get; set; }

		// METHODS ================================================================================
		/// \brief Write the object properties as application setting.
		/// \param sectionName Destination ini sections name.
		/// \param prefix Prefix is added to the named destination item as needed.
		/// \remark The ini file section must not be active when this method is called.
		public void WriteToApplicationSettings(string sectionName, string prefix)
		{
			// See remark in method comments.
			Ini.SelectSection(sectionName);
			// The keys written here must match the names read in ReadFromApplicationSettings,
			// including the prefix, or saved values fall back to defaults.
			Ini.WriteEnum<PanelIllustrationEnum>(prefix + "PanelIllustration", PanelIllustration);
			Ini.WriteBoolean(prefix + "ShowMinMaxValues", ShowMinMaxValues);
			Ini.WriteBoolean(prefix + "ShowBars", ShowBars);
		}

		/// \brief Reads measurement settings from the application settings file.
		/// \param sectionName Section name within ini file that defines the source item.
		/// \param prefix Prefix is stripped from the named source item as needed.
		/// \remark The ini file section must not be active when this method is called.
		/// \remark The method uses the default value for each setting that is not present.
		public void ReadFromApplicationSettings(string sectionName, string prefix)
		{
			// See remark in method comments.
			Ini.SelectSection(sectionName);
			PanelIllustration = Ini.ReadEnum<PanelIllustrationEnum>(prefix + "PanelIllustration", PanelIllustrationEnum.M);
			ShowMinMaxValues = Ini.ReadBoolean(prefix + "ShowMinMaxValues", false);
			ShowBars = Ini.ReadBoolean(prefix + "ShowBars", false);
		}
	}
}
