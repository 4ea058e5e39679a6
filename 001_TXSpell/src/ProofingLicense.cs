using System.ComponentModel;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// The license granted to a proofing component: its level and its restrictions (0 = none).
	/// </summary>
	internal class ProofingLicense : License
	{
		private string licenseKey;

		internal ProofingLicense(string key, LicenseLevel level, int restrictions)
		{
			this.licenseKey = key;
			this.Level = level;
			this.Restrictions = restrictions;
		}

		internal LicenseLevel Level { get; }

		internal int Restrictions { get; }

		public override string LicenseKey
		{
			get { return this.licenseKey; }
		}

		/// <summary>
		/// Nothing to release: this license holds only a key string, a level and a restriction
		/// count.
		/// </summary>
		public override void Dispose()
		{
		}
	}
}
