using System;
using System.Diagnostics.CodeAnalysis;

namespace MelriNo.HmgWin 
{
	/// <summary>
	/// Provides a list of language definitions. In this project it is used for the HMG 4000.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName", Justification="Hour glass hack is not necessary."),
	Flags]
	public enum LanguageEnum 
	{
		/// <summary>
		/// English.
		/// </summary>
		English = 1,
		/// <summary>
		/// German.
		/// </summary>
		German = 2,
		/// <summary>
		/// Frensh.
		/// </summary>
		Frensh = 4
	}
}
