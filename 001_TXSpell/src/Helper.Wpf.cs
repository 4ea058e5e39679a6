using System.Globalization;
using System.Resources;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Helper members used by the WPF dialogs and menu items (NorvoZo.WPF.Proofing).
	/// </summary>
	internal static partial class Helper
	{
		/// <summary>
		/// Gets a resource string with its access key marked the WPF way ('_' instead of '&amp;').
		/// </summary>
		internal static string GetLocalizedText(ResourceManager resources, string name)
		{
			// The name must exist, because GetString returns null for a missing one. Every '&' is
			// replaced, for example "&Add" becomes "_Add".
			return resources.GetString(name).Replace("&", "_");
		}

		/// <summary>
		/// Gets whether a dictionary of the specified language can build compound words
		/// (its affix file sets the compound rules).
		/// </summary>
		internal static bool SupportsCompoundWords(CultureInfo language, DictionaryCollection dictionaries)
		{
			// A null language never matches.
			if (language == null)
				return false;

			foreach (Dictionary dictionary in dictionaries)
			{
				// The same neutral language is enough, so an en-GB dictionary counts for en-US.
				if (dictionary.m_bCanCreateCompounds && dictionary.Language != null &&
					dictionary.Language.TwoLetterISOLanguageName == language.TwoLetterISOLanguageName)
					return true;
			}

			return false;
		}
	}
}
