using System;

namespace MelriNo
{
	public static class CsvParserClass
	{
		/// <summary>
		/// Empty fields are dropped, so "a,,b" counts as 2. The whole string is trimmed, but the
		/// parts are not. A null string throws.
		/// </summary>
		public static int CountCsvValues(char delimiter, string csvString)
		{
			//***  count count components of the CSV String and return ***

			string[] splits = csvString.Trim().Split(delimiter.ToString().ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

			return splits.Length;
		}

		/// <summary>
		/// The index counts only non-empty parts, and each returned part is trimmed. A negative
		/// index is not checked here and fails when the array is indexed.
		/// </summary>
		public static string GetCsvPart(char delimiter, string csvString, int index)
		{
			//***  get the component of the CSV String with the index ***

			string[] splits = csvString.Trim().Split(delimiter.ToString().ToCharArray() , StringSplitOptions.RemoveEmptyEntries);

			if (index >= splits.Length)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			return splits[index].Trim();
		}
	}
}
