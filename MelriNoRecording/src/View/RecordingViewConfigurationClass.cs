/*
 * Holds the display settings of one recording view as plain integers, and saves them to or loads
 * them from the application's INI settings. The integer states are chosen from the groups of
 * constants below, where each Count constant is one past the highest state of its group. The two
 * settings methods select the given section first and then use keys built from a prefix, so
 * several views can share one section.
 */
using MelriNo.Io;

namespace MelriNo.Recording.View
{
	public class RecordingViewConfigurationClass
	{
		#region Value Scale States

		public const int VsNone = 0;
		public const int VsFit  = 1;
		public const int VsMax  = 2;
		public const int VsCount = 3;

		/// <summary>
		/// Holds one of the Vs constants, but the setter accepts any integer.
		/// </summary>
		public int ValueScaling{get;set;}

		#endregion

		#region Time Scale States

		public const int TsNone = 0;
        public const int TsFit = 1;
		public const int TsCount = 2;

		public int TimeScaling{get;set;}

		#endregion

		#region Grid States

		public const int GdNone		= 0;
		public const int GdFine		= 1;
		public const int GdRoughly  = 2;
		public const int GdCount	= 3;

		public int Grid{get;set;}

		#endregion

		#region Common Modi

		public const int CmSeparate			= 0;
		public const int CmAllByRange		= 1;
		public const int CmAllByUnit		= 2;
		public const int CmVisibleByRange	= 3;
		public const int CmVisibleByUnit	= 4;
		public const int CmCount			= 5;

		public int CommonMode{get;set;}

		#endregion
		
		public const int RnValues = 0;
		public const int RnTime = 1;
		public const int RnValuesAndTime = 2;
		public const int RnCount = 3;

		#region Table Reverse
		public bool TableReverseOrder{get;set;}
		#endregion

		/// <summary>
		/// Section selection must come first, because the writes that follow go to whatever section
		/// is currently selected. The prefix keeps keys apart, so "A" gives keys such as
		/// "AValueScaling".
		/// </summary>
		public void WriteToApplicationSettings(string sectionName, string prefix)
		{
			ApplicationSettings.Ini.SelectSection(sectionName);

			ApplicationSettings.Ini.WriteInt32(prefix+"ValueScaling", ValueScaling);
			ApplicationSettings.Ini.WriteInt32(prefix+"TimeScaling", TimeScaling);
			ApplicationSettings.Ini.WriteInt32(prefix+"Grid", Grid);
			ApplicationSettings.Ini.WriteInt32(prefix+"CommonMode", CommonMode);
			ApplicationSettings.Ini.WriteBoolean(prefix+"TableReverseOrder", TableReverseOrder);
		}

		/// <summary>
		/// Keys that are missing fall back to 0, which means VsNone, TsNone, GdNone and CmSeparate,
		/// and to false for the table order. Stored values are taken as read, with no check against
		/// the Count constants.
		/// </summary>
		public void ReadFromApplicationSettings(string sectionName, string prefix)
		{
			ApplicationSettings.Ini.SelectSection(sectionName);

			ValueScaling = ApplicationSettings.Ini.ReadInt32(prefix+"ValueScaling", 0);
			TimeScaling = ApplicationSettings.Ini.ReadInt32(prefix+"TimeScaling", 0);
			Grid = ApplicationSettings.Ini.ReadInt32(prefix+"Grid", 0);
			CommonMode = ApplicationSettings.Ini.ReadInt32(prefix+"CommonMode", 0);
			TableReverseOrder = ApplicationSettings.Ini.ReadBoolean(prefix+"TableReverseOrder", false);
		}
	}
}
