using System;
using System.ComponentModel;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Grants the license of a proofing component (TXSpell, TXSpellChecker): the key that the .NET
	/// license context keeps for it, judged by the component itself; without a valid key, trial mode.
	/// </summary>
	internal class LicenseKeyProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			// The instance must implement ILicenseInfo, which judges every key.
			ILicenseInfo info = (ILicenseInfo)instance;
			string key = null;
			try
			{
				key = context?.GetSavedLicenseKey(type, null);
			}
			catch (Exception)
			{
				// no saved key
			}
			LicenseLevel level = info.GetLicenseLevel(key);
			// None means the key was rejected; the trial string is then judged, and its level
			// stands even if it is None.
			if (level == default(LicenseLevel))
			{
				key = info.GetTrialSearchString();
				level = info.GetLicenseLevel(key);
			}
			return new ProofingLicense(key, level, 0);
		}
	}
}
