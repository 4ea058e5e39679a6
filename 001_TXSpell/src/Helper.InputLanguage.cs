using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace NorvoZo.Proofing
{
	internal static partial class Helper
	{
		/// <summary>Gets the current keyboard input language; sets <paramref name="detect"/> to false when it cannot be found.</summary>
		internal static CultureInfo GetInputLanguage(ref bool detect)
		{
			return GetInputLanguage(ref detect, null);
		}

		/// <summary>Gets the installed keyboard input language of a preferred culture, else the current one;
		/// sets <paramref name="detect"/> to false (and gives the first preferred culture) when it cannot be found.</summary>
		internal static CultureInfo GetInputLanguage(ref bool detect, CultureInfo[] preferred)
		{
			// The fallback is computed first; it is returned both when detection is off and when
			// it fails.
			CultureInfo fallback = (preferred != null && preferred.Length > 0) ? preferred[0] : CultureInfo.CurrentCulture;
			if (detect)
			{
				try
				{
					CultureInfo culture = GetKeyboardCulture(preferred);
					if (culture != null && culture.Name.Length > 0)
					{
						return culture;
					}
				}
				catch (Exception)
				{
				}
				// Reached on any failure or an empty culture name. detect stays false, so later
				// calls skip the lookup.
				detect = false;
			}
			return fallback;
		}

		// separate method: a missing System.Windows.Forms fails when it is compiled, inside the caller's try
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static CultureInfo GetKeyboardCulture(CultureInfo[] preferred)
		{
			if (preferred != null)
			{
				// The outer loop runs over installed languages, so the first installed language
				// matching any preferred culture wins, not the first preferred culture.
				foreach (InputLanguage inputLanguage in InputLanguage.InstalledInputLanguages)
				{
					foreach (CultureInfo culture in preferred)
					{
						if (inputLanguage.Culture.TwoLetterISOLanguageName == culture.TwoLetterISOLanguageName)
						{
							return inputLanguage.Culture;
						}
					}
				}
			}
			return InputLanguage.CurrentInputLanguage.Culture;
		}
	}
}
